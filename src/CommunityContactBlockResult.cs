namespace Briletro {
	/// <summary>
	/// This is a byte-sized result code where 0 is Success and any nonzero value is a failure
	/// reason.
	/// </summary>
	public enum CommunityContactBlockResult : byte
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 失敗
        /// </summary>
        Failure = 1,
        /// <summary>
        /// フレンドID不正
        /// </summary>
        InvalidCharacterId = 2,
        /// <summary>
        /// すでに登録済み
        /// </summary>
        AlreadyRegisteredBlockList = 3,
        /// <summary>
        /// すでにブロック解除
        /// </summary>
        AlreadyBlockCancel = 4,

        /// <summary>
        /// 上限数登録
        /// </summary>
        BlockUpperLimit = 5,
	}

	/// <summary>
	/// The values are implicit, so InOutDateDesc is 0 and LastMsgDateDesc is 1. Inserting a new
	/// value above either one renumbers them.
	/// </summary>
	public enum CommunityFirendSortFilterType
	{
		/// <summary>
		///申請を承認したら、繋がった時間の新しい順にする
		/// </summary>
		InOutDateDesc,

		/// <summary>
		/// 繋がってるフレンドのEXでメッセージが最後に送られた時間にする。
		/// パートナー1週間ログインしなかったら、週次の更新バッチで、そのフレンドのリストの順番をInOutDateDescの順番で入れる
		/// </summary>
		LastMsgDateDesc,
		LevelDescending,
		LevelAscending,
	}

	/// <summary>
	/// This struct holds one follower's partner id and name.
	/// </summary>
	public struct CommunityFollowerInfo
	{
		public int partnerId;
		public string name;
	}

	/// <summary>
	/// The values are implicit from 0. Max equals 3, the count of real filters, so it must stay
	/// last.
	/// </summary>
	public enum CommunityFriendFilterType
	{
		/// <summary>
		/// すべて
		/// </summary>
		Friend,
		/// <summary>
		/// 現在登録中リスト
		/// </summary>
		Follow,
		/// <summary>
		/// アクセスしたユーザのプレイヤーフレンド
		/// </summary>
		Follwer,
		/// <summary>
		/// カウント
		/// </summary>
		Max,
	}
}
