/*
 * Values 1 to 4 and 101 match NumbersMatchDigitType's One to Four and NotMatch.
 */
namespace Briletro {
    public enum NumbersRewardRankType
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        ParticipationAward = 101,
    }
}
