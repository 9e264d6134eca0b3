/*
 * Bet kinds are numbered from 1, so 0 is no member. Num aliases Single, which makes both 18, the
 * number of distinct kinds.
 */
namespace Briletro
{
    public enum BettingRule
    {
        Red = 1,
        Black,
        Odd,
        Even,
        High,
        Low,
        DozenFirst,
        DozenSecond,
        DozenThird,
        ColumnLeft,
        ColumnCenter,
        ColumnRight,
        Line,
        Corner,
        Street,
        VerticalSplit,
        HorizontalSplit,
        Single,
        Num = Single,
    }
}
