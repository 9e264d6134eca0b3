/*
 * Battle outcomes spaced by ten: None 0, Win 10, Lose 20, Escape 30.
 */
namespace Briletro
{
    public enum BattleResultType
    {
        None = 0,
        Win = 10,
        Lose = 20,
        Escape = 30,
    }
}
