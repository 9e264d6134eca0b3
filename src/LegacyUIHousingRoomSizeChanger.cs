/*
 * Provides a room-size picker that slides in from the right, plus a separate preview button placed
 * on the canvas. SetRoomSize fills the list with one entry per room grade in a master table, marks
 * each entry locked or unlocked, and seeds the selection. Update must run every frame. It advances
 * the list and copies the list's selection into `_currentRoomSize`. The list calls back UpdateItem
 * to bind each reused row to a data entry. The pressed-button getters return true only while no
 * open or close animation is running.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
/// <summary>
/// LegacyUIHousingRoomSizeChangerクラス
/// 部屋サイズ変更機能
/// </summary>
public class LegacyUIHousingRoomSizeChanger : LegacyUIAnimationObject
{
	/// <summary>
	/// Values are the window's button indices, and Max is the number of buttons created.
	/// </summary>
	private enum WindowButton
	{
		Cancel = 0,
		Decide,

		Max,
	}

	//-------------------------------------------------------------------
	// constant
	//-------------------------------------------------------------------
	private const int WindowWidth = 552;
	private const int WindowHeight = 568;
	private const int VISIBLE_BUTTON_WIDTH = 64;
	private const int VISIBLE_BUTTON_HEIGHT = 64;

	//-------------------------------------------------------------------
	// member variable
	//-------------------------------------------------------------------
	private LegacyUIMenuWindow _window;
	/// <summary>
	/// Parented to the canvas rather than to this window, so it is shown, hidden and positioned
	/// separately, through SetVisibleButtonActive and the SetPosition override.
	/// </summary>
	private LegacyUIRawImageButton _visibleButton;
	private LegacyUIRawImage _visibleIcon;
	private LegacyUIHousingRoomSizeList _listUi;
	/// <summary>
	/// Set by SetRoomSize, then overwritten on every Update with the list's current selection.
	/// </summary>
	private HousingRoomSizeFlag _currentRoomSize;
	private Message _message;

	//-------------------------------------------------------------------
	// member functions
	//-------------------------------------------------------------------
	public LegacyUIHousingRoomSizeChanger(UICanvas uiCanvas, HousingGeneralParameter context, LegacyUICreator uiCreator, FieldMessageResource message) : base(uiCanvas.canvasTransform, "RoomSizeChanger")
	{
		_message = message.housingNpcuiMessage;

		SetAnimationType(AnimationType.SlideInFromRight);

		// window
		_window = new LegacyUIMenuWindow(_rectTransform, uiCreator);
		_window.SetTitle(message.housingNpcuiMessage.GetMessage(12008));
		CreateWindowButtons();

		// 視認用のダミーボタンを生成
		CreateVisibleButton(uiCanvas.canvasTransform, uiCreator);

		// list
		_listUi = new LegacyUIHousingRoomSizeList(uiCanvas, uiCreator, message);
		// Created under the canvas, then moved under the window's transform so that it sits
		// centred inside the window.
		_listUi.SetParent(_window.GetRectTransform().transform);
		_listUi.SetAnchor(RectTransformAnchor.Center);
		_listUi.SetPosition(0 ,0);
		// The list calls UpdateItem whenever a pooled row must show a different data entry.
		_listUi.updateItemCallBack = UpdateItem;
		_listUi.SetReuse(true);

		// Must come after `_window` and `_listUi` exist, because the SetSize override resizes
		// both.
		SetSize(WindowWidth, WindowHeight);

		LocateObjects();
	}

	/// <summary>
	/// ウィンドウのボタンを生成し、初期化
	/// </summary>
	private void CreateWindowButtons()
	{
		_window.CreateButtons((int)WindowButton.Max);
		InitWindowButton(WindowButton.Cancel);
		InitWindowButton(WindowButton.Decide);
	}

	/// <summary>
	/// VISIBLEボタンを作成
	/// </summary>
	/// <param name="parent">親</param>
	/// <param name="uiCreator">UIクリエイター</param>
	void CreateVisibleButton(Transform parent, LegacyUICreator uiCreator)
	{
		Object tex = UIResource.getResource(UIPreset.GetCommonTexture());
		
		_visibleButton = new LegacyUIRawImageButton(uiCreator);
		_visibleButton.SetParent(parent);
		_visibleButton.SetAnchor(RectTransformAnchor.BottomRight);
		_visibleButton.baseImage.SetImage(tex);
		_visibleButton.baseImage.SetUVPixel(514, 290, 60, 60);
		_visibleButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
		_visibleButton.SetSize(VISIBLE_BUTTON_WIDTH, VISIBLE_BUTTON_HEIGHT);
		_visibleButton.SetColliderSize(VISIBLE_BUTTON_WIDTH, VISIBLE_BUTTON_HEIGHT);
		
		_visibleIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
		_visibleIcon.SetImage(tex);
		_visibleIcon.SetParent(_visibleButton.GetTransform());
		_visibleIcon.SetAnchor(RectTransformAnchor.Center);
		_visibleIcon.SetSize(40, 40);
		_visibleIcon.SetUVPixel(160, 944, 40, 40);
	}

	/// <summary>
	/// シンボルのボタンともろもろ設定
	/// </summary>
	/// <param name="button">シンボル</param>
	void InitWindowButton(WindowButton button)
	{
		// Starts from empty defaults; only the Cancel and Decide cases fill them in.
		string text = string.Empty;
		int width = 0;
		int x = 0;
		LegacyUIMenuWindow.ButtonType type = LegacyUIMenuWindow.ButtonType.Invalid;
		switch (button)
		{
		case WindowButton.Cancel:
			text = _message.GetMessage(10023);
			width = 152;
			// With a window width of 552 and a button width of 152: -276 + 76 + 30 = -170, which
			// puts the button 30 in from the left edge.
			x = -(WindowWidth / 2) + (width / 2)  + 30;
			type = LegacyUIMenuWindow.ButtonType.Cancel;
			break;
		case WindowButton.Decide:
			text = _message.GetMessage(10022);
			width = 152;
			// Mirrors Cancel: 276 - 76 - 30 = 170.
			x = (WindowWidth / 2) - (width / 2) - 30;
			type = LegacyUIMenuWindow.ButtonType.Normal;
			break;
		}

		int index = (int)button;
		_window.SetButton(index, type, text);
		_window.SetButtonSize(index, width);
		_window.SetButtonPosition(index, x);
	}
	
	/// <summary>
	/// カレントのRoomSizeを取得
	/// </summary>
	/// <returns>カレントのRoomSize</returns>
	public HousingRoomSizeFlag GetRoomSize()
	{
		return _currentRoomSize;
	}
	
	/// <summary>
	/// カレントのRoomSizeを設定
	/// </summary>
	/// <param name="size">RoomSize</param>
	/// <param name="unlockedRoomSize">カレントのアンロック済みRoomSize</param>
	/// <param name="masterDatas">マスター</param>
	public void SetRoomSize(HousingRoomSizeFlag size, HousingRoomSizeFlag unlockedRoomSize, MasterDatas masterDatas)
	{
		// Stored before the list is rebuilt so that UpdateItem can compare rows against it while
		// InitList fills them.
		_currentRoomSize = size;
		
		// 一回リストをクリア
		_listUi.ClearData();
		
		// データを作成してから、list初期化メソッドを呼ぶ
		List<HousingRoomUnlockElem> roomLockTable = masterDatas.masterHousingRoomUnlockData.recordLists[4];
		for (int i = 0, count = roomLockTable.Count; i < count; ++i)
		{
			// テーブルにある全ての部屋について、データを用意する
			HousingRoomUnlockElem elem = roomLockTable[i];
			HousingRoomGrade grade = (HousingRoomGrade)elem.unlockDataValue;
			HousingNpcuiChoiceData data = masterDatas.masterHousingNpcuiGradeData.GetById((int)grade);
			if (data == null)
			{
				// Grades with no matching display data are skipped, so the list can be shorter
				// than the table.
				continue;
			}
			HousingRoomSizeFlag roomSize = HousingUtility.HousingRoomGradeToSizeFlag(grade);
			
			UiHousingRoomSizeData d = new UiHousingRoomSizeData();
			d.roomSizeName = data.itemName;
			d.roomSize = roomSize;
			// Room sizes are bit flags. An entry counts as unlocked if its flag overlaps the
			// unlocked mask. For example, a flag of 0b0100 with a mask of 0b0110 gives 0b0100,
			// which is non-zero, so the entry is unlocked.
			d.IsUnlock = ((roomSize & unlockedRoomSize) != 0);
			d.unlockCost = elem.unlockData.unlockCost;
			_listUi.AddData(d);
		}

		// Called after all data is added, so the list starts with the full entry count and `size`
		// preselected.
		_listUi.InitList(_currentRoomSize);
	}

	/// <summary>
	/// 削除処理
	/// </summary>
	public override void Destroy()
	{
		// Fields are nulled after destruction, so a second Destroy call skips them.
		if (_listUi != null)
		{
			_listUi.Destroy();
			_listUi = null;
		}
		if (_visibleButton != null)
		{
			_visibleButton.Destroy();
			_visibleButton = null;
		}
		
		base.Destroy();
	}
	
	/// <summary>
	/// アップデート
	/// </summary>
	public void Update()
	{
		// The list runs first, so any tap handled during its update is reflected in
		// `_currentRoomSize` in the same frame.
		_listUi.Update();
		_currentRoomSize = _listUi.selectedRoomSize;
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	/// <param name="startIndex">開始インデックス</param>
	/// <param name="allIndex">全体のインデックス</param>
	private void UpdateItem(int startIndex, int allIndex)
	{
		// 簡単に使うために取得
		LegacyUIHousingRoomSizeListItem item = _listUi.GetItem(startIndex);
		// The pool can hold more rows than there are entries. For example, with 9 rows and 5
		// entries, rows asked to show entries 5 to 8 are hidden.
		if (allIndex >= _listUi.GetDataCount())
		{
			// 表示順に対し、データ数が足りないのは非アクティブにする
			item.SetActive(false);
			return;
		}
		
		// これ以降にアクティブ系は存在しない
		item.SetActive(true);
		
		// 簡単に使うために取得
		UiHousingRoomSizeData data = _listUi.GetData(allIndex);
		item.SetData(data, _currentRoomSize);
		// The selection frame follows `_currentRoomSize`, so a reused row shows the frame only
		// when its entry is the chosen size.
		item.SetSelectFrameActive((data.roomSize == _currentRoomSize));
	}

	/// <summary>
	/// オブジェクト配置
	/// </summary>
	private void LocateObjects()
	{
	}

	/// <summary>
	/// すべての要素を非表示にする
	/// </summary>
	public void DeactiveAll()
	{
		// The separate canvas button has to be hidden as well, because it is not a child of this
		// object.
		SetActive(false);
		SetVisibleButtonActive(false);
	}

	/// <summary>
	/// 視認用ボタンの表示状態を切り替える
	/// </summary>
	/// <param name="b">true =表示</param>
	public void SetVisibleButtonActive(bool b)
	{
		_visibleButton.SetActive(b);
	}

	/// <summary>
	/// 視認用ボタンの押下の可・不可を設定
	/// </summary>
	/// <param name="b">true =反応する</param>
	public void SetVisibleButtonControl(bool b)
	{
		_visibleButton.SetEnableControl(b);
	}

	/// <summary>
	/// 表示状態Setter
	/// </summary>
	/// <param name="b">true = 表示</param>
	public override void SetActive(bool b)
	{
		base.SetActive(b);
		// Passes visibility on to the list, which was created under the canvas.
		_listUi.SetActive(b);
	}

	/// <summary>
	/// 操作可否Setter
	/// </summary>
	/// <param name="b">true = 操作可能</param>
	public override void SetEnableControl(bool b)
	{
		base.SetEnableControl(b);
		_listUi.SetEnableControl(b);
	}

	/// <summary>
	/// サイズSetter
	/// </summary>
	/// <param name="width">横幅</param>
	/// <param name="height">縦幅</param>
	public override void SetSize(float width, float height)
	{
		base.SetSize(width, height);
		_window.SetSize(width, height);
		// The list receives the full window size as well.
		_listUi.SetSize(width, height);
	}
	
	/// <summary>
	/// 座標セット
	/// </summary>
	/// <param name="x">x座標</param>
	/// <param name="y">y座標</param>
	public override void SetPosition(float x, float y)
	{
		base.SetPosition(x, y);
		// The canvas-parented button is kept at an offset of (244, 264) from this window's
		// position.
		_visibleButton.SetPosition(x + 244, y + 264);
	}

	/// <summary>
	/// タブボタンを選択状態にする
	/// </summary>
	/// <param name="button">対象タブボタン</param>
	private void TabButtonSettingSelect(LegacyUIRawImageButton button)
	{
		// Uses the same texture region and colours as the selected tab look in the housing menu
		// background.
		button.baseImage.SetUVPixel(616, 224, 56, 64);
		button.SetTextColor(new Color32(255, 255, 204, 255));
		button.SetTextOutlineColor(new Color32(180, 77, 6, 255));
	}

	/// <summary>
	/// タブボタンを非選択状態にする
	/// </summary>
	/// <param name="button">対象タブボタン</param>
	private void TabButtonSettingDeselect(LegacyUIRawImageButton button)
	{
		button.baseImage.SetUVPixel(672, 224, 56, 64);
		button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
		button.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
	}

	//-------------------------------------------------------------------
	// getter
	//-------------------------------------------------------------------
	/// <summary>
	/// キャンセルボタンが押されているかを取得(1フレームだけtrue)
	/// </summary>
	/// <returns>ボタンが押されているかどうか</returns>
	public bool GetPushedCancel()
	{
		// A press made while the window is still animating is ignored.
		return _window.GetButton((int)WindowButton.Cancel).GetPushedFlag() && IsAnimation() == false;
	}

	/// <summary>
	/// 決定ボタンが押されているかを取得(1フレームだけtrue)
	/// </summary>
	/// <returns>ボタンが押されているかどうか</returns>
	public bool GetPushedDecide()
	{
		return _window.GetButton((int)WindowButton.Decide).GetPushedFlag() && IsAnimation() == false;
	}

	public bool GetPushedPreview()
	{
		// Follows the same rule: no press is reported during an animation.
		return _visibleButton.GetPushedFlag() && IsAnimation() == false;
	}

	/// <summary>
	/// プレビュー状態に対応して、状態を変えて渡す
	/// </summary>
	/// <param name="b">true=プレビュー</param>
	public void ChangePreview(bool b)
	{
		if (b)
		{
			// Inverts the icon's scale while in preview mode; scale 1 restores it.
			_visibleIcon.SetScale(-1);
			// Entering preview closes the window, while the canvas-level button stays available
			// for switching back.
			StartCloseAnimation();
		}
		else
		{
			_visibleIcon.SetScale(1);
			StartOpenAnimation();
		}
	}
}

} // namespace Briletro
