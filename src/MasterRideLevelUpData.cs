/*
 * Loads ride level tables, in which each record id owns a list of levels with the experience
 * needed for the next level. LoadBinary skips a leading int, accepts only version 1 and otherwise
 * empties the records. GetById finds a record, and GetByLevel finds a single level inside that
 * record.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RideLevelUpData : IdData
    {
        public RideLevelUpLevelData[] levels;

        public RideLevelUpData()
        {

        }


        /// <summary>
        /// Does a linear scan and returns the first entry whose level matches, or null when none
        /// does; for levels {1, 2, 3}, a request for 4 gives null. Because it scans, entries kept
        /// in file order need no sorting.
        /// </summary>
        public RideLevelUpLevelData GetByLevel(int level)
        {
            for (int i=0; i < levels.Length;i++)
            {
                RideLevelUpLevelData data = levels[i];

                if (data.level == level)
                {
                    return data;
                }
            }
            return null;
        }
    }

    public class RideLevelUpLevelData
    {
        public int level;
        public int nextLevelExp;

        public RideLevelUpLevelData()
        {

        }
    }

    public class MasterRideLevelUpData
    {
        public RideLevelUpData[] records;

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
            records = new RideLevelUpData[] { };
        }


        public RideLevelUpData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }


        private static void LoadForVersion1(ByteArrayInputStream stream, out RideLevelUpData[] records)
        {
            int size = stream.ReadInt();

            RideLevelUpData[] recordsInternal = new RideLevelUpData[size];

            for (int i = 0; i < size; i++)
            {
                RideLevelUpData record = new RideLevelUpData();

                record.id = stream.ReadInt();
                // Each record is followed by its own count of level entries, and each entry is two
                // ints: the level, then the next-level experience.
                int levelSize = stream.ReadInt();

                RideLevelUpLevelData[] levels = new RideLevelUpLevelData[levelSize];

                for (int j = 0; j < levels.Length; j++)
                {
                    RideLevelUpLevelData levelData = new RideLevelUpLevelData();

                    levelData.level = stream.ReadInt();
                    levelData.nextLevelExp = stream.ReadInt();

                    levels[j] = levelData;
                }
                record.levels = levels;

                recordsInternal[i] = record;
            }
            records = recordsInternal;
        }
    }
}
