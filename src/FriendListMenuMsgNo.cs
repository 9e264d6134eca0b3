/*
 * Holds the message numbers for the friend list and community screens as int constants in separate
 * numeric ranges. The root title and side menu use 1 to 3, the connecting notice and friend
 * removal use the 100s, the list screen uses 1001 to 1203, and the talk screen uses 2001. The
 * 3000s serve the new friend list, split by hundreds into popup buttons, block, unblock, follow,
 * unfollow, block list and contact list. Every value in the class is distinct. Because they are
 * const, each number is compiled into the code that reads it, so renumbering one takes effect only
 * where that code is rebuilt.
 */
namespace Briletro
{
    public static class FriendListMenuMsgNo
    {
        public const int FRIEND_LIST_MENU_MSG_ROOT_TITLE = 1;

        public const int FRIEND_LIST_MENU_MSG_SIDE_MENU_TALK = 2;
        public const int FRIEND_LIST_MENU_MSG_SIDE_MENU_REMOVE = 3;

        /// <summary>
        /// 101 opens the 100s range, and the removal dialog continues it at 102 to 105: title and
        /// message first, then the success and failure results.
        /// </summary>
        public const int FRIEND_LIST_MENU_MSG_CONNECTING = 101;

        public const int FRIEND_LIST_MENU_MSG_REMOVE_FRIEND_TITLE = 102;
        public const int FRIEND_LIST_MENU_MSG_REMOVE_FRIEND_MSG = 103;
        public const int FRIEND_LIST_MENU_MSG_REMOVE_SUCCESS = 104;
        public const int FRIEND_LIST_MENU_MSG_REMOVE_FAILED = 105;
        
        /// <summary>
        /// The list screen splits the 1000s into sub-ranges. 1001 and 1002 are the title and empty
        /// text, the 1100s are sort and filter, and 1201 to 1203 are each row's ID label and
        /// buttons.
        /// </summary>
        public const int FRIEND_LIST_MENU_MSG_LIST_TITLE = 1001;
        public const int FRIEND_LIST_MENU_MSG_LIST_EMPTY = 1002;

        /// <summary>
        /// These follow FriendListSortType's members InOutDateDesc (0) and LastMsgDateDesc (1) in
        /// name and order, so 1101 plus a sort value lands on the same-named constant.
        /// </summary>
        public const int FRIEND_LIST_MENU_MSG_LIST_SORT_IN_OUT_DATE_DESC = 1101;
        public const int FRIEND_LIST_MENU_MSG_LIST_SORT_LAST_MSG_DATE_DESC = 1102;

        public const int FRIEND_LIST_MENU_MSG_LIST_SORT = 1111;
        public const int FRIEND_LIST_MENU_MSG_LIST_FILTER = 1112;
        public const int FRIEND_LIST_MENU_MSG_LIST_UPDATE = 1113;

        /// <summary>
        /// The filter numbers line up with FriendState: Friend (1) plus 1120 is 1121, Follower (2)
        /// gives 1122 and Follow (3) gives 1123. Refused (0) would give 1120, which is not defined
        /// here.
        /// </summary>
        public const int FRIEND_LIST_MENU_MSG_LIST_FILTER_FRIEND = 1121;
        public const int FRIEND_LIST_MENU_MSG_LIST_FILTER_FOLLOWER = 1122;
        public const int FRIEND_LIST_MENU_MSG_LIST_FILTER_FOLLOW = 1123;

        public const int FRIEND_LIST_MENU_MSG_LIST_ID = 1201;
        public const int FRIEND_LIST_MENU_MSG_LIST_BUTTON_TALK = 1202;
        public const int FRIEND_LIST_MENU_MSG_LIST_BUTTON_REMOVE = 1203;

        /// <summary>
        /// 2001 is the only number in the 2000s.
        /// </summary>
        public const int FRIEND_LIST_MENU_MSG_TALK_BUTTON_CANCEL = 2001;

