/*
 * Holds quest-progress master data and groups its records by quest id on demand. QuestProgressData
 * is one decoded record. MasterQuestProgressData loads a versioned binary the same way as the
 * other master loaders: it skips the checksum int, dispatches on the version int, and leaves an
 * empty array on failure. It also keeps a lazily filled dictionary from quest id to a list of
 * consecutive records. GetListByQuestId fills that dictionary from a range search over records.
 * LoadBinary and Unload both clear it, so lists built from older data are not returned. The three
 * readers differ in whether the condition arrays have fixed or counted lengths and in how wide
 * each count is.
 */
namespace Briletro
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>クエスト個別データ.</summary>
    [Serializable]
    public class QuestProgressData : IdData
    {
        /// <summary>クエストシーケンスID.</summary>
        public int sequence;
        /// <summary>クエストジャーナルの表示テキスト.</summary>
        public string journal;
        /// <summary>サブ達成条件のデータ.</summary>
        public QuestProgressSubCountData[] subCountDatas;
        /// <summary>アイテム条件のデータ.</summary>
        public QuestProgressItemData[] itemDatas;
        /// <summary>所持アイテム条件のデータ.</summary>
        public QuestProgressKeyItemData[] keyItemDatas;
        /// <summary>ゴールマップID.</summary>
        public int mapGoalId;
        /// <summary>ゴールスポットの種類.</summary>
        public QuestProgressGoalType goalType;
        /// <summary>ゴールスポットの対象ID.</summary>
        public int goalObjectId;
        /// <summary>ゴール座標.</summary>
        public Vector3 goalOffset;
    }

    /// <summary>
    /// クエストの達成条件マスターデータを管理するクラス.
    /// </summary>
    [Serializable]
    public class MasterQuestProgressData
    {
        /// <summary>
        /// Written only through LoadBinary and Unload. GetListByQuestId indexes into it with the
        /// range returned by the search helper.
        /// </summary>
        public QuestProgressData[] records;
        /// <summary>
        /// A cache keyed by quest id. Each entry is the same List instance that every caller
        /// receives, so a caller that edits it changes what later calls see. Only successful
        /// lookups are stored.
        /// </summary>
        private Dictionary<int, List<QuestProgressData>> recordsDictionary = new Dictionary<int, List<QuestProgressData>>();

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
            // The cache is cleared before parsing. Even a load rejected on its version therefore
            // cannot leave lists that point at replaced records.
            this.recordsDictionary.Clear();

            ByteArrayInputStream stream = new ByteArrayInputStream(data);
            // The checksum is skipped, as in the other loaders; only the version decides how the
            // rest is read.
            stream.ReadInt(); // Checksum
            int version = stream.ReadInt();
            switch (version)
            {
                case 1: MasterQuestProgressData.LoadForVersion1(stream, out this.records); break;
                case 2: MasterQuestProgressData.LoadForVersion2(stream, out this.records); break;
                case 3: MasterQuestProgressData.LoadForVersion3(stream, out this.records); break;
                default:
                    // Unload clears the cache again and empties records.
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
            this.recordsDictionary.Clear();
            this.records = new QuestProgressData[0];
        }

        /// <summary>
        /// questIdからクエスト個別データリストを取得します.
        /// </summary>
        /// <param name="questId">クエストID</param>
        /// <returns>クエスト個別データリスト.</returns>
        public List<QuestProgressData> GetListByQuestId(int questId)
        {
            List<QuestProgressData> questProgressDataList;
            // A cache hit returns the stored list without searching.
            if (!this.recordsDictionary.TryGetValue(questId, out questProgressDataList))
            {
                int subIndex;
                int subLength;
                // On a miss, TryGetValue has set questProgressDataList to null. If the search also
                // fails, the list stays null and nothing is cached, so the next call for the same
                // id searches again.
                if (MasterHelper.BinarySearch(questId, this.records, out subIndex, out subLength))
                {
                    questProgressDataList = new List<QuestProgressData>();
                    // subLength is used as an exclusive end index, not as a count. For subIndex 4
                    // and subLength 7, the list holds records 4, 5 and 6.
                    for (int i = subIndex; i < subLength; i++)
                    {
                        questProgressDataList.Add(this.records[i]);
                    }
                    // Add cannot meet an existing key here, because this branch runs only after
                    // TryGetValue missed.
                    this.recordsDictionary.Add(questId, questProgressDataList);
                }
            }

            return questProgressDataList;
        }

        // Version 1-----------------------------------------------------------
        static void LoadForVersion1(ByteArrayInputStream stream, out QuestProgressData[] records)
        {
            int length = stream.ReadInt();
            QuestProgressData[] result = new QuestProgressData[length];
            for (int i = 0; i < length; i++)
            {
                QuestProgressData record = new QuestProgressData();
                record.id = stream.ReadInt();
                // sequence is read with ReadSByte in every version.
                record.sequence = stream.ReadSByte();
                record.journal = stream.ReadCompressedUTF16();

                // Version 1 stores exactly three entries for each of the three condition arrays.
                // Each array therefore always has length 3.
                record.subCountDatas = new QuestProgressSubCountData[3];
                for (int j = 0; j < record.subCountDatas.Length; j++)
                {
                    // The struct local is declared without new, so the compiler requires every
                    // field to be assigned before it is stored. A field added to the struct must
                    // be set here and in the other two readers.
                    QuestProgressSubCountData countData;
                    // Version 1 has no target byte, so every sub-condition is given the KillCount
                    // target.
                    countData.target = QuestProgressSubCountTarget.KillCount;
                    countData.enemyId = stream.ReadInt();
                    // Counts are single bytes in versions 1 and 2.
                    countData.count = stream.ReadByte();
                    record.subCountDatas[j] = countData;
                }

                record.itemDatas = new QuestProgressItemData[3];
                for (int j = 0; j < record.itemDatas.Length; j++)
                {
                    QuestProgressItemData itemData;
                    itemData.itemId = stream.ReadInt();
                    itemData.count = stream.ReadByte();
                    record.itemDatas[j] = itemData;
                }

                record.keyItemDatas = new QuestProgressKeyItemData[3];
                for (int j = 0; j < record.keyItemDatas.Length; j++)
                {
                    QuestProgressKeyItemData keyItemData;
                    keyItemData.itemId = stream.ReadInt();
                    keyItemData.count = stream.ReadByte();
                    record.keyItemDatas[j] = keyItemData;
                }

                record.mapGoalId = stream.ReadInt();
                record.goalType = (QuestProgressGoalType)stream.ReadByte();
                record.goalObjectId = stream.ReadInt();
                stream.ReadVector3(out record.goalOffset);
                result[i] = record;
            }
            records = result;
        }

        // Version 2-----------------------------------------------------------
        static void LoadForVersion2(ByteArrayInputStream stream, out QuestProgressData[] records)
        {
            int length = stream.ReadInt();
            QuestProgressData[] result = new QuestProgressData[length];
            for (int i = 0; i < length; i++)
            {
                QuestProgressData record = new QuestProgressData();
                record.id = stream.ReadInt();
                record.sequence = stream.ReadSByte();
                record.journal = stream.ReadCompressedUTF16();

                // From version 2, each condition array is preceded by its own count byte. An array
                // can therefore be empty or hold up to 255 entries.
                int subCountCount = stream.ReadByte();
                record.subCountDatas = new QuestProgressSubCountData[subCountCount];
                for (int j = 0; j < record.subCountDatas.Length; j++)
                {
                    QuestProgressSubCountData countData;
                    // The sub-condition target now comes from the data instead of being fixed to
                    // KillCount.
                    countData.target = (QuestProgressSubCountTarget)stream.ReadByte();
                    countData.enemyId = stream.ReadInt();
                    countData.count = stream.ReadByte();
                    record.subCountDatas[j] = countData;
                }

                int itemCount = stream.ReadByte();
                record.itemDatas = new QuestProgressItemData[itemCount];
                for (int j = 0; j < record.itemDatas.Length; j++)
                {
                    QuestProgressItemData itemData;
                    itemData.itemId = stream.ReadInt();
                    itemData.count = stream.ReadByte();
                    record.itemDatas[j] = itemData;
                }

                int keyItemCount = stream.ReadByte();
                record.keyItemDatas = new QuestProgressKeyItemData[keyItemCount];
                for (int j = 0; j < record.keyItemDatas.Length; j++)
                {
                    QuestProgressKeyItemData keyItemData;
                    keyItemData.itemId = stream.ReadInt();
                    keyItemData.count = stream.ReadByte();
                    record.keyItemDatas[j] = keyItemData;
                }

                record.mapGoalId = stream.ReadInt();
                record.goalType = (QuestProgressGoalType)stream.ReadByte();
                record.goalObjectId = stream.ReadInt();
                stream.ReadVector3(out record.goalOffset);
                result[i] = record;
            }
            records = result;
        }

        // Version 3-----------------------------------------------------------
        static void LoadForVersion3(ByteArrayInputStream stream, out QuestProgressData[] records)
        {
            int length = stream.ReadInt();
            QuestProgressData[] result = new QuestProgressData[length];
            for (int i = 0; i < length; i++)
            {
                QuestProgressData record = new QuestProgressData();
                record.id = stream.ReadInt();
                record.sequence = stream.ReadSByte();
                record.journal = stream.ReadCompressedUTF16();

                int subCountCount = stream.ReadByte();
                record.subCountDatas = new QuestProgressSubCountData[subCountCount];
                for (int j = 0; j < record.subCountDatas.Length; j++)
                {
                    QuestProgressSubCountData countData;
                    countData.target = (QuestProgressSubCountTarget)stream.ReadByte();
                    countData.enemyId = stream.ReadInt();
                    // Version 3 widens every count in the three condition arrays to ReadShort.
                    // This is its only layout change from version 2.
                    countData.count = stream.ReadShort();
                    record.subCountDatas[j] = countData;
                }

                int itemCount = stream.ReadByte();
                record.itemDatas = new QuestProgressItemData[itemCount];
                for (int j = 0; j < record.itemDatas.Length; j++)
                {
                    QuestProgressItemData itemData;
                    itemData.itemId = stream.ReadInt();
                    itemData.count = stream.ReadShort();
                    record.itemDatas[j] = itemData;
                }

                int keyItemCount = stream.ReadByte();
                record.keyItemDatas = new QuestProgressKeyItemData[keyItemCount];
                for (int j = 0; j < record.keyItemDatas.Length; j++)
                {
                    QuestProgressKeyItemData keyItemData;
                    keyItemData.itemId = stream.ReadInt();
                    keyItemData.count = stream.ReadShort();
                    record.keyItemDatas[j] = keyItemData;
                }

                // The goal block (map id, goal type, object id, offset) is laid out the same way
                // in all three versions.
                record.mapGoalId = stream.ReadInt();
                record.goalType = (QuestProgressGoalType)stream.ReadByte();
                record.goalObjectId = stream.ReadInt();
                stream.ReadVector3(out record.goalOffset);
                result[i] = record;
            }
            records = result;
        }

    }
}
