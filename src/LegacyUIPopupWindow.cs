/*
 * Builds a popup dialog from plain objects: a nine-patch window, a title with a mirrored ornament
 * on each side, a divider line near the bottom, a close button at the top-right, and up to six
 * extension buttons along the bottom. Callers create buttons with CreateButtons, CreateYesNo or
 * CreateCancel, then style and place them by index. Pushed state is polled with
 * GetPushedFlagCloseButton, GetPushedExtensionButtonType or GetPushedButtonType. SetPosition,
 * SetSize and SetTitle each re-run LocateObjects, so the ornaments follow the title width.
 */
using UnityEngine;

namespace Briletro
{
	// ダイアログ
	public class LegacyUIPopupWindow
	{
		public enum PushedButtonType
		{
			None = 0,
			Close,
			Decision,
		}

		/// <summary>
		/// No = 0 and Yes = 1 double as indices, both of the Yes/No extension buttons and of the
		/// left and right title ornaments.
		/// </summary>
		public enum YesNoButtonType
		{
		    None = -1,
		    No,
		    Yes,
		    Max,
		}
	    
	    /// <summary>
	    /// Cancel = 0 is the single button's index in CreateCancel.
	    /// </summary>
	    public enum CancelButtonType
	    {
	        None = -1,
	        Cancel,
	        Max,
	    }

		/// <summary>
		/// Size of the button arrays; the num passed to CreateButtons must not exceed it.
		/// </summary>
		const int ExtensionButtonMax = 6;
		
		private RectTransform _rectTransform;
		
		// ウィンドウ画像
		private LegacyUIRawImage _windowImage;
		// 横棒
		private LegacyUIRawImage _lineImage;
		// タイトルの両サイドの星
		private LegacyUIRawImage[] _titleSideImage = new LegacyUIRawImage[2];
		// タイトル
		private CustomText _titleText;

		// 閉じるボタン
		private LegacyUIRawImageButton _closeButton;

		public enum ButtonState
		{
			Normal,
			Color
		}
		
		// ボタン
		private int _extensionButtonNum;
		/// <summary>
		/// Records each button's last ButtonState from SetButtonType.
		/// </summary>
		private ButtonState[] _buttonStates = new ButtonState[ExtensionButtonMax];
		private LegacyUIRawImageButton[] _extensionButtons = new LegacyUIRawImageButton[ExtensionButtonMax];

		/// <summary>
		/// Kept so CreateButtons can build buttons after construction.
		/// </summary>
		private LegacyUICreator _uiCreator;
		
		public LegacyUIPopupWindow(Transform parent, LegacyUICreator uiCreator)
		{
			_uiCreator = uiCreator;
			
			GameObject go = new GameObject("PopupWindow");
			go.transform.SetParent(parent, false);
			_rectTransform = go.AddComponent<RectTransform>();

			UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());

			// 背景
			_windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowImage.SetParent(_rectTransform);
			_windowImage.SetImage(commonTexture);
			_windowImage.SetUVPixel(512, 400, 72, 96);
			_windowImage.SetNinePatchBorder(32, 48, 32, 48);

			// タイトル左右の星
			for(int i=0; i<2; ++i) {
				// Both ornaments start at the same top-anchored spot, 29 units down like the title
				// text; index 0 is then mirrored with scale x -1, and LocateObjects spreads the
				// pair apart.
				LegacyUIRawImage image = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
				_titleSideImage[i] = image;
				
				image.SetAnchor(RectTransformAnchor.Top);
				image.SetParent(_rectTransform);
				// チェックマークを使用
				image.SetImage(commonTexture);
				image.SetUVPixel(648, 720, 40, 24);
				image.SetSize(40, 24);
				image.SetPosition(0.0f, -29.0f);
			}

			// 左の星を左右反転する
			_titleSideImage[(int)LegacyUIPopupWindow.YesNoButtonType.No].SetScale(-1.0f, 1.0f);

