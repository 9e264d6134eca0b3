/*
 * Cancel is 0, so Success 1, SelectCancel 2 and AutoCancel 3 match ApplyPvPBattleReason's numbers.
 */
namespace Briletro
{
    public enum ApplyPvPBattleInfoReason
    {
        //キャンセル
        Cancel,

        // 戦闘申請成功
        Success,

        // 戦闘対象者が選択を拒否した
        SelectCancel,

        // 時間切れ
        AutoCancel
    }
}
