/*
 * Three enums for achievement missions: day-of-week bits, display-tab bits, and a mission category
 * with explicit numbers. In the two flag enums each member has its own bit, so members can be OR'd
 * together, and the category values stay the same even if members are reordered.
 */
namespace Briletro
{
    /// <summary>
    /// 実績ミッション曜日フラグ
    /// </summary>
    public enum MissionAchievementDayOfWeekFlag
    {
        /// <summary>
        /// Sunday is bit 0 and Saturday is bit 6, the same order as System.DayOfWeek, so 1 &lt;&lt;
        /// (int)day gives the flag for a day; Monday through Friday OR'd together is 62.
        /// </summary>
        None    = 0,
        Sunday   = 1 << 0,
        Monday   = 1 << 1,
        Tuesday  = 1 << 2,
        Wednesday = 1 << 3,
        Thursday  = 1 << 4,
        Friday   = 1 << 5,
        Saturday = 1 << 6,
    }

    /// <summary>
    /// 実績ミッション表示タブ定義
    /// </summary>
    public enum MissionAchievementFlag
    {
        None = 0,
        Daily = 1 << 0,
        Weekly = 1 << 1,
        Fixed  = 1 << 2,
    }

    /// <summary>
    /// 実績ミッション種別
    /// </summary>
    public enum MissionAchievementMissionCategory
    {
        None = 0,
        BattleCount = 1,
        HarvestCount = 2,
        LikeCount = 3,
        ItemSynthesisCount = 4,
        BondContribution = 5,
        Chat = 6,
        ScreenShot = 7,
        ReceiveAssistant = 8,
        DailyAllComplete = 9,
        DailyCompleteCount = 10,
        WeeklyAllComplete = 11,
        PresentCount = 12,
        BuildUpWeapon = 13,
        BuidUpPartner = 14,
        BuidUpSkill = 15,
        PvP = 16,
        LimitBreak = 17,
        QuestEvent = 18,
        KillByEnemyId = 19,
    }
}
