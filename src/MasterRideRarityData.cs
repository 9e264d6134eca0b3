/*
 * Loads per-rarity caps, a maximum level and a maximum displayed limit break, as fixed three-int
 * records. LoadBinary skips a leading int, accepts only version 1 and otherwise leaves an empty
 * array and returns false. GetById finds a record by id.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RideRarityData :IdData
    {
        public int maxLevel;
        public int maxDisplayLimitBreak;

        public RideRarityData()
        {

        }
    }

    public class MasterRideRarityData
    {
        public RideRarityData[] records;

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
            // Reached only after the version 1 reader has replaced records.
            return true;
        }


        public void Unload()
        {
            records = new RideRarityData[] { };
        }


        public RideRarityData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }


        private static void LoadForVersion1(ByteArrayInputStream stream, out RideRarityData[] records)
        {
            int size = stream.ReadInt();

            var recordsInternal = new RideRarityData[size];

            for (int i=0; i < recordsInternal.Length; i++)
            {
                var record = new RideRarityData();

                // Each row is three ints in a fixed order: id, maxLevel, then
                // maxDisplayLimitBreak.
                record.id = stream.ReadInt();
                record.maxLevel = stream.ReadInt();
                record.maxDisplayLimitBreak = stream.ReadInt();

                recordsInternal[i] = record;
            }

            // The out field is set only after every row has been read, so an exception during
            // reading leaves the earlier array in place.
            records = recordsInternal;
        }
    }
}
