namespace Briletro {
/// <summary>
/// Message numbers for the box lottery menu. Numbers 1 to 18 are for the draw screen and numbers
/// 101 to 118 are for the lineup and reset screens. Number 18 was added after the failure messages,
/// so the warehouse-complete message is not next to the bag-complete message at 7.
/// </summary>
public static class BoxGachaMenuMsgNo {
	/// <summary>
	/// ボックスガチャタイトル
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_ROOT_TITLE = 1;
	
	/// <summary>
	/// 引換え期限
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_PERIOD = 2;
	
	/// <summary>
	/// 残引換回数
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_COUNT = 3;
	
	/// <summary>
	/// 引換えアラートウィンドウタイトル
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_CONFIRM_TITLE = 4;
	
	/// <summary>
	/// カバン送付アラートウィンドウ確認
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_SENT_BAG_CONFIRM_TITLE = 5;

	/// <summary>
	/// ザレーン倉庫送付アラートウィンドウ確認
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_SENT_WAREHOUSE_CONFIRM_TITLE = 6;

	/// <summary>
	/// カバン送付完了アラートウィンドウ確認
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_SENT_BAG_COMPLETE_CONFIRM_TITLE = 7;
	
	/// <summary>
	/// ボックスガチャ抽選：次へ進めるためのアラートウィンドウタイトル
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_NEXT_STEP_ALERT_TITLE = 8;
	
	/// <summary>
	/// ボックスガチャ抽選：次へ進めるためのアラートウィンドウ説明文
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_NEXT_STEP_ALERT_CONTENT = 9;
	
	/// <summary>
	/// ボックスガチャ抽選：抽選完了タイトルアラートウィンドウ
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_COMPLETE_ALERT_TITLE = 10;
	
	/// <summary>
	/// ボックスガチャ抽選：抽選完了説明文アラートウィンドウ
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_COMPLETE_ALERT_CONTENT = 11;
	
	/// <summary>
	/// ボックスガチャ抽選：抽選失敗アラートウィンドウ
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_FAILED_ALERT_TITLE = 12;
	
	/// <summary>
	/// ボックスガチャ抽選：ゼルが足りない失敗アラートウィンドウ
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_NOT_ENOUGH_FAILED_ALERT_CONTENT = 13;
	
	/// <summary>
	/// ボックスガチャ抽選：ガチャボックス空なので失敗アラートウィンドウ
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_EMPTY_FAILED_ALERT_CONTENT = 14;
	
	/// <summary>
	/// ボックスガチャ抽選：満杯アラートウィンドウ
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_BAG_AND_WAREHOUSE_FULL_FAILED_ALERT_CONTENT = 15;
	
	/// <summary>
	/// ボックスガチャ抽選：有効期限が過ぎたのでアラートウィンドウ
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_PERIOD_HAS_ENDED_FAILED_ALERT_CONTENT = 16;
	
	/// <summary>
	/// 消費アイテム(1回引き)
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_COST_ITEM = 17;
	
	/// <summary>
	/// ザレーン倉庫送付完了アラートウィンドウ確認
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_EXCHANGE_SENT_WAREHOUSE_COMPLETE_CONFIRM_TITLE = 18;

	/// <summary>
	/// 現在のラインナップ一覧
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_CURRENT_LINEUP = 101;
	
	/// <summary>
	/// 現在のラインナップ一覧の説明文
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_CURRENT_LINEUP_CONTENT = 102;
	
	/// <summary>
	/// 引換え状況
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_CURRENT_LINEUP_BY_STEP = 103;
	
	/// <summary>
	/// 引換え状況説明文
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_CURRENT_LINEUP_CONTENT_BY_STEP = 104;
	
	/// <summary>
	/// リセット
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_RESET = 105;

	/// <summary>
	/// ガチャ一覧が空の説明
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_CURRENT_LINEUP_EMPTY = 106;

	/// <summary>
	/// アイテム名+所持数
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_ITEM_NAME_AND_STACK = 107;

	/// <summary>
	/// 合計獲得可能数
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_TOTAL_LIMIT_BUY = 108;
	
	/// <summary>
	/// 獲得可能数
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_LIMIT_BUY = 109;
	
	/// <summary>
	/// 各回の引換え報酬
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_NORMAL_REWARD = 110;
	
	/// <summary>
	/// コンプリート報酬
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_COMPLETE_REWARD = 111;
	
	/// <summary>
	/// リセット報酬
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_LINEUP_RESET_REWARD = 112;

	/// <summary>
	/// リセット確認アラートウィンドウタイトル
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_RESET_CONFIRM_TITLE = 113;
	
	/// <summary>
	/// リセット確認アラートウィンドウ説明
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_RESET_CONFIRM_CONTENT = 114;

	/// <summary>
	/// リセット成功アラートウィンドウタイトル
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_RESET_SUCCESS_ALERT_TITLE = 115;
	
	/// <summary>
	/// リセット成功アラートウィンドウ説明
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_RESET_SUCCESS_ALERT_CONTENT = 116;

	/// <summary>
	/// リセット失敗アラートウィンドウタイトル
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_RESET_FAILED_ALERT_TITLE = 117;
	
	/// <summary>
	/// リセット失敗アラートウィンドウ説明
	/// </summary>
	public const int BOX_GACHA_MENU_MSG_RESET_FAILED_ALERT_CONTENT = 118;
}
}