        // 新フレンドリスト
        public const int COMMUNITY_SIDE_PANEL_CONTACT = 3001;   // 新フレンドリストサイドメニュー コンタクトリスト
        public const int COMMUNITY_SIDE_PANEL_BLOCK = 3002;     // 新フレンドリストサイドメニュー ブロックリスト
        /// <summary>
        /// Adding 3101 to a FriendPopupButtonType value lands on the same-named button below: Block
        /// (2) gives 3103 and Like (7) gives 3108. None (-1) gives 3100, this title number.
        /// </summary>
        public const int FRIEND_POPUP_BUTTON_TITLE = 3100;      // 新フレンドリスト 汎用ポップアップメッセージ ボタン見出し
        public const int FRIEND_POPUP_BUTTON_FOLLOW = 3101;     // 新フレンドリスト 汎用ポップアップメッセージ フォローボタン
        public const int FRIEND_POPUP_BUTTON_UNFOLLOW = 3102;   // 新フレンドリスト 汎用ポップアップメッセージ フォロー解除ボタン
        public const int FRIEND_POPUP_BUTTON_BLOCK = 3103;      // 新フレンドリスト 汎用ポップアップメッセージ ブロックボタン
        public const int FRIEND_POPUP_BUTTON_UNBLOCK = 3104;    // 新フレンドリスト 汎用ポップアップメッセージ ブロック解除ボタン
        public const int FRIEND_POPUP_BUTTON_INVITE_PARTY = 3105;   // 新フレンドリスト 汎用ポップアップメッセージ パーティー招待ボタン
        public const int FRIEND_POPUP_BUTTON_INVITE_GUILD = 3106;   // 新フレンドリスト 汎用ポップアップメッセージ 絆元帳招待ボタン
        public const int FRIEND_POPUP_BUTTON_TALK = 3107;           // 新フレンドリスト 汎用ポップアップメッセージ トークボタン
        public const int FRIEND_POPUP_BUTTON_LIKE = 3108;           // 新フレンドリスト 汎用ポップアップメッセージ ライクボタン
        /// <summary>
        /// The 3200s hold only the OK button and the name-and-ID heading, kept apart from the
        /// per-action groups that follow.
        /// </summary>
        public const int COMMUNITY_POPUP_CONFIRM_OK = 3201;         // 新フレンドリスト 汎用ポップアップメッセージ 汎用OKボタン
        public const int COMMUNITY_POPUP_NAME_AND_ID_TITLE = 3202; // 新フレンドリスト 汎用ポップアップメッセージ 名前とIDの見出し

        // ブロック
        public const int COMMUNITY_POPUP_BLOCK_CONFIRM_TITLE = 3302;                // 確認メッセージ表題
        /// <summary>
        /// The block group starts at 3302, leaving 3301 undefined, and puts its titles on even
        /// numbers. Each message is its title plus one, e.g. invalid-ID title 3310 and message
        /// 3311.
        /// </summary>
        public const int COMMUNITY_POPUP_BLOCK_CONFIRM_MESSAGE = 3303;              // 確認メッセージ本文
        public const int COMMUNITY_POPUP_BLOCK_RESULT_TITLE = 3304;                 // ブロック完了メッセージ表題
        public const int COMMUNITY_POPUP_BLOCK_RESULT_MESSAGE = 3305;               // ブロック完了メッセージ本文
        public const int COMMUNITY_POPUP_BLOCK_CANCEL_RESULT_TITLE = 3306;          // ブロックキャンセルメッセージ:タイトル部
        public const int COMMUNITY_POPUP_BLOCK_CANCEL_RESULT_MESSAGE = 3307;        // ブロックキャンセルメッセージ:メッセージ部
        public const int COMMUNITY_ALERT_BLOCK_FAILURE_TITLE = 3308;                // ブロック失敗コメント:表題
        public const int COMMUNITY_ALERT_BLOCK_FAILURE_MESSAGE = 3309;              // ブロック失敗コメント:本文
        public const int COMMUNITY_ALERT_BLOCK_INVALID_ID_TITLE = 3310;             // ブロック失敗コメント:無効ID表題
        public const int COMMUNITY_ALERT_BLOCK__INVALID_ID_MESSAGE = 3311;          // ブロック失敗コメント:無効ID本文
        public const int COMMUNITY_ALERT_BLOCK_ALREADY_BLOCK_TITLE = 3312;          // ブロック失敗コメント:既ブロック状態表題
        public const int COMMUNITY_ALERT_BLOCK_ALREADY_BLOCK_MESSAGE = 3313;        // ブロック失敗コメント:既ブロック状態本文
        public const int COMMUNITY_ALERT_BLOCK_REACH_LIMIT_TITLE = 3314;            // ブロック失敗コメント:ブロック上限表題
        public const int COMMUNITY_ALERT_BLOCK_REACH_LIMIT_MESSAGE = 3315;          // ブロック失敗コメント:ブロック上限本文

