/*
 * Provides Comparison-style functions for ordering present-box entries, each returning negative,
 * zero or positive. Single-key comparers subtract one int field, or an enum cast to int, of the
 * two entries, and a descending comparer swaps the operands. Composite comparers try keys in turn
 * and move on only when the current key ties, ending on allIndex, which the obtained-time sorts
 * use alone.
 */
namespace Briletro
{
    public class UIPresentBoxItemSort
    {
        static public int CompareByObtainedTimeAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return CompareByItemAllIndexAsc(lhs, rhs);
        }

        static public int CompareByObtainedTimeDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return CompareByItemAllIndexDesc(lhs, rhs);
        }

        /// <summary>
        /// Orders by family, then by originalItemId, then by allIndex. With equal families and ids
        /// 5 and 3, the result is 2, so the entry with id 3 comes first.
        /// </summary>
        static public int CompareByIdAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            int ret;
            ret = CompareByItemFamilyAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemIdAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemAllIndexAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Only the family key is reversed; the id and allIndex keys stay ascending.
        /// </summary>
        static public int CompareByIdDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {

            int ret;
            ret = CompareByItemFamilyDesc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemIdAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemAllIndexAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Orders by rare rank first, then uses the same family, id and allIndex keys as
        /// CompareByIdAsc.
        /// </summary>
        static public int CompareByRareRankAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {

            int ret;
            ret = CompareByItemRareRankAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemFamilyAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemIdAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemAllIndexAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Orders by rare rank from highest to lowest; the family, id and allIndex tiebreaks stay
        /// ascending.
        /// </summary>
        static public int CompareByRareRankDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {

            int ret;
            ret = CompareByItemRareRankDesc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemFamilyAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemIdAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            ret = CompareByItemAllIndexAsc(lhs, rhs);
            if (ret != 0)
            {
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Subtracts the indices, so lhs 2 and rhs 7 give -5 and lhs sorts first.
        /// </summary>
        static public int CompareByItemAllIndexAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return lhs.allIndex - rhs.allIndex;
        }

        static public int CompareByItemAllIndexDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return rhs.allIndex - lhs.allIndex;
        }

        static public int CompareByItemIdAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return lhs.originalItemId - rhs.originalItemId;
        }

        static public int CompareByItemIdDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return rhs.originalItemId - lhs.originalItemId;
        }

        static public int CompareByItemRareRankAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return lhs.rareRank - rhs.rareRank;
        }

        static public int CompareByItemRareRankDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return rhs.rareRank - lhs.rareRank;
        }

        /// <summary>
        /// Enums are cast to int, so the order follows each member's underlying value rather than
        /// its name.
        /// </summary>
        static public int CompareByItemCategoryAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return (int)lhs.itemCategory - (int)rhs.itemCategory;
        }

        static public int CompareByItemCategoryDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return (int)rhs.itemCategory - (int)lhs.itemCategory;
        }
        static public int CompareByItemFamilyAsc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return (int)lhs.itemFamily - (int)rhs.itemFamily;
        }

        static public int CompareByItemFamilyDesc(UIPresentBoxItemData lhs, UIPresentBoxItemData rhs)
        {
            return (int)rhs.itemFamily - (int)lhs.itemFamily;
        }
    }
}
