/*
 * Builds a small panel anchored bottom-right: a nine-patch button with an outlined title label,
 * and below it a mode indicator made of a nine-patch background and a label. The constructor
 * creates the button and title, then the indicator through CreateToggleObject, then calls
 * LocateUI, which needs both the title and the indicator root to exist. Callers poll
 * GetPushedToggle for presses and call SetMode to change the indicator's text and background
 * colour. The UI preset decides which texture and UV rectangle the indicator uses, and with preset
 * Type2 the indicator background is translucent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIHousingContinuousLocateMenu : LegacyUIObjectBase
	{
		private CustomText _titleText;
		private LegacyUIRawImageButton _button;
		private GameObject _toggleRoot;
		private LegacyUIRawImage _toggleBaseImage;
		private CustomText _toggleText;

		/// <summary>
		/// Supplies the title and every mode label, so it is assigned before anything below reads
		/// it.
		/// </summary>
		private Message _message;
		
		public LegacyUIHousingContinuousLocateMenu(RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource message)
			: base(parent, "LocateMode")
		{
			_message = message.housingNpcuiMessage;
			//タイトル
			Object resTypeA = UIResource.getResource(UIPreset.GetCommonTexture());
			// Texture for the indicator background; CreateToggleObject picks its UV rectangle with
			// the same preset test, so the two branches must stay in step.
			Object resTypeB = null;

			if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
			{
				resTypeB = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			}
			else
			{
				resTypeB = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			}
			
			_button = new LegacyUIRawImageButton(uiCreator);
			_button.SetParent(_rectTransform);
			_button.SetAnchor(RectTransformAnchor.Center);
			_button.baseImage.SetImage(resTypeA);
			
			// An 84x84 source region with 24-pixel borders leaves a 36-pixel centre, which
			// stretches to fill the 194x124 button.
			_button.baseImage.SetUVPixel(634, 873, 84, 84);
			_button.baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
			// Sets the drawn size and the hit area together, so taps register over the whole
			// visible button.
			_button.SetSizeAndColliderSize(194.0f, 124.0f);

			_titleText = uiCreator.CreateText();
			_titleText.alignment = TextAnchor.MiddleCenter;
			_titleText.horizontalOverflow = HorizontalWrapMode.Overflow;
			_titleText.transform.SetParent(_rectTransform, false);
			_titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_titleText.SetFontSize(22);
			_titleText.rectTransform.anchoredPosition = Vector2.zero;
			// Width 0 with horizontal overflow lets the text extend past its rect while staying
			// centred on the anchor; the height matches the 22-point font.
			_titleText.rectTransform.sizeDelta = new Vector2(0.0f, 22.0f);
			_titleText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			_titleText.SetOutlineEnabled(true);
			_titleText.text = _message.GetMessage((int)MsgStorage.StorageMsgId.HousingContinuousMenuTitle);

			//モード表示
			CreateToggleObject(_rectTransform, uiCreator, resTypeB);

			SetAnchor(RectTransformAnchor.BottomRight);
			// Runs last because it positions objects made by the lines above.
			LocateUI();
		}
		/// <summary>
		/// Both children hang under one GameObject, so LocateUI can move the background and label
		/// with a single position change.
		/// </summary>
		private void CreateToggleObject(RectTransform parent, LegacyUICreator uiCreator, Object commonTex)
		{
			_toggleRoot = new GameObject("ModeView");
			_toggleRoot.transform.SetParent(parent,false);
			//9スライスの背景
			
			_toggleBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_toggleBaseImage.SetParent(_toggleRoot.transform);
			_toggleBaseImage.SetAnchor(RectTransformAnchor.Center);
			_toggleBaseImage.SetImage(commonTex);
			
			if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
			{
				_toggleBaseImage.SetUVPixel(40, 196, 40, 40);
				_toggleBaseImage.SetNinePatchBorder(19.0f, 19.0f, 19.0f, 19.0f);
				_toggleBaseImage.SetColor(UIPreset.ImageColorBlack);
				// Translucency set here is overwritten by SetMode's SetColor, which is why SetMode
				// reapplies alpha 0.75 for this preset.
				_toggleBaseImage.SetAlphaColor(0.75f);
			}
			else
			{
				_toggleBaseImage.SetUVPixel(511, 353, 58, 46);
				_toggleBaseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
			}
			
			// Sized separately from the 194x124 button and centred on the indicator root.
			_toggleBaseImage.SetSize(160.0f, 48.0f);

			_toggleText = uiCreator.CreateText();
			_toggleText.alignment = TextAnchor.MiddleCenter;
			_toggleText.horizontalOverflow = HorizontalWrapMode.Overflow;
			_toggleText.transform.SetParent(_toggleRoot.transform, false);
			_toggleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_toggleText.SetFontSize(22);
			_toggleText.rectTransform.anchoredPosition = Vector2.zero;
			_toggleText.rectTransform.sizeDelta = new Vector2(0.0f, 22.0f);
		}
		/// <summary>
		/// The title sits 28 above centre and the indicator 14 below it, so both stay inside the
		/// 124-high button.
		/// </summary>
		private void LocateUI()
		{
			_titleText.SetPosition(0.0f, 28.0f);
			_toggleRoot.transform.localPosition = new Vector3(0.0f, -14.0f, 0.0f);
		}
		public bool GetPushedToggle()
		{
			return _button.GetPushedFlag();
		}
		/// <summary>
		/// A mode outside the three cases leaves the label empty and the background white.
		/// </summary>
		public void SetMode(HousingEditModeMain.EditLocateMode mode)
		{
			string text = string.Empty;
			Color textColor = Color.white;
			Color bgColor = Color.white;
			switch (mode)
			{
			case HousingEditModeMain.EditLocateMode.Default:
				text = _message.GetMessage((int)MsgStorage.StorageMsgId.HousingLocateDefault);
				textColor = new Color32(255, 255, 255, 255);
				bgColor = new Color32(128, 128, 128, 255);
				break;
			case HousingEditModeMain.EditLocateMode.ContinuousLocate:
				text = _message.GetMessage((int)MsgStorage.StorageMsgId.HousingLocateContinuous);
				textColor = new Color32(255, 255, 255, 255);
				bgColor = new Color32(43, 171, 255, 255);
				break;
			case HousingEditModeMain.EditLocateMode.ContinuousDelete:
				text = _message.GetMessage((int)MsgStorage.StorageMsgId.HousingLocateErase);
				textColor = new Color32(255, 255, 255, 255);
				bgColor = new Color32(255, 72, 30, 255);
				break;
			}

			if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
			{
				// Keeps the Type2 background at the same 0.75 alpha that CreateToggleObject set,
				// since the chosen colour is fully opaque.
				bgColor.a = 0.75f;
			}
			_toggleText.text = text;
			_toggleText.color = textColor;
			// Replaces the colour set at creation, so each call fully defines the indicator's
			// look.
			_toggleBaseImage.SetColor(bgColor);
		}

	}
}