        // ブロック解除
        public const int COMMUNITY_POPUP_UNBLOCK_CONFIRM_TITLE = 3401;              // 確認メッセージ表題
        /// <summary>
        /// Unblock runs from 3401 to 3412 with titles on odd numbers, so its pairs sit one off from
        /// the block group's: failure is 3407/3408 against 3308/3309.
        /// </summary>
        public const int COMMUNITY_POPUP_UNBLOCK_CONFIRM_MESSAGE = 3402;            // 確認メッセージ本文
        public const int COMMUNITY_POPUP_UNBLOCK_RESULT_TITLE = 3403;               // ブロック解除完了メッセージ表題
        public const int COMMUNITY_POPUP_UNBLOCK_RESULT_MESSAGE = 3404;             // ブロック解除完了メッセージ本文
        public const int COMMUNITY_POPUP_UNBLOCK_CANCEL_RESULT_TITLE = 3405;        // ブロック解除キャンセルメッセージ:タイトル部
        public const int COMMUNITY_POPUP_UNBLOCK_CANCEL_RESULT_MESSAGE = 3406;      // ブロック解除キャンセルメッセージ:メッセージ部
        public const int COMMUNITY_ALERT_UNBLOCK_FAILURE_TITLE = 3407;              // ブロック解除失敗コメント:表題
        public const int COMMUNITY_ALERT_UNBLOCK_FAILURE_MESSAGE = 3408;            // ブロック解除失敗コメント:本文
        public const int COMMUNITY_ALERT_UNBLOCK_INVALID_ID_TITLE = 3409;           // ブロック解除失敗コメント:無効ID表題
        public const int COMMUNITY_ALERT_UNBLOCK_INVALID_ID_MESSAGE = 3410;         // ブロック解除失敗コメント:無効ID本文
        public const int COMMUNITY_ALERT_UNBLOCK_ALREADY_UNBLOCK_TITLE = 3411;      // ブロック解除失敗コメント:既ブロック解除表題
        public const int COMMUNITY_ALERT_UNBLOCK_ALREADY_UNBLOCK_MESSAGE = 3412;    // ブロック解除失敗コメント:既ブロック解除本文

