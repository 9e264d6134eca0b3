/*
 * Integer message numbers for the guild menu screens, grouped into numeric bands: 1–13 for menu
 * labels, 101–112 for alerts, 201–212 for info windows and 301–322 for errors. The member list,
 * guild list, applicant list, auto-join config, auto-recruitment alerts and contribution menu
 * follow at 1001+, 2001+, 3000+, 4001+, 5001+ and 6001+. The class holds only constants, so it
 * keeps no state and needs no call order. Each value is const, so it is copied into calling code
 * at compile time, and a renumbered value reaches callers only after they are rebuilt.
 */
namespace Briletro {
public static class BondMenuMsgNo {
    // ギルドメニューのメッセージ番号
    public const int BOND_MENU_MSG_MSG_ROOT_TITLE             = 1;
    /// <summary>
    /// Numbers 1–13 run with no gaps. 10–13 are a join-setting title and an extend title, each
    /// followed by its community variant.
    /// </summary>
    public const int BOND_MENU_MSG_CHANGE                     = 2;
    public const int BOND_MENU_MSG_APPOINT_LEADER             = 3;
    public const int BOND_MENU_MSG_DISMISSAL_LEADER           = 4;
    public const int BOND_MENU_MSG_REMOVE_MEMBER              = 5;
    public const int BOND_MENU_MSG_LEAVE                      = 6;
    public const int BOND_MENU_MSG_MEMBER                     = 7;
    public const int BOND_MENU_MSG_MESSAGE                    = 8;
    public const int BOND_MENU_MSG_MEMBER_LIST                = 9;
    public const int BOND_MENU_MSG_BOND_JOIN_SETTING_TITLE    = 10;
    public const int BOND_MENU_MSG_BOND_JOIN_SETTING_COMMUNITY_TITLE = 11;
    public const int BOND_MENU_MSG_BOND_EXTEND_TITLE          = 12;
    public const int BOND_MENU_MSG_BOND_EXTEND_COMMUNITY_TITLE = 13;

    // アラートウィンドウのメッセージ
    public const int BOND_MENU_MSG_ALERT_CONTENT_LEAVE           = 101;
    /// <summary>
    /// Contents 101–106 list the actions leave, change, appoint, dismissal, remove and sleep. The
    /// title for each sits 6 higher, e.g. CONTENT_LEAVE 101 + 6 = TITLE_LEAVE 107.
    /// </summary>
    public const int BOND_MENU_MSG_ALERT_CONTENT_CHANGE          = 102;
    public const int BOND_MENU_MSG_ALERT_CONTENT_APPOINT         = 103;
    public const int BOND_MENU_MSG_ALERT_CONTENT_DISMISSAL       = 104;
    public const int BOND_MENU_MSG_ALERT_CONTENT_REMOVE          = 105;
    public const int BOND_MENU_MSG_ALERT_CONTENT_SLEEP           = 106;
    /// <summary>
    /// Titles 107–112 repeat the content order, so adding an action to only one half breaks the +6
    /// pairing.
    /// </summary>
    public const int BOND_MENU_MSG_ALERT_TITLE_LEAVE             = 107;
    public const int BOND_MENU_MSG_ALERT_TITLE_CHANGE            = 108;
    public const int BOND_MENU_MSG_ALERT_TITLE_APPOINT           = 109;
    public const int BOND_MENU_MSG_ALERT_TITLE_DISMISSAL         = 110;
    public const int BOND_MENU_MSG_ALERT_TITLE_REMOVE            = 111;
    public const int BOND_MENU_MSG_ALERT_TITLE_SLEEP             = 112;

    // インフォメーションウィンドウのメッセージ
    public const int BOND_MENU_MSG_INFO_CONTENT_LEAVE            = 201;
    /// <summary>
    /// Info contents use a different action order from the alert band, with remove before appoint.
    /// The alert and info numbers for one action therefore do not differ by a fixed 100:
    /// ALERT_CONTENT_REMOVE is 105, but INFO_CONTENT_REMOVE_MEMBER is 203.
    /// </summary>
    public const int BOND_MENU_MSG_INFO_CONTENT_CHANGE_ACTIVE    = 202;
    public const int BOND_MENU_MSG_INFO_CONTENT_REMOVE_MEMBER    = 203;
    public const int BOND_MENU_MSG_INFO_CONTENT_APPOINT_LEADER   = 204;
    public const int BOND_MENU_MSG_INFO_CONTENT_DISMISSAL_LEADER = 205;
    public const int BOND_MENU_MSG_INFO_CONTENT_SLEEP_BOND       = 206;
    /// <summary>
    /// An info title is its content number plus 6, e.g. INFO_CONTENT_SLEEP_BOND 206 pairs with
    /// INFO_TITLE_SLEEP_BOND 212.
    /// </summary>
    public const int BOND_MENU_MSG_INFO_TITLE_LEAVE              = 207;
    public const int BOND_MENU_MSG_INFO_TITLE_CHANGE_ACTIVE      = 208;
    public const int BOND_MENU_MSG_INFO_TITLE_REMOVE_MEMBER      = 209;
    public const int BOND_MENU_MSG_INFO_TITLE_APPOINT_LEADER     = 210;
    public const int BOND_MENU_MSG_INFO_TITLE_DISMISSAL_LEADER   = 211;
    public const int BOND_MENU_MSG_INFO_TITLE_SLEEP_BOND         = 212;

