/*
 * Loads random-event enemy master data from a version 1 binary and returns groups of records
 * selected by a map id. The loader follows the common pattern, and a dictionary caches each group
 * after its first lookup. GetListByMapId asks MasterHelper.BinarySearch for a start and end index
 * over records, using the map id as the key. It then copies that range into a new list and stores
 * it. LoadBinary and Unload clear the cache, so no list outlives the data it was built from.
 */
namespace Briletro
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// ランダムイベント敵データ.
    /// </summary>
    [Serializable]
    public class RandomEventEnemyData : IdData
    {
        /// <summary>
        /// 敵NPCテーブルID.
        /// </summary>
        public int enemyId;

        /// <summary>
        /// 出現重み.
        /// </summary>
        public int weight;

        /// <summary>
        /// 討伐最少数.
        /// </summary>
        public int minKillNum;

        /// <summary>
        /// 討伐最大数.
        /// </summary>
        public int maxKillNum;
    }

    /// <summary>
    /// ランダムイベント敵のマスターデータを管理するクラス.
    /// </summary>
    [Serializable]
    public class MasterRandomEventEnemyData
    {
        public RandomEventEnemyData[] records;
        /// <summary>
        /// Holds only map ids whose search succeeded. The same List instance is handed to every
        /// caller for that id, so edits by one caller are seen by the next.
        /// </summary>
        private Dictionary<int, List<RandomEventEnemyData>> recordsDictionary = new Dictionary<int, List<RandomEventEnemyData>>();

        /// <summary>
        /// マスターデータをロードする.
        /// </summary>
        public bool Load(UnityEngine.Object res)
        {
            TextAsset asset = res as TextAsset;
            if (asset == null)
            {
                this.Unload();
                return false;
            }

            return this.LoadBinary(asset.bytes);
        }

        /// <summary>
        /// マスターデータ（バイナリ）をロードする.
        /// </summary>
        /// <param name="data">バイナリ.</param>
        /// <returns>true if loaded enabled version binary.</returns>
        public bool LoadBinary(byte[] data)
        {
            // Clearing before the version check means even a rejected binary drops the old lists.
            recordsDictionary.Clear();

            ByteArrayInputStream stream = new ByteArrayInputStream(data);
            stream.ReadInt(); // Checksum
            int version = stream.ReadInt();
            switch (version)
            {
                case 1: MasterRandomEventEnemyData.LoadForVersion1(stream, out this.records); break;
                default:
                    this.Unload();
                    return false;
            }

            return true;
        }

        /// <summary>
        /// マスターデータをアンロードする.
        /// </summary>
        public void Unload()
        {
            // The cache is cleared together with records, so a later GetListByMapId searches the
            // new empty array.
            recordsDictionary.Clear();
            this.records = new RandomEventEnemyData[0];
        }

        /// <summary>
        /// mapIdからランダムイベント敵データリストを取得します.
        /// </summary>
        /// <param name="mapId">マップID</param>
        /// <returns>ランダムイベント敵データリスト.</returns>
        public List<RandomEventEnemyData> GetListByMapId(int mapId)
        {
            List<RandomEventEnemyData> eventList;
            // TryGetValue sets eventList to null on a miss. If the range search then fails, null
            // is returned and nothing is cached.
            if (!this.recordsDictionary.TryGetValue(mapId, out eventList))
            {
                int subIndex;
                int subLength;
                if (MasterHelper.BinarySearch(mapId, this.records, out subIndex, out subLength))
                {
                    eventList = new List<RandomEventEnemyData>();
                    // subLength acts as the exclusive end index: subIndex 2 and subLength 5 copy
                    // records 2, 3 and 4.
                    for (int i = subIndex; i < subLength; i++)
                    {
                        eventList.Add(this.records[i]);
                    }
                    this.recordsDictionary.Add(mapId, eventList);
                }
            }

            return eventList;
        }

        // Version 1-----------------------------------------------------------
        static void LoadForVersion1(ByteArrayInputStream stream, out RandomEventEnemyData[] records)
        {
            int length = stream.ReadInt();
            RandomEventEnemyData[] result = new RandomEventEnemyData[length];
            for (int i = 0; i < length; i++)
            {
                RandomEventEnemyData record = new RandomEventEnemyData();
                // Each record is five ints in this order, with no variable-length fields.
                record.id = stream.ReadInt();
                record.enemyId = stream.ReadInt();
                record.weight = stream.ReadInt();
                record.minKillNum = stream.ReadInt();
                record.maxKillNum = stream.ReadInt();
                result[i] = record;
            }
            records = result;
        }
    }
}