        // フォロー
        public const int COMMUNITY_POPUP_FOLLOW_TITLE = 3501;                       // 確認メッセージ:確認
        /// <summary>
        /// Follow has six failure alert pairs from 3503 to 3514, each message being its title plus
        /// one. Their names echo FriendResponse members such as AccessIsBusy (8) and ReachLimit
        /// (13), but no fixed offset turns one into the other.
        /// </summary>
        public const int COMMUNITY_POPUP_FOLLOW_MESSAGE = 3502;                     // 確認メッセージ:本文
        public const int COMMUNITY_ALERT_FOLLOW_FAILURE_TITLE = 3503;               // フォロー失敗コメント:表題
        public const int COMMUNITY_ALERT_FOLLOW_FAILURE_MESSAGE = 3504;             // フォロー失敗コメント:本文
        public const int COMMUNITY_ALERT_FOLLOW_NOT_EXIST_TITLE = 3505;             // フォロー失敗コメント:要請相手がいない場合の表題
        public const int COMMUNITY_ALERT_FOLLOW_NOT_EXIST_MESSAGE = 3506;           // フォロー失敗コメント:要請相手がいない場合の本文
        public const int COMMUNITY_ALERT_FOLLOW_INVALID_ID_TITLE = 3507;            // フォロー失敗コメント:要請相手の状態不正表題
        public const int COMMUNITY_ALERT_FOLLOW_INVALID_ID_MESSAGE = 3508;          // フォロー失敗コメント:要請相手の無効本文
        public const int COMMUNITY_ALERT_FOLLOW_ACCESS_BUSY_TITLE = 3509;           // フォロー失敗コメント:ビジー(表題)
        public const int COMMUNITY_ALERT_FOLLOW_ACCESS_BUSY_MESSAGE = 3510;         // フォロー失敗コメント:ビジー(本文)
        public const int COMMUNITY_ALERT_FOLLOW_ALREADY_FRIEND_TITLE = 3511;        // フォロー失敗コメント:登録済み
        public const int COMMUNITY_ALERT_FOLLOW_ALREADY_FRIEND_MESSAGE = 3512;      // フォロー失敗コメント:登録済み(本文)
        public const int COMMUNITY_ALERT_FOLLOW_REACH_LIMIT_TITLE = 3513;           // フォロー失敗コメント:フォロー数が規定に達した場合(表題)
        public const int COMMUNITY_ALERT_FOLLOW_REACH_LIMIT_MESSAGE = 3514;         // フォロー失敗コメント:フォロー数が規定に達した場合(本文)

        // フォロー解除
        public const int COMMUNITY_POPUP_UNFOLLOW_TITLE = 3601;                     // 確認メッセージ:タイトル
        /// <summary>
        /// Unfollow follows follow's layout, but it adds an invalid-friend pair, 3609/3610, and has
        /// no already-registered or reach-limit pair.
        /// </summary>
        public const int COMMUNITY_POPUP_UNFOLLOW_MESSAGE = 3602;                   // 確認メッセージ:本文
        public const int COMMUNITY_ALERT_UNFOLLOW_FAILURE_TITLE = 3603;             // フォロー解除失敗コメント:タイトル
        public const int COMMUNITY_ALERT_UNFOLLOW_FAILURE_MESSAGE = 3604;           // フォロー解除失敗コメント:本文
        public const int COMMUNITY_ALERT_UNFOLLOW_NOT_EXIST_TITLE = 3605;           // フォロー解除失敗コメント:要請先が見つからない場合(タイトル)
        public const int COMMUNITY_ALERT_UNFOLLOW_NOT_EXIST_MESSAGE = 3606;         // フォロー解除失敗コメント:要請先が見つからない場合(本文)
        public const int COMMUNITY_ALERT_UNFOLLOW_INVALID_ID_TITLE = 3607;          // フォロー解除失敗コメント:要請先が無効な場合(タイトル)
        public const int COMMUNITY_ALERT_UNFOLLOW_INVALID_ID_MESSAGE = 3608;        // フォロー解除失敗コメント:要請先が無効な場合(本文)
        public const int COMMUNITY_ALERT_UNFOLLOW_INVALID_FRIEND_TITLE = 3609;      // フォロー解除失敗コメント:要請先が友達属性の場合(タイトル)
        public const int COMMUNITY_ALERT_UNFOLLOW_INVALID_FRIEND_MESSAGE = 3610;    // フォロー解除失敗コメント:要請先が友達属性の場合(本文)
        public const int COMMUNITY_ALERT_UNFOLLOW_ACCESS_BUSY_TITLE = 3611;         // フォロー解除失敗コメント:アクセス制限(タイトル)
        public const int COMMUNITY_ALERT_UNFOLLOW_ACCESS_BUSY_MESSAGE = 3612;       // フォロー解除失敗コメント:アクセス制限(本文)

