/*
 * Trigger kinds are numbered in declaration order starting from None 0. The members without a
 * summary continue that count, so CharacterActionEvent is 6 and GroupBattleWarp is 11. Inserting a
 * member before the end would shift every value after it.
 */
namespace Briletro
{
    /// <summary>
    /// マップトリガータイプ
    /// </summary>
    public enum MapTriggerType
    {
        None = 0,
        /// <summary>空間魔術</summary>
        Warp,
        /// <summary>任務</summary>
        Quest,
        /// <summary>マップ</summary>
        Map,
        /// <summary>アクター</summary>
        Actor,
        /// <summary>協力者マッチング</summary>
        Matching,
        CharacterActionEvent,
        Ambient,
        HousingWarp,
        PartyMatching,
        ActionPoint,
        GroupBattleWarp,
    }
}
