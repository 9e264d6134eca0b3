/*
 * Loads ride passive buff tables. Each record lists levels, and each level names the level needed
 * and the passive skill ids granted there. LoadBinary skips a leading int, accepts only version 1
 * and otherwise empties the records; GetById then finds a record by id.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RidePassiveBuffData : IdData
    {
        public RidePassiveBuffLevelData[] levels;

        public RidePassiveBuffData()
        {

        }
    }

    public class RidePassiveBuffLevelData
    {
        public int needLevel;
        public int[] passiveSkillIds;

        public RidePassiveBuffLevelData()
        {

        }
    }

    public class MasterRidePassiveBuffData
    {
        public RidePassiveBuffData[] records;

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

            return true;
        }


        public void Unload()
        {
            records = new RidePassiveBuffData[] { };
        }


        public RidePassiveBuffData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }


        private static void LoadForVersion1(ByteArrayInputStream stream, out RidePassiveBuffData[] records)
        {
            int size = stream.ReadInt();

            RidePassiveBuffData[] recordsInternal = new RidePassiveBuffData[size];

            for (int i = 0; i < size; i++)
            {
                RidePassiveBuffData record = new RidePassiveBuffData();

                record.id = stream.ReadInt();
                // Two counts nest here: levelSize entries per record and, inside each entry,
                // passiveSkillCount int ids. A count of 0 gives an empty array rather than null.
                int levelSize = stream.ReadInt();

                RidePassiveBuffLevelData[] levels = new RidePassiveBuffLevelData[levelSize];

                for (int j = 0; j < levels.Length; j++)
                {
                    RidePassiveBuffLevelData levelData = new RidePassiveBuffLevelData();

                    levelData.needLevel = stream.ReadInt();
                    // Each entry is laid out as needLevel, the skill count, then that many ids;
                    // for example 10, 2, 301, 302 gives needLevel 10 with skills 301 and 302.
                    int passiveSkillCount = stream.ReadInt();

                    int[] skillIds = new int[passiveSkillCount];

                    for (int k=0; k < skillIds.Length; k++)
                    {
                        skillIds[k] = stream.ReadInt();
                    }
                    // The entry keeps the skill ids in the order they appear in the stream.
                    levelData.passiveSkillIds = skillIds;

                    levels[j] = levelData;
                }
                record.levels = levels;

                recordsInternal[i] = record;
            }

            records = recordsInternal;
        }
    }
}