			// 横棒
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			// Bottom-anchored at y 91, above the buttons that CreateYesNo and CreateCancel place
			// at y 56; SetSize later resets its width to the window width minus 30.
			_lineImage.SetAnchor(RectTransformAnchor.Bottom);
			_lineImage.SetParent(_rectTransform);
			_lineImage.SetImage(commonTexture);
			_lineImage.SetUVPixel(560, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			_lineImage.SetSize(620.0f, 8.0f);
			_lineImage.SetPosition(0, 91);  // スクロールする部分とOKCANCELボタンの間になるので、その真ん中

			// 閉じるボタン
			_closeButton = new LegacyUIRawImageButton(uiCreator);
			// The collider matches the 32 x 32 image; this button's pushed state is the only one
			// GetPushedButtonType reads.
			_closeButton.SetAnchor(RectTransformAnchor.TopRight);
			_closeButton.SetParent(_rectTransform);
			_closeButton.baseImage.SetImage(commonTexture);
			_closeButton.baseImage.SetUVPixel(768, 320, 32, 32);
			_closeButton.baseImage.SetSize(32, 32);
			_closeButton.SetColliderSize(32, 32);
			_closeButton.SetPosition(-36.0f, -32.0f);


			_titleText = uiCreator.CreateText();
			_titleText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_titleText.alignment = TextAnchor.MiddleCenter;
			_titleText.transform.SetParent(_rectTransform, false);
			_titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;

			_titleText.SetFontSize(22);
			_titleText.rectTransform.anchoredPosition = new Vector2(0, -29.0f);

			// Places the ornaments for the initial title text.
			LocateObjects();
		}
		
		//--------------------------------------
		// コントロールの有効フラグ
		//--------------------------------------
		public void SetEnableControl(bool b)
		{
			_closeButton.SetEnableControl(b);
			// Only the buttons created so far are touched.
			for(int i=0; i<_extensionButtonNum; ++i)
			{
				_extensionButtons[i].SetEnableControl(b);
			}
		}

		void LocateObjects()
		{
			// 星はテキスト長を考慮して位置を決める
			int titlelength = CharCode.GetStringLengthByte(_titleText.text) * 22 / 2;

			_titleSideImage[(int)LegacyUIPopupWindow.YesNoButtonType.No].SetPosition(-titlelength / 2 - 30, -29.0f);
			_titleSideImage[(int)LegacyUIPopupWindow.YesNoButtonType.Yes].SetPosition(titlelength / 2 + 30, -29.0f);
		}
		
		//--------------------------------------
		// 座標設定
		//--------------------------------------
		public void SetPosition(float x, float y)
		{
			_rectTransform.anchoredPosition = new Vector2(x, y);

			LocateObjects();

		}

		//--------------------------------------
		// サイズ設定
		//--------------------------------------
		public void SetSize(float width, float height)
		{
			_rectTransform.sizeDelta = new Vector2(width, height);
			_windowImage.SetSize(width, height);
			
			// Centred on the bottom anchor, the line sits 15 units inside each side, so a 600-wide
			// window gives a 570-wide line.
			_lineImage.SetSize(width - 30.0f, 8.0f);

			LocateObjects();
		}
		
		//--------------------------------------
		// サイズ取得
		//--------------------------------------
		public Vector2 GetSize()
		{
			return _rectTransform.sizeDelta;
		}
		
		public RectTransform GetRectTransform()
		{
			return _rectTransform;
		}
		
		//--------------------------------------
		// タイトル設定
		//--------------------------------------
		public void SetTitle(string title)
		{
			_titleText.text = title;

			LocateObjects();
		}
		
		//--------------------------------------
		// タイトルライン表示設定
		//--------------------------------------
		public void SetLineActive(bool b)
		{
			_lineImage.SetActive( b );
		}
		
		//--------------------------------------
		// 拡張ボタン
		//--------------------------------------
		public void CreateButtons(int num)
		{
			UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetPopupButtonTexture());
			
			// Fills slots 0 to num - 1 with new buttons and sets _extensionButtonNum to num, which
			// bounds the loops in SetEnableControl and GetPushedExtensionButtonType.
			for(int i=0; i<num; ++i)
			{
				LegacyUIRawImageButton button = new LegacyUIRawImageButton (_uiCreator);
				_extensionButtons[i] = button;
				button.SetParent(_rectTransform);
				button.SetAnchor(RectTransformAnchor.Bottom);
				button.baseImage.SetImage(commonTexture);
				button.SetSize(304, 56);
				button.SetColliderSize(304, 56);
				// Black text is only a default; SetButton overrides it through SetButtonType.
				button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			}
			_extensionButtonNum = num;
		}

