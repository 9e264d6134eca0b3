namespace Briletro
{
    /// <summary>
    /// フレンド状態
    /// </summary>
    public enum FriendState : byte
    {
        /// <summary>
        /// Byte-sized with implicit values. Refused is 0, which is also the default, so an unset
        /// state reads as refused.
        /// </summary>
        Refused,    // どちらかからの拒否状態
        Friend,     // 相互にフレンド登録
        Follower,   // フォロワー
        Follow,     // フォロー
    }

    /// <summary>
    /// フレンドリスト要求コード一覧
    /// </summary>
    public enum FriendRequest
    {
        /// <summary>
        /// NoRequest is 0, so a default value means no request is pending.
        /// </summary>
        NoRequest,
        Attract,    // 引き合わせ
        Relation,   // 関係性
        Talk,       // 会話
        Mood,       // 気持ち
        UnreadLog,  // 未読のログ
        PastLog,    // すでに読んだログ
    }

    /// <summary>
    /// フレンドリスト共通リザルト
    /// </summary>
    public enum FriendResponse
    {
        /// <summary>
        /// ResponseWaiting is 0 and Success is 1. Codes from 2 upward are errors with explicit
        /// values, so their numbers stay fixed even if members are reordered.
        /// </summary>
        ResponseWaiting,                // レスポンス待ち
        Success,                        // 成功
        UndefinedError = 2,             // 原因が特定できないエラー
        PartnerIsNotExisting = 3  ,     // 相手がいない
        InvalidPartnetId = 4  ,         // 相手のIDが不正
        InvalidFriendId = 5  ,          // 相手のフレンドIDが条件を満たしていない
        SameStateDesignation = 6  ,     // 現在の状態に対して同じ変更を要求している
        ImpossibleState = 7  ,          // 未定義の状態を要求している
        AccessIsBusy = 8  ,             // フレンドリストアクセス中
        AlreadyRegistered = 9  ,        // 既に登録済み
        InvalidMessage = 10  ,          // メッセージが条件を満たしていない
        NoEstablishment= 11  ,          // 成立していない
        NotFoundStamp= 12  ,            // スタンプが見つからない
        ReachLimit = 13  ,              // 指定した配列の数が上限に達している
        Block = 14  ,                    // ブロックの場合
    }
}
