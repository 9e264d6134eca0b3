/*
 * Decodes quest reward and cost master data, in four binary versions, into QuestRewardData records
 * and looks records up by id. Loading follows the common pattern. Load unwraps a TextAsset,
 * LoadBinary skips the checksum int, reads the version and calls one static reader, and any
 * failure leaves records empty and returns false. Each reward or cost item is spread over three
 * parallel arrays (ids, levels, counts) that share one index and are always allocated with the
 * same length. Fields that a given version does not carry stay at their defaults. Callers
 * therefore see 0 for amounts and levels that older data never stored.
 */
namespace Briletro
{
    using System;
    using UnityEngine;

    /// <summary>
    /// クエスト報酬を含むクエスト個別データ.
    /// </summary>
    [Serializable]
    public class QuestRewardData : IdData
    {
        /// <summary>受取可能回数制限フラグ.</summary>
        public byte multipleReceiveBan;

        /// <summary>ゴールドの報酬量.</summary>
        public int rewardGold;
        /// <summary>レアネコインの報酬量.</summary>
        public int rewardGem;
        /// <summary>経験値の報酬量.</summary>
        public int rewardExp;
        /// <summary>いいねの報酬量.</summary>
        public int rewardLike;
        /// <summary>仮ゴールドの報酬量.</summary>
        public int rewardKariGold;
        /// <summary>カジノメダルの報酬量.</summary>
        public int rewardCasinoMedal;
        /// <summary>出品可能数の報酬量.</summary>
        public int rewardMarketExhibitQuota;
        /// <summary>補充可能数の報酬量.</summary>
        public int rewardComposeQuota;
        /// <summary>くじ引き所持可能数の報酬量.</summary>
        public int rewardBagQuota;
        /// <summary>絆の最大値の報酬量.</summary>
        public int rewardBondQuota;
        /// <summary>倉庫拡張可能数の報酬量.</summary>
        public int rewardWarehouseQuota;

        /// <summary>スキルIDの報酬.</summary>
        public int[] rewardSkillIds;
        /// <summary>アイテムIDの報酬.</summary>
        public int[] rewardItemIds;
        /// <summary>アイテムレベルの報酬.</summary>
        public int[] rewardItemLevels;
        /// <summary>アイテムの個数の報酬.</summary>
        public int[] rewardItemNums;
        /// <summary>レシピIDの報酬.</summary>
        public int[] rewardRecipeIds;

        /// <summary>ゴールド消費量.</summary>
        public int costGold;

        /// <summary>カジノメダル消費量.</summary>
        public int costCasinoMedal;
        /// <summary>アイテムIDの消費.</summary>
        public int[] costItemIds;
        /// <summary>アイテムレベルの消費.</summary>
        public int[] costItemLevels;
        /// <summary>アイテムの個数の消費.</summary>
        public int[] costItemNums;
    }

    /// <summary>
    /// クエストの報酬アイテムマスターデータを管理するクラス.
    /// </summary>
    [Serializable]
    public class MasterQuestRewardData
    {
        /// <summary>
        /// Replaced as a whole by each reader and by Unload. It is null only before the first of
        /// those calls.
        /// </summary>
        public QuestRewardData[] records;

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
            // The checksum is only skipped; the version int that follows selects the layout.
            stream.ReadInt(); // Checksum
            int version = stream.ReadInt();
            // Versions 1 to 4 are accepted. Anything else empties records and returns false.
            switch (version)
            {
                case 1: MasterQuestRewardData.LoadForVersion1(stream, out this.records); break;
                case 2: MasterQuestRewardData.LoadForVersion2(stream, out this.records); break;
                case 3: MasterQuestRewardData.LoadForVersion3(stream, out this.records); break;
                case 4: MasterQuestRewardData.LoadForVersion4(stream, out this.records); break;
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
            this.records = new QuestRewardData[0];
        }

        /// <summary>
        /// IDからクエスト報酬アイテムデータを取得します.
        /// </summary>
        /// <param name="id">検索対象ID</param>
        /// <returns>null if notfound id</returns>
        public QuestRewardData GetById(int id)
        {
            // Delegates to MasterHelper.BinarySearch over the whole records array.
            return MasterHelper.BinarySearch(id, this.records);
        }

