namespace Briletro {
	/// <summary>
	/// The byte type limits the operation codes to 0 through 255, and no value is 0.
	/// </summary>
	public enum CommunityContactBlockOperationCode : byte
    {
        /// <summary>
        /// ブロック
        /// </summary>
        Block = 1,
        /// <summary>
        /// ブロック解除
        /// </summary>
        BlockCancel = 2,

        /// <summary>
        /// ブロック中フィードバック通知
        /// </summary>
        BlockListInfo = 3,

        /// <summary>
        /// コンタクトリスト取得
        /// </summary>
        GetContactList = 4,
	}

}
