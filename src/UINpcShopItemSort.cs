/*
 * Comparison functions for List.Sort on NPC shop entries, one for each sort type the entry list
 * supports. Each chained comparer applies its keys in turn and returns the first nonzero
 * difference. The last key is allIndex, the position before filtering, so entries that tie on
 * every other key keep their load order. Single-key comparers return a plain difference of two
 * integers; swapping the operands reverses the order.
 */
namespace Briletro
{
    public class UINpcShopItemSort
    {
        /// <summary>
        /// Key order: family ascending, then item id ascending, then allIndex ascending.
        /// </summary>
        public static int CompareByIdAsc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // アイテムマスタのファミリー順
            int sub = CompareByItemFamilyAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // アイテムマスタのMstId
            sub = CompareByItemIdAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // リストの順番
            sub = CompareByItemAllIndexAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // Reached only when allIndex also ties, so the result is 0.
            return sub;
        }

        /// <summary>
        /// Family is descending here, while item id and allIndex stay ascending.
        /// </summary>
        public static int CompareByIdDesc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // アイテムマスタのファミリー順
            int sub = CompareByItemFamilyDesc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // アイテムマスタのMstId
            sub = CompareByItemIdAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // リストの順番
            sub = CompareByItemAllIndexAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            return sub;
        }

        /// <summary>
        /// Rarity ascending, then family, item id and allIndex, each ascending.
        /// </summary>
        public static int CompareByRareRankAsc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // アイテムマスタのレア度
            int sub = CompareByItemRareRankAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // アイテムマスタのファミリー順
            sub = CompareByItemFamilyAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // アイテムマスタのMstId
            sub = CompareByItemIdAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // リストの順番
            sub = CompareByItemAllIndexAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            return sub;
        }

        /// <summary>
        /// Rarity descending; ties then break on family, item id and allIndex, as in
        /// CompareByRareRankAsc.
        /// </summary>
        public static int CompareByRareRankDesc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // アイテムマスタのレア度
            int sub = CompareByItemRareRankDesc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // アイテムマスタのファミリー順
            sub = CompareByItemFamilyAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // アイテムマスタのMstId
            sub = CompareByItemIdAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            // リストの順番
            sub = CompareByItemAllIndexAsc(lhs, rhs);

            if (sub != 0)
            {
                return sub;
            }

            return sub;
        }

        /// <summary>
        /// フィルターされる前のインデックスの昇順ソート
        /// </summary>
        public static int CompareByItemAllIndexAsc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // The sign sets the order: allIndex 3 against 7 gives -4, so 3 sorts first.
            return lhs.allIndex - rhs.allIndex;
        }

        /// <summary>
        /// フィルターされる前のインデックスの降順ソート
        /// </summary>
        public static int CompareByItemAllIndexDesc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // Swapped operands: allIndex 3 against 7 gives 4, so 7 sorts first.
            return rhs.allIndex - lhs.allIndex;
        }

        /// <summary>
        /// アイテムのMstIDの昇順ソート
        /// </summary>
        public static int CompareByItemIdAsc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // Lower item id first; entries whose icon was never set keep the default itemId of the
            // data class.
            return lhs.itemId - rhs.itemId;
        }

        /// <summary>
        /// アイテムのMstIDの降順ソート
        /// </summary>
        public static int CompareByItemIdDesc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            return rhs.itemId - lhs.itemId;
        }

        /// <summary>
        /// アイテムのレア度の昇順ソート
        /// </summary>
        public static int CompareByItemRareRankAsc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // rareRank here is the highest rarity among the reward items and skills, as set in
            // Load.
            return lhs.rareRank - rhs.rareRank;
        }

        /// <summary>
        /// アイテムのレア度の降順ソート
        /// </summary>
        public static int CompareByItemRareRankDesc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            return rhs.rareRank - lhs.rareRank;
        }

        /// <summary>
        /// アイテムのファミリーの昇順ソート
        /// </summary>
        public static int CompareByItemFamilyAsc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            // Compares the enum's numeric values, so the values assigned to each family set the
            // order.
            return (int)lhs.itemFamily - (int)rhs.itemFamily;
        }

        /// <summary>
        /// アイテムのファミリーの降順ソート
        /// </summary>
        public static int CompareByItemFamilyDesc(UINpcShopItemData lhs, UINpcShopItemData rhs)
        {
            return (int)rhs.itemFamily - (int)lhs.itemFamily;
        }
    }
}
