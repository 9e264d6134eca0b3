namespace Briletro
{
    /// <summary>
    /// UIFriendTalkWindow描画に使われるレイアウトパラメータ(個別) インナー
    /// </summary>
    public class UIFriendTalkItemData
    {
        /// <summary>
        /// アイテムの種類
        /// </summary>
        public enum TalkItemKind
        {
            /// <summary>
            /// 通常会話
            /// </summary>
            Msg,
            /// <summary>
            /// スタンプ
            /// </summary>
            Stamp,
            /// <summary>
            /// 日付
            /// </summary>
            Date,
        }

        /// <summary>
        /// 個人の種類
        /// </summary>
        public enum TalkPersonKind
        {
            /// <summary>
            /// 友達
            /// </summary>
            Friend,
            /// <summary>
            /// プレイヤー
            /// </summary>
            Player,
            /// <summary>
            /// システム
            /// </summary>
            System,
        }
        public long TalkID;               // 会話ID
        public string Msg;                // 会話データ
        public int StampID;               // スタンプID
        public TalkItemKind ItemKind;     // 表示タイプ
        public TalkPersonKind PersonKind; // 個人

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UIFriendTalkItemData(long _talkID, string _msg, int _stampID, TalkItemKind _itemKind, TalkPersonKind _personKind)
        {
            this.TalkID = _talkID;
            this.Msg = _msg;
            this.StampID = _stampID;
            this.ItemKind = _itemKind;
            this.PersonKind = _personKind;
        }
    }
}
