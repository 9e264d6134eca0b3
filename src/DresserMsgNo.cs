namespace Briletro
{
    /// <summary>
    /// ドレッサー(メニュー)メッセージ番号
    /// </summary>
    public static class DresserMsgNo
    {
        /// <summary>
        /// 太文字の説明文
        /// </summary>
        public const int DRESSER_MENU_TITLE = 1;

        /// <summary>
        /// 「選択を決定」
        /// </summary>
        public const int DRESSER_MENU_DECISION = 2;

        /// <summary>
        /// ポップアップタイトル「注意」
        /// </summary>
        public const int DRESSER_MENU_POPUP_TITLE_ATTENTION = 3;

        /// <summary>
        /// ポップアップタイトル「確認」
        /// </summary>
        public const int DRESSER_MENU_POPUP_TITLE_CONFIRM = 4;

        /// <summary>
        /// ポップアップタイトル「完了」
        /// </summary>
        public const int DRESSER_MENU_POPUP_TITLE_COMPLETE = 5;

        /// <summary>
        /// ポップアップタイトル「登録完了」
        /// </summary>
        public const int DRESSER_MENU_POPUP_TITLE_REGISTERED = 6;

        /// <summary>
        /// ポップアップ「選択した装備一覧」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_SELECTED = 7;

        /// <summary>
        /// ポップアップ「確認メッセージ」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_CONFIRM = 8;

        /// <summary>
        /// ポップアップ「完了メッセージ」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_COMPLETE = 9;

        /// <summary>
        /// ポップアップ「登録完了メッセージ」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_REGISTERED = 10;

        /// <summary>
        /// ポップアップタイトル「失敗メッセージ」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_FAILURE = 11;

        /// <summary>
        /// ポップアップ「失敗一覧」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_FAILURE_LIST = 12;

        /// <summary>
        /// ポップアップ「装備」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_EQUIP = 13;

        /// <summary>
        /// ポップアップ「コア」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_CORE = 14;

        /// <summary>
        /// ポップアップ「強化数」
        /// </summary>
        public const int DRESSER_MENU_POPUP_MSG_CONFIRM_BUILDUP = 15;
    }
}
