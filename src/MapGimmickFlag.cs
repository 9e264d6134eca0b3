/*
 * Gimmick options as separate bits; for example Visible|LocalShop is 1 + 8 = 9.
 */
namespace Briletro
{
    public enum MapGimmickFlag
    {
        None = 0,
        Visible = 1 << 0,
        DisplayName = 1 << 1,
        Reserve1 = 1 << 2,
        LocalShop = 1 << 3,
        OpenCloseGimmick = 1 << 4,
    }
}