        // Version 1-----------------------------------------------------------
        static void LoadForVersion1(ByteArrayInputStream stream, out QuestRewardData[] records)
        {
            // The record count comes first. Each record then follows in exactly the order of the
            // reads below, so reordering any read breaks every later field.
            int length = stream.ReadInt();
            QuestRewardData[] result = new QuestRewardData[length];
            for (int i = 0; i < length; i++)
            {
                QuestRewardData record = new QuestRewardData();
                record.id = stream.ReadInt();
                // multipleReceiveBan exists only in the version 1 layout. The later readers never
                // set it, so it stays 0 there.
                record.multipleReceiveBan = stream.ReadByte();
                // Version 1 has no rewardKariGold, rewardCasinoMedal or rewardWarehouseQuota, so
                // these stay 0.
                record.rewardGold = stream.ReadInt();
                record.rewardGem = stream.ReadInt();
                record.rewardExp = stream.ReadInt();
                record.rewardLike = stream.ReadInt();
                record.rewardMarketExhibitQuota = stream.ReadInt();
                record.rewardComposeQuota = stream.ReadInt();
                record.rewardBagQuota = stream.ReadInt();
                record.rewardBondQuota = stream.ReadInt();

                // Version 1 carries exactly one skill id and one recipe id, each stored in a
                // one-element array.
                record.rewardSkillIds = new int[1];
                record.rewardSkillIds[0] = stream.ReadInt();

                // There are three fixed item slots. The level array is allocated to match but is
                // never filled in this version, so every level reads 0.
                record.rewardItemIds = new int[3];
                record.rewardItemLevels = new int[3];
                record.rewardItemNums = new int[3];
                // j indexes all three arrays together, so entry j of ids, levels and counts
                // describes one item.
                for (int j = 0; j < record.rewardItemIds.Length; j++)
                {
                    // Each slot is stored as an id followed by a count, with no level between
                    // them.
                    record.rewardItemIds[j] = stream.ReadInt();
                    record.rewardItemNums[j] = stream.ReadInt();
                }

                record.rewardRecipeIds = new int[1];
                record.rewardRecipeIds[0] = stream.ReadInt();

                // costGold sits after the recipe id and before the cost items. There is no
                // costCasinoMedal before version 4.
                record.costGold = stream.ReadInt();

                // Cost items mirror reward items: three slots, each an id then a count, with
                // levels left at 0.
                record.costItemIds = new int[3];
                record.costItemLevels = new int[3];
                record.costItemNums = new int[3];
                for (int j = 0; j < record.costItemIds.Length; j++)
                {
                    record.costItemIds[j] = stream.ReadInt();
                    record.costItemNums[j] = stream.ReadInt();
                }

                result[i] = record;
            }
            records = result;
        }

        // Version 2-----------------------------------------------------------
        static void LoadForVersion2(ByteArrayInputStream stream, out QuestRewardData[] records)
        {
            int length = stream.ReadInt();
            QuestRewardData[] result = new QuestRewardData[length];
            for (int i = 0; i < length; i++)
            {
                QuestRewardData record = new QuestRewardData();
                // Version 2 drops multipleReceiveBan, which stays 0. It adds rewardKariGold after
                // rewardLike and rewardWarehouseQuota after rewardBondQuota.
                record.id = stream.ReadInt();
                record.rewardGold = stream.ReadInt();
                record.rewardGem = stream.ReadInt();
                record.rewardExp = stream.ReadInt();
                record.rewardLike = stream.ReadInt();
                record.rewardKariGold = stream.ReadInt();
                record.rewardMarketExhibitQuota = stream.ReadInt();
                record.rewardComposeQuota = stream.ReadInt();
                record.rewardBagQuota = stream.ReadInt();
                record.rewardBondQuota = stream.ReadInt();
                record.rewardWarehouseQuota = stream.ReadInt();

                // From version 2, each list starts with its own count byte, so lengths run from 0
                // to 255.
                int skillCount = stream.ReadByte();
                record.rewardSkillIds = new int[skillCount];
                for (int j = 0; j < skillCount; j++)
                {
                    record.rewardSkillIds[j] = stream.ReadInt();
                }

                int itemCount = stream.ReadByte();
                record.rewardItemIds = new int[itemCount];
                // Levels are still absent in version 2. This array is sized to itemCount and left
                // at zeros.
                record.rewardItemLevels = new int[itemCount];
                record.rewardItemNums = new int[itemCount];
                // One count read drives all three arrays, which keeps their lengths equal.
                for (int j = 0; j < itemCount; j++)
                {
                    record.rewardItemIds[j] = stream.ReadInt();
                    record.rewardItemNums[j] = stream.ReadInt();
                }

                int recipeCount = stream.ReadByte();
                record.rewardRecipeIds = new int[recipeCount];
                for (int j = 0; j < recipeCount; j++)
                {
                    record.rewardRecipeIds[j] = stream.ReadInt();
                }

                record.costGold = stream.ReadInt();

                // The cost list has its own count byte, independent of the reward item count.
                int costItemCount = stream.ReadByte();
                record.costItemIds = new int[costItemCount];
                record.costItemLevels = new int[costItemCount];
                record.costItemNums = new int[costItemCount];
                for (int j = 0; j < costItemCount; j++)
                {
                    record.costItemIds[j] = stream.ReadInt();
                    record.costItemNums[j] = stream.ReadInt();
                }

                result[i] = record;
            }
            records = result;
        }

