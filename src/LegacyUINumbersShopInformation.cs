/*
 * Drives a sliding shop-information window for casino-medal exchanges: a framed panel with a
 * title, a banner image, period text, an exchange button and a cost line. The constructor builds
 * every part and starts loading the banner. The owner then polls IsLoadEnd and calls LoadEnd once
 * to put the banner in place. SetHeldTime, SetPeriod and SetHaveNumbersNum fill the texts and set
 * the button colour from the shop data. SetEnableControl and TotalizedEnableStatedChanged decide
 * whether the button takes taps, and the owner reads the outcome through GetExchangeButtonPushed,
 * GetCost and the time getters.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// カジノ限定アイテム交換所情報ウィンドウ
	/// </summary>
	public class LegacyUINumbersShopInformation
	{
		/// <summary>
		/// ウィンドウサイズ横 [px]
		/// </summary>
		private const int Width = 560;

		/// <summary>
		/// ウィンドウサイズ高さ [px]
		/// </summary>
		private const int Height = 560;

		/// <summary>
		/// 交換ボタンのY座標(中央からの相対値)
		/// </summary>
		private const float ExchangeButtonPositionY = -100.0f;

		/// <summary>
		/// 交換の値段テキストのY座標(中央からの相対値)
		/// </summary>
		private const float ExchangeCostPositionY = -154.0f;
		
		/// <summary>
		/// アニメーションオブジェクト
		/// </summary>
		LegacyUIAnimationObjectNew _animationObject = null;

		/// <summary>
		/// アイテム名テキスト
		/// </summary>
		CustomText _nameText;

		/// <summary>
		/// ラインイメージ
		/// </summary>
		LegacyUIRawImage _lineImage;

		/// <summary>
		/// ウィンドウイメージ
		/// </summary>
		LegacyUIRawImage _windowImage;

		/// <summary>
		/// ウィンドウ中央イメージ
		/// </summary>
		LegacyUIRawImage _windowCenterImage;

		/// <summary>
		/// ウィンドウ上側イメージ
		/// </summary>
		LegacyUIRawImage _windowTopImage;

		/// <summary>
		/// ウィンドウ下側イメージ
		/// </summary>
		LegacyUIRawImage _windowBottomImage;

		/// <summary>
		/// 交換ボタン
		/// </summary>
		LegacyUIRawImageButton _exchangeButton;

		/// <summary>
		/// 交換の値段を表示するテキスト
		/// </summary>
		CustomText _exchangeCostText;

		/// <summary>
		/// 開催期間を表示する為に使用するテキスト
		/// </summary>
		CustomText _exchangePeriod;

		/// <summary>
		/// アイコンイメージ
		/// </summary>
		LegacyUIRawImage _iconImage;

		/// <summary>
		/// ローディング中のリソース
		/// </summary>
		IResource _loadingResource;

		/// <summary>
		/// UIリソース管理マネージャー
		/// </summary>
		UIResourceManager _uiResourceManager = new UIResourceManager(1);

		/// <summary>
		/// UIキャンバス情報
		/// </summary>
		private UICanvas _uiCanvas;

		/// <summary>
		/// テキストデータ
		/// </summary>
		private FieldMessageResource _message;

		/// <summary>
		/// カジノ限定アイテム交換所情報ウィンドウに表示する為の情報
		/// </summary>
		private CasinoNumbersShopData _shopData;

		/// <summary>
		/// op_exchange_limitメッセージに表示する用の変数
		/// </summary>
		private System.DateTime _buyLimitTime;

		/// <summary>
		/// op_exchange_open_dateメッセージに表示する用の変数
		/// </summary>
		private System.DateTime _winningAnnounceTime;

		/// <summary>
		/// 現在交換するために必要なカジノメダルの数
		/// </summary>
		private int _cost;

		/// <summary>
		/// ユーザの操作制御可能フラグ
		/// </summary>
		private bool _enableControl = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="uiCanvas">UIキャンバス</param>
		/// <param name="uiCreator">UIパーツ生成管理</param>
		public LegacyUINumbersShopInformation(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message, SaveData saveData, CasinoNumbersShopData data)
		{
			_uiCanvas = uiCanvas;
			_message = message;
			_shopData = data;

			// アニメーションオブジェクト生成
			_animationObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "ShopInfo");
			_animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			// The root slides in from the right and is anchored at the canvas's centre-right;
			// LocateObjects sets its final position.
			_animationObject.SetAnchor(RectTransformAnchor.CenterRight);
			_animationObject.SetActive(false);
			_animationObject.SetSize(Width, Height);
			// Every part below is parented under this root.
			RectTransform root = _animationObject.GetTransform();

			// ウィンドウ
			CreateWindow(root, uiCreator);

			// 交換ボタン
			_exchangeButton = CreateExchangeButton(root, uiCreator);
			// The button and the cost text share x = 140, with the cost 54 below the button (-154
			// against -100).
			_exchangeButton.SetPosition(140.0f, ExchangeButtonPositionY);
			
			// 交換の値段表示
			_exchangeCostText = CreateExchangeCostText(root, uiCreator);
			_exchangeCostText.SetPosition(140.0f, ExchangeCostPositionY);

			// 開催期間表示
			_exchangePeriod = uiCreator.CreateText();
			_exchangePeriod.transform.SetParent(root, false);
			_exchangePeriod.alignment = TextAnchor.UpperCenter;
			_exchangePeriod.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_exchangePeriod.SetFontSize(22);
			_exchangePeriod.SetPosition(0.0f, 35.0f);

			// アイコン
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_iconImage.SetParent(root);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(512, 160);
			_iconImage.SetPosition(0, 130);
			// The icon has no banner image until LoadEnd supplies the loaded resource.
			_iconImage.SetImageForDefaultMaterial(null);

			// ローディングテクスチャの予約
			string bannerPath = saveData.GetLanguagePath("016_bana_" + _shopData.bannerId);
			// The banner path is built from bannerId and resolved per language by saveData.
			// Loading only starts here, so the image is not available until IsLoadEnd reports
			// true.
			_loadingResource = _uiResourceManager.startLoading(bannerPath);

			// テキスト登録
			_exchangeButton.SetText(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_EXCHANGE_BUTTON));	// 交換する
			// 交換の値段表示テキスト登録
			_exchangeCostText.text = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_EXCHANGE_COST), _shopData.baseCostCasinoMedal.ToString());
			// Until SetHaveNumbersNum runs, the cost text and _cost both show the base medal cost,
			// and the period text stays empty.
			_exchangePeriod.text = string.Empty;
			_cost = _shopData.baseCostCasinoMedal;

		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		public void Destroy()
		{
			if (_animationObject != null)
			{
				// The root goes first, then the resource manager releases everything it holds,
				// which includes the banner load.
				_animationObject.Destroy();
				_animationObject = null;
			}

			// 破棄
			_uiResourceManager.deleteAll();
		}

		/// <summary>
		/// テクスチャのロード可能判定(wwwの為の判定なのでカジノにて使用予定)
		/// </summary>
		/// <returns> true:呼び出しが成功 false：呼び出しが失敗 </returns>
		public bool IsLoadEnd()
		{
			// ロードが終わっていない場合は失敗
			if (_loadingResource.IsReady() == false)
			{
				// Reads _loadingResource, so it must be called only before LoadEnd, which sets
				// that field to null.
				return false;
			}

			// ロードが終わっている場合は成功
			return true;
		}

		/// <summary>
		/// ローディング終了時のメソッド。バナー画像を取り込む。
		/// </summary>
		public void LoadEnd()
		{
			// Takes the loaded banner, shows its full 512x160 area and drops the reference. Call
			// this once, after IsLoadEnd returns true.
			_iconImage.SetImage(_loadingResource.GetResource());
			_iconImage.SetUVPixel(0, 0, 512, 160);
			_iconImage.SetActive(true);
			_loadingResource = null;
		}

		/// <summary>
		/// Positions the root from the canvas's right and top edges, with both coordinates negated.
		/// 280 is half of Width and Height (560). In landscape, y works out to topY + 360 - height
		/// - 24; in portrait it is topY - 384.
		/// </summary>
		public void LocateObjects()
		{
			// UIキャンバスからキャンバスの右端、上端の座標を求める
			float rightX = -_uiCanvas.getCoords().getRightX();
			float topY = -_uiCanvas.getCoords().getTopY();

			// 上部バーのための座標の計算
			if (Hardware.IsLandscape())
			{
				float height = _uiCanvas.getCoords().getHeight();
				_animationObject.SetPosition(rightX - 280.0f, topY + 280.0f + 80.0f - height - 24.0f); 
			}
			else
			{
				_animationObject.SetPosition(rightX - 280.0f, topY - 280.0f - 80.0f - 24.0f); 
			}
		}

		/// <summary>
		/// タップ制御するかを切り替えます
		/// </summary>
		/// <param name="b">true:活性 false:非活性</param>
		public void SetEnableControl(bool b)
		{
			// サーバーとの接続中にタップを禁じるためのコントロールのオンオフ
			_enableControl = b;

			// タップできるかどうか
			_exchangeButton.SetEnableControl(b);
		}

		/// <summary>
		/// UIブランクの表示を設定します
		/// </summary>
		/// <param name="heldTime">時間</param>
		public void SetHeldTime(int heldTime)
		{
			// 「%d 時間」
			_nameText.text = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_HELD_TIME_NAME), heldTime.ToString());
		}

		/// <summary>
		/// UIブランクの表示を設定します
		/// </summary>
		/// <param name="buyLimit">購入期限日時</param>
		/// <param name="exchangeLimit">引換期限日時</param>
		public void SetPeriod(System.DateTime buyLimit, System.DateTime exchangeLimit, FieldContext fieldContext)
		{
			// Both times are stored for the getters. Each is formatted with the same date template
			// from its year-month-day and hour-minute parts, and the two strings then fill the
			// period template.
			_buyLimitTime = buyLimit;
			_winningAnnounceTime = exchangeLimit;

			// 購入期限日時の取得
			int year = _buyLimitTime.Year;
			int month = _buyLimitTime.Month;
			int day = _buyLimitTime.Day;
			int hour = _buyLimitTime.Hour;
			int minutes = _buyLimitTime.Minute;
			string buyLimitTime = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_DATE), TextUtil.GetTimeStringYMD(year, month, day), TextUtil.GetTimeStringHM(hour, minutes));

			// 引換期限日時の取得
			year = _winningAnnounceTime.Year;
			month = _winningAnnounceTime.Month;
			day = _winningAnnounceTime.Day;
			hour = _winningAnnounceTime.Hour;
			minutes = _winningAnnounceTime.Minute;
			string exchangeLimitTime = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_DATE), TextUtil.GetTimeStringYMD(year, month, day), TextUtil.GetTimeStringHM(hour, minutes));

			_exchangePeriod.text = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_PERIOD),
				buyLimitTime, exchangeLimitTime);

			// The button is greyed when the buy limit is earlier than the server time. Only its
			// colour changes; taps still depend on _enableControl. A later call to
			// SetHaveNumbersNum or SetEnableColorExchangeButton can set the colour back to white.
			if(_buyLimitTime < fieldContext.serverDateTime)
			{
				// 購入期限を超えている時はボタンをグレイアウトする
				_exchangeButton.baseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
			}
		}

		/// <summary>
		/// UIブランクの表示を設定します
		/// </summary>
		/// <param name="num">交換済み数</param>
		public void SetHaveNumbersNum(int num)
		{
			// 費用、交換残数を増やす(交換した分だけ費用は上がり、交換残数が減る。)
			if (_shopData.residualNumber <= num)
			{
				// カジノメダルがすべて交換済みの時
				_exchangeCostText.text = _message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_ALERT_BUY_LIMIT_TITLE);
				// ボタンをグレイアウトする
				_exchangeButton.baseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
			}
			else
			{
				// 現在カジノメダルの交換値段を算出
				_cost = _shopData.baseCostCasinoMedal + (_shopData.increaseCostCasinoMedal * num);
				// 現在カジノメダルと交換できる残数を算出
				int residual = _shopData.residualNumber - num;
				// 交換値段と交換残数を表示
				_exchangeCostText.text = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_EXCHANGE_COST), _cost.ToString(), residual.ToString());
				// ボタンに色を着ける
				_exchangeButton.baseImage.SetColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			}
		}
		/// <summary>
		/// Sets only the button's base colour, white for true and grey for false; whether the
		/// button accepts taps does not change.
		/// </summary>
		public void SetEnableColorExchangeButton(bool b)
		{
			if(b == true)
			{
				_exchangeButton.baseImage.SetColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			}
			else
			{
				_exchangeButton.baseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
			}
		}

		/// <summary>
		/// Totalizeの有効無効が切り替わったとき
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			// 有効側の変更だった場合、自分の状態を見て
			if (enable)
			{
				// 自分が有効なら有効に、自分が無効なら無効のまま
				enable = _enableControl;
			}

			// A disable request always disables the button. An enable request re-enables it only
			// if SetEnableControl last set _enableControl to true. _enableControl itself is not
			// changed, so the window's own state survives the toggle.
			_exchangeButton.SetEnableControl(enable);
		}

		/// <summary>
		/// 現在カジノメダルの交換値段を返します
		/// </summary>
		/// <returns>現在カジノメダルの交換値段</returns>
		public int GetCost()
		{
			// _cost is the base cost until SetHaveNumbersNum is called with num below
			// residualNumber; then it becomes base + increase * num. For example, base 100,
			// increase 20 and num 2 give 140, and with residualNumber 5 the text shows 5 - 2 = 3
			// left. When num reaches residualNumber, _cost keeps its last value and the cost text
			// shows the sold-out message instead.
			return _cost;
		}

		public int GetResidualNumber()
		{
			// Returns the shop data's full residualNumber, not the count left after the num given
			// to SetHaveNumbersNum.
			return _shopData.residualNumber;
		}

		/// <summary>
		/// 購入期限を返します
		/// </summary>
		/// <returns>購入期限</returns>
		public System.DateTime GetBuyLimitTime()
		{
			// Holds the default DateTime until SetPeriod has run.
			return _buyLimitTime;
		}

		/// <summary>
		/// 引換期限を返します
		/// </summary>
		/// <returns>引換期限</returns>
		public System.DateTime GetWinningAnnounceTime()
		{
			return _winningAnnounceTime;
		}

		/// <summary>
		/// ボタンが押されているかを返します
		/// </summary>
		/// <returns>ボタンが押されているかフラグ</returns>
		public bool GetExchangeButtonPushed()
		{
			// A push counts only while _enableControl is true, so a push the button reports while
			// control is off is ignored.
			return _exchangeButton.GetPushedFlag() && _enableControl;
		}

		/// <summary>
		/// ウィンドウ作成
		/// </summary>
		/// <param name="parent">親の情報</param>
		/// <param name="uiCreator">UIパーツ生成管理</param>
		private void CreateWindow(RectTransform parent, LegacyUICreator uiCreator)
		{
			// 読み込んだテクスチャ
			Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

			// Parts are added in draw order, with later ones drawn over earlier ones: the tiled
			// centre, the top and bottom strips, then the 560x560 nine-patch frame, and finally
			// the title text and line on top.
			_windowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_windowCenterImage.SetParent(parent);
			_windowCenterImage.SetImage(tex);
			_windowCenterImage.SetUVPixel(624, 152, 64, 64);
			_windowCenterImage.SetSize(512, 512);


			_windowTopImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_windowTopImage.SetParent(parent);
			_windowTopImage.SetImage(tex);
			_windowTopImage.SetUVPixel(656, 592, 8, 48);
			_windowTopImage.SetSize(512, 48);
			_windowTopImage.SetPosition(0, 232);

			_windowBottomImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowBottomImage.SetParent(parent);
			_windowBottomImage.SetAnchor(RectTransformAnchor.Bottom);
			_windowBottomImage.SetImage(tex);
			_windowBottomImage.SetUVPixel(656, 640, 8, 48);
			_windowBottomImage.SetNinePatchBorder(0, 40, 0, 0);
			_windowBottomImage.SetSize(512, 48);
			// The bottom strip is anchored to the bottom edge and raised by 24 + 48 / 2 = 48, so
			// its centre is at 48 and its lower edge sits 24 above the bottom.
			_windowBottomImage.SetPosition(0, 24 + _windowBottomImage.GetSize().y / 2);

			_windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowImage.SetParent(parent);
			_windowImage.SetImage(tex);
			_windowImage.SetUVPixel(512, 512, 88, 88);
			_windowImage.SetNinePatchBorder(40, 40, 40, 40);
			_windowImage.SetSize(560, 560);

			_nameText = uiCreator.CreateText();
			_nameText.transform.SetParent(parent, false);
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleCenter;
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);
			// The title sits 245 above the centre; SetHeldTime fills it.
			_nameText.rectTransform.anchoredPosition = new Vector2(0, 245.0f);

			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_lineImage.SetParent(parent);
			_lineImage.SetImage(tex);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			// The line is Width - 112 = 448 wide and centred 228 above the middle, just under the
			// title.
			_lineImage.SetSize(Width - 112, 8);
			_lineImage.SetPosition(0, 228);
		}

		/// <summary>
		/// 交換ボタン作成
		/// </summary>
		/// <param name="parent">親の情報</param>
		/// <param name="uiCreator">UIパーツ生成管理</param>
		/// <returns>作成したボタン</returns>
		private LegacyUIRawImageButton CreateExchangeButton(RectTransform parent, LegacyUICreator uiCreator)
		{
			// 読み込んだテクスチャ
			Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

			LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(parent);
			button.SetAnchor(RectTransformAnchor.Center);
			button.baseImage.SetImage(tex);
			button.baseImage.SetUVPixel(512, 88, 56, 56);
			button.baseImage.SetNinePatchBorder(24, 24, 24, 24);
			button.SetSize(160, 80);
			// The collider matches the 160x80 drawn size, so the tap area equals the visible
			// button.
			button.SetColliderSize(160, 80);

            button.SetFontSize(28);
            button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);

			return button;
		}

		/// <summary>
		/// 交換の値段を表示するテキスト作成
		/// </summary>
		/// <param name="parent">親の情報</param>
		/// <param name="uiCreator">UIパーツ生成管理</param>
		/// <returns>UIテキスト</returns>
		private CustomText CreateExchangeCostText(RectTransform parent, LegacyUICreator uiCreator)
		{
			// 交換の値段表示
			CustomText text = uiCreator.CreateText();
			text.transform.SetParent(parent, false);
			text.alignment = TextAnchor.UpperCenter;
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(22);
			// テキストのサイズを調整したい
			text.rectTransform.sizeDelta = new Vector2(0, 22);
			// The text gets a zero-width box with upper-centre alignment, and a black outline
			// around its white text.
			text.SetOutlineEnabled(true);
			text.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);

			return text;
		}

		/// <summary>
		/// ボタンを無効化するメソッド
		/// </summary>
		/// <param name="b"> true：有効 false：無効 </param>
		private void SetExchangeButtonEnabled(bool b, LegacyUIRawImageButton button, CustomText costText)
		{
			// Reserves the control state and colour on the button. When enabled, it sets the label
			// black and the cost text white; when disabled, it multiplies both by DISABLED_COLOR.
			// Unlike SetEnableColorExchangeButton, it also dims the cost text.
			button.SetEnableControlReserve(b);
			button.SetEnableControlColor(b);
			Color color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			Color color2 = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			if (b)
			{
				button.SetTextColor(color);
				costText.color = color2;
			}
			else
			{
				button.SetTextColor(color * UIGlobal.DISABLED_COLOR);
				costText.color = color2 * UIGlobal.DISABLED_COLOR;
			}
		}

		/// <summary>
		/// オープンアニメーション開始
		/// また、表示も行う
		/// </summary>
		public void StartOpenAnimation()
		{
			// アニメーション開始
			_animationObject.StartOpenAnimation();

			// 操作を制御する
			SetEnableControl(true);
		}

		/// <summary>
		/// クローズアニメーション開始
		/// </summary>
		public void StartCloseAnimation()
		{
			// アニメーション開始
			_animationObject.StartCloseAnimation();

			// 操作を制御する
			SetEnableControl(false);
		}

		/// <summary>
		/// アニメーション中かどうか
		/// </summary>
		/// <returns>画面の開閉アニメーション中であれば</returns>
		public bool IsAnimation()
		{
			// アニメーション中かどうか
			return _animationObject.IsAnimation();
		}
	}
}
