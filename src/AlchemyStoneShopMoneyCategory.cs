/*
 * Money categories for the alchemy stone shop, numbered from 1.
 */
namespace Briletro
{
    public enum AlchemyStoneShopMoneyCategory
    {
        KariGold = 1,
        Like
    }
}
