/*
 * Shows one lottery with a purchase button in a window that slides in from the right.
 * SetLotteryShopData writes the texts and starts a banner load only when the banner id changes.
 * Update is polled each frame and applies the banner once it is ready. A press counts only between
 * StartOpenAnimation and StartCloseAnimation while the exchange is enabled; GetExchangePushedFlag
 * combines these checks.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// くじ屋の情報ウィンドウ (バナー、くじの名前、販売期間と発表日、値段と残り購入数、購入ボタン)
	/// </summary>
	public class LegacyUILotteryShopInformation
	{
		private const int Width = 560;
		private const int Height = 560;

		private LegacyUIAnimationObjectNew _animationObject;
		private LegacyUIMenuWindow _window;
		private LegacyUIRawImage _bannerImage;
		private CustomText _nameText;
		private CustomText _periodText;
		private CustomText _costText;
		private LegacyUIRawImageButton _exchangeButton;
		private UIResourceManager _uiResourceManager = new UIResourceManager(1);
		private IResource _loadingResource;
		/// <summary>
		/// -1 matches no loaded banner, so the first data whose id is not -1 starts a load.
		/// </summary>
		private int _bannerId = -1;
		private bool _enableControl = true;
		private bool _exchangeEnabled;

		public LegacyUILotteryShopInformation(UICanvas uiCanvas, LegacyUICreator uiCreator)
		{
			_animationObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "LotteryShopInfo");
			_animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			_animationObject.SetAnchor(RectTransformAnchor.Center);
			_animationObject.SetActive(false);
			_animationObject.SetSize(Width, Height);
			RectTransform root = _animationObject.GetTransform();

			_window = new LegacyUIMenuWindow(root, uiCreator);
			_window.SetSize(Width, Height);

			_bannerImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_bannerImage.SetParent(root);
			_bannerImage.SetAnchor(RectTransformAnchor.Center);
			_bannerImage.SetSize(512, 160);
			// Layout from the center: the banner at 130, the name at 30, the period at -30, the
			// button at -100 and the cost text at -154.
			_bannerImage.SetPosition(0, 130);
			// The banner stays empty until Update applies the loaded texture.
			_bannerImage.SetImageForDefaultMaterial(null);

			_nameText = CreateText(root, uiCreator, 26, 30f);
			_periodText = CreateText(root, uiCreator, 22, -30f);
			_costText = CreateText(root, uiCreator, 22, -154f);

			_exchangeButton = new LegacyUIRawImageButton(uiCreator);
			_exchangeButton.SetParent(root);
			_exchangeButton.SetSizeAndColliderSize(240f, 56f);
			_exchangeButton.SetPosition(0f, -100f);
		}

		private static CustomText CreateText(RectTransform root, LegacyUICreator uiCreator, int fontSize, float y)
		{
			CustomText text = uiCreator.CreateText();
			text.transform.SetParent(root, false);
			text.alignment = TextAnchor.MiddleCenter;
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(fontSize);
			text.rectTransform.sizeDelta = new Vector2(Width - 40, 60);
			text.rectTransform.anchoredPosition = new Vector2(0f, y);
			return text;
		}

		public void Destroy()
		{
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
			_uiResourceManager.deleteAll();
		}

		/// <summary>バナーの読み込みが終われば貼る</summary>
		public void Update()
		{
			if (_loadingResource == null || !_loadingResource.IsReady()) return;
			_bannerImage.SetImageForDefaultMaterial(_loadingResource.GetResource());
			// Clearing the handle ensures each loaded banner is applied only once.
			_loadingResource = null;
		}

		public void SetLotteryShopData(UILotteryShopData data, SaveData saveData, Inventory inventory, FieldMessageResource message)
		{
			LotteryShopData shop = data.lotteryShopData;
			_nameText.text = shop.name;
			_periodText.text = shop.startTimeIntervalString + " - " + shop.endTimeIntervalString + "\n" + shop.resultAnnounceTimeString;
			// 値段 (所持金) と残り購入数
			_costText.text = TextUtil.GetNumberTextWithComma(shop.costZell * Mathf.Max(1, data.stack)) + " (" + TextUtil.GetNumberTextWithComma(inventory.gold.money) + ")  " + data.buyLimitRemain;
			_exchangeButton.SetText(message.lotteryShopMenuMessage.GetMessage(2));
			if (_bannerId != shop.bannerId)
			{
				_bannerId = shop.bannerId;
				// A new request replaces the handle, so an older banner that is still loading is
				// never applied.
				_loadingResource = _uiResourceManager.startLoading(saveData.GetLanguagePath("016_bana_" + shop.bannerId));
			}
		}

		/// <summary>押せないときは灰色にして押下を受け付けない</summary>
		public void SetExchangeButtonEnabled(bool b)
		{
			_exchangeEnabled = b;
			// Only the color changes here. The button still registers presses, and
			// GetExchangePushedFlag filters them out through _exchangeEnabled.
			_exchangeButton.baseImage.SetColor(b ? UIGlobal.NORMAL_TEXT_COLOR_WHITE : UIGlobal.GRAYOUT_COLOR);
		}

		public bool GetExchangePushedFlag()
		{
			return _exchangeButton.GetPushedFlag() && _enableControl && _exchangeEnabled;
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			// The button reacts only when both the outer state and this window's own open state
			// allow it.
			_exchangeButton.SetEnableControl(enable && _enableControl);
		}

		private void SetEnableControl(bool b)
		{
			_enableControl = b;
			_exchangeButton.SetEnableControl(b);
		}

		public void SetPosition(float x, float y)
		{
			_animationObject.SetPosition(x, y);
		}

		public Vector2 GetSize()
		{
			return _animationObject.GetSize();
		}

		public void StartOpenAnimation()
		{
			_animationObject.StartOpenAnimation();
			// Control turns on as the open starts and off as the close starts, so presses during
			// the close are ignored.
			SetEnableControl(true);
		}

		public void StartCloseAnimation()
		{
			_animationObject.StartCloseAnimation();
			SetEnableControl(false);
		}

		public bool IsAnimation()
		{
			return _animationObject.IsAnimation();
		}
	}
}
