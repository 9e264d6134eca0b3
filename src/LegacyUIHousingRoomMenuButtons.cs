/*
 * Builds the housing room's favourite, change and exit buttons, lays them out from the canvas's
 * top-right corner and polls them for presses. SetActive switches the whole group, while
 * SetRoomOwnerData decides whether the favourite button may appear at all. Update turns a press
 * into a scene transition.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class LegacyUIHousingRoomMenuButtons
	{
		public LegacyUIHousingRoomMenuButtons(UICanvas inUICanvas, LegacyUICreator uiCreator, FieldMessageResource inMessageResource)
		{
			this.uiCanvas = inUICanvas;
			this.CreateObjects(inUICanvas.canvasTransform, uiCreator, inMessageResource);
			this.LocateObjects();
		}

		private void CreateObjects(RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource messageResource)
		{
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			Message housingNpcuiMessage = messageResource.housingNpcuiMessage;
			this.uiRoomFavoriteButton = this.CreateButton(parent, uiCreator, resource, housingNpcuiMessage.GetMessage(22001));
			this.uiRoomChangeButton = this.CreateButton(parent, uiCreator, resource, housingNpcuiMessage.GetMessage(20002));
			this.uiRoomExitButton = this.CreateButton(parent, uiCreator, resource, housingNpcuiMessage.GetMessage(20003));
		}

		private LegacyUIRawImageButton CreateButton(RectTransform parent, LegacyUICreator uiCreator, UnityEngine.Object texture, string text)
		{
			LegacyUIRawImageButton legacyUIRawImageButton = new LegacyUIRawImageButton(uiCreator);
			legacyUIRawImageButton.SetParent(parent);
			legacyUIRawImageButton.SetAnchor(RectTransformAnchor.RightTop);
			legacyUIRawImageButton.baseImage.SetImage(texture);
			// All three buttons use the same 40x40 source region, stretched to 150x40 as a
			// nine-patch with 16-unit borders.
			legacyUIRawImageButton.baseImage.SetUVPixel(144, 328, 40, 40);
			legacyUIRawImageButton.baseImage.SetNinePatchBorder(16f, 16f, 16f, 16f);
			legacyUIRawImageButton.SetSize(150f, 40f);
			// The hit area is 56 high against a visible height of 40, which gives a larger target
			// than the drawn button.
			legacyUIRawImageButton.SetColliderSize(150f, 56f);
			legacyUIRawImageButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			legacyUIRawImageButton.SetTextAlignment(TextAnchor.MiddleCenter);
			legacyUIRawImageButton.SetText(text);
			return legacyUIRawImageButton;
		}

		public void LocateObjects()
		{
			float num = -this.uiCanvas.getCoords().getRightX();
			float num2 = -this.uiCanvas.getCoords().getTopY();
			// Buttons are placed right to left: exit first, then each next one 154 further left
			// (the 150 width plus 4). With num = 0 the x values are -81, -235 and -389, all on one
			// row.
			float num3 = num - 81f;
			float num4 = num2 - 132f;
			this.uiRoomExitButton.SetPosition(num3, num4);
			num3 -= 154f;
			this.uiRoomChangeButton.SetPosition(num3, num4);
			num3 -= 154f;
			this.uiRoomFavoriteButton.SetPosition(num3, num4);
		}

		public void Destroy()
		{
			this.uiRoomFavoriteButton.Destroy();
			this.uiRoomChangeButton.Destroy();
			this.uiRoomExitButton.Destroy();
		}

		public void SetActive(bool b)
		{
			this.uiRoomChangeButton.SetActive(b);
			this.uiRoomExitButton.SetActive(b);
			// The favourite button needs both the group switch and the owner check. The group
			// state is stored so that a later SetRoomOwnerData knows whether to show the button at
			// once.
			this.uiRoomFavoriteButton.SetActive(b && this._isVisibleFavoriteButton);
			this._isActiveButtons = b;
		}

		public void SetRoomOwnerData(HousingData owner)
		{
			int id = GlobalData.saveData.GetPlayer().id;
			// Favouriting is offered only in rooms owned by someone other than the current player
			// that are not already favourited.
			this._isVisibleFavoriteButton = (owner.ownerCharacterId != id && !owner.isFavorite);
			// While the group is hidden, the result is only stored and takes effect on the next
			// SetActive(true).
			if (this._isActiveButtons)
			{
				this.uiRoomFavoriteButton.SetActive(this._isVisibleFavoriteButton);
			}
		}

		public void SetEnableControl(bool b)
		{
			this.uiRoomFavoriteButton.SetEnableControl(b);
			this.uiRoomChangeButton.SetEnableControl(b);
			this.uiRoomExitButton.SetEnableControl(b);
		}

		public bool Update(FieldMain fieldMain, LikeTargetList roomLikeList)
		{
			// Buttons are checked in a fixed order. The first pushed one plays SE 1004, starts its
			// transition and returns true, and later buttons are not queried in that call.
			if (this.uiRoomFavoriteButton.GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				fieldMain.sceneDirector.TransitionHousingRoomFavoriteMenu();
				return true;
			}
			if (this.uiRoomChangeButton.GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				fieldMain.sceneDirector.TransitionHousingRoomSearch();
				return true;
			}
			if (this.uiRoomExitButton.GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				fieldMain.sceneDirector.TransitionHousingRoomExitMenu();
				return true;
			}
			return false;
		}

		private UICanvas uiCanvas;

		private const int ButtonWidth = 150;

		private const int ButtonHeight = 40;

		private const int ColliderWidth = 150;

		private const int ColliderHeight = 56;

		private bool _isActiveButtons;

		private LegacyUIRawImageButton uiRoomFavoriteButton;

		private bool _isVisibleFavoriteButton;

		private LegacyUIRawImageButton uiRoomChangeButton;

		private LegacyUIRawImageButton uiRoomExitButton;
	}
}
