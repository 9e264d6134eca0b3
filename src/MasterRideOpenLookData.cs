/*
 * Loads ride look records and groups them by the ride they belong to, through a cache that fills
 * as it is used. GetById finds one record by its own id. GetListById scans all records for a
 * rideMasterId on the first request and stores the resulting list for later calls. Reloading or
 * unloading clears the cache, since its lists point at the previous records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    public class RideOpenLookData : IdData
    {
        public int rideMasterId;

        public string name;
        public string explanation;

        public int itemId;
        public int itemCount;

        public RideOpenLookData()
        {

        }
    }

    public class MasterRideOpenLookData
    {
        public RideOpenLookData[] records;
        /// <summary>
        /// Maps each rideMasterId to the list GetListById built for it; ids with no matching
        /// records are cached too, as empty lists.
        /// </summary>
        private Dictionary<int, List<RideOpenLookData>> recordsDictionary = new Dictionary<int, List<RideOpenLookData>>();

        public bool Load(UnityEngine.Object res)
        {
            TextAsset textAsset = res as TextAsset;

            if (textAsset == null)
            {
                Unload();

                return false;
            }

            return LoadBinary(textAsset.bytes);
        }


        public bool LoadBinary(byte[] data)
        {
            // Cleared before parsing so that no list built from the old records survives, even
            // when the version is then rejected.
            recordsDictionary.Clear();

            ByteArrayInputStream stream = new ByteArrayInputStream(data);

            stream.ReadInt();

            int version = stream.ReadInt();

            switch (version)
            {
                case 1:
                    LoadForVersion1(stream, out records);

                    break;

                default:
                    Unload();

                    return false;
            }

            return true;
        }


        public void Unload()
        {
            recordsDictionary.Clear();
            records = new RideOpenLookData[] { };
        }


        public RideOpenLookData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }
       

        public List<RideOpenLookData> GetListById(int rideMasterId)
        {
            List<RideOpenLookData> list;

            // Example: with records whose rideMasterId values are 10, 10 and 20, the first call
            // for 10 scans all three and caches a two-item list. Later calls return that same list
            // instance, so any change a caller makes to it persists.
            if (!recordsDictionary.TryGetValue(rideMasterId, out list))
            {
                list = new List<RideOpenLookData>();

                for (int i = 0; i < records.Length; i++)
                {
                    if (records[i].rideMasterId == rideMasterId)
                    {
                        list.Add(records[i]);
                    }
                }
                recordsDictionary.Add(rideMasterId, list);
            }
            return list;
        }


        private static void LoadForVersion1(ByteArrayInputStream stream, out RideOpenLookData[] records)
        {
            int size = stream.ReadInt();

            var recordsInternal = new RideOpenLookData[size];

            for (int i = 0; i < size; i++)
            {
                var record = new RideOpenLookData();

                // In this layout rideMasterId comes before the record's own id.
                record.rideMasterId = stream.ReadInt();
                record.id = stream.ReadInt();
                record.name = stream.ReadCompressedUTF16();
                record.explanation = stream.ReadCompressedUTF16();
                record.itemId = stream.ReadInt();
                record.itemCount = stream.ReadInt();
                recordsInternal[i] = record;
            }

            records = recordsInternal;
        }
    }
}
