/*
 * Reasons shown when a battle ends; the zero default is Unkinown.
 */
namespace Briletro
{
    public enum BattleFinishedDisplayReason
    {
        Unkinown = 0,
        Win,
        NextWave,
        Escape,
        Lose,
        WatchFinish,
    }
}
