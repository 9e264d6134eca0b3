/*
 * Comparison functions for sorting shop products by alchemyStoneShopData fields in ascending
 * order.
 */
namespace Briletro
{
public class WebShopChangeSort
{
    //デフォルトのソート方法
    //   1.alchemy_stone_shopのsort_idの昇順
    //   2.alchemy_stone_shopのidの昇順
    public static int CompareByDefaultAsc(WebShopProductData lhs, WebShopProductData rhs)
    {
        var result = CompareByAlchemyStoneShopSortIdAsc(lhs, rhs);
        if (result != 0)
        {
            return result;
        }

        result = CompareByAlchemyStoneShopIdAsc(lhs, rhs);
        return result;
    }

    public static int CompareByAlchemyStoneShopIdAsc(WebShopProductData lhs, WebShopProductData rhs)
    {
        return lhs.alchemyStoneShopData.id - rhs.alchemyStoneShopData.id;
    }

    public static int CompareByAlchemyStoneShopSortIdAsc(WebShopProductData lhs, WebShopProductData rhs)
    {
        // Subtraction ordering: a sortId of 3 against 5 gives -2, so lhs sorts first.
        return lhs.alchemyStoneShopData.sortId - rhs.alchemyStoneShopData.sortId;
    }
}
}
