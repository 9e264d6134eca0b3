/*
 * NPC options as single bits; Visible, DisplayName and LocalShop have the same values as in
 * MapGimmickFlag.
 */
namespace Briletro
{
    public enum MapNpcFlag
    {
        None = 0,
        Visible = 1 << 0,
        DisplayName = 1 << 1,
        NpcPc = 1 << 2,
        LocalShop = 1 << 3,
        Reserve2 = 1 << 4,
    }
}
