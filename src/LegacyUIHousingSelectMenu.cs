/*
 * Builds a radial context menu of six captioned icon buttons around a tinted circle, which appears
 * with a zoom animation. The constructor cuts the circle and every button background from the
 * common texture. It adds an icon from the housing texture and a message-table caption to each
 * button, then places them all. SetMenuMode picks which buttons are visible for the current
 * editing step; some pairs share a slot, so they must never be shown together. Callers read the
 * GetPushed methods to learn which button was hit, and call SetCursorState to recolour the circle.
 */
namespace Briletro
{
	public class LegacyUIHousingSelectMenu : LegacyUIAnimationObject
	{
		/// <summary>
		/// Selects the button set that SetMenuMode shows; every value is handled there.
		/// </summary>
		public enum Mode
		{
			New,
			Select,
			SelectWarpPoint,
			MoveWarpPoint
		}

		private const float MenuOffset = 100f;

		private const float ButtonWidth = 100f;

		private const float ButtonHeight = 100f;

		private LegacyUIRawImageButton _deleteButton;

		private LegacyUIRawImageButton _rotateButton;

		private LegacyUIRawImageButton _settingButton;

		private LegacyUIRawImageButton _createButton;

		private LegacyUIRawImageButton _cancelButton;

		private LegacyUIRawImageButton _moveButton;

		/// <summary>
		/// The central ring; SetCursorState changes only its colour.
		/// </summary>
		private LegacyUIRawImage _circleImage;

		public LegacyUIHousingSelectMenu(UnityEngine.RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource message)
			: base(parent, "SelectMenu")
		{
			SetAnimationType(LegacyUIAnimationObject.AnimationType.Zoom);
			UnityEngine.Object resource = Briletro.UIResource.getResource(Briletro.UIPreset.GetCommonTexture());
			_circleImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_circleImage.SetParent(_rectTransform);
			_circleImage.SetImage(resource);
			// The ring is a 125 by 125 pixel cell drawn at 100 by 100 and then scaled by 2.
			_circleImage.SetUVPixel(162, 746, 125, 125);
			_circleImage.SetSize(100f, 100f);
			_circleImage.SetScale(2f);
			// All six buttons share one background cell, so only the icon and caption added below
			// tell them apart.
			_deleteButton = CreateButton(resource, uiCreator);
			_rotateButton = CreateButton(resource, uiCreator);
			_settingButton = CreateButton(resource, uiCreator);
			_createButton = CreateButton(resource, uiCreator);
			_cancelButton = CreateButton(resource, uiCreator);
			_moveButton = CreateButton(resource, uiCreator);
			UnityEngine.Object resource2 = Briletro.UIResource.getResource(Briletro.UIResource.NUM.IMG_006_HOUSING);
			// Each icon is a 72 by 72 pixel cell of the housing texture, given by the pixel origin
			// of its cell.
			SettingIcon(_deleteButton, uiCreator, resource2, 72, 280, 72, 72);
			SettingIcon(_rotateButton, uiCreator, resource2, 144, 208, 72, 72);
			SettingIcon(_settingButton, uiCreator, resource2, 216, 208, 72, 72);
			SettingIcon(_createButton, uiCreator, resource2, 0, 208, 72, 72);
			SettingIcon(_cancelButton, uiCreator, resource2, 0, 280, 72, 72);
			SettingIcon(_moveButton, uiCreator, resource2, 72, 208, 72, 72);
			// Captions are looked up by id in the housing NPC UI message table.
			SettingText(_deleteButton, message.housingNpcuiMessage.GetMessage(10042));
			SettingText(_rotateButton, message.housingNpcuiMessage.GetMessage(10038));
			SettingText(_settingButton, message.housingNpcuiMessage.GetMessage(10041));
			SettingText(_createButton, message.housingNpcuiMessage.GetMessage(10037));
			SettingText(_cancelButton, message.housingNpcuiMessage.GetMessage(10039));
			SettingText(_moveButton, message.housingNpcuiMessage.GetMessage(10040));
			// This must run last, because it positions every button created above.
			LocateObjects();
		}

		/// <summary>
		/// The icon becomes a child of the button's base image, so it moves and hides with the
		/// button. It sits 10 units above the centre, leaving room for the caption that SettingText
		/// puts 30 units below.
		/// </summary>
		private void SettingIcon(LegacyUIRawImageButton button, LegacyUICreator uiCreator, UnityEngine.Object iconTex, int pos_x, int pos_y, int size_x, int size_y)
		{
			LegacyUIRawImage obj = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			obj.SetParent(button.baseImage.GetRectTransform());
			obj.SetImage(iconTex);
			obj.SetUVPixel(pos_x, pos_y, size_x, size_y);
			obj.SetSize(72f, 72f);
			obj.SetPosition(0f, 10f);
		}

