/*
 * Builds a centred pop-up window with cancel and decide buttons and two category tabs, and lets
 * callers poll which control was pressed. The constructor creates the window before calling
 * SetSize, because the SetSize override also resizes `_window`. SetTabSelect maps a
 * `HousingObjectCategory` to a tab index through ConvertTabIndex and restyles every tab. The
 * GetPushed methods read button flags directly. SetActive clears the window buttons' pushed state
 * before the visibility changes.
 */
using UnityEngine;

namespace Briletro
{

public class LegacyUIHousingMenuBackGround : LegacyUIAnimationObject
{
	//-------------------------------------------------------------------
	// constant
	//-------------------------------------------------------------------
	private const float Width = 548;
	/// <summary>
	/// Overall window size; the SetSize override passes it on to the inner menu window.
	/// </summary>
	private const float Height = 636;
	/// <summary>
	/// Size of each tab, used both for the drawn image and for the touch collider.
	/// </summary>
	private const int TAB_BUTTON_WIDTH = 255;
	private const int TAB_BUTTON_HEIGHT = 64;

	//-------------------------------------------------------------------
	// member variable
	//-------------------------------------------------------------------
	private LegacyUIMenuWindow _window;
	private Message _message;
	/// <summary>
	/// One tab per category, in the index order that ConvertTabIndex returns (0 = Block, 1 =
	/// Furniture).
	/// </summary>
	private LegacyUIRawImageButton[] _tabButtons = new LegacyUIRawImageButton[2];

	//-------------------------------------------------------------------
	// member functions
	//-------------------------------------------------------------------
	public LegacyUIHousingMenuBackGround(RectTransform parent, string name, LegacyUICreator uiCreator, FieldMessageResource message) : base(parent, name)
	{
		// Every label in this window is looked up by id in the housing NPC UI message set.
		_message = message.housingNpcuiMessage;
		
		// ウィンドウ (0 = キャンセル, 1 = 決定)
		_window = new LegacyUIMenuWindow(_rectTransform, uiCreator);
		_window.SetTitle(_message.GetMessage(10034));
		_window.CreateButtons(2);
		_window.SetButton(0, LegacyUIMenuWindow.ButtonType.Cancel, _message.GetMessage(10023));
		// Both buttons are 120 wide, placed at x = -180 and x = -42.
		_window.SetButtonSize(0, 120f);
		_window.SetButtonPosition(0, -180f);
		_window.SetButton(1, LegacyUIMenuWindow.ButtonType.Normal, _message.GetMessage(10022));
		_window.SetButtonSize(1, 120f);
		_window.SetButtonPosition(1, -42f);

		// タブ
		CreateTabs(uiCreator);

		// SetSize is called last because the override also resizes `_window`, which must already
		// exist.
		SetAnchor(RectTransformAnchor.Center);
		SetAnimationType(AnimationType.Zoom);
		SetSize(Width, Height);
	}

	/// <summary>
	/// タブ生成
	/// </summary>
	/// <param name="uiCreator">UIクリエイター</param>
	private void CreateTabs(LegacyUICreator uiCreator)
	{
		Object tex = UIResource.getResource(UIPreset.GetCommonTexture());
		
		for (int i = 0; i < _tabButtons.Length; ++i)
		{
			LegacyUIRawImageButton tab = new LegacyUIRawImageButton(uiCreator);
			_tabButtons[i] = tab;

			tab.SetParent(gameObject.transform);
			tab.baseImage.SetImage(tex);
			// Every tab starts out with the unselected look, the same region that
			// TabButtonSettingDeselect uses.
			tab.baseImage.SetUVPixel(672, 224, 56, TAB_BUTTON_HEIGHT);	// 選択されていない状態が最初
			tab.baseImage.SetNinePatchBorder(24, 0, 24, 0);
			tab.SetSize(TAB_BUTTON_WIDTH, TAB_BUTTON_HEIGHT);
			tab.SetColliderSize(TAB_BUTTON_WIDTH, TAB_BUTTON_HEIGHT);
			tab.SetTextOutlineEnabled(true);
			tab.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			tab.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			
			// Centres the row of tabs on x = 0. With 2 tabs this gives (2 - 1) * 255 * -0.5 =
			// -127.5, so tab 0 sits at -127.5 and tab 1 at 127.5, both at y = 86.
			float x = (_tabButtons.Length - 1) * TAB_BUTTON_WIDTH * -0.5f;
			tab.SetPosition(x + (i * TAB_BUTTON_WIDTH), 86);
		}
		_tabButtons[0].SetText(_message.GetMessage(10059));
		_tabButtons[1].SetText(_message.GetMessage(10060));
	}

	/// <summary>
	/// 引数で渡されるカテゴリをタブ用にintに直す
	/// </summary>
	/// <param name="category">カテゴリ</param>
	private int ConvertTabIndex(HousingObjectCategory category)
	{
		switch (category)
		{
		case HousingObjectCategory.Block:
			return 0;
		case HousingObjectCategory.Furniture:
			return 1;
		default:
			break;
		}
		// Any category other than Block or Furniture falls back to tab 0, so GetPushedTab and
		// SetTabSelect treat it as Block.
		return 0;
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	public override void SetActive(bool b)
	{
		// ボタンをPushed状態から通常状態に戻す
		int max = _window.GetButtonNum();
		for (int i = 0; i < max; ++i)
		{
			// Resets every window button, not only the two created here, so a press left over from
			// before cannot be read after the window is shown or hidden again.
			_window.GetButton(i).ClearPushedStatus();
		}

		base.SetActive(b);
	}

	public override void SetSize(float width, float height)
	{
		base.SetSize(width, height);
		_window.SetSize(width, height);
	}
	
	public void SetTabSelect(HousingObjectCategory category)
	{
		// Exactly one tab gets the selected look, and all the others are reset to unselected.
		int cat = ConvertTabIndex(category);
		for (int i = 0; i < _tabButtons.Length; ++i)
		{
			if (i == cat)
			{
				TabButtonSettingSelect(_tabButtons[i]);
			}
			else
			{
				TabButtonSettingDeselect(_tabButtons[i]);
			}
		}
	}

	private void TabButtonSettingSelect(LegacyUIRawImageButton button)
	{
		// The selected tab uses the texture region just left of the unselected one (616 instead of
		// 672), with cream text and a brown outline.
		button.baseImage.SetUVPixel(616, 224, 56, TAB_BUTTON_HEIGHT);
		button.SetTextColor(new Color32(255, 255, 204, 255));
		button.SetTextOutlineColor(new Color32(180, 77, 6, 255));
	}

	private void TabButtonSettingDeselect(LegacyUIRawImageButton button)
	{
		button.baseImage.SetUVPixel(672, 224, 56, TAB_BUTTON_HEIGHT);
		button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
		button.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
	}

	public bool GetPushedTab(HousingObjectCategory category)
	{
		// The category goes through the same index mapping, so an unmapped category reads the
		// Block tab's flag.
		return _tabButtons[ConvertTabIndex(category)].GetPushingFlag();
	}
	public bool GetPushedCancel()
	{
		// Index 0 is the cancel button, as set up in the constructor.
		return _window.GetButton(0).GetPushingFlag();
	}
	
	public bool GetPushedDecide()
	{
		// Index 1 is the decide button.
		return _window.GetButton(1).GetPushingFlag();
	}
}

} // namespace Briletro
