/*
 * Orders item arrays by a chain of comparers. SetItemSortType replaces _itemSortConditions with a
 * primary key followed by tiebreakers. ExecuteItemSort then sorts the first itemNum entries
 * through ItemSortCompare, which walks that chain. The stat sort types compare each item's
 * sortCacheData, so CacheBySortType must run with the same sort type first, or those comparers
 * read whatever value was stored last. The family, rare rank and category comparers read each
 * item's itemData field directly instead of calling GetItemData.
 */
using System;

namespace Briletro
{
    public class ItemSort
    {
        /// <summary>
        /// Number of live entries in _itemSortConditions; ItemSortCompare reads only indices below
        /// it.
        /// </summary>
        int _itemSortConditionNum;
        /// <summary>
        /// Six entries, the most any case of SetItemSortType adds; a seventh AddItemSortCallback
        /// call without clearing would index past the array and throw.
        /// </summary>
        SortCallback<UniqueItemData>[] _itemSortConditions = new SortCallback<UniqueItemData>[6];






        public void ExecuteItemSort(UniqueItemData[] items, int itemNum)
        {
            // Passes 0 and itemNum as the range, so entries past itemNum are not touched; with an
            // empty chain every pair compares equal.
            SortHelper.Sort(items, 0, itemNum, ItemSortCompare);
        }

        public void ClearItemSort()
        {
            // Only resets the count; old delegates stay in the array, are ignored, and are
            // overwritten by the next additions.
            _itemSortConditionNum = 0;
        }


        public void AddItemSortCallback(SortCallback<UniqueItemData> callback)
        {
            // Conditions apply in the order added, so the first one added is the primary key.
            _itemSortConditions[_itemSortConditionNum++] = callback;
        }

