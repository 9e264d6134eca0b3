/*
 * Builds the list of NPC shop entries shown to the player from shop data, master data, save data
 * and the inventory. For each shop entry, Load looks up its quest reward and gathers the reward
 * items, recipes and skills. It takes the icon and rarity from the rarest of them and drops
 * entries the current filter excludes. It then fills in costs with owned counts and charge limits,
 * and sorts the list by the chosen sort type. Owned material counts come from the bag through
 * GetBagExistCount, which gets its context through a small argument struct. The filter list and
 * sort type are set separately and take effect on the next Load.
 */
using System;
using System.Collections.Generic;

namespace Briletro
{
    public class UINpcShopItemDataList
    {
        /// <summary>
        /// ソートタイプ
        /// </summary>
        private NpcShopSortType _sortType;

        /// <summary>
        /// アイテム情報リスト
        /// </summary>
        public List<UINpcShopItemData> records = new List<UINpcShopItemData>();

        /// <summary>
        /// フィルタリスト
        /// </summary>
        private SortFilterTypeData[] _filterList = new SortFilterTypeData[0];

        /// <summary>
        /// 構築
        /// </summary>
        public UINpcShopItemDataList()
        {
        }

        /// <summary>
        /// 情報のロード
        /// </summary>
        public void Load(List<NpcShopData> list, RewardWithChargeParameter[] chargeList, MasterDatas masterDatas, SaveData saveData, Inventory inventory, DateTime serverDateTime)
        {
            // Cleared first, so a null list leaves records empty instead of keeping earlier
            // entries.
            records.Clear();

            if (list == null)
            {
                return;
            }

            // One struct value is passed by ref to every bag check; only costItemLevel changes
            // between checks.
            CheckExistCountCallbackArgs args;
            args.masterDatas = masterDatas;
            args.saveData = saveData;
            args.inventory = inventory;

            // ii indexes the unfiltered input and becomes allIndex, the final tie-breaker when
            // sorting.
            for (int ii = 0, max = list.Count; ii < max; ++ii)
            {
                NpcShopData npcShopData = list[ii];
                QuestRewardData questRewardData = masterDatas.masterQuestRewardData.GetById(npcShopData.quest_reward);

                // Shop entries whose reward id is not in master data are skipped and get no row.
                if (questRewardData == null)
                {
                    continue;
                }
                UINpcShopItemData data = new UINpcShopItemData();

                // --報酬アイテム情報をセットする
                int rareRank = 0;

                // Reward amounts are copied as they are. When a filter is set, IsSkipFilter treats
                // any positive amount as a reason to drop the entry.
                data.rewardGold = questRewardData.rewardGold;
                data.rewardGem = questRewardData.rewardGem;
                data.rewardKariGold = questRewardData.rewardKariGold;
                data.rewardCasinoMedal = questRewardData.rewardCasinoMedal;
                data.rewardLike = questRewardData.rewardLike;
                data.rewardExp = questRewardData.rewardExp;
                data.rewardMarketExhibitQuota = questRewardData.rewardMarketExhibitQuota;
                data.rewardComposeQuota = questRewardData.rewardComposeQuota;
                data.rewardBagQuota = questRewardData.rewardBagQuota;
                data.rewardBondQuota = questRewardData.rewardBondQuota;
                data.rewardWarehouseQuota = questRewardData.rewardWarehouseQuota;

                // アイテム情報(アイコン情報を取得するために入れる、見た目上の表示はしない)
                data.rewardItemDatas = new ItemData[questRewardData.rewardItemIds.Length];
                for (int jj = 0; jj < data.rewardItemDatas.Length; ++jj)
                {
                    int itemId = questRewardData.rewardItemIds[jj];

                    // Id 0 marks an empty slot and leaves a null entry in the array. Only a
                    // strictly higher rarity replaces the icon item, so with item rarities 2, 4, 4
                    // the second item supplies the icon. Items of rarity 0 never do.
                    if (itemId != 0)
                    {
                        ItemData itemData = masterDatas.masterItemData.GetById(itemId);
                        data.rewardItemDatas[jj] = itemData;

                        // レア度が高いものをアイコン表示する
                        if (itemData != null && rareRank < itemData.rareRank)
                        {
                            rareRank = itemData.rareRank;

                            data.itemFamily = itemData.itemFamily;
                            data.awakenType = itemData.awakenType;
                            // アイテムID
                            data.itemId = itemData.id;
                            // アイテム種類
                            data.itemIconType = LegacyUIUtil.GetItemIcon(itemData, masterDatas);
                        }
                    }
                }

                // レシピ情報
                data.rewardRecipeDatas = new RecipeData[questRewardData.rewardRecipeIds.Length];
                // Both arrays have the recipe-id length, so index jj pairs each recipe with the
                // item it finishes; a missing recipe leaves both slots null.
                data.rewardRecipeFinishedItemDatas = new ItemData[questRewardData.rewardRecipeIds.Length];
                // ここで作成されるアイテム情報はアイコン情報を取得するために入れる、見た目上の表示はしない
                for (int jj = 0; jj < data.rewardRecipeDatas.Length; ++jj)
                {
                    int recipeId = questRewardData.rewardRecipeIds[jj];

                    if (recipeId != 0)
                    {
                        RecipeData recipeData = masterDatas.masterRecipeData.GetById(recipeId);
                        data.rewardRecipeDatas[jj] = recipeData;

                        if (recipeData != null)
                        {
                            ItemData itemData = masterDatas.masterItemData.GetById(recipeData.finishedItemId);
                            data.rewardRecipeFinishedItemDatas[jj] = itemData;
                        }
                    }
                }

                // スキル情報(アイコンとレア度を取得するために入れる、見た目上の表示はしない)
                data.rewardSkillDatas = new SkillData[questRewardData.rewardSkillIds.Length];
                // Skills can raise rareRank but never change the icon fields, so a rarer skill
                // shows the item icon with the skill's rarity.
                for (int jj = 0; jj < data.rewardSkillDatas.Length; ++jj)
                {
                    int skillId = questRewardData.rewardSkillIds[jj];

                    if (skillId != 0)
                    {
                        SkillData skillData = masterDatas.masterSkillData.GetById(skillId);
                        data.rewardSkillDatas[jj] = skillData;

                        if (skillData != null && rareRank < skillData.rareRank)
                        {
                            rareRank = skillData.rareRank;
                        }
                    }
                }

                // フィルタに一致するもののみをリストに入れる
                if (IsSkipFilter(data))
                {
                    // Filtered entries are dropped before allIndex is set, but ii still counts
                    // them, so the allIndex values of kept entries can have gaps.
                    continue;
                }

                // すべての中でのインデックス
                data.allIndex = ii;
                // NpcShopデータ
                data.npcShopData = npcShopData;

                // レア度(一番レア度の高いアイテム(報酬が複数ある場合は一番高いもの)のレア度を表示する)
                data.rareRank = rareRank;

                // 消費ゴールド
                data.costGold = questRewardData.costGold;
                // 消費クレジット
                data.costCasinoMedal = questRewardData.costCasinoMedal;
                // 所持ゴールド
                data.costExistGold = inventory.gold.money;
                // 所持クレジット
                data.costExistCasinoMedal = inventory.casinoMedal.money;
                // 必要素材
                // アイテム情報
                data.costItemDatas = new ItemData[questRewardData.costItemIds.Length];
                // Each cost array takes its length from its own master array, while the loop runs
                // over the length of costItemIds and indexes the other arrays by the same jj.
                data.costItemLevels = new int[questRewardData.costItemLevels.Length];
                data.costItemNums = new int[questRewardData.costItemNums.Length];
                data.costExistItemNums = new int[questRewardData.costItemNums.Length];
                for (int jj = 0; jj < data.costItemDatas.Length; ++jj)
                {
                    data.costItemLevels[jj] = questRewardData.costItemLevels[jj];
                    data.costItemNums[jj] = questRewardData.costItemNums[jj];

                    int itemId = questRewardData.costItemIds[jj];

                    if (itemId != 0)
                    {
                        ItemData itemData = masterDatas.masterItemData.GetById(itemId);
                        // costItemLevel is set before each bag check so that GetBagExistCount can
                        // ignore copies below the required level.
                        args.costItemLevel = data.costItemLevels[jj];
                        data.costItemDatas[jj] = itemData;
                        // The owned count is worked out by the bag, with GetBagExistCount as the
                        // per-item callback and args passed by ref.
                        data.costExistItemNums[jj] = inventory.bag.CheckExistCountByMstId(itemId, ref args, GetBagExistCount);
                    }
                }
                // --ショップメニュー一覧データに関するロジック

                // charge入ったらここで情報をセットする
                // 残回数
                data.nowCharge = 0;
                // 上限回数
                data.maxCharge = -1;
                // 制限残り時間
                data.limitTime = -1f;
                // チャージ種別
                data.chargeType = QuestRewardChargeType.Free;

                // チャージ情報のあるものは情報を反映する
                RewardWithChargeParameter chargeParam = GetRewardWithCharge(chargeList, questRewardData.id);
                // Without a matching charge entry the defaults stand: free charge type, no cap
                // (-1) and no time limit (-1).
                if (chargeParam != null)
                {
                    // 残回数
                    data.nowCharge = chargeParam.NowCharge;
                    // 上限回数
                    data.maxCharge = chargeParam.MaxCharge;
                    // チャージ種別
                    data.chargeType = chargeParam.ChargeType;

                    // A value of 0 means no end time and leaves limitTime at -1. Otherwise
                    // limitTime becomes the seconds until the end: 90 if the end is 90 seconds
                    // after serverDateTime, clamped to 0 if the end has already passed.
                    long millisecond = chargeParam.TimeLimit.ticksOfUniversalTime;
                    if (millisecond != 0)
                    {
                        DateTime endTime = ServerTime.UtcTicksToServerTime(millisecond);
                        TimeSpan span = endTime - serverDateTime;
                        data.limitTime = (float) span.TotalSeconds;
                        if (data.limitTime < 0)
                        {
                            data.limitTime = 0.0f;
                        }
                    }
                }
                // Only entries that passed the filter reach records.
                records.Add(data);
            }

            // ソートを行なってからリストに表示する
            Sort();
        }

