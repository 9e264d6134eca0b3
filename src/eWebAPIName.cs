namespace Briletro
{
	//作成日：2016/3/1
	/// <summary>
	/// Web API名
	/// ※enum名は所定の名称に則っているので、Lowcase+'_'+UPperCase は無しで使用して下さい。
	/// </summary>
	public enum eWebAPIName
	{
		/// <summary>
		/// お知らせ情報取得
		/// </summary>
		getInformationDetail,

		/// <summary>
		/// BAN期間取得
		/// 現在時間を取得
		/// </summary>
		getCoin,

		/// <summary>
		/// ジェムコイン割引情報
		/// </summary>
		getGemSale,

		/// <summary>
		/// メンテナンス
		/// </summary>
		checkDisplayTitle,

		/// <summary>
		/// レビュー依頼
		/// </summary>
		getReviewInformation,

		/// <summary>
		/// ゲームを評価するボタンを押した(アンケートID、端末情報と共に送信）
		/// </summary>
		registerReviewUser,

		/// <summary>
		/// 外部ブラウザ判別
		/// </summary>
		checkOpenBrowser,

		/// <summary>
		/// ゲームメンテナンス
		/// </summary>
		checkGameMaintenance,

		/// <summary>
		/// ショップメンテナンス
		/// </summary>
		checkShopMaintenance,

		/// <summary>
		/// 利用規約表示更新
		/// </summary>
		checkTermsDisplay,

		/// <summary>
		/// 同意(利用規約更新に対する同意登録)
		/// </summary>
		agreeTerms,

		/// <summary>
		/// ガチャ一覧
		/// </summary>
		getGachaList,

		/// <summary>
		/// ガチャ詳細
		/// </summary>
		getGachaDetail,

		/// <summary>
		/// ステップアップガチャ一覧
		/// </summary>
		getStepUpGachaList,

		/// <summary>
		/// ステップアップガチャ詳細
		/// </summary>
		getStepUpGachaDetail,

		/// <summary>
		/// 無料ガチャ枠数
		/// </summary>
		getFreeGachaNumber,

		/// <summary>
		/// 保護者認証ダイアログ利用フラグ
		/// </summary>
		getDisplayAgeVerification,

		/// <summary>
		/// 保護者認証コード発行
		/// </summary>
		getAgeVerificatioinCode,

		/// <summary>
		/// 保護者認証設定要求
		/// </summary>
		registerAgeVerificationCode,

		/// <summary>
		/// 商品一覧
		/// </summary>
		getProductList,

		/// <summary>
		/// 商品詳細(取引可能報酬含む)
		/// </summary>
		getProductDetail,

		/// <summary>
		/// 取引可能報酬一覧
		/// </summary>
		getObtainableRewardList,

		/// <summary>
		/// コイン変化見込み(消費)
		/// </summary>
		getCoinChangeProspectForUse,

		/// <summary>
		/// コイン変化見込み(追加)
		/// </summary>
		getCoinChangeProspectForAdd,

		/// <summary>
		/// google play購入
		/// </summary>
		googleplayPurchase,

		/// <summary>
		/// ショップ/お知らせ
		/// </summary>
		shopInformation,

		/// <summary>
		/// ショップ/お問い合わせ
		/// </summary>
		shopContact,

		/// <summary>
		/// ショップ/アンケート
		/// </summary>
		shopEnquete,

		/// <summary>
		/// ショップ/FAQ
		/// </summary>
		shopFAQ,

		/// <summary>
		/// ショップ/利用規約
		/// </summary>
		shopOutlineRule,

		/// <summary>
		/// ショップ/プライバシーポリシー
		/// </summary>
		shopOutlinePrivacy,

		/// <summary>
		/// ショップ/特定商取引法に基づく表示
		/// </summary>
		shopOutlineSpecifiedCommercialTransactions,

		/// <summary>
		/// ゲームガイド
		/// </summary>
		shopGameGuide,

		/// <summary>
		/// 復帰キャンペーンの有無
		/// </summary>
		CheckComeback,

		/// <summary>
		/// トピックス一覧(イベント代替用：復帰キャンペーンを除く全トピックが取得できる(※現状は大体イベント用))
		/// </summary>
		TopicList,

		/// <summary>
		/// トピックス一覧(復帰：復帰キャンペーン用)
		/// </summary>
		TopicListComeback,


		/// <summary>
		/// コース特化トピックス一覧〔未使用〕
		/// </summary>
		TopicListCourse,

		/// <summary>
		/// トピックス非表示回避機能
		/// </summary>
		TopicHide,

		/// <summary>
		/// ユーザーコース統合情報取得
		/// </summary>
		getUserCourseIntegration,

		/// <summary>
		///ユーザーサービスID取得
		/// </summary>
		getUserServiceId,
	}
}