		public void SetButton(int index, string text, Color32 buttonColor)
		{
			// SetButtonType must run first, because it sets the base colour to white, which the
			// following lines then replace with buttonColor.
			SetButtonType(index, ButtonState.Color);
			var button = _extensionButtons[index];
			button.SetText(text);
			button.baseImage.SetColor(buttonColor);
		}

		public void SetButton(int index, string text)
		{
			SetButtonType(index, ButtonState.Normal);
			var button = _extensionButtons[index];
			button.SetText(text);
		}
		
		/// <summary>
		/// Both states apply the popup button UV; Normal takes its base and text colours from
		/// UIPreset, while Color uses a white base with black text.
		/// </summary>
		private void SetButtonType(int index, ButtonState state)
		{
			_buttonStates[index] = state;
			var button = _extensionButtons[index];
			switch (state) {
			case ButtonState.Normal:
				UIPreset.SetPopupButtonUV(ref button.baseImage);
				button.baseImage.SetColor(UIPreset.GetButtonNormalColor());
				button.SetTextColor(UIPreset.GetNormalTextColor());
				break;

			case ButtonState.Color:
				UIPreset.SetPopupButtonUV(ref button.baseImage);
				button.baseImage.SetColor(Color.white);
				button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
				break;
			}
		}
		
		public void SetButtonPosition(int index, float x, float y)
		{
			_extensionButtons[index].SetPosition(x, y);
		}
		
		public void SetButtonSize(int index, float w, float h)
		{
			_extensionButtons[index].SetSize(w, h);
			// Keeps the collider the same size as the drawn button.
			_extensionButtons[index].SetColliderSize(w, h);
		}
		
		public LegacyUIRawImageButton GetButton(int index)
		{
			return _extensionButtons[index];
		}

		//--------------------------------------
		// 押された状態か
		//--------------------------------------
		public bool GetPushedFlagCloseButton()
		{
			return _closeButton.GetPushedFlag();
		}
		
		//--------------------------------------
		// 閉じるボタン表示
		//--------------------------------------
		public void SetCloseButtonActive(bool b)
		{
			_closeButton.SetActive(b);
		}

		//--------------------------------------
		// コントロールの有効フラグ
		//--------------------------------------
		public bool GetCloseButtonEnableControl()
		{
			return _closeButton.GetEnableControl();
		}

		//--------------------------------------
		// 押された状態か
		//--------------------------------------
		public int GetPushedExtensionButtonType()
		{
			int type = -1;
			// Returns the lowest pushed index among the created buttons, or -1 if none is pushed.
			for(int i=0; i<_extensionButtonNum; ++i)
			{
				if (_extensionButtons[i].GetPushedFlag())
				{
					type = i;
					break;
				}
			}
			return type;
		}
		
		// 汎用
		public PushedButtonType GetPushedButtonType()
		{
			// Only the close button is checked: Close when it is pushed, otherwise None.
			PushedButtonType type = PushedButtonType.None;
			
			if (_closeButton.GetPushedFlag())
			{
				type = PushedButtonType.Close;
			}
			
			return type;
		}
		
		public void CreateYesNo(string Yes, string No, bool invert)
		{
			CreateButtons(2);
			SetButton ((int)LegacyUIPopupWindow.YesNoButtonType.No, No, UIPreset.GetNoColor());
			SetButton ((int)LegacyUIPopupWindow.YesNoButtonType.Yes, Yes, UIPreset.GetYesColor());
			// Buttons sit 56 up from the bottom anchor and 160 either side of centre; invert puts
			// No on the right and Yes on the left.
			if (invert) {
				SetButtonPosition((int)LegacyUIPopupWindow.YesNoButtonType.No, 160.0f, 56.0f);
				SetButtonPosition((int)LegacyUIPopupWindow.YesNoButtonType.Yes, -160.0f, 56.0f);
			} else {
				SetButtonPosition((int)LegacyUIPopupWindow.YesNoButtonType.No, -160.0f, 56.0f);
				SetButtonPosition((int)LegacyUIPopupWindow.YesNoButtonType.Yes, 160.0f, 56.0f);
			}
		}
		
		public void CreateCancel(string cancel)
		{
			CreateButtons(1);
			// A single No-coloured button centred at the bottom.
			SetButton((int)LegacyUIPopupWindow.CancelButtonType.Cancel, cancel, UIPreset.GetNoColor());
			SetButtonPosition((int)LegacyUIPopupWindow.CancelButtonType.Cancel, 0.0f, 56.0f);
		}
	}
}
