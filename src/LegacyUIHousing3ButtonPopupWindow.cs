/*
 * Builds a popup under the canvas with a title, body text and three buttons (cancel, enter and a
 * housing-specific one), and reports the pushed button through GetResult. The constructor creates
 * the root animation object, the popup window and the text, then sizes and positions them. Callers
 * then set the text, show the popup with SetActive and read the result.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class LegacyUIHousing3ButtonPopupWindow
	{
		public const int GET_HOUSING_MEDALS = 2;

		private UICanvas uiCanvas;
		
		private RectTransform rectTransform;
		private LegacyUIAnimationObjectNew animationObject;
		
		private LegacyUIPopupWindow uiPopupWindow;
		private CustomText			uiMessageText;

		public LegacyUIHousing3ButtonPopupWindow(UICanvas inUICanvas, FieldMessageResource messageResource, LegacyUICreator uiCreator)
		{
			this.uiCanvas = inUICanvas;

			animationObject = new LegacyUIAnimationObjectNew(inUICanvas.canvasTransform, "3ButtonPopup");
			animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.None);

			rectTransform = animationObject.GetTransform();
			
			uiPopupWindow = new LegacyUIPopupWindow(rectTransform, uiCreator);
			uiPopupWindow.SetCloseButtonActive(false);
			uiPopupWindow.CreateButtons(3);
			// Buttons 0 to 2 run left to right; each is 200 wide, at x -216, 0 and 216, which
			// leaves a 16-unit gap between neighbours.
			uiPopupWindow.SetButton(0, messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), UIPreset.GetNoColor());
			uiPopupWindow.SetButton(1, messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER), UIPreset.GetYesColor());
			uiPopupWindow.SetButton(2, messageResource.housingNpcuiMessage.GetMessage(4002));
			uiPopupWindow.SetButtonPosition(0, -216f, 56f);
			uiPopupWindow.SetButtonPosition(1, 0f, 56f);
			uiPopupWindow.SetButtonPosition(2, 216f, 56f);
			uiPopupWindow.SetButtonSize(0, 200f, 56f);
			uiPopupWindow.SetButtonSize(1, 200f, 56f);
			uiPopupWindow.SetButtonSize(2, 200f, 56f);
			
			uiMessageText = uiCreator.CreateText();
			uiMessageText.rectTransform.SetParent(rectTransform, false);
			uiMessageText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			uiMessageText.alignment = TextAnchor.UpperLeft;
			uiMessageText.color = UIPreset.GetNormalTextColor();
			uiMessageText.SetFontSize(22);
			
			// Must run after the text is created, because SetSize also resizes uiMessageText.
			SetSize(688f, 352f);
			SetDefaultPosition();
		}
		
		public void Destroy()
		{
			// Each part is nulled after it is destroyed, so a second Destroy call skips it.
			if (uiMessageText != null)
			{
				GameObject.DestroyImmediate(uiMessageText.gameObject);
				uiMessageText = null;
			}
			if (animationObject != null)
			{
				animationObject.Destroy();
				animationObject = null;
			}
		}

		public void SetSize(float width, float height)
		{
			rectTransform.sizeDelta = new Vector2(width, height);
			uiPopupWindow.SetSize(width, height);
			// The text area is inset 64 horizontally and 136 vertically: the default 688 × 352
			// popup gives 624 × 216.
			uiMessageText.rectTransform.sizeDelta = new Vector2(width - 64f, height - 136f);
		}
		
		public Vector2 GetSize()
		{
			return rectTransform.sizeDelta;
		}
		
		public void SetPosition(float x, float y)
		{
			rectTransform.anchoredPosition = new Vector2(x, y);
		}

		public void SetDefaultPosition()
		{
			// Offsets from the canvas bottom by half the difference between the popup and canvas
			// heights, then lifts by a fixed amount that depends on screen orientation.
			float bottom_height = uiCanvas.getCoords().getBottomY();
			float diffHeight    = GetSize().y - uiCanvas.getCoords().getHeight();
			float y             = bottom_height + diffHeight * 0.5f;

			if (UIGlobal.uiScreen.getLandScapeFlag()) {
				SetPosition(0f, y + 188f);
			} else {
				SetPosition(0f, y + 285f);
			}
		}

		public void SetActive(bool b)
		{
			animationObject.SetActive(b);
		}
		
		public bool IsActive()
		{
			return animationObject.IsActive();
		}

		public void SetEnabledControl(bool b)
		{
			uiPopupWindow.SetEnableControl(b);
		}

		public void SetText(string title, string message)
		{
			uiPopupWindow.SetTitle(title);
			uiMessageText.text = message;
		}
		
		public int GetResult()
		{
			return uiPopupWindow.GetPushedExtensionButtonType();
		}
	}
}