    // ギルドリーダー関連のエラーメッセージ
    public const int BOND_MENU_MSG_ERROR_CONTENT_CONNECT         = 301;
    /// <summary>
    /// Error contents take 301–311 and their titles take 312–322, so a title is its content plus
    /// 11: SERVER_BUSY content 306 + 11 = title 317.
    /// </summary>
    public const int BOND_MENU_MSG_ERROR_CONTENT_NOT_AVAILABLE   = 302;
    public const int BOND_MENU_MSG_ERROR_CONTENT_NOT_FOUND       = 303;
    public const int BOND_MENU_MSG_ERROR_CONTENT_NOT_AFFILIATION = 304;
    public const int BOND_MENU_MSG_ERROR_CONTENT_NO_AFFILIATE    = 305;
    public const int BOND_MENU_MSG_ERROR_CONTENT_SERVER_BUSY     = 306;
    public const int BOND_MENU_MSG_ERROR_CONTENT_ROLE            = 307;
    public const int BOND_MENU_MSG_ERROR_CONTENT_TARGET_NOT_AFFILIATE = 308;
	/// <summary>
	/// NOT_LEADER, LEADER_OVER and UNKNOWN hold the same positions in the title half (320–322),
	/// which keeps the +11 offset intact.
	/// </summary>
	public const int BOND_MENU_MSG_ERROR_CONTENT_NOT_LEADER      = 309;
	public const int BOND_MENU_MSG_ERROR_CONTENT_LEADER_OVER     = 310;
	public const int BOND_MENU_MSG_ERROR_CONTENT_UNKNOWN         = 311;
    public const int BOND_MENU_MSG_ERROR_TITLE_CONNECT           = 312;
    public const int BOND_MENU_MSG_ERROR_TITLE_NOT_AVAILABLE     = 313;
    public const int BOND_MENU_MSG_ERROR_TITLE_NOT_FOUND         = 314;
    public const int BOND_MENU_MSG_ERROR_TITLE_NOT_AFFILIATION   = 315;
    public const int BOND_MENU_MSG_ERROR_TITLE_NO_AFFILIATE      = 316;
    public const int BOND_MENU_MSG_ERROR_TITLE_SERVER_BUSY       = 317;
    public const int BOND_MENU_MSG_ERROR_TITLE_ROLE              = 318;
    public const int BOND_MENU_MSG_ERROR_TITLE_TARGET_NOT_AFFILIATE = 319;
	public const int BOND_MENU_MSG_ERROR_TITLE_NOT_LEADER        = 320;
	public const int BOND_MENU_MSG_ERROR_TITLE_LEADER_OVER       = 321;
	public const int BOND_MENU_MSG_ERROR_TITLE_UNKNOWN           = 322;

    // メンバ一覧のメッセージ
    public const int BOND_MENU_MSG_MEMBER_LIST_TITLE             = 1001;
    /// <summary>
    /// The hundreds digit splits this band. 1001 is the title, 1101–1104 are the empty-list texts
    /// for the appoint, dismissal, remove and plain member lists, and 1201–1204 are the button
    /// labels.
    /// </summary>
    public const int BOND_MENU_MSG_MEMBER_LIST_EMPTY_APPOINT     = 1101;
    public const int BOND_MENU_MSG_MEMBER_LIST_EMPTY_DISMISSAL   = 1102;
    public const int BOND_MENU_MSG_MEMBER_LIST_EMPTY_REMOVE      = 1103;
    public const int BOND_MENU_MSG_MEMBER_LIST_EMPTY_MEMBER      = 1104;
	/// <summary>
	/// Button labels start at 1201 instead of following 1104, so 1105–1200 remain free for more
	/// empty-list texts without renumbering the buttons.
	/// </summary>
	public const int BOND_MENU_MSG_MEMBER_LIST_BUTTON_ID         = 1201;
	public const int BOND_MENU_MSG_MEMBER_LIST_BUTTON_APPOINT    = 1202;
	public const int BOND_MENU_MSG_MEMBER_LIST_BUTTON_DISMISSAL  = 1203;
	public const int BOND_MENU_MSG_MEMBER_LIST_BUTTON_REMOVE     = 1204;

