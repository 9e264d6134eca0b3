/*
 * Shows a zoom-animated popup window holding one stacked button per DeleteType from AllDelete to
 * NpcDelete, plus the window's own cancel control. The constructor builds the window and buttons
 * and labels them, then calls SetSize, which resizes the window and lays out the buttons. Callers
 * poll GetPushedResult for the chosen option and GetPushedCancel for dismissal.
 */
using UnityEngine;

/// <summary>
/// ハウジングギミック(捕獲ポイント配置空間アクティベート)用ハウジングアップデートUI
/// </summary>
namespace Briletro
{
	public class LegacyUIHousingDeleteMenu : LegacyUIAnimationObject
	{
		/// <summary>
		/// Values from AllDelete up to Max double as indices into _buttons, and Max sets the array
		/// length; None is the result when nothing is pressed. A new value before Max gets a button
		/// automatically but no label.
		/// </summary>
		public enum DeleteType
		{
			None = -1,
			AllDelete = 0,//空間アップデート(オブジェクト全体削除)
			BlockDelete,//空間アップデート(ブロックのみ削除)
			FurnitureDelete,//家具パーツ削除
			NpcDelete,//Npc削除

			Max
		}
		private const float Width = 512f;
		private const float Height = 512f;
		private const float ButtonWidth = 200f;
		private const float ButtonHeight = 80f;
		private LegacyUIPopupWindow _window;
		/// <summary>
		/// One button per DeleteType from index 0 to Max-1, four in all.
		/// </summary>
		private LegacyUIRawImageButton[] _buttons = new LegacyUIRawImageButton[(int)DeleteType.Max];
		public LegacyUIHousingDeleteMenu(RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource message)
			: base(parent, "DeleteMenu")
		{
			Message npcMessage = message.housingNpcuiMessage;
			
			SetAnimationType(AnimationType.Zoom);
			Object commonTex = UIResource.getResource(UIPreset.GetCommonTexture());
			
			_window = new LegacyUIPopupWindow(_rectTransform, uiCreator);
			// Adds the window's extension button; GetPushedCancel treats extension type 0 as a
			// cancel.
			_window.CreateCancel(npcMessage.GetMessage((int)MsgStorage.StorageMsgId.CaseOK));

			for (int i = 0; i < _buttons.Length; ++i)
			{
				_buttons[i] = CreateButton(commonTex, uiCreator);
			}
			//ボタンをセット
			_buttons[(int)DeleteType.AllDelete].SetText(npcMessage.GetMessage((int)MsgStorage.StorageMsgId.HousingDeleteAllMenu));
			_buttons[(int)DeleteType.BlockDelete].SetText(npcMessage.GetMessage((int)MsgStorage.StorageMsgId.HousingDeleteSpaceMenu));
			_buttons[(int)DeleteType.FurnitureDelete].SetText(npcMessage.GetMessage((int)MsgStorage.StorageMsgId.HousingDeleteFurnitureMenu));
			_buttons[(int)DeleteType.NpcDelete].SetText(npcMessage.GetMessage((int)MsgStorage.StorageMsgId.HousingDeleteNpcMenu));
			
			SetAnchor(RectTransformAnchor.Center);
			// Goes through the override, which also sizes the window and positions the buttons.
			SetSize(Width, Height);
		}
		private LegacyUIRawImageButton CreateButton(Object texture, LegacyUICreator uiCreator)
		{
			LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(_rectTransform);
			button.SetAnchor(RectTransformAnchor.Top);
			button.baseImage.SetImage(texture);
			button.baseImage.SetUVPixel(512, 88, 56, 56);
			button.baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
			button.SetSize(ButtonWidth, ButtonHeight);
			button.SetColliderSize(ButtonWidth, ButtonHeight);
			button.SetTextColor(UIPreset.GetNormalTextColor());
			return button;
		}
		public override void Destroy()
		{
			base.Destroy();
		}
		/// <summary>
		/// Keeps the popup window matched to this object's size and re-lays the buttons on every
		/// resize.
		/// </summary>
		public override void SetSize(float width, float height)
		{
			base.SetSize(width, height);
			_window.SetSize(width, height);
			LocateObject();
		}
		private void LocateObject()
		{
			float sy = -50.0f;
			for (int i = 0; i < _buttons.Length; ++i)
			{
				// With the top anchor the buttons land at y -90, -170, -250 and -330 for i = 0..3;
				// the step equals ButtonHeight, so neighbouring buttons touch.
				_buttons[i].SetPosition(0.0f, sy - 40 - i * ButtonHeight);
			}
		}
		/// <summary>
		/// Checks indices in ascending order and returns the lowest pushed one, so AllDelete wins
		/// if several flags are set together.
		/// </summary>
		public DeleteType GetPushedResult()
		{
			var result = DeleteType.None;
			for (int i = 0; i < _buttons.Length; ++i)
			{
				if (_buttons[i].GetPushedFlag())
				{
					result = (DeleteType) i;
					break;
				}
			}
			return result;
		}
		public bool GetPushedCancel()
		{
			// Counts as cancel when either the close button or extension button 0 is pressed.
			return _window.GetPushedFlagCloseButton() || _window.GetPushedExtensionButtonType() == 0;
		}
	}
}