        /// <summary>
        /// フィルタリストのセット
        /// </summary>
        public void SetFilterList(SortFilterTypeData[] filterList)
        {
            // Only stored here; Load reads it when filtering.
            _filterList = filterList;
        }

        public SortFilterTypeData[] GetFilterList()
        {
            return _filterList;
        }

        public void SetSortType(NpcShopSortType sortType)
        {
            // Only stored here; Load applies it when it calls Sort.
            _sortType = sortType;
        }

        public NpcShopSortType GetSortType()
        {
            return _sortType;
        }

        /// <summary>
        /// フィルターリストに一致するならばスキップするか
        /// </summary>
        private bool IsSkipFilter(UINpcShopItemData data)
        {
            // An entry is skipped if any reward item fails the filter check. It is also skipped if
            // a filter is set and the entry has any recipe, skill, or positive amount or quota
            // reward. With an empty filter list, only the item check can skip.
            for (int ii = 0; ii < data.rewardItemDatas.Length; ++ii)
            {
                ItemData itemData = data.rewardItemDatas[ii];

                if (itemData != null)
                {
                    bool isSkip = LegacyUISortFilterItem.IsSkipFilter(itemData, _filterList);

                    if (isSkip)
                    {
                        return true;
                    }
                }
            }

            // Recipes are dropped whenever any filter is set, whatever the filter contains.
            for (int ii = 0; ii < data.rewardRecipeDatas.Length; ++ii)
            {
                RecipeData recipeData = data.rewardRecipeDatas[ii];

                if (recipeData != null && _filterList.Length > 0)
                {
                    return true;
                }
            }

            for (int ii = 0; ii < data.rewardSkillDatas.Length; ++ii)
            {
                SkillData skillData = data.rewardSkillDatas[ii];

                if (skillData != null && _filterList.Length > 0)
                {
                    // フィルターはアイテム扱いになっているのでこれ以下の項目の場合は絶対に表示させないようにする
                    return true;
                }
            }

            // Any positive amount reward excludes the entry once a filter is set. So under a
            // filter, only entries whose rewards are items alone can be listed.
            if (data.rewardGold > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardGem > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardKariGold > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardLike > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardCasinoMedal > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardExp > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardMarketExhibitQuota > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardComposeQuota > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardBagQuota > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardBondQuota > 0 && _filterList.Length > 0)
            {
                return true;
            }

            if (data.rewardWarehouseQuota > 0 && _filterList.Length > 0)
            {
                return true;
            }

            return false;
        }

