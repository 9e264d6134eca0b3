/*
 * The explicit values 1 to 3 leave 0 unnamed, so the default value is no member.
 */
namespace Briletro
{
    public enum ApplyPvPBattleReason
    {
        // 戦闘申請成功
        Success = 1,

        // 戦闘対象者が選択を拒否した
        SelectCancel = 2,

        // 時間切れ
        AutoCancel = 3,
    }
}
