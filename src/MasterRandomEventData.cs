/*
 * Loads random-event master data from a versioned binary and lets callers fetch an event by id.
 * RandomEventData is one decoded record holding a mission category, occurrence settings, a reward
 * id, two cutscene ids and a message string. MasterRandomEventData follows the common loader
 * pattern: the checksum int is skipped and version 1 is the only accepted layout. Any other input
 * leaves records as an empty array and returns false.
 */
namespace Briletro
{
    using System;
    using UnityEngine;

    /// <summary>
    /// ランダムイベントデータ.
    /// </summary>
    [Serializable]
    public class RandomEventData : IdData
    {
        /// <summary>クエストの受注者属性.</summary>
        public RandomEventMissionCategory missionCategory;

        /// <summary>
        /// 発生確率.
        /// </summary>
        public int occurrenceRatio;

        /// <summary>
        /// 経過時間チェック間隔（分）.
        /// </summary>
        public int occurrenceMinite;

        /// <summary>クエスト報酬.</summary>
        public int questRewardId;

        /// <summary>
        /// カットシーンID(開始時).
        /// </summary>
        public int startCutsceneId;

        /// <summary>
        /// カットシーンID(達成時).
        /// </summary>
        public int clearCutsceneId;

        /// <summary>
        /// サーバープッシュメッセージ
        /// </summary>
        public string serverMessage;
    }

    /// <summary>
    /// ランダムイベントのマスターデータを管理するクラス.
    /// </summary>
    [Serializable]
    public class MasterRandomEventData
    {
        /// <summary>
        /// Null until the first Load, LoadBinary or Unload call, and empty after any rejected
        /// input.
        /// </summary>
        public RandomEventData[] records;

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
            ByteArrayInputStream stream = new ByteArrayInputStream(data);
            // The checksum is read past without being used.
            stream.ReadInt(); // Checksum
            int version = stream.ReadInt();
            // Only version 1 exists for this table, so any other version number empties records.
            switch (version)
            {
                case 1: MasterRandomEventData.LoadForVersion1(stream, out this.records); break;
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
            this.records = new RandomEventData[0];
        }

        /// <summary>
        /// IDからランダムイベントデータを取得します.
        /// </summary>
        /// <param name="id">検索対象ID</param>
        /// <returns>null if notfound id</returns>
        public RandomEventData GetById(int id)
        {
            // The lookup is done by MasterHelper.BinarySearch over records.
            return MasterHelper.BinarySearch(id, this.records);
        }

        // Version 1-----------------------------------------------------------
        static void LoadForVersion1(ByteArrayInputStream stream, out RandomEventData[] records)
        {
            // A single record count precedes the fixed-order records.
            int length = stream.ReadInt();
            RandomEventData[] result = new RandomEventData[length];
            for (int i = 0; i < length; i++)
            {
                RandomEventData record = new RandomEventData();
                record.id = stream.ReadInt();
                // The category byte is cast to the enum without validation.
                record.missionCategory = (RandomEventMissionCategory)stream.ReadByte();
                record.occurrenceRatio = stream.ReadInt();
                record.occurrenceMinite = stream.ReadInt();
                record.questRewardId = stream.ReadInt();
                record.startCutsceneId = stream.ReadInt();
                record.clearCutsceneId = stream.ReadInt();
                // The message string is the last field of each record, so the next record's id
                // follows it directly.
                record.serverMessage = stream.ReadCompressedUTF16();
                result[i] = record;
            }
            records = result;
        }
    }
}
