namespace Briletro
{
    /// <summary>
    /// 絆作成メニューのメッセージのNo
    /// </summary>
    public static class BondCreateMenuMsgNo
    {
        /// <summary> タイトル </summary>
        public const int BOND_CREATE_MENU_MSG_CREATE = 1;
        /// <summary> 作成確認 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_CREATE = 2;
        /// <summary> 名前入力エラー </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_NOINPUT = 3;

        /// <summary> 通信できない場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ERROR_CONNECT = 4;
        /// <summary> 既に存在する場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ERROR_EXIST = 5;
        /// <summary> 作成上限の場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ERROR_CREATE_LIMIT = 6;
        /// <summary> 利用できない場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ERROR_NOT_AVAILABLE = 7;
        /// <summary> 所属エラーの場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ERROR_NO_AFFILIATE = 8;
        /// <summary> 不明なエラーの場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ERROR_UNKNOWN = 9;

        /// <summary> 説明 </summary>
        public const int BOND_CREATE_MENU_MSG_INFO_CREATE = 10;

        /// <summary> 下のボタン </summary>
        public const int BOND_CREATE_MENU_MSG_EXTENSION_BUTTON = 11;

        /// <summary> 絆へのポイント投資の際のタイトル </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_INPUT_CONTRIBUTION_TITLE = 12;

        /// <summary> 絆へのポイント投資の際の本文 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_INPUT_CONTRIBUTION_MSG = 13;

        /// <summary> 絆がレベルの上限にいる場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_BOND_LV_LIMIT_TITLE = 14;

        /// <summary> 絆がレベルの上限にいる場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_BOND_LV_LIMIT_MSG = 15;

        /// <summary> すでに絆に所属している場合 </summary>
        public const int BOND_CREATE_MENU_MSG_ERROR_NO_AFFILIATE_MSG = 16;

        /// <summary> 絆へのポイント投資を実行する際の確認メッセージ-絆へのポイント投資の際のタイトル </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_CONTRIBUTION_TITLE = 17;

        /// <summary> 絆へのポイント投資を実行する際の確認メッセージ-絆へのポイント投資の際の本文 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_CONTRIBUTION_MSG = 18;

        /// <summary> レベルアップの成功確認 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_LVUP_TITLE = 19;

        /// <summary> レベルアップの成功確認 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_LVUP_MSG1 = 20;

        /// <summary> レベルアップの成功確認 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_LVUP_MSG2 = 21;

        /// <summary> レベルアップの失敗確認 </summary>
        public const int BOND_CREATE_MENU_MSG_ALERT_LVUP_FAILED = 22;

        /// <summary> 名前入力タイトル </summary>
        public const int BOND_CREATE_MENU_MSG_INPUT_NAME_TITLE = 23;

        /// <summary> 名前入力内容 </summary>
        public const int BOND_CREATE_MENU_MSG_INPUT_NAME_CONTENT = 24;

        /// <summary> 名前入力テキストフィールドプレースホルダー </summary>
        public const int BOND_CREATE_MENU_MSG_INPUT_NAME_PLACEHOLDER = 25;
    }
}