        public void SetItemSortType(ItemSortType sortType)
        {
            // Clearing first means each call replaces the previous chain instead of extending it,
            // and an unlisted sort type leaves the chain empty.
            ClearItemSort();
            switch (sortType)
            {
                default:
                    break;

                // Family, then master id, buildup, stack and uniqueId; the final uniqueId key
                // separates any two entries whose uniqueIds differ, so ties never fall back to
                // input order.
                case ItemSortType.DefaultAsc:
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.DefaultDesc:
                    // Only the family key is reversed; within a family, items still run ascending
                    // by id, buildup, stack and uniqueId.
                    AddItemSortCallback(CompareByItemFamilyDesc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.ObtainedTimeAsc:
                    // Each case from here puts its own key first and reuses the default ascending
                    // chain as tiebreakers, giving six conditions.
                    AddItemSortCallback(CompareByItemObtainedTimeAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.ObtainedTimeDesc:
                    AddItemSortCallback(CompareByItemObtainedTimeDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.RareRankAsc:
                    // Rare rank sorts need itemData set on every item, because the comparer reads
                    // it without calling GetItemData.
                    AddItemSortCallback(CompareByItemRareRankAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.RareRankDesc:
                    AddItemSortCallback(CompareByItemRareRankDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.LimitBreakAsc:
                    AddItemSortCallback(CompareByLimitBreakAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.LimitBreakDesc:
                    AddItemSortCallback(CompareByLimitBreakDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.LevelAsc:
                    // The level cases leave buildup out of the tiebreakers since it is already the
                    // primary key, giving five conditions.
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.LevelDesc:
                    AddItemSortCallback(CompareByItemLevelDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.TotalPowerAsc:
                    // The stat cases from here on compare sortCacheData, which CacheBySortType
                    // fills for these types only.
                    AddItemSortCallback(CompareByItemTotalPowerAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.TotalPowerDesc:
                    AddItemSortCallback(CompareByItemTotalPowerDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.PhysicalAttackAsc:
                    AddItemSortCallback(CompareByItemPhysicalAttackAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.PhysicalAttackDesc:
                    AddItemSortCallback(CompareByItemPhysicalAttackDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.MagicAttackAsc:
                    AddItemSortCallback(CompareByItemMagicAttackAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.MagicAttackDesc:
                    AddItemSortCallback(CompareByItemMagicAttackDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.PhysicalDefenseAsc:
                    AddItemSortCallback(CompareByItemPhysicalDefenseAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.PhysicalDefenseDesc:
                    AddItemSortCallback(CompareByItemPhysicalDefenseDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.MagicDefenseAsc:
                    AddItemSortCallback(CompareByItemMagicDefenseAsc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;

                case ItemSortType.MagicDefenseDesc:
                    AddItemSortCallback(CompareByItemMagicDefenseDesc);
                    AddItemSortCallback(CompareByItemFamilyAsc);
                    AddItemSortCallback(CompareByItemIdAsc);
                    AddItemSortCallback(CompareByItemLevelAsc);
                    AddItemSortCallback(CompareByItemStackAsc);
                    AddItemSortCallback(CompareByItemUniqueIdAsc);
                    break;
            }
        }


        /// <summary>
        /// Writes the key for stat sort types into each item's sortCacheData; for any other type
        /// only the first loop runs and sortCacheData keeps its previous value. bag reaches only
        /// the total power routines.
        /// </summary>
        public void CacheBySortType(ItemSortType sortType, UniqueItemData[] items, int itemNum, MasterDatas masterDatas, ItemBag bag)
        {
            // Calls GetItemData on every item before any key below is computed; the return value
            // is not kept here.
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = items[i];
                item.GetItemData(masterDatas);
            }
            switch (sortType)
            {
                case ItemSortType.TotalPowerAsc:
                case ItemSortType.TotalPowerDesc:
                    for (int i = 0; i < itemNum; ++i)
                    {
                        UniqueItemData item = items[i];
                        CharacterStatusEquipParameter currentSlotUpStats = CharacterStatusUtil.GetEquipLevelupState(item, masterDatas);
                        // The higher network version threshold is tested first so its routine wins
                        // when both checks pass; only when neither passes is the total taken from
                        // the level-up stats fetched above.
                        if (GlobalData.gameConfigData.IsNetworkVersionLater(37))
                        {
                            item.sortCacheData = CharacterStatusUtil.GetTotalPowerForUniqueItemVersion3(item, masterDatas, bag);
                        }
                        else if (GlobalData.gameConfigData.IsNetworkVersionLater(16))
                        {
                            item.sortCacheData = CharacterStatusUtil.GetTotalPowerForUniqueItemVersion2(item, masterDatas, bag);
                        }
                        else
                        {
                            item.sortCacheData = currentSlotUpStats.GetTotalPower();
                        }
                    }
                    break;

                case ItemSortType.PhysicalAttackAsc:
                case ItemSortType.PhysicalAttackDesc:
                    for (int i = 0; i < itemNum; ++i)
                    {
                        UniqueItemData item = items[i];
                        // This case and the three after it each copy one field of the level-up
                        // stats into sortCacheData: attack, magicAttack, defense or magicDefense.
                        CharacterStatusEquipParameter currentSlotUpStats = CharacterStatusUtil.GetEquipLevelupState(item, masterDatas);
                        item.sortCacheData = currentSlotUpStats.attack;
                    }
                    break;

                case ItemSortType.MagicAttackAsc:
                case ItemSortType.MagicAttackDesc:
                    for (int i = 0; i < itemNum; ++i)
                    {
                        UniqueItemData item = items[i];
                        CharacterStatusEquipParameter currentSlotUpStats = CharacterStatusUtil.GetEquipLevelupState(item, masterDatas);
                        item.sortCacheData = currentSlotUpStats.magicAttack;
                    }
                    break;

                case ItemSortType.PhysicalDefenseAsc:
                case ItemSortType.PhysicalDefenseDesc:
                    for (int i = 0; i < itemNum; ++i)
                    {
                        UniqueItemData item = items[i];
                        CharacterStatusEquipParameter currentSlotUpStats = CharacterStatusUtil.GetEquipLevelupState(item, masterDatas);
                        item.sortCacheData = currentSlotUpStats.defense;
                    }
                    break;

                case ItemSortType.MagicDefenseAsc:
                case ItemSortType.MagicDefenseDesc:
                    for (int i = 0; i < itemNum; ++i)
                    {
                        UniqueItemData item = items[i];
                        CharacterStatusEquipParameter currentSlotUpStats = CharacterStatusUtil.GetEquipLevelupState(item, masterDatas);
                        item.sortCacheData = currentSlotUpStats.magicDefense;
                    }
                    break;
            }
        }


        /// <summary>
        /// Returns the first nonzero result in chain order; with equal families and master ids 5
        /// and 3, CompareByItemIdAsc gives 2, so lhs sorts after rhs. Zero means every condition
        /// tied or the chain is empty.
        /// </summary>
        int ItemSortCompare(UniqueItemData lhs, UniqueItemData rhs)
        {
            for (int i = 0; i < _itemSortConditionNum; ++i)
            {
                int rslt = _itemSortConditions[i](lhs, rhs);
                if (rslt != 0)
                {
                    return rslt;
                }
            }
            return 0;
        }

        public static int CompareByItemIdAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Ids 3 and 5 give -2, placing lhs first.
            return lhs.itemId - rhs.itemId;
        }

        public static int CompareByItemIdDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Swapped operands reverse the order; ids 3 and 5 give 2, placing the larger id first.
            return rhs.itemId - lhs.itemId;
        }

        public static int CompareByItemStackAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return lhs.stack - rhs.stack;
        }

        public static int CompareByItemStackDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.stack - lhs.stack;
        }

        public static int CompareByItemUniqueIdAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Uses explicit comparisons instead of subtraction and returns only -1, 0 or 1.
            if (lhs.uniqueId < rhs.uniqueId)
            {
                return -1;
            }
            if (lhs.uniqueId > rhs.uniqueId)
            {
                return 1;
            }
            return 0;
        }

        public static int CompareByItemUniqueIdDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Larger uniqueId first: lhs 9 against rhs 4 gives -1.
            if (rhs.uniqueId < lhs.uniqueId)
            {
                return -1;
            }
            if (rhs.uniqueId > lhs.uniqueId)
            {
                return 1;
            }
            return 0;
        }

        public static int CompareByItemObtainedTimeAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Earlier obtainedTime first, using the same three-way comparison.
            if (lhs.obtainedTime < rhs.obtainedTime)
            {
                return -1;
            }
            if (lhs.obtainedTime > rhs.obtainedTime)
            {
                return 1;
            }
            return 0;
        }

        public static int CompareByItemObtainedTimeDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Later obtainedTime first.
            if (rhs.obtainedTime < lhs.obtainedTime)
            {
                return -1;
            }
            if (rhs.obtainedTime > lhs.obtainedTime)
            {
                return 1;
            }
            return 0;
        }

        public static int CompareByItemRareRankAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Reads itemData.rareRank, so itemData must already be set on both items; ranks 2 and
            // 5 give -3.
            return lhs.itemData.rareRank - rhs.itemData.rareRank;
        }

        public static int CompareByItemRareRankDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.itemData.rareRank - lhs.itemData.rareRank;
        }

        public static int CompareByLimitBreakAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Orders by overLimit, the value CheckOverLimitCountByMstId takes the maximum of.
            return lhs.overLimit - rhs.overLimit;
        }

        public static int CompareByLimitBreakDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.overLimit - lhs.overLimit;
        }

        public static int CompareByItemLevelAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Despite the Level name, this orders by the buildup field.
            return lhs.buildup - rhs.buildup;
        }

        public static int CompareByItemLevelDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.buildup - lhs.buildup;
        }

        public static int CompareByItemTotalPowerAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Reads sortCacheData, so the result follows whichever sort type CacheBySortType last
            // used; the attack and defense comparers below do the same computation under other
            // names.
            return lhs.sortCacheData - rhs.sortCacheData;
        }

        public static int CompareByItemTotalPowerDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.sortCacheData - lhs.sortCacheData;
        }

        public static int CompareByItemPhysicalAttackAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return lhs.sortCacheData - rhs.sortCacheData;
        }

        public static int CompareByItemPhysicalAttackDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.sortCacheData - lhs.sortCacheData;
        }

        public static int CompareByItemMagicAttackAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return lhs.sortCacheData - rhs.sortCacheData;
        }

        public static int CompareByItemMagicAttackDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.sortCacheData - lhs.sortCacheData;
        }

        public static int CompareByItemPhysicalDefenseAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return lhs.sortCacheData - rhs.sortCacheData;
        }

        public static int CompareByItemPhysicalDefenseDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.sortCacheData - lhs.sortCacheData;
        }

        public static int CompareByItemMagicDefenseAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return lhs.sortCacheData - rhs.sortCacheData;
        }

        public static int CompareByItemMagicDefenseDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.sortCacheData - lhs.sortCacheData;
        }

        public static int CompareByItemCategoryAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Orders by itemData.itemCategory, which needs itemData set, as the family comparers
            // do.
            return lhs.itemData.itemCategory - rhs.itemData.itemCategory;
        }

        public static int CompareByItemCategoryDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            return rhs.itemData.itemCategory - lhs.itemData.itemCategory;
        }

        public static int CompareByItemFamilyAsc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Families 1 and 4 give -3, so family 1 comes first.
            return lhs.itemData.itemFamily - rhs.itemData.itemFamily;
        }

        public static int CompareByItemFamilyDesc(UniqueItemData lhs, UniqueItemData rhs)
        {
            // Reversed, so family 4 comes before family 1.
            return rhs.itemData.itemFamily - lhs.itemData.itemFamily;
        }


    }
}
