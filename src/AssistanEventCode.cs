namespace Briletro
{
    /// <summary>
    /// アシスタントイベントコード
    /// </summary>
    public enum AssistanEventCode
    {
        /// <summary>
        /// 依頼承諾通知
        /// </summary>
        Accepted = 0,

        /// <summary>
        /// キャンセル通知
        /// </summary>
        Cancel = 1,

        /// <summary>
        /// 申請不成立通知
        /// </summary>
        Failed = 2,
    }
}
