/*
 * Loads rarity base records and computes the level cap an item reaches after extra limit breaks.
 * RarityBaseData is one record, and its GetItemLevelMax adds LimitBreakUpLevel to maxBuildLevel
 * once for each extra break. MasterRarityBaseData uses the common loader pattern with two
 * versions. Its GetById looks a record up through MasterHelper.BinarySearch.
 */
namespace Briletro
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 武器・防具のレア度の基本データ.
    /// </summary>
    [Serializable]
    public class RarityBaseData : IdData
    {
        /// <summary>不朽の呪印未使用時の制作可能最大武器レベル.</summary>
        public int maxBuildLevel;

        /// <summary>武器防具を作成する際の1レベルアップあたり必要お金.</summary>
        public int BuildCost;

        /// <summary>不朽の呪印の1回使用毎のレベルアップ消費額.</summary>
        public int LimitBreakCost;

        /// <summary>不朽の呪印使用可能回数.</summary>
        public int LimitBreakCount;

        /// <summary>不朽の呪印使用時のアイテム最大値の上がる値.</summary>
        public int LimitBreakUpLevel;

        /// <summary>
        /// 超越回数Xの最大装備レベルを取得する.
        /// </summary>
        /// <param name="overLimit">さらに超越した回数.</param>
        /// <returns>最大装備レベル.</returns>
        public int GetItemLevelMax(int overLimit)
        {
            // The result grows linearly in overLimit with no clamp. For example, maxBuildLevel 50,
            // LimitBreakUpLevel 5 and overLimit 3 give 50 + 3 * 5 = 65. LimitBreakCount is not
            // consulted here, and a negative overLimit lowers the result.
            return maxBuildLevel + overLimit * LimitBreakUpLevel;
        }
    }

    /// <summary>
    /// 武器・防具のレア度の基本データマスターデータを管理するクラス.
    /// </summary>
    [Serializable]
    public class MasterRarityBaseData
    {
        /// <summary>
        /// Empty after a rejected asset or version, and null only before the first load or unload.
        /// </summary>
        public RarityBaseData[] records;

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
            // The checksum is skipped; only the version int selects a reader.
            stream.ReadInt(); // Checksum
            int version = stream.ReadInt();
            // Versions 1 and 2 are accepted; anything else empties records and returns false.
            switch (version)
            {
                case 1: MasterRarityBaseData.LoadForVersion1(stream, out this.records); break;
                case 2: MasterRarityBaseData.LoadForVersion2(stream, out this.records); break;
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
            this.records = new RarityBaseData[0];
        }

        /// <summary>
        /// IDからレア度の基本データを取得します.
        /// </summary>
        /// <param name="id">検索対象ID</param>
        /// <returns>null if notfound id</returns>
        public RarityBaseData GetById(int id)
        {
            // The search is done by MasterHelper.BinarySearch over the whole records array.
            return MasterHelper.BinarySearch(id, this.records);
        }

        // Version 1-----------------------------------------------------------
        static void LoadForVersion1(ByteArrayInputStream stream, out RarityBaseData[] records)
        {
            int length = stream.ReadInt();
            RarityBaseData[] result = new RarityBaseData[length];
            for (int i = 0; i < length; i++)
            {
                RarityBaseData record = new RarityBaseData();
                record.id = stream.ReadInt();
                record.maxBuildLevel = stream.ReadInt();
                record.BuildCost = stream.ReadInt();
                // Version 1 ends after LimitBreakCost, so LimitBreakCount and LimitBreakUpLevel
                // stay 0. GetItemLevelMax then returns maxBuildLevel for any overLimit.
                record.LimitBreakCost = stream.ReadInt();
                result[i] = record;
            }
            records = result;
        }

        // Version 2-----------------------------------------------------------
        static void LoadForVersion2(ByteArrayInputStream stream, out RarityBaseData[] records)
        {
            int length = stream.ReadInt();
            RarityBaseData[] result = new RarityBaseData[length];
            for (int i = 0; i < length; i++)
            {
                RarityBaseData record = new RarityBaseData();
                record.id = stream.ReadInt();
                record.maxBuildLevel = stream.ReadInt();
                record.BuildCost = stream.ReadInt();
                record.LimitBreakCost = stream.ReadInt();
                // Version 2 appends the two limit-break fields after the version 1 fields.
                record.LimitBreakCount = stream.ReadInt();
                record.LimitBreakUpLevel = stream.ReadInt();
                result[i] = record;
            }
            // The out parameter is assigned only here, so an exception during reading leaves
            // this.records as it was.
            records = result;
        }

    }
}
