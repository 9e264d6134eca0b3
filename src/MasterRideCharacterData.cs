/*
 * Loads the ride character master table, where each record carries display text, ids of related
 * tables, rarity, a limit break cap and an item id with a count. Load checks that the asset is a
 * TextAsset. LoadBinary skips the first int, reads a version and accepts only version 1; any other
 * value leaves an empty array and returns false. The version 1 reader fills records in file order,
 * and GetById passes the id and this array to MasterHelper.BinarySearch.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RideCharacterData : IdData
    {
        public string name;
        public string explanation;
        public int avatarLookId;
        public int levelupTableId;
        public int passiveTableId;
        public int rarity;
        public int maxLimitBreak;

        public int itemId;
        public int itemCount;

        public RideCharacterData()
        {

        }
    }

    public class MasterRideCharacterData
    {
        public RideCharacterData[] records;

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
            var stream = new ByteArrayInputStream(data);

            // Only the int after this one, the version, decides how the rest of the stream is
            // parsed.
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
            records = new RideCharacterData[] { };
        }


        public RideCharacterData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }


        /// <summary>
        /// Fields are read in the same order they are declared on RideCharacterData, so inserting a
        /// read shifts every later field. The array is handed to the out parameter only after all
        /// rows have been read.
        /// </summary>
        private static void LoadForVersion1(ByteArrayInputStream stream, out RideCharacterData[] records)
        {
            int size = stream.ReadInt();

            var recordsInternal = new RideCharacterData[size];

            for (int i=0; i < size; i++)
            {
                var record = new RideCharacterData();

                record.id = stream.ReadInt();
                record.name = stream.ReadCompressedUTF16();
                record.explanation = stream.ReadCompressedUTF16();
                record.avatarLookId = stream.ReadInt();
                record.levelupTableId = stream.ReadInt();
                record.passiveTableId = stream.ReadInt();
                record.rarity = stream.ReadInt();
                record.maxLimitBreak = stream.ReadInt();
                record.itemId = stream.ReadInt();
                record.itemCount = stream.ReadInt();
                recordsInternal[i] = record;
            }

            records = recordsInternal;
        }
    }
}