        // Version 3-----------------------------------------------------------
        static void LoadForVersion3(ByteArrayInputStream stream, out QuestRewardData[] records)
        {
            int length = stream.ReadInt();
            QuestRewardData[] result = new QuestRewardData[length];
            for (int i = 0; i < length; i++)
            {
                QuestRewardData record = new QuestRewardData();
                record.id = stream.ReadInt();
                record.rewardGold = stream.ReadInt();
                record.rewardGem = stream.ReadInt();
                record.rewardExp = stream.ReadInt();
                record.rewardLike = stream.ReadInt();
                record.rewardKariGold = stream.ReadInt();
                record.rewardMarketExhibitQuota = stream.ReadInt();
                record.rewardComposeQuota = stream.ReadInt();
                record.rewardBagQuota = stream.ReadInt();
                record.rewardBondQuota = stream.ReadInt();
                record.rewardWarehouseQuota = stream.ReadInt();

                int skillCount = stream.ReadByte();
                record.rewardSkillIds = new int[skillCount];
                for (int j = 0; j < skillCount; j++)
                {
                    record.rewardSkillIds[j] = stream.ReadInt();
                }

                int itemCount = stream.ReadByte();
                record.rewardItemIds = new int[itemCount];
                record.rewardItemLevels = new int[itemCount];
                record.rewardItemNums = new int[itemCount];
                for (int j = 0; j < itemCount; j++)
                {
                    record.rewardItemIds[j] = stream.ReadInt();
                    // Version 3 adds a ReadShort level between each item id and its count, and the
                    // cost items below get the same change. Otherwise version 3 matches version 2.
                    record.rewardItemLevels[j] = stream.ReadShort();
                    record.rewardItemNums[j] = stream.ReadInt();
                }

                int recipeCount = stream.ReadByte();
                record.rewardRecipeIds = new int[recipeCount];
                for (int j = 0; j < recipeCount; j++)
                {
                    record.rewardRecipeIds[j] = stream.ReadInt();
                }

                record.costGold = stream.ReadInt();

                int costItemCount = stream.ReadByte();
                record.costItemIds = new int[costItemCount];
                record.costItemLevels = new int[costItemCount];
                record.costItemNums = new int[costItemCount];
                for (int j = 0; j < costItemCount; j++)
                {
                    record.costItemIds[j] = stream.ReadInt();
                    record.costItemLevels[j] = stream.ReadShort();
                    record.costItemNums[j] = stream.ReadInt();
                }

                result[i] = record;
            }
            records = result;
        }

        // Version 4-----------------------------------------------------------
        static void LoadForVersion4(ByteArrayInputStream stream, out QuestRewardData[] records)
        {
            int length = stream.ReadInt();
            QuestRewardData[] result = new QuestRewardData[length];
            for (int i = 0; i < length; i++)
            {
                QuestRewardData record = new QuestRewardData();
                record.id = stream.ReadInt();
                record.rewardGold = stream.ReadInt();
                record.rewardGem = stream.ReadInt();
                record.rewardExp = stream.ReadInt();
                record.rewardLike = stream.ReadInt();
                record.rewardKariGold = stream.ReadInt();
                // Version 4 inserts rewardCasinoMedal between rewardKariGold and
                // rewardMarketExhibitQuota. Moving this read would shift every later field.
                record.rewardCasinoMedal = stream.ReadInt();
                record.rewardMarketExhibitQuota = stream.ReadInt();
                record.rewardComposeQuota = stream.ReadInt();
                record.rewardBagQuota = stream.ReadInt();
                record.rewardBondQuota = stream.ReadInt();
                record.rewardWarehouseQuota = stream.ReadInt();

                int skillCount = stream.ReadByte();
                record.rewardSkillIds = new int[skillCount];
                for (int j = 0; j < skillCount; j++)
                {
                    record.rewardSkillIds[j] = stream.ReadInt();
                }

                int itemCount = stream.ReadByte();
                record.rewardItemIds = new int[itemCount];
                record.rewardItemLevels = new int[itemCount];
                record.rewardItemNums = new int[itemCount];
                for (int j = 0; j < itemCount; j++)
                {
                    record.rewardItemIds[j] = stream.ReadInt();
                    record.rewardItemLevels[j] = stream.ReadShort();
                    record.rewardItemNums[j] = stream.ReadInt();
                }

                int recipeCount = stream.ReadByte();
                record.rewardRecipeIds = new int[recipeCount];
                for (int j = 0; j < recipeCount; j++)
                {
                    record.rewardRecipeIds[j] = stream.ReadInt();
                }

                record.costGold = stream.ReadInt();
                // costCasinoMedal follows costGold directly and is the other addition in version
                // 4.
                record.costCasinoMedal = stream.ReadInt();

                int costItemCount = stream.ReadByte();
                record.costItemIds = new int[costItemCount];
                record.costItemLevels = new int[costItemCount];
                record.costItemNums = new int[costItemCount];
                for (int j = 0; j < costItemCount; j++)
                {
                    record.costItemIds[j] = stream.ReadInt();
                    record.costItemLevels[j] = stream.ReadShort();
                    record.costItemNums[j] = stream.ReadInt();
                }

                result[i] = record;
            }
            // The out parameter is written once at the end, so an exception during reading leaves
            // this.records unchanged.
            records = result;
        }
    }
}
