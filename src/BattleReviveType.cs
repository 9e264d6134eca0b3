/*
 * Revive kinds; None is 0, followed by four revive methods numbered 1 to 4.
 */
namespace Briletro
{
    public enum BattleReviveType
    {
        None = 0,
        FreeRevive,
        GemRevive,
        LevelFreeRevive,
        ItemRevive,
    }
}
