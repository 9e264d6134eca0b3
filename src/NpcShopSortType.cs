/*
 * None is -1, so the default value 0 is IdAsc; Max equals 4.
 */
namespace Briletro {
    public enum NpcShopSortType {
        None = -1,
        IdAsc = 0,
        IdDesc = 1,
        RareRankAsc = 2,
        RareRankDesc = 3,

        Max
    }
}
