namespace Briletro
{
    /// <summary>
    /// アシスタントリクエストコード
    /// </summary>
    public enum AssistantReqCode
    {
        /// <summary>
        /// 申請
        /// </summary>
        Application = 0,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel = 1,

        /// <summary>
        /// 参照
        /// </summary>
        Reference = 2,
    }
}
