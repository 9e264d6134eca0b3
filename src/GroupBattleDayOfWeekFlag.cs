namespace Briletro
{
    /// <summary>
    /// 大規模放出ミッション開催曜日のビットフラグ
    /// </summary>
    public enum GroupBattleDayOfWeekFlag
    {
        /// <summary>
        /// Each day is one bit, and the bit index for a day equals its System.DayOfWeek value, with
        /// Sunday as 0. Every day together is 0x7F, and None (0) means no day at all.
        /// </summary>
        None        = 0,
        Sunday      = 1 << 0,   // 日曜日
        Monday      = 1 << 1,   // 月曜日
        Tuesday     = 1 << 2,   // 火曜日
        Wednesday   = 1 << 3,   // 水曜日
        Thursday    = 1 << 4,   // 木曜日
        Friday      = 1 << 5,   // 金曜日
        Saturday    = 1 << 6,   // 土曜日
    }
}
