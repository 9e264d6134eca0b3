/*
 * Puts an undo button and a redo button on the canvas, each with a caption and a housing icon.
 * Both are styled by the active UI preset. The constructor builds them disabled and positions them
 * from the canvas coordinates. SetUndoRedoButtonState then sets each button's look and input
 * separately. Callers read the pushed flags, can rerun LocateObjects to re-place the buttons, and
 * call Destroy to release them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIHousingUndoRedoButton
	{
		private const int ButtonWidth = 100;

		private const int ButtonHeight = 100;

		private const int ColliderWidth = 100;

		private const int ColliderHeight = 100;

		private const int IconWidth = 72;

		private const int IconHeight = 72;

		/// <summary>
		/// Kept so that LocateObjects can re-read the canvas coordinates after construction.
		/// </summary>
		private UICanvas uiCanvas;

		private LegacyUIRawImageButton uiUndoButton;

		private LegacyUIRawImageButton uiRedoButton;

		private LegacyUIRawImage uiUndoIcon;

		private LegacyUIRawImage uiRedoIcon;

		public LegacyUIHousingUndoRedoButton(UICanvas inUICanvas, LegacyUICreator uiCreator, FieldMessageResource inMessageResource)
		{
			uiCanvas = inUICanvas;
			CreateObjects(uiCanvas.canvasTransform, uiCreator, inMessageResource);
			LocateObjects();
		}

		private void CreateObjects(RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource messageResource)
		{
			// The Type2 preset uses a different background texture than other presets.
			// CreateButton and SetButtonEnable make the same preset test to pick matching cells,
			// so all three must change together.
			Object baseTexture = null;
			if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
			{
				baseTexture = Briletro.UIResource.getResource(Briletro.UIResource.NUM.TITLE_ILLUST_ALPHA);
			}
			else
			{
				baseTexture = Briletro.UIResource.getResource(Briletro.UIResource.NUM.LOGO_RES_START);
			}
			Object iconTexture = Briletro.UIResource.getResource(Briletro.UIResource.NUM.IMG_006_HOUSING);
			uiUndoButton = CreateButton(parent, uiCreator, baseTexture, messageResource.housingNpcuiMessage.GetMessage(10087));
			uiRedoButton = CreateButton(parent, uiCreator, baseTexture, messageResource.housingNpcuiMessage.GetMessage(10088));
			uiUndoIcon = CreateIcon(uiUndoButton.baseImage.GetRectTransform(), uiCreator, iconTexture, 144, 280, 72, 72);
			uiRedoIcon = CreateIcon(uiRedoButton.baseImage.GetRectTransform(), uiCreator, iconTexture, 216, 280, 72, 72);
			// Both buttons start disabled in look and input.
			SetUndoRedoButtonState(false, false);
		}

		private LegacyUIRawImageButton CreateButton(RectTransform parent, LegacyUICreator uiCreator, Object texture, string text)
		{
			LegacyUIRawImageButton legacyUIRawImageButton = new LegacyUIRawImageButton(uiCreator);
			legacyUIRawImageButton.SetParent(parent);
			legacyUIRawImageButton.SetAnchor(RectTransformAnchor.MiddleRight);
			legacyUIRawImageButton.baseImage.SetImage(texture);
			// The Type2 style is a black, 75% opaque nine-patch with preset text colour. Other
			// presets use an outlined-text nine-patch.
			if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
			{
				legacyUIRawImageButton.baseImage.SetUVPixel(40, 196, 40, 40);
				legacyUIRawImageButton.baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
				legacyUIRawImageButton.baseImage.SetColor(UIPreset.ImageColorBlack);
				legacyUIRawImageButton.baseImage.SetAlphaColor(0.75f);
				legacyUIRawImageButton.SetTextColor(UIPreset.GetNormalTextColor());
			}
			else
			{
				legacyUIRawImageButton.baseImage.SetUVPixel(512, 88, 56, 56);
				legacyUIRawImageButton.baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
				legacyUIRawImageButton.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
				legacyUIRawImageButton.SetTextOutlineEnabled(true);
			}
			legacyUIRawImageButton.SetSize(100f, 100f);
			legacyUIRawImageButton.SetColliderSize(100f, 100f);
			// The caption sits 30 units below centre, under the icon.
			legacyUIRawImageButton.SetTextPosition(new Vector2(0f, -30f));
			legacyUIRawImageButton.SetText(text);
			return legacyUIRawImageButton;
		}

		/// <summary>
		/// Centres a 72 by 72 icon on the given parent, the button's base image, so it follows the
		/// button.
		/// </summary>
		private LegacyUIRawImage CreateIcon(RectTransform parent, LegacyUICreator uiCreator, Object texture, int u, int v, int ul, int vl)
		{
			LegacyUIRawImage legacyUIRawImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			legacyUIRawImage.SetParent(parent);
			legacyUIRawImage.SetAnchor(RectTransformAnchor.Center);
			legacyUIRawImage.SetImage(texture);
			legacyUIRawImage.SetUVPixel(u, v, ul, vl);
			legacyUIRawImage.SetSize(72f, 72f);
			return legacyUIRawImage;
		}

		public void LocateObjects()
		{
			// Redo goes 367 left of the negated right edge and 60 above the bottom edge. Undo goes
			// 104 further left, which leaves a 4-unit gap beside a 100-wide button. With getRightX
			// 640 and getBottomY -360, redo is at (-1007, -300) and undo at (-1111, -300).
			float num = 0f - uiCanvas.getCoords().getRightX();
			float num2 = uiCanvas.getCoords().getBottomY();
			float x = num - 367f;
			float y = num2 + 60f;
			uiRedoButton.SetPosition(x, y);
			x -= 104f;
			uiUndoButton.SetPosition(x, y);
		}

		/// <summary>
		/// Icons are released before the buttons that parent them. Nulling each field makes a
		/// second call do nothing, but the other methods need the buttons and must not be called
		/// afterwards.
		/// </summary>
		public void Destroy()
		{
			if (uiRedoIcon != null)
			{
				uiRedoIcon.Destroy();
				uiRedoIcon = null;
			}
			if (uiUndoIcon != null)
			{
				uiUndoIcon.Destroy();
				uiUndoIcon = null;
			}
			if (uiRedoButton != null)
			{
				uiRedoButton.Destroy();
				uiRedoButton = null;
			}
			if (uiUndoButton != null)
			{
				uiUndoButton.Destroy();
				uiUndoButton = null;
			}
		}

		/// <summary>
		/// Shows or hides both buttons without touching their separate enabled state.
		/// </summary>
		public void SetActive(bool b)
		{
			uiUndoButton.SetActive(b);
			uiRedoButton.SetActive(b);
		}

		/// <summary>
		/// Applies one input state to both buttons, overriding any per-button state from
		/// SetUndoRedoButtonState, while their looks stay as they were.
		/// </summary>
		public void SetEnableControl(bool b)
		{
			uiUndoButton.SetEnableControl(b);
			uiRedoButton.SetEnableControl(b);
		}

		public bool GetUndoButtonPushedFlag()
		{
			return uiUndoButton.GetPushedFlag();
		}

		public bool GetRedoButtonPushedFlag()
		{
			return uiRedoButton.GetPushedFlag();
		}

		/// <summary>
		/// Each button's look and its input are set together, so a button that looks disabled
		/// cannot be pressed.
		/// </summary>
		public void SetUndoRedoButtonState(bool undoEnable, bool redoEnable)
		{
			SetButtonEnable(uiUndoButton, undoEnable);
			uiUndoButton.SetEnableControl(undoEnable);
			SetButtonEnable(uiRedoButton, redoEnable);
			uiRedoButton.SetEnableControl(redoEnable);
		}

		/// <summary>
		/// Type2 only swaps the caption colour between normal and invalid. Other presets swap the
		/// background between two 56 by 56 cells.
		/// </summary>
		private void SetButtonEnable(LegacyUIRawImageButton button, bool enable)
		{
			if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
			{
				if (enable)
				{
					button.SetTextColor(UIPreset.GetNormalTextColor());
				}
				else
				{
					button.SetTextColor(UIPreset.GetInvalidTextColor());
				}
			}
			else if (enable)
			{
				button.baseImage.SetUVPixel(512, 88, 56, 56);
			}
			else
			{
				button.baseImage.SetUVPixel(680, 88, 56, 56);
			}
		}
	}
}