		private void SettingText(LegacyUIRawImageButton button, string text)
		{
			button.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			button.SetTextOutlineEnabled(true);
			button.SetTextPosition(new UnityEngine.Vector2(0f, -30f));
			button.SetText(text);
		}

		/// <summary>
		/// A 60 by 60 pixel background cell is stretched to 100 by 100, with a hit area of the same
		/// size.
		/// </summary>
		private LegacyUIRawImageButton CreateButton(UnityEngine.Object texture, LegacyUICreator uiCreator)
		{
			LegacyUIRawImageButton legacyUIRawImageButton = new LegacyUIRawImageButton(uiCreator);
			legacyUIRawImageButton.SetParent(_rectTransform);
			legacyUIRawImageButton.baseImage.SetImage(texture);
			legacyUIRawImageButton.baseImage.SetUVPixel(514, 290, 60, 60);
			legacyUIRawImageButton.SetSize(100f, 100f);
			legacyUIRawImageButton.SetColliderSize(100f, 100f);
			return legacyUIRawImageButton;
		}

		/// <summary>
		/// Buttons go into four slots 100 units left, above, right and below the centre. Create
		/// shares the left slot with move, and rotate shares the bottom slot with setting.
		/// SetMenuMode never activates both members of a pair, so they never overlap.
		/// </summary>
		private void LocateObjects()
		{
			_createButton.SetPosition(-100f, 0f);
			_moveButton.SetPosition(-100f, 0f);
			_deleteButton.SetPosition(0f, 100f);
			_cancelButton.SetPosition(100f, 0f);
			_rotateButton.SetPosition(0f, -100f);
			_settingButton.SetPosition(0f, -100f);
			_circleImage.SetPosition(0f, 0f);
		}

		/// <summary>
		/// New shows rotate, create and cancel. Select shows move, delete, setting and cancel.
		/// SelectWarpPoint shows only move and cancel, and MoveWarpPoint shows create and cancel.
		/// Cancel is therefore visible in every mode.
		/// </summary>
		public void SetMenuMode(Mode mode)
		{
			switch (mode)
			{
			case Mode.New:
				_moveButton.SetActive(false);
				_deleteButton.SetActive(false);
				_settingButton.SetActive(false);
				_rotateButton.SetActive(true);
				_createButton.SetActive(true);
				_cancelButton.SetActive(true);
				break;
			case Mode.Select:
				_moveButton.SetActive(true);
				_deleteButton.SetActive(true);
				_settingButton.SetActive(true);
				_rotateButton.SetActive(false);
				_createButton.SetActive(false);
				_cancelButton.SetActive(true);
				break;
			case Mode.SelectWarpPoint:
				_moveButton.SetActive(true);
				_deleteButton.SetActive(false);
				_settingButton.SetActive(false);
				_rotateButton.SetActive(false);
				_createButton.SetActive(false);
				_cancelButton.SetActive(true);
				break;
			case Mode.MoveWarpPoint:
				_moveButton.SetActive(false);
				_deleteButton.SetActive(false);
				_settingButton.SetActive(false);
				_rotateButton.SetActive(false);
				_createButton.SetActive(true);
				_cancelButton.SetActive(true);
				break;
			}
		}

		/// <summary>
		/// Each of these getters just forwards the pushed flag of its button.
		/// </summary>
		public bool GetPushedDeleteButton()
		{
			return _deleteButton.GetPushedFlag();
		}

		public bool GetPushedRotateButton()
		{
			return _rotateButton.GetPushedFlag();
		}

		public bool GetPushedSettingButton()
		{
			return _settingButton.GetPushedFlag();
		}

		public bool GetPushedCreateButton()
		{
			return _createButton.GetPushedFlag();
		}

		public bool GetPushedCancelButton()
		{
			return _cancelButton.GetPushedFlag();
		}

		public bool GetPushedMoveButton()
		{
			return _moveButton.GetPushedFlag();
		}

		/// <summary>
		/// Select tints the ring yellow (255,255,0), Locatable green, and Unlocatable red. Any
		/// other state leaves the default white.
		/// </summary>
		public void SetCursorState(CursorController.CursorState state)
		{
			UnityEngine.Color32 color = UnityEngine.Color.white;
			switch (state)
			{
			case CursorController.CursorState.Select:
				color = new UnityEngine.Color32(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue);
				break;
			case CursorController.CursorState.Locatable:
				color = new UnityEngine.Color32(0, byte.MaxValue, 0, byte.MaxValue);
				break;
			case CursorController.CursorState.Unlocatable:
				color = new UnityEngine.Color32(byte.MaxValue, 0, 0, byte.MaxValue);
				break;
			}
			_circleImage.SetColor(color);
		}
	}
}