    // ギルド一覧のメッセージ
    public const int BOND_MENU_MSG_BOND_LIST_TITLE               = 2001;
	/// <summary>
	/// The guild list uses the same split as the member list: 2001 is the title, and 2101–2103 are
	/// the button labels for level, active guild and inactive guild.
	/// </summary>
	public const int BOND_MENU_MSG_BOND_LIST_BUTTON_LV           = 2101;
	public const int BOND_MENU_MSG_BOND_LIST_BUTTON_ACTIVE_BOND  = 2102;
	public const int BOND_MENU_MSG_BOND_LIST_BUTTON_DEACTIVE_BOND = 2103;

	// 申請者リストのメッセージ
	public const int BOND_MENU_MSG_APPLICANT_MEMBER_COUNT				= 3000;
	/// <summary>
	/// Unlike the other bands, this one starts at 3000 rather than 3001. 3000 and 3001 are the
	/// applicant and member counts.
	/// </summary>
	public const int BOND_MENU_MSG_BOND_MEMBER_COUNT					= 3001;
	/// <summary>
	/// Approval and rejection each have a confirmation, its title one higher, and a result:
	/// 3002/3003/3004 and 3015/3016/3017.
	/// </summary>
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_CONFIRMATION		= 3002;
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_CONFIRMATION_TITLE = 3003;
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_RESULT			= 3004;
	/// <summary>
	/// Error pairs here put the content before the title, e.g. MAX_MEMBER content 3007 and title
	/// 3008. This is the reverse of the title-first order used in the 5001 and 6001 bands.
	/// </summary>
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_ERROR_MAX_AFFILIATION			= 3005;
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_ERROR_MAX_AFFILIATION_TITLE	= 3006;
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_ERROR_MAX_MEMBER			= 3007;
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_ERROR_MAX_MEMBER_TITLE	= 3008;
	public const int BOND_MENU_MSG_APPLICANT_TITLE						= 3009;
	public const int BOND_MENU_MSG_APPLICANT_APPROVAL_BUTTON_NAME		= 3010;
	public const int BOND_MENU_MSG_APPLICANT_DENIAL_BUTTON_NAME			= 3011;
	public const int BOND_MENU_MSG_APPLICANT_BUTTON_TITLE				= 3012;
	/// <summary>
	/// The sort labels run new (3013) then old (3014), the opposite of BondRecruitSortType, where
	/// OldRegister is 0 and NewRegister is 1. A label therefore cannot be found by adding the enum
	/// value to one base number.
	/// </summary>
	public const int BOND_MENU_MSG_APPLICANT_SORT_CATEGORY_NEW			= 3013;
	public const int BOND_MENU_MSG_APPLICANT_SORT_CATEGORY_OLD			= 3014;
	public const int BOND_MENU_MSG_APPLICANT_REJECTION_CONFIRMATION			= 3015;
	public const int BOND_MENU_MSG_APPLICANT_REJECTION_CONFIRMATION_TITLE	= 3016;
	public const int BOND_MENU_MSG_APPLICANT_REJECTION_RESULT				= 3017;
	/// <summary>
	/// 3018–3020 carry no APPLICANT infix but stay in this band. Each is a single text with no
	/// separate title number.
	/// </summary>
	public const int BOND_MENU_MSG_APPROVAL_ERROR_ALREADY_BELONG 			= 3018;
	public const int BOND_MENU_MSG_APPROVAL_ERROR_ALREADY_RESULT 			= 3019;
	public const int BOND_MENU_MSG_APPROVAL_ERROR_NOT_APPLICATED 			= 3020;

	// ギルド自動設定メニューのメッセージ
 	public const int BOND_MENU_MSG_CONFIG_BOND_AUTO_JOIN_TITLE			= 4001;
	/// <summary>
	/// 4001 is the title, 4002–4003 are the help texts, and 4004 and 4005 are the OFF and ON
	/// labels, in that order.
	/// </summary>
	public const int BOND_MENU_MSG_CONFIG_BOND_AUTO_JOIN_HELP			= 4002;
	public const int BOND_MENU_MSG_CONFIG_BOND_AUTO_JOIN_DETAIL_HELP	= 4003;
	public const int BOND_MENU_MSG_CONFIG_BOND_AUTO_JOIN_OFF			= 4004;
	public const int BOND_MENU_MSG_CONFIG_BOND_AUTO_JOIN_ON				= 4005;

