/*
 * Shows the current housing room's name as grey, white-outlined text with a change button beside
 * it, both anchored to the canvas's top-right corner. The constructor creates both, labels the
 * button from message 12009 and lays them out. After that, SetRoomName and the button's pushed
 * flag are the runtime interface.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIHousingRoomName
	{
		public LegacyUIHousingRoomName(UICanvas inUICanvas, LegacyUICreator uiCreator, FieldMessageResource fieldMessage)
		{
			this.uiCanvas = inUICanvas;
			this.CreateObjects(inUICanvas.canvasTransform, uiCreator);
			this._changeButton.SetText(fieldMessage.housingNpcuiMessage.GetMessage(12009));
			this.LocateObjects();
		}

		private void CreateObjects(RectTransform parent, LegacyUICreator uiCreator)
		{
			this.uiRoomName = uiCreator.CreateText();
			this.uiRoomName.rectTransform.SetAnchor(RectTransformAnchor.RightTop);
			this.uiRoomName.rectTransform.SetParent(parent, false);
			this.uiRoomName.rectTransform.sizeDelta = new Vector2(208f, 40f);
			this.uiRoomName.alignment = TextAnchor.MiddleLeft;
			this.uiRoomName.SetFontSize(22);
			this.uiRoomName.color = new Color32(127, 127, 127, byte.MaxValue);
			this.uiRoomName.SetOutlineColor(new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
			this.uiRoomName.SetOutlineEnabled(true);
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			this._changeButton = new LegacyUIRawImageButton(uiCreator);
			this._changeButton.SetParent(parent);
			this._changeButton.SetAnchor(RectTransformAnchor.RightTop);
			this._changeButton.baseImage.SetImage(resource);
			this._changeButton.baseImage.SetUVPixel(144, 328, 40, 40);
			// Unlike the room menu buttons, two of the four nine-patch borders are zero here, and
			// the hit area matches the 40-unit visible height.
			this._changeButton.baseImage.SetNinePatchBorder(16f, 0f, 16f, 0f);
			this._changeButton.SetSize(150f, 40f);
			this._changeButton.SetColliderSize(150f, 40f);
			this._changeButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			this._changeButton.SetFontSize(22);
			this._changeButton.SetTextAlignment(TextAnchor.MiddleCenter);
		}

		public void LocateObjects()
		{
			float num = -this.uiCanvas.getCoords().getRightX();
			float num2 = -this.uiCanvas.getCoords().getTopY();
			// The name sits 186 left and 72 below the top-right reference, and the button goes 189
			// further left on the same row. With num = 0, the x values are -186 and -375.
			float num3 = num - 186f;
			float num4 = num2 - 72f;
			this.uiRoomName.rectTransform.anchoredPosition = new Vector2(num3, num4);
			num3 -= 189f;
			this._changeButton.SetPosition(num3, num4);
		}

		public void Destroy()
		{
			// Each part is destroyed and nulled separately, so a second Destroy call does nothing.
			// The other methods dereference these fields without checks and must not run after
			// Destroy.
			if (this._changeButton != null)
			{
				this._changeButton.Destroy();
				this._changeButton = null;
			}
			if (this.uiRoomName != null)
			{
				UnityEngine.Object.DestroyImmediate(this.uiRoomName.gameObject);
				this.uiRoomName = null;
			}
		}

		public void SetActive(bool b)
		{
			this.uiRoomName.SetActive(b);
			this._changeButton.SetActive(b);
		}

		public void SetRoomName(string roomName)
		{
			this.uiRoomName.text = roomName;
		}

		public bool GetPushedChangeButton()
		{
			return this._changeButton.GetPushedFlag();
		}

		public void SetChangeButtonActive(bool b)
		{
			this._changeButton.SetActive(b);
		}

		private const float TextWidth = 208f;

		private const float TextHeight = 40f;

		private const float BUTTON_WIDHT = 150f;

		private const float BUTTON_HEIGHT = 40f;

		private UICanvas uiCanvas;

		private CustomText uiRoomName;

		private LegacyUIRawImageButton _changeButton;
	}
}
