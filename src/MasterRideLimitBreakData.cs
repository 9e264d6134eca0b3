/*
 * Loads ride limit break tables in three nested layers: the record, one entry per limit break
 * count, and that entry's item costs. LoadBinary skips a leading int, accepts only version 1 and
 * otherwise leaves an empty array and returns false. GetById picks a record, and
 * GetByLimitBreakCount then scans that record's entries for the costs of a given count.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RideLimitBreakData : IdData
    {
        public RideLimitBreakLevelData[] levels;

        public RideLimitBreakData()
        {

        }


        /// <summary>
        /// Scans in file order and returns the first entry whose limitBreakNum equals the count, or
        /// null; if the data repeats a count, every entry after the first one is never reached.
        /// </summary>
        public RideLimitBreakLevelData GetByLimitBreakCount(int limitBreakCount)
        {
            for (int i = 0;i < levels.Length; i++)
            {
                RideLimitBreakLevelData data = levels[i];

                if (data.limitBreakNum == limitBreakCount)
                {
                    return data;
                }
            }
            return null;
        }
    }

    public class RideLimitBreakLevelData
    {
        public int limitBreakNum;
        public int money;
        public RideLimitBreakItemCostData[] itemCosts;

        public RideLimitBreakLevelData()
        {

        }
    }

    public class RideLimitBreakItemCostData
    {
        public int itemId;
        public int itemCount;

        public RideLimitBreakItemCostData()
        {

        }
    }

    public class MasterRideLimitBreakData
    {
        public RideLimitBreakData[] records;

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
            records = new RideLimitBreakData[] { };
        }


        public RideLimitBreakData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }


        private static void LoadForVersion1(ByteArrayInputStream stream, out RideLimitBreakData[] records)
        {
            // Each record is laid out as its id and entry count. Each entry then holds its
            // limitBreakNum, its money and an item cost count, followed by that many itemId and
            // itemCount pairs. Every count is read just before the items it sizes, so a count of
            // zero gives an empty array and reading moves on.
            int size = stream.ReadInt();

            RideLimitBreakData[] recordsInternal = new RideLimitBreakData[size];

            for (int i = 0; i < size; i++)
            {
                RideLimitBreakData record = new RideLimitBreakData();

                record.id = stream.ReadInt();
                int levelSize = stream.ReadInt();

                RideLimitBreakLevelData[] levels = new RideLimitBreakLevelData[levelSize];

                for (int j = 0; j < levels.Length; j++)
                {
                    RideLimitBreakLevelData levelData = new RideLimitBreakLevelData();

                    levelData.limitBreakNum = stream.ReadInt();
                    levelData.money = stream.ReadInt();

                    int itemCostSize = stream.ReadInt();

                    RideLimitBreakItemCostData[] itemCosts = new RideLimitBreakItemCostData[itemCostSize];

                    for (int k=0; k < itemCosts.Length; k++)
                    {
                        RideLimitBreakItemCostData itemCost = new RideLimitBreakItemCostData();

                        itemCost.itemId = stream.ReadInt();
                        itemCost.itemCount = stream.ReadInt();

                        itemCosts[k] = itemCost;
                    }
                    levelData.itemCosts = itemCosts;

                    levels[j] = levelData;
                }
                record.levels = levels;

                recordsInternal[i] = record;
            }

            // The out field is set only once every nested level has been read.
            records = recordsInternal;
        }
    }
}