	// ギルド自動加入関連のアラートウィンドウメッセージ
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_UPPER_LIMIT_OF_BONDS_ALERT_TITLE	= 5001;
	/// <summary>
	/// From 5001 on, titles are odd and contents are even, e.g. SERVER_BUSY title 5021 and content
	/// 5022.
	/// </summary>
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_UPPER_LIMIT_OF_BONDS_ALERT_CONTENT	= 5002;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_NOT_AVAILABLE_ALERT_TITLE		= 5003;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_NOT_AVAILABLE_ALERT_CONTENT	= 5004;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_SEARCH_CONFIRM_TITLE				= 5005;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_SEARCH_CONFIRM_CONTENT				= 5006;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_CONFIRM_TITLE					= 5007;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_CONFIRM_CONTENT				= 5008;
	/// <summary>
	/// 5009 and 5010 break the odd-title pattern. 5009 has no title partner and 5010 is a content
	/// with no title, after which 5011 resumes title-then-content.
	/// </summary>
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_COMMENT_NONE					= 5009;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_NOT_RECRUITED_ALERT_CONTENT 		= 5010;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_SUCCESS_ALERT_TITLE					= 5011;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_SUCCESS_ALERT_CONTENT				= 5012;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_TARGET_AFFILIATE_ALERT_TITLE	= 5013;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_TARGET_AFFILIATE_ALERT_CONTENT= 5014;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_BOND_LIMIT_ALERT_TITLE		= 5015;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_BOND_LIMIT_ALERT_CONTENT		= 5016;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_MY_LIMIT_ALERT_TITLE			= 5017;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_MY_LIMIT_ALERT_CONTENT		= 5018;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_CANCEL_ALERT_TITLE					= 5019;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_CANCEL_ALERT_CONTENT				= 5020;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_SERVER_BUSY_ALERT_TITLE				= 5021;
	public const int BOND_AUTO_RECRUITMENT_MENU_MSG_SERVER_BUSY_ALERT_CONTENT			= 5022;

	// ギルド貢ぎメニューのメッセージ
	public const int BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_INPUT_TITLE		= 6001;
	/// <summary>
	/// 6001–6006 are title/content pairs for the input, confirm and success windows. 6007 stands
	/// alone.
	/// </summary>
	public const int BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_INPUT_CONTENT		= 6002;
	public const int BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_CONFIRM_TITLE		= 6003;
	public const int BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_CONFIRM_CONTENT	= 6004;
	public const int BOND_CONTRIBUTION_MENU_MSG_SUCCESS_ALERT_TITLE					= 6005;
	public const int BOND_CONTRIBUTION_MENU_MSG_SUCCESS_ALERT_CONTENT				= 6006;
	public const int BOND_CONTRIBUTION_MENU_MSG_SUCCESS_GET_BUFF					= 6007;
	/// <summary>
	/// 6008–6013 return to title/content pairs for the max bond point, not found and server busy
	/// alerts.
	/// </summary>
	public const int BOND_CONTRIBUTION_MENU_MSG_ERROR_MAX_BOND_POINT_TITLE			= 6008;
	public const int BOND_CONTRIBUTION_MENU_MSG_ERROR_MAX_BOND_POINT_CONTENT		= 6009;
	public const int BOND_CONTRIBUTION_MENU_MSG_ERROR_NOT_FOUND_ALERT_TITLE			= 6010;
	public const int BOND_CONTRIBUTION_MENU_MSG_ERROR_NOT_FOUND_ALERT_CONTENT		= 6011;
	public const int BOND_CONTRIBUTION_MENU_MSG_SERVER_BUSY_ALERT_TITLE				= 6012;
	public const int BOND_CONTRIBUTION_MENU_MSG_SERVER_BUSY_ALERT_CONTENT			= 6013;
	/// <summary>
	/// 6014–6016 belong to the item contribution list, 6017–6018 are the two status tabs, 6019 is
	/// the zell button and 6020 is the buff point label.
	/// </summary>
	public const int BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_LIST_TITLE		= 6014;
	public const int BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_BUTTON			= 6015;
	public const int BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_LIST_EMPTY		= 6016;
	public const int BOND_CONTRIBUTION_MENU_MSG_STATUS_TAB_BOND_STATUS				= 6017;
	public const int BOND_CONTRIBUTION_MENU_MSG_STATUS_TAB_BOND_BUFF				= 6018;
	public const int BOND_CONTRIBUTION_MENU_MSG_ZELL_CONTRIBUTION_BUTTON			= 6019;
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_BUFF_POINT						= 6020;
	/// <summary>
	/// 6021–6028 are status labels. Each NEXT_ value is one above its current counterpart, e.g.
	/// ZELL_CONTRIBUTION 6025 and NEXT_ZELL_CONTRIBUTION 6026.
	/// </summary>
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_NAME					= 6021;
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_LEVEL					= 6022;
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_MAX_MEMBER				= 6023;
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_MEMBER					= 6024;
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_ZELL_CONTRIBUTION		= 6025;
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_NEXT_ZELL_CONTRIBUTION	= 6026;
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_BOND_POINT				= 6027;
	/// <summary>
	/// A new constant needs a number not yet used in this class, because the compiler accepts two
	/// constants with the same value.
	/// </summary>
	public const int BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_NEXT_BOND_POINT			= 6028;
}
}
