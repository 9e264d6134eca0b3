/*
 * Battle rule switches as bit flags on bits 0 to 17, combined with |. For example, PartyOnly |
 * EscapeDisabled is 8 | 128 = 136. Bit 17 is the highest, so every combination fits in the
 * int-backed enum.
 */
namespace Briletro
{
    public enum BattleRegulationFlag
    {
        None = 0,
        PartnerDisabled = 1 << 0,
        PlayerPartyRefresh = 1 << 1,
        SkillPalleteFixedOrder = 1 << 2,
        PartyOnly = 1 << 3,
        WaitBattle = 1 << 4,
        EnemyRandomSort = 1 << 5,
        ReviveDisabled = 1 << 6,
        EscapeDisabled = 1 << 7,
        ItemDisabled = 1 << 8,
        Visible = 1 << 9,
        CriticalDisabled = 1 << 10,
        StayAfterDie = 1 << 11,
        JoinByTouchingSymbolIsForbidden = 1 << 12,
        AllDestroyLimit = 1 << 13,
        GetExpLevelBonus = 1 << 14,
        PvPBattle = 1 << 15,
        BattleAfterSituRevival = 1 << 16,
        RaidBattle = 1 << 17,
    }
}