        // ブロックリスト
        public const int COMMUNITY_BLOCK_LIST_TITLE = 3701;                  // ブロックリストのタイトル
        /// <summary>
        /// Block list and contact list share one layout: title, empty text, item button and item
        /// ID. Each contact number is therefore the block one plus 100, e.g. 3702 and 3802.
        /// </summary>
        public const int COMMUNITY_BLOCK_LIST_EMPTY = 3702;                  // ブロックリストの空文字
        public const int COMMUNITY_BLOCK_LIST_ITEM_BUTTON = 3703;            // ブロックリスト表示のアイテムのボタン
        public const int COMMUNITY_BLOCK_LIST_ITEM_ID = 3704;                // ブロックリスト表示のアイテムのIDラベル

        // コンタクトリスト
        public const int COMMUNITY_CONTACT_LIST_TITLE = 3801;                // コンタクトリストのタイトル
        public const int COMMUNITY_CONTACT_LIST_EMPTY = 3802;                // コンタクトリストの空文字
        public const int COMMUNITY_CONTACT_LIST_ITEM_BUTTON = 3803;          // コンタクトリスト表示のアイテムのボタン
        public const int COMMUNITY_CONTACT_LIST_ITEM_ID = 3804;              // コンタクトリスト表示のアイテムのIDラベル
        /// <summary>
        /// The seven contact type labels and the seven filters at 3871 to 3877 list the same kinds
        /// in the same order, so a filter number is its type label plus 40, e.g. duel 3835 and
        /// 3875.
        /// </summary>
        public const int COMMUNITY_CONTACT_TYPE_BATTLE = 3831;               // コンタクトリスト表示のBattleラベル
        public const int COMMUNITY_CONTACT_TYPE_PARTY = 3832;                // コンタクトリスト表示のPartyラベル
        public const int COMMUNITY_CONTACT_TYPE_GROUP_FINDER = 3833;         // コンタクトリスト表示のグループファインダーラベル
        public const int COMMUNITY_CONTACT_TYPE_GROUP_BATTLE = 3834;         // コンタクトリスト表示の大規模放出ミッションラベル
        public const int COMMUNITY_CONTACT_TYPE_DUEL = 3835;                 // コンタクトリスト表示のDuelラベル
        public const int COMMUNITY_CONTACT_TYPE_TRADE = 3836;                // コンタクトリスト表示のTradeラベル
        public const int COMMUNITY_CONTACT_TYPE_LIKE = 3837;                 // コンタクトリスト表示のLikeラベル

        // 接触リストソートタイプ
        public const int COMMUNITY_CONTACT_SORT_LAST_PLAY_TIME_DESC = 3861;     // 最終プレイ時間：新しい順
        /// <summary>
        /// 3863 through 3870 are unused, so the filters start at 3871.
        /// </summary>
        public const int COMMUNITY_CONTACT_SORT_LAST_PLAY_TIME_ASC = 3862;      // 最終プレイ時間：古い順
        // 接触リストフィルタタイプ
        public const int COMMUNITY_CONTACT_FILTER_BATTLE = 3871;                // バトル
        public const int COMMUNITY_CONTACT_FILTER_PARTY = 3872;                 // パーティー
        public const int COMMUNITY_CONTACT_FILTER_GROUP_FINDER = 3873;          // グループファインダー
        public const int COMMUNITY_CONTACT_FILTER_GROUP_BATTLE = 3874;          // 大規模放出ミッション
        public const int COMMUNITY_CONTACT_FILTER_DUEL = 3875;                  // 対決
        public const int COMMUNITY_CONTACT_FILTER_TRADE = 3876;                 // 交換
        public const int COMMUNITY_CONTACT_FILTER_LIKE = 3877;                  // ライク
    }
}
