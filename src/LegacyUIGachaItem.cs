/*
 * Shows one gacha entry in a table view: a banner, a frame, a left and a right draw button, and
 * two hit areas for a web link and a preview. The visuals are built fresh by CreateObjects, or
 * bound by Duplicate to an existing object whose child order must match the order CreateObjects
 * adds them. SetData styles each button for the gacha type and stores the draw count and set index
 * used when it is pressed. It then queues a banner load that Update drives over later frames. The
 * GetPushed methods hit-test pointer events against the button rectangles using that stored state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUIGachaItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// Banner load steps: None is idle, LoadStart issues the load on the next Update, and
		/// Loading waits until the resource is ready.
		/// </summary>
		enum StateId
		{
			None,
			LoadStart,
			Loading,
		};

		public UIGachaItemData data;

		/// <summary>
		/// Matches the item size and the frame's atlas cell; Width is also the banner's UV width.
		/// </summary>
		public const int Width = 504;
		public const int Height = 232;

		[SerializeField]
		private StateId _state = StateId.None;

		// ガシャボタン状態
		int _leftGachaNumber;
		int _rightGachaNumber;
		/// <summary>
		/// Position in gachaData.gachaSets that a button draws from, or -1 when the button is not
		/// tied to a set.
		/// </summary>
		int _leftGachaIndex;
		int _rightGachaIndex;

		// UI要素
		private LegacyUIRawImage _bannerImage;
		private LegacyUIRawImage _frameImage;
		private LegacyUIRawImage _leftGachaButtonImage;
		private LegacyUIRawImage _leftGachaCostIconImage;
		private CustomText _leftGachaCostText;
		private CustomText _leftGachaNumberText;
		private LegacyUIRawImage _rightGachaButtonImage;
		private LegacyUIRawImage _rightGachaCostIconImage;
		private CustomText _rightGachaCostText;
		private CustomText _rightGachaNumberText;
		private LegacyUIRawImage _webViewClickImage;
		private LegacyUIRawImage _previewClickImage;

		// 参照
		private FieldMessageResource _message;

		private string _loadingBannerFilename;
		private IResource _loadingBannerResource;
		private UIResourceManager _uiResourceManager;

		// ダミー用
		public LegacyUIGachaItem(UIResourceManager uiResourceManager, FieldMessageResource message)
		{
			_uiResourceManager = uiResourceManager;
			_message = message;
		}

		public LegacyUIGachaItem(RectTransform parent, UIResourceManager uiResourceManager, FieldMessageResource message) : base(parent)
		{
			_uiResourceManager = uiResourceManager;
			_message = message;

			// とりあえず上下中央基準
			rectTransform.SetAnchor(RectTransformAnchor.UpperCenter);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// Shared atlas texture; the frame, buttons and icons each pick their cell by UV
			// pixels.
			Object commonTex = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

			// バナー
			_bannerImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_bannerImage.SetParent(rectTransform);
			_bannerImage.SetPosition(0f, 33f);
			_bannerImage.SetSize(504f, 160f);

			// 枠
			_frameImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_frameImage.SetParent(rectTransform);
			_frameImage.SetImage(commonTex);
			_frameImage.SetUVPixel(0, 512, Width, Height);
			_frameImage.SetSize(504f, 232f);

			// ガシャ回し（左）
			_leftGachaButtonImage = CreateGachaButtonImage(rectTransform, uiCreator, commonTex);
			// The button is 204 wide, so the left one sits at x = -102 and the right one at +102,
			// meeting at the center 70 below the middle.
			_leftGachaButtonImage.SetPosition(-_leftGachaButtonImage.GetSize().x / 2, -70f);
			_leftGachaCostIconImage = CreateGachaCostIconImage(_leftGachaButtonImage.GetRectTransform(), uiCreator, commonTex);
			_leftGachaCostText = CreateGachaCostText(_leftGachaButtonImage.GetRectTransform(), uiCreator);
			_leftGachaNumberText = CreateGachaNumberText(_leftGachaButtonImage.GetRectTransform(), uiCreator);

			// ガシャ回し（右）
			_rightGachaButtonImage = CreateGachaButtonImage(rectTransform, uiCreator, commonTex);
			_rightGachaButtonImage.SetPosition(_rightGachaButtonImage.GetSize().x / 2, -70f);
			_rightGachaCostIconImage = CreateGachaCostIconImage(_rightGachaButtonImage.GetRectTransform(), uiCreator, commonTex);
			_rightGachaCostText = CreateGachaCostText(_rightGachaButtonImage.GetRectTransform(), uiCreator);
			_rightGachaNumberText = CreateGachaNumberText(_rightGachaButtonImage.GetRectTransform(), uiCreator);

			// Webリンク
			_webViewClickImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_webViewClickImage.SetParent(rectTransform);
			_webViewClickImage.SetSize(100f, 50f);
			_webViewClickImage.SetPosition(175f, 94f);
			// Both click areas are inactive, but the web-link and preview hit tests check only the
			// sold-out flag and the rectangle, not the active state.
			_webViewClickImage.SetActive(false);

			// 仮のプレビューボタン
			_previewClickImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_previewClickImage.SetParent(rectTransform);
			_previewClickImage.SetSize(100f, 50f);
			_previewClickImage.SetPosition(-175f, 94f);
			_previewClickImage.SetActive(false);

			// サイズ確定
			SetSize(504f, 232f);
		}

		public void Duplicate(RectTransform parent, GameObject res)
		{
			// 親
			_parent = parent;

			// ゲームオブジェクト初期化
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			// Passing false keeps the existing local layout of the copied object instead of
			// keeping its world position.
			rectTransform.SetParent(parent, false);

			// 子供のインデックスを保存
			int index = 0;

			Transform t = res.transform;

			// バナー
			_bannerImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());

			// 枠画像
			_frameImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());

			// ガシャ回し（左）
			_leftGachaButtonImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
			// Each button's own children are read with a separate counter in the order cost icon,
			// cost text, number text.
			int leftIndex = 0;
			var leftGachaButtonRectTransform = _leftGachaButtonImage.GetRectTransform();
			_leftGachaCostIconImage = new LegacyUIRawImage(leftGachaButtonRectTransform.GetChild(leftIndex++).GetComponent<RawImage>());
			_leftGachaCostText = leftGachaButtonRectTransform.GetChild(leftIndex++).GetComponent<CustomText>();
			_leftGachaNumberText = leftGachaButtonRectTransform.GetChild(leftIndex++).GetComponent<CustomText>();

			// ガシャ回し（右）
			_rightGachaButtonImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
			int rightIndex = 0;
			var rightGachaButtonRectTransform = _rightGachaButtonImage.GetRectTransform();
			_rightGachaCostIconImage = new LegacyUIRawImage(rightGachaButtonRectTransform.GetChild(rightIndex++).GetComponent<RawImage>());
			_rightGachaCostText = rightGachaButtonRectTransform.GetChild(rightIndex++).GetComponent<CustomText>();
			_rightGachaNumberText = rightGachaButtonRectTransform.GetChild(rightIndex++).GetComponent<CustomText>();

			// Webリンク
			_webViewClickImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());

			// プレビュー
			_previewClickImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		}

		public void Update()
		{
			// Nothing happens in None, so items with a loaded banner cost nothing per frame.
			switch(_state)
			{
				case StateId.LoadStart: StateLoadStart(); break;
				case StateId.Loading: StateLoading(); break;
			}
		}

		public void SetData(UIGachaItemData data, SaveData saveData, UserData userData)
		{
			this.data = data;
			GachaData gachaData = data.gachaData;
			GachaParam gachaParam = gachaData.gachaParam;

			string text;
			// Each branch resets both set indices to -1 first, so only ticket buttons that draw
			// from a set get a real index.
			switch(gachaData.gachaType)
			{
				case GachaType.Stepup:
					_leftGachaIndex = -1;
					_rightGachaIndex = -1;

					// Sold out: the left button shows only the sold-out text, which deactivates
					// its icon so it cannot be pressed, and the right button is hidden.
					if(gachaData.soldoutFlag)
					{
						// すべてのコンテンツの排出が完了したガシャ
						_leftGachaNumber = gachaParam.Continuation;
						text = _message.shopMessage.GetMessage(ShopMsgNo.SHOP_SOLDOUT);
						CostTextOnlyGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, text);

						_rightGachaNumber = gachaParam.Continuation;
						HideGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText);
					} else
					{
						// 通常のガシャ
						_leftGachaNumber = gachaParam.Continuation;
						if(gachaData.limitedGachaFlag)
						{
							text = _message.shopMessage.GetMessage(ShopMsgNo.SHOP_GACHA_LIMITED);
						} else
						{
							// The step template is filled with the current step number.
							text = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_STEP), gachaData.step.ToString());
						}

						CostTextOnlyGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, text);

						_rightGachaNumber = gachaParam.Continuation;
						string costStr = gachaParam.ContinuationPrice.ToString();
						string numberStr = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_SET), gachaParam.Continuation.ToString());
						GemGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText, costStr, numberStr);
					}
					break;

				case GachaType.Ticket:
					_leftGachaIndex = -1;
					_rightGachaIndex = -1;

					// Tutorial: the left shows only the first-time-free text, and the right draws
					// from gachaSets[0] with cost shown as 0; at least one set must exist.
					if(gachaData.tutorialFlag)
					{
						// チュートリアル
						_leftGachaIndex = -1;
						_leftGachaNumber = 0;
						text = _message.shopMessage.GetMessage(ShopMsgNo.SHOP_GACHA_FIRST_TIME_FREE);
						CostTextOnlyGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, text);

						_rightGachaIndex = 0;
						GachaSetData set = gachaData.gachaSets[0];
						_rightGachaNumber = set.stack;
						string costStr = 0.ToString();
						string numberStr = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_SET), set.stack.ToString());
						GemGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText, costStr, numberStr);
					} else
					{
						// チケットガシャ
						int ticketCount;
						if(gachaParam.ticketId != 0)
						{
							ticketCount = userData.inventory.bag.CheckExistCountByMstId(gachaParam.ticketId);
						} else
						{
							// With no ticket id, the count is taken as 1, so a set priced 1 or
							// less is affordable.
							ticketCount = 1;
						}

						// Sets are taken in order. With 2 sets the left uses set 0 and the right
						// set 1. With 1 set the left shows the ticket-count text and the right
						// uses set 0. With none the left shows the text and the right is hidden.
						int index = 0;
						if(gachaData.gachaSets.Length < 2)
						{
							// 単発 買えない
							_leftGachaNumber = 0;
							text = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_TICKET), ticketCount.ToString());
							CostTextOnlyGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, text);
						} else
						{
							// 単発
							_leftGachaIndex = index;
							GachaSetData set = gachaData.gachaSets[index++];
							// A set is affordable when the ticket count reaches its price: with 3
							// tickets and price 5 the number becomes 0 and the button is drawn in
							// the disabled color, so presses are ignored.
							bool enabled = (ticketCount >= set.price);
							_leftGachaNumber = enabled ? set.stack : 0;
							string costStr = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_NUM), set.price.ToString());
							string numberStr = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_SET), set.stack.ToString());
							TicketGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, costStr, numberStr, enabled);
						}
						if(gachaData.gachaSets.Length < 1)
						{
							// 複数 買えない
							_rightGachaNumber = 0;
							HideGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText);
						} else
						{
							// 複数
							_rightGachaIndex = index;
							GachaSetData set = gachaData.gachaSets[index++];
							bool enabled = (ticketCount >= set.price);
							_rightGachaNumber = enabled ? set.stack : 0;
							string costStr = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_NUM), set.price.ToString());
							string numberStr = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_SET), set.stack.ToString());
							TicketGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText, costStr, numberStr, enabled);
						}
					}
					break;

				case GachaType.Free:
					_leftGachaIndex = -1;
					_rightGachaIndex = -1;

					// The left shows only the free-per-day text and cannot be pressed; the right
					// is a gem button for the continuous draw.
					_leftGachaNumber = gachaParam.Continuation;
					text = _message.shopMessage.GetMessage(ShopMsgNo.SHOP_FREE_DAY);
					CostTextOnlyGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, text);

					_rightGachaNumber = gachaParam.Continuation;
					string costNumber = gachaParam.ContinuationPrice.ToString();
					string countNumber = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_SET), gachaParam.Continuation.ToString());
					GemGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText, costNumber, countNumber);
					break;

				case GachaType.Gem:
				default:
					_leftGachaIndex = -1;
					_rightGachaIndex = -1;

					// The single button draws 1. It is hidden with noSingle, shows sold-out text
					// when limited to one use with none left, and otherwise is a gem button priced
					// at OncePrice.
					_leftGachaNumber = 1;
					if(gachaParam.noSingle)
					{
						HideGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText);
					} else if(gachaData.limitOnce && gachaData.remainOnce == 0)
					{
						text = _message.shopMessage.GetMessage(ShopMsgNo.SHOP_SOLDOUT);
						CostTextOnlyGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, text);
					} else
					{
						string costStr = gachaParam.OncePrice.ToString();
						string numberStr = TextUtil.Replace(_message.shopMessage.GetMessage(46), 1.ToString());
						GemGachaButton(_leftGachaButtonImage, _leftGachaCostIconImage, _leftGachaCostText, _leftGachaNumberText, costStr, numberStr);
					}

					_rightGachaNumber = gachaParam.Continuation;
					// The right button follows the same rules with noContinuous, limitContinuous
					// and remainContinuous, priced at ContinuationPrice.
					if(gachaParam.noContinuous)
					{
						HideGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText);
					} else if(gachaData.limitContinuous && gachaData.remainContinuous == 0)
					{
						text = _message.shopMessage.GetMessage(ShopMsgNo.SHOP_SOLDOUT);
						CostTextOnlyGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText, text);
					} else
					{
						string costStr = gachaParam.ContinuationPrice.ToString();
						string numberStr = TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.GACHA_SET), gachaParam.Continuation.ToString());
						GemGachaButton(_rightGachaButtonImage, _rightGachaCostIconImage, _rightGachaCostText, _rightGachaNumberText, costStr, numberStr);
					}
					break;
			}

			// The banner path comes from gacha_icon_id1 through the language path; any earlier
			// banner is cleared until the new one loads.
			_loadingBannerFilename = saveData.GetLanguagePath("009_bana_" + gachaData.gacha_icon_id1);

			_bannerImage.SetImage(null);

			// The load itself starts on the next Update.
			_state = StateId.LoadStart;
		}

		public bool GetPushedButtonFlag(PointerEventData e, out bool continuous, out int index)
		{
			bool pushed;
			int gachaNumber;

			// ガシャの種類は判定に必要
			if(_leftGachaCostIconImage.IsActive()
				&& _leftGachaNumber > 0
				&& RectTransformExtension.RectangleContainsScreenPoint(_leftGachaButtonImage.GetRectTransform(), e.position, e.pressEventCamera))
			{
				pushed = true;
				index = _leftGachaIndex;
				gachaNumber = _leftGachaNumber;
				continuous = false;
			} else if(_rightGachaCostIconImage.IsActive()
				&& _rightGachaNumber > 0
				&& RectTransformExtension.RectangleContainsScreenPoint(_rightGachaButtonImage.GetRectTransform(), e.position, e.pressEventCamera))
			{
				pushed = true;
				index = _rightGachaIndex;
				gachaNumber = _rightGachaNumber;
				continuous = true;
			} else
			{
				pushed = false;
				// On a miss, index is -1 and continuous is false.
				index = -1;
				gachaNumber = 0;
				continuous = false;
			}

			// ガシャ回数1なら連続回し扱いにしない
			if(pushed)
			{
				if(gachaNumber != 1)
				{
					continuous = true;
				} else
				{
					continuous = false;
				}
			}

			return pushed;
		}

		public bool GetPushedWebViewButtonFlag(PointerEventData e)
		{
			bool flag;
			// Webリンク
			if(!data.gachaData.soldoutFlag
				&& RectTransformExtension.RectangleContainsScreenPoint(_webViewClickImage.GetRectTransform(), e.position, e.pressEventCamera))
			{
				flag = true;
			} else
			{
				flag = false;
			}
			return flag;
		}

		public bool GetPushedPreviewButtonFlag(PointerEventData e)
		{
			bool flag;
			// プレビュー
			if(!data.gachaData.soldoutFlag
				&& RectTransformExtension.RectangleContainsScreenPoint(_previewClickImage.GetRectTransform(), e.position, e.pressEventCamera))
			{
				flag = true;
			} else
			{
				flag = false;
			}
			return flag;
		}

		public RectTransform GetConutinuousButtonRectTransform()
		{
			// Always the right button, whatever its current style.
			return _rightGachaButtonImage.GetRectTransform();
		}

		// ガシャ回しボタン作成
		private LegacyUIRawImage CreateGachaButtonImage(RectTransform parent, LegacyUICreator uiCreator, Object commonTex)
		{
			LegacyUIRawImage image = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);

			image.SetParent(parent);
			image.SetAnchor(RectTransformAnchor.Center);
			image.SetImage(commonTex);
			// A 56×56 atlas cell with 24-pixel borders is stretched to 204×48 without distorting
			// the corners.
			image.SetUVPixel(512, 88, 56, 56);
			image.SetNinePatchBorder(24f, 24f, 24f, 24f);
			image.SetSize(204f, 48);

			return image;
		}

		// ガシャアイコン部品作成
		private LegacyUIRawImage CreateGachaCostIconImage(RectTransform parent, LegacyUICreator uiCreator, Object commonTex)
		{
			LegacyUIRawImage image = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);

			image.SetParent(parent);
			image.SetImage(commonTex);
			image.SetSize(32, 32);

			return image;
		}

		// ガシャコスト数文字列部品作成
		private CustomText CreateGachaCostText(RectTransform parent, LegacyUICreator uiCreator)
		{
			CustomText text = uiCreator.CreateClipRectText();
			text.alignment = TextAnchor.MiddleCenter;
			text.rectTransform.SetParent(parent, false);
			text.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			text.SetFontSize(22);
			text.rectTransform.sizeDelta = new Vector2(0f, 22f);

			return text;
		}

		private CustomText CreateGachaNumberText(RectTransform parent, LegacyUICreator uiCreator)
		{
			CustomText text = uiCreator.CreateClipRectText();
			text.alignment = TextAnchor.MiddleCenter;
			text.rectTransform.SetParent(parent, false);
			text.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			text.SetFontSize(22);
			text.rectTransform.sizeDelta = new Vector2(0f, 22f);
			// The number text sits 50 left of the button center, while the styling methods move
			// the cost text to 50 right, or to 0 when only text is shown.
			text.rectTransform.anchoredPosition = new Vector2(-50f, 0f);

			return text;
		}

		// ガシャボタン非表示
		private void HideGachaButton(LegacyUIRawImage gachaButtonImage, LegacyUIRawImage gachaCostIconImage, CustomText gachaCostText, CustomText gachaNumberText)
		{
			// An alpha of 0 with an inactive icon makes GetPushedButtonFlag never report this
			// button.
			gachaButtonImage.SetAlphaColor(0f);
			gachaCostIconImage.SetActive(false);
			gachaCostText.text = string.Empty;
			gachaNumberText.SetActive(false);
		}

		// ガシャボタン テキストのみ
		private void CostTextOnlyGachaButton(LegacyUIRawImage gachaButtonImage, LegacyUIRawImage gachaCostIconImage, CustomText gachaCostText, CustomText gachaNumberText, string costStr)
		{
			gachaButtonImage.SetAlphaColor(0f);
			gachaCostIconImage.SetActive(false);
			gachaCostText.text = costStr;
			// With no icon or number, the text is centered on the button.
			gachaCostText.rectTransform.anchoredPosition = Vector2.zero;
			gachaNumberText.SetActive(false);
		}

		// ガシャボタン（ジェム）
		private void GemGachaButton(LegacyUIRawImage gachaButtonImage, LegacyUIRawImage gachaCostIconImage, CustomText gachaCostText, CustomText gachaNumberText, string costStr, string numberStr)
		{
			Color color = Color.white;
			gachaButtonImage.SetAlphaColor(1f);
			gachaButtonImage.SetColor(color);
			// ジェムアイコン
			gachaCostIconImage.SetUVPixel(928, 472, 32, 32);
			gachaCostIconImage.SetColor(color);
			gachaCostIconImage.SetActive(true);
			gachaCostText.text = costStr;
			gachaCostText.rectTransform.anchoredPosition = new Vector2(50f, 0f);
			gachaNumberText.text = numberStr;
			gachaNumberText.SetActive(true);
		}

		// ガシャボタン（チケット）
		private void TicketGachaButton(LegacyUIRawImage gachaButtonImage, LegacyUIRawImage gachaCostIconImage, CustomText gachaCostText, CustomText gachaNumberText, string costStr, string numberStr, bool enabled)
		{
			// A ticket button that cannot be afforded is tinted, icon included, with the disabled
			// color.
			Color color = enabled ? Color.white : UIGlobal.DISABLED_COLOR;
			gachaButtonImage.SetAlphaColor(1f);
			gachaButtonImage.SetColor(color);
			// チケットアイコン
			gachaCostIconImage.SetUVPixel(992, 472, 32, 32);
			gachaCostIconImage.SetColor(color);
			gachaCostIconImage.SetActive(true);
			gachaCostText.text = costStr;
			gachaCostText.rectTransform.anchoredPosition = new Vector2(50f, 0f);
			gachaNumberText.text = numberStr;
			gachaNumberText.SetActive(true);
		}

		// ロード済みのバナー画像を描画する
		private void SetBannerImage()
		{
			// When ready, the banner takes the 504×160 top of the image and the state returns to
			// None; otherwise the state stays Loading and the check repeats next Update.
			if(_loadingBannerResource.IsReady())
			{
				_bannerImage.SetImage(_loadingBannerResource.GetResource());
				_bannerImage.SetUVPixel(0, 0, Width, 160);
				_loadingBannerResource = null;
				_state = StateId.None;
			}
		}

		// ロード開始
		private void StateLoadStart()
		{
			// The resource may already be ready, so it is checked in the same frame instead of
			// waiting for the next one.
			_loadingBannerResource = _uiResourceManager.startLoading(_loadingBannerFilename);
			_state = StateId.Loading;

			// ロード済みの可能性があるのでチェック
			SetBannerImage();
		}

		// バナー画像ロード中
		private void StateLoading()
		{
			// ロード済みのバナー画像を描画する
			if(_loadingBannerResource != null)
			{
				SetBannerImage();
			}
		}

	}
}
