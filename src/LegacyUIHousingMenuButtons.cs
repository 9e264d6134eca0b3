/*
 * Shows a strip of menu buttons anchored to the top-right corner. The set of visible buttons
 * depends on the housing mode. All buttons are created hidden, one per `MenuButton` value.
 * SetMenuType picks which ones show and relabels ChangeMode, then LocateObjects lays the visible
 * ones out from the right edge leftwards. SetPosition also reruns that layout. Callers poll
 * presses with GetPushedButtonType or GetPushedFlag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
/// <summary>
/// ボタン表示Class
/// </summary>
public class LegacyUIHousingMenuButtons : LegacyUIObjectBase
{
	/// <summary>
	/// Values from 0 up are array indices into `_buttons`, and GetPushedButtonType casts an index
	/// back to this enum, so the order here must match the array. Max is the button count; None
	/// (-1) means no button was pressed.
	/// </summary>
	public enum MenuButton
	{
		None = -1,

		// home
		AllDelete = 0,
		RoomSize,
		Exterior,
		Help,

		// item位置指定
		BundleLocateMenu,

		// edit
		ChangeMode,

		// First/home/edit
		Save,
		Exit,

		Max,
	}

	//-------------------------------------------------------------------
	// constant
	//-------------------------------------------------------------------
	private const int Width = 450;
	/// <summary>
	/// 112 = 2 * ColliderHeight, which is enough for the two rows used in Edit mode.
	/// </summary>
	private const int Height = 112;
	private const int ButtonWidth = 150;
	private const int ButtonHeight = 40;
	private const int ColliderWidth = ButtonWidth;
	/// <summary>
	/// Rows are spaced by the collider height (56), not by the drawn height (40), so each button's
	/// touch area is taller than its image.
	/// </summary>
	private const int ColliderHeight = 56;

	//-------------------------------------------------------------------
	// member variable
	//-------------------------------------------------------------------
	private LegacyUIHousingMenu.HousingMode _mode;
	private Message _message;
	private LegacyUIRawImageButton[] _buttons = new LegacyUIRawImageButton[(int)MenuButton.Max];

	//-------------------------------------------------------------------
	// member functions
	//-------------------------------------------------------------------
	public LegacyUIHousingMenuButtons(RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource message) : base(parent, "HousingMenuButtons")
	{
		_message = message.housingNpcuiMessage;

		SetAnchor(RectTransformAnchor.TopRight);
		
		Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

		for (int i = 0; i < _buttons.Length; ++i)
		{
			// Each button starts hidden. It is shown only through SetMenuType.
			LegacyUIRawImageButton button = CreateButton(tex, uiCreator);
			_buttons[i] = button;
		}

		_buttons[(int)MenuButton.AllDelete].SetText(_message.GetMessage(10004));
		_buttons[(int)MenuButton.RoomSize].SetText(_message.GetMessage(12008));
		_buttons[(int)MenuButton.Exterior].SetText(_message.GetMessage(10005));
		_buttons[(int)MenuButton.Help].SetText(_message.GetMessage(10006));
		_buttons[(int)MenuButton.BundleLocateMenu].SetText(_message.GetMessage(12010));
		_buttons[(int)MenuButton.ChangeMode].SetText(_message.GetMessage(10007));
		_buttons[(int)MenuButton.Save].SetText(_message.GetMessage(10073));
		_buttons[(int)MenuButton.Exit].SetText(_message.GetMessage(10008));

		SetSize(Width, Height);

		// Runs with whatever `_mode` holds at this point. SetMenuType lays the buttons out again
		// once a mode is chosen.
		LocateObjects();
	}
	
	private LegacyUIRawImageButton CreateButton(Object texture, LegacyUICreator uiCreator)
	{
		LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
		button.SetParent(_rectTransform);
		button.SetAnchor(RectTransformAnchor.TopRight);
		button.baseImage.SetImage(texture);
		button.baseImage.SetUVPixel(144, 328, 40, ButtonHeight);
		button.baseImage.SetNinePatchBorder(16, 0, 16, 0);
		button.SetSize(ButtonWidth, ButtonHeight);
		button.SetColliderSize(ColliderWidth, ColliderHeight);
		button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
		button.SetFontSize(22);
		button.SetTextAlignment(TextAnchor.MiddleCenter);
		button.SetActive(false); // 初期時は非表示

		return button;
	}

	private void LocateObjects()
	{
		if (_mode == LegacyUIHousingMenu.HousingMode.Home)
		{
			// Positions are relative to the top-right anchor. Here x = -75 and y = -28, so Exit
			// sits at -75, Save at -225 and ChangeMode at -375, each one button width further
			// left.
			float x = -(ButtonWidth * 0.5f);
			float y = -(ColliderHeight * 0.5f);

			_buttons[(int)MenuButton.Exit].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.Save].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.ChangeMode].SetPosition(x, y);
		}
		else if (_mode == LegacyUIHousingMenu.HousingMode.Edit)
		{
			// 1列目
			float x = -(ButtonWidth * 0.5f);
			// First row in Edit mode: Help at -75, Exterior at -225, RoomSize at -375 and
			// AllDelete at -525, all at y = -28.
			float y = -(ColliderHeight * 0.5f);
			_buttons[(int)MenuButton.Help].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.Exterior].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.RoomSize].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.AllDelete].SetPosition(x, y);

			// 2列目
			x = -(ButtonWidth * 0.5f);
			// The second row drops one collider height, to y = -84, with Exit, Save, ChangeMode
			// and BundleLocateMenu from right to left.
			y -= ColliderHeight;
			_buttons[(int)MenuButton.Exit].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.Save].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.ChangeMode].SetPosition(x, y);
			x -= ButtonWidth;
			_buttons[(int)MenuButton.BundleLocateMenu].SetPosition(x, y);
		}
	}

	/// <summary>
	/// 表示座標Setter
	/// </summary>
	/// <param name="x">x座標</param>
	/// <param name="y">y座標</param>
	public override void SetPosition(float x, float y)
	{
		base.SetPosition(x, y);

		// The layout is redone after every move so that the buttons follow the new position.
		LocateObjects();
	}

	/// <summary>
	/// 操作可否Setter
	/// </summary>
	/// <param name="b">操作可否</param>
	public override void SetEnableControl(bool b)
	{
		base.SetEnableControl(b);
		for (int i = 0; i < _buttons.Length; ++i)
		{
			// Passes the setting on to every button, including hidden ones.
			_buttons[i].SetEnableControl(b);
		}
	}

	/// <summary>
	/// メニューの種類を設定する
	/// </summary>
	public void SetMenuType(LegacyUIHousingMenu.HousingMode mode)
	{
		_mode =	mode;
		if (_mode == LegacyUIHousingMenu.HousingMode.Home)
		{
			_buttons[(int)MenuButton.AllDelete].SetActive(false);
			_buttons[(int)MenuButton.RoomSize].SetActive(false);
			_buttons[(int)MenuButton.Exterior].SetActive(false);
			_buttons[(int)MenuButton.Help].SetActive(false);
			_buttons[(int)MenuButton.BundleLocateMenu].SetActive(false);
			_buttons[(int)MenuButton.ChangeMode].SetActive(true);
			_buttons[(int)MenuButton.Save].SetActive(true);
			_buttons[(int)MenuButton.Exit].SetActive(true);

			// ChangeMode shows a different label in Home mode (10058) than in Edit mode (10007).
			_buttons[(int)MenuButton.ChangeMode].SetText(_message.GetMessage(10058));
		}
		else if (_mode == LegacyUIHousingMenu.HousingMode.Edit)
		{
			_buttons[(int)MenuButton.AllDelete].SetActive(true);
			_buttons[(int)MenuButton.RoomSize].SetActive(true);
			_buttons[(int)MenuButton.Exterior].SetActive(true);
			_buttons[(int)MenuButton.Help].SetActive(true);
			_buttons[(int)MenuButton.BundleLocateMenu].SetActive(true);
			_buttons[(int)MenuButton.ChangeMode].SetActive(true);
			_buttons[(int)MenuButton.Save].SetActive(true);
			_buttons[(int)MenuButton.Exit].SetActive(true);

			_buttons[(int)MenuButton.ChangeMode].SetText(_message.GetMessage(10007));
		}
		else if (_mode == LegacyUIHousingMenu.HousingMode.PreviewEdit)
		{
			_buttons[(int)MenuButton.AllDelete].SetActive(false);
			_buttons[(int)MenuButton.RoomSize].SetActive(false);
			_buttons[(int)MenuButton.Exterior].SetActive(false);
			_buttons[(int)MenuButton.Help].SetActive(false);
			_buttons[(int)MenuButton.BundleLocateMenu].SetActive(false);
			_buttons[(int)MenuButton.ChangeMode].SetActive(false);
			_buttons[(int)MenuButton.Save].SetActive(false);
			// In PreviewEdit every button is hidden. LocateObjects has no branch for this mode, so
			// positions stay as they were.
			_buttons[(int)MenuButton.Exit].SetActive(false);
		}

		// The layout must run after the visibility changes so that it matches the new mode.
		LocateObjects();
	}

	/// <summary>
	/// 何のボタンが押されているかを判定し、その値を返す
	/// </summary>
	/// <returns>ボタンがどれも押されていなければMenuButton.Noneを返す</returns>
	public MenuButton GetPushedButtonType()
	{
		MenuButton buttonType = MenuButton.None;
		for (int i = 0; i < _buttons.Length; ++i)
		{
			// The scan runs in enum order, so if more than one flag is set, the lowest
			// `MenuButton` value is returned.
			if (_buttons[i].GetPushedFlag())
			{
				buttonType = (MenuButton)i;
				break;
			}
		}
		return buttonType;
	}

	/// <summary>
	/// ボタンが押されているかどうか
	/// </summary>
	/// <param name="type">取得したいボタン</param>
	/// <returns>押されたかどうか</returns>
	public bool GetPushedFlag(MenuButton type)
	{
		// `type` must be a real button: None (-1) and Max lie outside the array.
		return _buttons[(int)type].GetPushedFlag();
	}
}

} // namespace Briletro
