namespace Briletro
{
    /// <summary>
    /// 絆加入メニューのメッセージのNo
    /// </summary>
    public static class BondInviteMenuMsgNo
    {
        /// <summary> 加入確認 </summary>
        public const int BOND_INVITE_MENU_MSG_ALERT_INVITE_ACCEPT = 1;

        /// <summary> 通信できない </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_CONNECT = 2;

        /// <summary> 絆のデータがない </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_NOT_FOUND = 3;

        /// <summary> 加入できない </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_NOT_AFFILIATION = 4;

        /// <summary> 絆が他の絆に加入 </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_TARGET_AFFILIATE = 5;

        /// <summary> 通信に失敗 </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_NOT_CONNECT = 6;

        /// <summary> 自分側の機能制限 </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_MYLIMIT = 7;

        /// <summary> 相手側のメンテ中 </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_SERVER_BUSY = 8;

        /// <summary> 自分がリーダでない </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_NOT_LEADER = 9;

        /// <summary> 絆の所属数上限 </summary>
        public const int BOND_INVITE_MENU_MSG_ERROR_BOND_LIMIT = 10;

        /// <summary> 加入キャンセル確認 </summary>
        public const int BOND_INVITE_MENU_MSG_INFO_CANCEL = 11;

        /// <summary> 加入に成功 </summary>
        public const int BOND_INVITE_MENU_MSG_INFO_JOIN = 12;

        /// <summary> この絆に加入しますか </summary>
        public const int BOND_INVITE_MENU_MSG_INFO_INVITE = 13;

        /// <summary> 絆の所属数上限 </summary>
        public const int BOND_INVITE_MENU_MSG_ERROE_TARGET_BOND_LIMIT = 14;
    }
}
