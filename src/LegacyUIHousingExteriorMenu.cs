/*
 * A housing menu that slides in from the right and holds four tabs (landscape, ceiling, wall,
 * floor). Each tab fills a reusable scrolling list of room parts, and the menu also owns a
 * separate preview button in the top-right corner. CreateUiData builds the per-tab lists once, and
 * SetArrayUnlockId and SetCurrentRoomId must supply unlock ids and the room's part ids before
 * ChangeTab runs. ChangeTab refills the list, marks unlocked entries and preselects the current
 * part. Update runs each frame and copies the list's selection into arraySelectData and the
 * working room ids. The caller polls GetPushedCancel, GetPushedDecide and GetPushedPreview to
 * react.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro {
	public class LegacyUIHousingExteriorMenu : LegacyUIAnimationObject {
		private const int WindowWidth = 552;
		private const int WindowHeight = 568;
		private const int TAB_BUTTON_WIDTH = 126;
		private const int TAB_BUTTON_HEIGHT = 64;
		private const int VISIBLE_BUTTON_WIDTH = 64;
		private const int VISIBLE_BUTTON_HEIGHT = 64;
		private TabType _tabType;
		private LegacyUIMenuWindow _window;
		/// <summary>
		/// Sized by TabType.Max (4) and indexed by (int)TabType, so the enum order decides which
		/// tab each slot is.
		/// </summary>
		private LegacyUIRawImageButton[] _tabButtons = new LegacyUIRawImageButton[(int)TabType.Max];
		private LegacyUIRawImageButton _visibleButton;
		private LegacyUIRawImage _visibleIcon;

		private LegacyUIHousingExteriorList _listUi;
		private List<int> _listUnlockId;
		/// <summary>
		/// One list per tab, indexed by TabType; stays null until CreateUiData runs.
		/// </summary>
		private List<UiHousingExteriorData>[] _arrayCombineData;
		/// <summary>
		/// Working part ids that change as the player picks entries; UpdateItem and ChangeTab
		/// compare list entries against these ids to find the selected one.
		/// </summary>
		private HousingRoomId _currentSelectRoomData;

		private Message _message;

		/// <summary>
		/// The entry picked in each tab, indexed by TabType; SetSelectedParts clears every slot.
		/// </summary>
		public UiHousingExteriorData[] arraySelectData = new UiHousingExteriorData[(int)TabType.Max];

		/// <summary>
		/// The overridden SetSize forwards to both _window and _listUi, so SetSize is called only
		/// after both exist. LocateObjects needs the tab buttons, so it runs last.
		/// </summary>
		public LegacyUIHousingExteriorMenu (UICanvas uiCanvas, HousingGeneralParameter context, LegacyUICreator uiCreator, FieldMessageResource message) : base(uiCanvas.canvasTransform, "ExteriorMenu")
		{
			_message = message.housingNpcuiMessage;
			SetAnimationType (AnimationType.SlideInFromRight);

			_window = new LegacyUIMenuWindow (_rectTransform, uiCreator);
			_window.SetTitle(_message.GetMessage(10005));
			CreateWidnowButtons ();
			CreateTabs (uiCreator);
			CreateVisibleButton (uiCanvas.canvasTransform, uiCreator);

			// Reuse mode recycles a fixed set of item objects, and UpdateItem fills each one as
			// the list scrolls.
			_listUi = new LegacyUIHousingExteriorList (uiCanvas,uiCreator,message);
			_listUi.SetParent (_window.GetRectTransform ().transform);
			_listUi.SetAnchor (RectTransformAnchor.Center);
			_listUi.SetPosition (0f, -32f);
			_listUi.updateItemCallBack = UpdateItem;
			_listUi.SetReuse (true);
			SetSize (WindowWidth, WindowHeight);
			LocateObjects ();
		}
		private void CreateWidnowButtons ()
		{
			// Creates WindowButton.Max (2) slots, and the slot index equals the WindowButton
			// value.
			_window.CreateButtons ((int)WindowButton.Max);
			InitWindowButton (WindowButton.Cancel);
			InitWindowButton (WindowButton.Decide);
		}
		private void CreateTabs (LegacyUICreator uiCreator)
		{
			UnityEngine.Object atlasTexture = UIResource.getResource (UIPreset.GetCommonTexture());

			// Every tab starts with the same UV and colours that TabButtonSettingDeselect applies,
			// so all tabs look unselected until ChangeTab runs.
			for (int i = 0; i < _tabButtons.Length; i++) {
				LegacyUIRawImageButton button = new LegacyUIRawImageButton (uiCreator);
				_tabButtons [i] = button;
				button.SetParent (this.gameObject.transform);
				button.baseImage.SetImage (atlasTexture);
				button.baseImage.SetUVPixel (672, 224, 56, 64);
				button.baseImage.SetNinePatchBorder (24, 0, 24, 0);
				button.SetSize (TAB_BUTTON_WIDTH, TAB_BUTTON_HEIGHT);
				button.SetColliderSize (TAB_BUTTON_WIDTH, TAB_BUTTON_HEIGHT);
				button.SetTextOutlineEnabled (true);
				button.SetTextColor (UIGlobal.NORMAL_TEXT_COLOR_WHITE);
				button.SetTextOutlineColor (UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			}
			_tabButtons[(int)TabType.Landscape].SetText(_message.GetMessage(10018));
			_tabButtons[(int)TabType.Ceiling].SetText(_message.GetMessage(10019));
			_tabButtons[(int)TabType.Wall].SetText(_message.GetMessage(10020));
			_tabButtons[(int)TabType.Floor].SetText(_message.GetMessage(10021));
		}

		private void CreateVisibleButton (Transform parent, LegacyUICreator uiCreator)
		{
			UnityEngine.Object atlasTexture = UIResource.getResource(UIPreset.GetCommonTexture());
			_visibleButton = new LegacyUIRawImageButton (uiCreator);
			// The button is parented to the canvas, not to this object, so SetActive on the menu
			// leaves it alone; DeactiveAll, Destroy and SetPosition handle it explicitly.
			_visibleButton.SetParent (parent);
			_visibleButton.SetAnchor (RectTransformAnchor.TopRight);
			_visibleButton.baseImage.SetImage (atlasTexture);
			_visibleButton.baseImage.SetUVPixel (514, 290, 60, 60);
			_visibleButton.baseImage.SetNinePatchBorder (24, 0, 24, 0);
			_visibleButton.SetSize (VISIBLE_BUTTON_WIDTH, VISIBLE_BUTTON_HEIGHT);
			_visibleButton.SetColliderSize (VISIBLE_BUTTON_WIDTH, VISIBLE_BUTTON_HEIGHT);

			// ChangePreview mirrors this icon by flipping its scale.
			_visibleIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_visibleIcon.SetImage (atlasTexture);
			_visibleIcon.SetParent (_visibleButton.GetTransform ());
			_visibleIcon.SetAnchor (RectTransformAnchor.Center);
			_visibleIcon.SetSize (40, 40);
			_visibleIcon.SetUVPixel (160, 944, 40, 40);
		}

		/// <summary>
		/// A value outside Cancel and Decide keeps the defaults: empty text, width 0, position 0
		/// and ButtonType.Invalid.
		/// </summary>
		private void InitWindowButton (WindowButton button)
		{
			string text = string.Empty;
			int width = 0;
			int posx = 0;
			LegacyUIMenuWindow.ButtonType type = LegacyUIMenuWindow.ButtonType.Invalid;
			switch (button) {
			case WindowButton.Cancel:
				text = _message.GetMessage(10023);
				width = 152;
				posx = -170;
				type = LegacyUIMenuWindow.ButtonType.Cancel;
				break;
			case WindowButton.Decide:
				text = _message.GetMessage(10022);
				width = 152;
				posx = 170;
				type = LegacyUIMenuWindow.ButtonType.Normal;
				break;
			}
			int index = (int)button;
			_window.SetButton (index, type, text);
			_window.SetButtonSize (index, width);
			_window.SetButtonPosition (index, posx);
		}

		public void SetCurrentRoomId (HousingRoomId current)
		{
			_currentSelectRoomData = current;
		}
		public void SetArrayUnlockId (List<int> ids)
		{
			_listUnlockId = ids;
		}

		/// <summary>
		/// Runs only once; later calls return at once, so changes to master data after the first
		/// call are not picked up. Each unlock record's unlockDataValue is looked up in the master
		/// table for its part type, and the record itself is kept for unlock checks.
		/// </summary>
		public void CreateUiData (MasterDatas masterDatas)
		{
			if (_arrayCombineData != null)
			{
				return;
			}

			// 各パーツのデータを作成
			List<UiHousingExteriorData> uiWallData = new List<UiHousingExteriorData>();
			List<UiHousingExteriorData> uiFloorData = new List<UiHousingExteriorData>();
			List<UiHousingExteriorData> uiCeilingData = new List<UiHousingExteriorData>();
			List<UiHousingExteriorData> uiLandscapeData = new List<UiHousingExteriorData>();
			List<HousingRoomUnlockElem> unlockLists;

			unlockLists = masterDatas.masterHousingRoomUnlockData.recordLists[1]; // 壁
			for (int i = 0, count = unlockLists.Count; i < count; i++)
			{
				HousingRoomUnlockElem roomUnlockElem = unlockLists[i];
				HousingRoomData roomData = masterDatas.masterHousingWallData.GetById(roomUnlockElem.unlockDataValue);
				uiWallData.Add(new UiHousingExteriorData(roomData,roomUnlockElem.unlockData));
			}

			unlockLists = masterDatas.masterHousingRoomUnlockData.recordLists[0]; // 床
			for (int i = 0, count = unlockLists.Count; i < count; i++)
			{
				HousingRoomUnlockElem roomUnlockElem = unlockLists[i];
				HousingRoomData roomData = masterDatas.masterHousingFloorData.GetById(roomUnlockElem.unlockDataValue);
				uiFloorData.Add(new UiHousingExteriorData(roomData,roomUnlockElem.unlockData));
			}
			unlockLists = masterDatas.masterHousingRoomUnlockData.recordLists[2]; // 天井
			for (int i = 0, count = unlockLists.Count; i < count; i++)
			{
				HousingRoomUnlockElem roomUnlockElem = unlockLists[i];
				HousingRoomData roomData = masterDatas.masterHousingCeilingData.GetById(roomUnlockElem.unlockDataValue);
				uiCeilingData.Add(new UiHousingExteriorData(roomData,roomUnlockElem.unlockData));
			}
			// The fourth unlock record list is looked up in the landscape table.
			unlockLists = masterDatas.masterHousingRoomUnlockData.recordLists[3];
			for (int i = 0, count = unlockLists.Count; i < count; i++)
			{
				HousingRoomUnlockElem roomUnlockElem = unlockLists[i];
				HousingRoomData roomData = masterDatas.masterHousingLandscapeData.GetById(roomUnlockElem.unlockDataValue);
				uiLandscapeData.Add(new UiHousingExteriorData(roomData,roomUnlockElem.unlockData));
			}

			// The order here must match TabType (Landscape, Ceiling, Wall, Floor), because
			// ChangeTab indexes this array with (int)TabType.
			_arrayCombineData = new List<UiHousingExteriorData>[]
				{
					uiLandscapeData,
					uiCeilingData,
					uiWallData,
					uiFloorData
				};
		}
		/// <summary>
		/// The preview button is not under this object's transform, so it is destroyed here on its
		/// own before the base object.
		/// </summary>
		public override void Destroy ()
		{
			if (_listUi != null) {
				_listUi.Destroy ();
				_listUi = null;
			}
			if (_visibleButton != null) {
				_visibleButton.Destroy ();
				_visibleButton = null;
			}
			base.Destroy ();
		}
		/// <summary>
		/// Copies all four ids into the working room and clears the picks in every tab.
		/// </summary>
		public void SetSelectedParts (HousingRoomId currentRoomId)
		{
			_currentSelectRoomData.ceilingId = currentRoomId.ceilingId;
			_currentSelectRoomData.floorId = currentRoomId.floorId;
			_currentSelectRoomData.landscapeId = currentRoomId.landscapeId;
			_currentSelectRoomData.wallId = currentRoomId.wallId;

			arraySelectData [(int)TabType.Ceiling] = null;
			arraySelectData [(int)TabType.Floor] = null;
			arraySelectData [(int)TabType.Landscape] = null;
			arraySelectData [(int)TabType.Wall] = null;
		}
		/// <summary>
		/// The list's selection is stored for the current tab every frame, even when it is null. A
		/// non-null pick also updates the matching working id, which UpdateItem uses to draw the
		/// select frame.
		/// </summary>
		public void Update ()
		{
			_listUi.Update ();
			UiHousingExteriorData uiData = _listUi.selectData;

			arraySelectData [(int)_tabType] = uiData;
			if (uiData != null)
			{
				int parts = uiData.partsData.id;
				switch (_tabType)
				{
				case TabType.Ceiling:
					_currentSelectRoomData.ceilingId = parts;
					break;
				case TabType.Floor:
					_currentSelectRoomData.floorId = parts;
					break;
				case TabType.Landscape:
					_currentSelectRoomData.landscapeId = parts;
					break;
				case TabType.Wall:
					_currentSelectRoomData.wallId = parts;
					break;
				}
			}

			// タブボタンのクリック判定
			for (int i = 0; i < _tabButtons.Length; i++)
			{
				// The current tab is skipped. The break allows at most one tab change per frame,
				// and when several tabs are pressed the lowest index wins.
				if (_tabType != (TabType)i && _tabButtons[i].GetPushedFlag())
				{
					SoundManager.PlaySE (1004);
					ChangeTab ((TabType)i);
					break;
				}
			}
		}

		/// <summary>
		/// startIndex picks the reused item object and allIndex is the position in the data. For
		/// example, with 10 entries an item at allIndex 10 is hidden.
		/// </summary>
		private void UpdateItem (int startIndex, int allIndex)
		{
			LegacyUIHousingExteriorListItem item = _listUi.GetItem (startIndex);
			if (allIndex >= _listUi.GetDataCount ())
			{
				item.SetActive (false);
				return;
			}
			else
			{
				item.SetActive (true);
			}

			UiHousingExteriorData uiData = _listUi.GetData (allIndex);
			item.SetData (uiData);
			int parts = 0;
			switch (_tabType)
			{
			case TabType.Ceiling:
				parts = _currentSelectRoomData.ceilingId;
				break;
			case TabType.Floor:
				parts = _currentSelectRoomData.floorId;
				break;
			case TabType.Landscape:
				parts = _currentSelectRoomData.landscapeId;
				break;
			case TabType.Wall:
				parts = _currentSelectRoomData.wallId;
				break;
			}
			// The frame is shown only on the entry whose part id equals the working id for the
			// active tab.
			item.SetSelectFrameActive (uiData.partsData.id == parts);
		}

		private void LocateObjects ()
		{
			// Centres the row of tabs around x = 0. With 4 tabs the start is 3 * 126 * -0.5 =
			// -189, giving x = -189, -63, 63 and 189, all at y = 190.
			float tabButtonStartX = (_tabButtons.Length - 1) * TAB_BUTTON_WIDTH * -0.5f;
			for (int i = 0; i < _tabButtons.Length; i++)
			{
				_tabButtons[i].SetPosition(tabButtonStartX + i * TAB_BUTTON_WIDTH, 190);
			}
		}

		public void DeactiveAll ()
		{
			this.SetActive(false);
			SetVisibleButtonActive (false);
		}

		public void SetVisibleButtonActive (bool b)
		{
			_visibleButton.SetActive (b);
		}
		public void SetVisibleButtonControl (bool b)
		{
			_visibleButton.SetEnableControl (b);
		}

		/// <summary>
		/// Also shows or hides the list, but not the canvas-parented preview button.
		/// </summary>
		public override void SetActive (bool b)
		{
			base.SetActive(b);
			_listUi.SetActive (b);
		}

		/// <summary>
		/// The preview button is left out here; SetVisibleButtonControl toggles it separately.
		/// </summary>
		public override void SetEnableControl (bool b)
		{
			base.SetEnableControl(b);
			_listUi.SetEnableControl (b);

			for (int i = 0; i < _tabButtons.Length; i++)
			{
				_tabButtons[i].SetEnableControl(b);
			}
		}

		public override void SetSize (float width, float height)
		{
			base.SetSize(width,height);
			_window.SetSize (width, height);
			_listUi.SetSize (width, height);
		}
		public override void SetPosition (float x, float y)
		{
			base.SetPosition(x,y);
			// Keeps the preview button tied to the window. For example, SetPosition(0, 0) puts it
			// at (552/2 - 64/2, 264) = (244, 264).
			_visibleButton.SetPosition (x + WindowWidth/2 - VISIBLE_BUTTON_WIDTH /2,
				y + 264);
		}

		/// <summary>
		/// CreateUiData and SetArrayUnlockId must have run first, because _arrayCombineData and
		/// _listUnlockId are read without null checks.
		/// </summary>
		public void ChangeTab (TabType type)
		{
			// The old tab is restyled before the new one. On the first call _tabType is Landscape
			// by default, so ChangeTab(Landscape) deselects and then reselects the same button,
			// which ends up selected.
			LegacyUIRawImageButton prev = _tabButtons[(int)_tabType];
			TabButtonSettingDeselect (prev);
			LegacyUIRawImageButton cur = _tabButtons [(int)type];
			TabButtonSettingSelect (cur);

			_tabType = type;
			_listUi.ClearData ();

			int currentparts = 0;
			switch (type)
			{
			case TabType.Ceiling:
				currentparts = _currentSelectRoomData.ceilingId;
				break;
			case TabType.Floor:
				currentparts = _currentSelectRoomData.floorId;
				break;
			case TabType.Wall:
				currentparts = _currentSelectRoomData.wallId;
				break;
			case TabType.Landscape:
				currentparts = _currentSelectRoomData.landscapeId;
				break;
			}

			List<UiHousingExteriorData> data = _arrayCombineData [(int)type];
			UiHousingExteriorData selectData = null;
			for (int i = 0, count = data.Count; i < count; i++)
			{
				UiHousingExteriorData uiData = data[i];
				// Unlock state is worked out again each time a tab opens, so a new
				// SetArrayUnlockId shows up on the next ChangeTab.
				uiData.IsUnlock = _listUnlockId.Contains(uiData.unlockData.id);
				_listUi.AddData (uiData);
				// The first matching entry wins. If no entry matches, selectData stays null and
				// InitList receives null.
				if (selectData == null
				    && uiData.partsData.id == currentparts)
				{
					selectData = uiData;
				}
			}
			_listUi.InitList (selectData);
		}

		private void TabButtonSettingSelect (LegacyUIRawImageButton button)
		{
			button.baseImage.SetUVPixel (616, 224, 56, 64);
			button.SetTextColor (new Color32 (255, 255, 204, 255));
			button.SetTextOutlineColor (new Color32 (180, 77, 6, 255));
		}
		private void TabButtonSettingDeselect (LegacyUIRawImageButton button)
		{
			button.baseImage.SetUVPixel (672, 224, 56, 64);
			button.SetTextColor (UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			button.SetTextOutlineColor (UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		}
		public bool GetPushedCancel ()
		{
			// A press is ignored while the open or close animation is running.
			return _window.GetButton ((int)WindowButton.Cancel).GetPushedFlag() && ! IsAnimation ();
		}
		public bool GetPushedDecide ()
		{
			return _window.GetButton ((int)WindowButton.Decide).GetPushedFlag() && ! IsAnimation ();
		}
		public bool GetPushedPreview ()
		{
			return _visibleButton.GetPushedFlag () && ! IsAnimation();
		}
		/// <summary>
		/// true mirrors the icon and slides the menu out for previewing; false restores the icon
		/// and slides the menu back in.
		/// </summary>
		public void ChangePreview (bool b)
		{
			if (b)
			{
				_visibleIcon.SetScale (-1);
				StartCloseAnimation ();
			}
			else
			{
				_visibleIcon.SetScale (1);
				StartOpenAnimation ();
			}
		}

		/// <summary>
		/// The order indexes _tabButtons, arraySelectData and _arrayCombineData, so it must not be
		/// reordered on its own.
		/// </summary>
		public enum TabType
		{
			Landscape,
			Ceiling,
			Wall,
			Floor,
			Max
		}
		private enum WindowButton
		{
			Cancel,
			Decide,
			Max
		}
	}
}