        private void Sort()
        {
            // Sort types not listed here leave records in load order.
            switch (GetSortType())
            {
                case NpcShopSortType.IdAsc:
                    records.Sort(UINpcShopItemSort.CompareByIdAsc);
                    break;

                case NpcShopSortType.IdDesc:
                    records.Sort(UINpcShopItemSort.CompareByIdDesc);
                    break;

                case NpcShopSortType.RareRankAsc:
                    records.Sort(UINpcShopItemSort.CompareByRareRankAsc);
                    break;

                case NpcShopSortType.RareRankDesc:
                    records.Sort(UINpcShopItemSort.CompareByRareRankDesc);
                    break;
            }
        }

        /// <summary>
        /// Linear search that returns the first charge entry for the reward id. It returns null
        /// when the list is null or has no match.
        /// </summary>
        private RewardWithChargeParameter GetRewardWithCharge(RewardWithChargeParameter[] chargeList, int questRewardId)
        {
            if (chargeList != null)
            {
                for (int jj = 0; jj < chargeList.Length; ++jj)
                {
                    RewardWithChargeParameter param = chargeList[jj];

                    if (param.QuestRewardID == questRewardId)
                    {
                        return param;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// バッグにあるアイテムの個数
        /// </summary>
        private int GetBagExistCount(UniqueItemData item, ref CheckExistCountCallbackArgs args)
        {
            // Returns how much of one bag entry counts toward a cost. Entries equipped on a
            // character, attached to a slot or locked count 0.
            int characterId = args.saveData.GetEquipCharacterId(item.uniqueId);
            if (characterId != 0)
            {
                return 0;
            }

            // --スロットにつけてあるもの
            if (item.IsAttachEquipSlot())
            {
                return 0;
            }

            // --ロック中のもの
            if (item.locked)
            {
                return 0;
            }

            // --スロットのコアパーツ
            ItemData itemData = item.GetItemData(args.masterDatas);
            // For a stackable core, attached copies are subtracted: stack 5 with 2 attached counts
            // 3, and with all attached it counts 0. This branch returns before the level check
            // below.
            if (itemData.IsEquipSlotCore())
            {
                // スタック可能な場合
                if (itemData.IsStack())
                {
                    // アタッチ済みの個数
                    int attachCount = args.inventory.bag.GetAttachEquipSlotCount(item.uniqueId);
                    // 個数
                    int itemStack = item.stack;

                    // アタッチされている個数を引いている
                    itemStack -= attachCount;
                    if (itemStack < 1)
                    {
                        return 0;
                    }

                    return itemStack;
                }

                // スタック出来ない場合
                // 一つでもアタッチされているならカウントしない
                if (args.inventory.bag.IsAttachEquipSlot(item.uniqueId))
                {
                    // A non-stackable core counts nothing once it is attached at all; if
                    // unattached, it falls through to the level check.
                    return 0;
                }
            }

            // --NPCショップの必須Lvに足りていないもの
            if (item.buildup < args.costItemLevel)
            {
                // Copies whose buildup is below the required cost level count 0.
                return 0;
            }

            return item.stack;
        }

        /// <summary>
        /// Context passed by ref to GetBagExistCount. Load fills the first three fields once and
        /// costItemLevel once per cost item.
        /// </summary>
        private struct CheckExistCountCallbackArgs
        {
            public MasterDatas masterDatas;
            public SaveData    saveData;
            public Inventory   inventory;
            public int         costItemLevel;
        }
    }
}
