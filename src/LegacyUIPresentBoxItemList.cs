/*
 * Builds and drives a present-box list window: a menu window with a header strip, three top
 * buttons (receive all, filter, sort), a scroll area of reusable row views with scrollbar and
 * arrows, and a page control. UpdateList turns each PresentBox entry into a UIPresentBoxItemData,
 * fills title, text and stack by reward kind, then filters and sorts unless told the data is
 * already sorted. CreateList then rebuilds the rows through the base class, and UpdateItem binds
 * one data entry to one row view. Update polls the top buttons each frame, and OnPointerUp
 * forwards row button presses. Set the filter list and sort type before UpdateList or
 * UpdateListBySort, because both read them when they run.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIPresentBoxItemList : LegacyUIListBase<UIPresentBoxItemData, LegacyUIPresentBoxItem>, LegacyUITableViewListener
	{
		//================================================================
		// 定数.
		//================================================================
		public const int	Width			= 552;
		public const int	Height			= 636;
		public const int	ScrollAreaWidth	= 512;
		public const int	ScrollAreaHeight	= 448;

		/// <summary>
		/// Indices into _window's button array; ButtonIndexMax is both the count CreateButtons
		/// creates and its loop bound.
		/// </summary>
		private const int ButtonIndexReceiveAll	= 0;
		private const int ButtonIndexFilter	= 1;
		private const int ButtonIndexSort	= 2;
		private const int ButtonIndexMax	= 3;


		//================================================================
		// 変数.
		//================================================================
		public LegacyUIPresentBoxPageControl	pageControl;


		//================================================================
		// 内部変数.
		//================================================================
		private LegacyUIMenuWindow				_window;
		private LegacyUIRawImage				_windowTopUnder;
		public LegacyUIPresentBoxItemList.OnPointerUpCallBack pointerUpCallBack;
		public LegacyUIPresentBoxItemList.OnPointerUpTakeAllCallBack pointerUpTakeAllCallBack;
		public LegacyUIPresentBoxItemList.OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack;
		public LegacyUIPresentBoxItemList.OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;

		private FieldMessageResource _message;
		private LegacyUICreator _uiCreator;
		/// <summary>
		/// Starts as an empty array so IsSkipFilter's Length checks filter nothing until
		/// SetFilterList is called.
		/// </summary>
		private SortFilterTypeData[] _filterList = new SortFilterTypeData[]{};
		private PresentBoxSortType _sortType;


		//================================================================
		// コンストラクタ.
		//================================================================
		public LegacyUIPresentBoxItemList(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) : base(uiCanvas.canvasTransform, string.Empty)
		{
			_message = message;
			_uiCreator = uiCreator;
			SetAnchor(RectTransformAnchor.Center);

			// ウインドウグラフィック.
			_window = new LegacyUIMenuWindow(_rectTransform, uiCreator);
			UnityEngine.Object res_common = UIResource.getResource(UIPreset.GetCommonTexture());

			_windowTopUnder = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowTopUnder.SetParent(_window.GetRectTransform());
			_windowTopUnder.SetAnchor(RectTransformAnchor.Top);
			_windowTopUnder.SetImage(res_common);
			_windowTopUnder.SetUVPixel(512, 128 + 88, 104, 64);
			// Left and right borders of 48 keep the strip's ends unstretched when SetSize widens
			// it to the full window width.
			_windowTopUnder.SetNinePatchBorder(48, 0, 48, 0);
			_windowTopUnder.SetPosition(0, -92);

			// リスト.
			CreateScrollAreaObject(ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.SetPosition(0, -32);

			// Creates five row views; UpdateItem binds data entries onto them by index.
			CreateMenuItems(5);

			// ボタン設定.
			CreateButtons();

			// ページコントローラ.
			pageControl = new LegacyUIPresentBoxPageControl(_window.GetRectTransform(), uiCreator);

			// スクロールバー.
			_scrollbar.SetSize(8, ScrollAreaHeight);

			// Must run after _window and _windowTopUnder exist, because this class's SetSize
			// resizes both.
			SetSize(Width, Height);

			// オブジェクトの配置.
			LocateObjects();
		}


		//================================================================
		// 生成.
		//================================================================
		public override void CreateMenuItems(int num)
		{
			base.CreateMenuItems(num);

			RectTransform parent_rect = _scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; ++i)
			{
				LegacyUIPresentBoxItem item;
				// The first row is built from scratch, and later rows clone _itemList[0]'s
				// GameObject, so that entry must exist before any clone is made.
				if (i < 1)
				{
					item = new LegacyUIPresentBoxItem(parent_rect, _message);
					item.CreateObjects(_uiCreator);
				}
				else
				{
					GameObject go = UnityEngine.Object.Instantiate(_itemList[0].gameObject);
					item = new LegacyUIPresentBoxItem(_message);
					item.Duplicate(parent_rect, go);
				}

				_scrollArea.AddItem(item);
				_itemList.Add(item);
			}
		}

		// 内部生成関数.
		private void CreateButtons()
		{
			_window.CreateButtons(ButtonIndexMax);
			_window.SetButton(ButtonIndexReceiveAll, LegacyUIMenuWindow.ButtonType.Normal, _message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_PRESENT_LIST_BUTTON_ALLGET));
			_window.SetButtonSize(ButtonIndexReceiveAll, 152);
			_window.SetButtonPosition(ButtonIndexReceiveAll, -160);

			_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
			_window.SetButtonSize(ButtonIndexFilter, 152);
			_window.SetButtonPosition(ButtonIndexFilter, 0);

			_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
			_window.SetButtonSize(ButtonIndexSort, 152);
			_window.SetButtonPosition(ButtonIndexSort, 160);

			// After each button's x is set (-160, 0, 160), this re-anchors all three to the top
			// and moves them to y -91 while keeping x.
			for(int i=0; i<ButtonIndexMax; ++i)
			{
				_window.GetButton(i).SetAnchor(RectTransformAnchor.Top);
				Vector2 pos = _window.GetButton(i).GetPosition();
				_window.GetButton(i).SetPosition(pos.x, -91);
			}
		}


		//================================================================
		// 更新.
		//================================================================
		public override void Update()
		{
			base.Update();

			// The else-if chain fires at most one callback per frame, and receive-all takes
			// priority; only filter and sort play the sound effect here.
			if (_window.GetButton(ButtonIndexReceiveAll).GetPushedFlag()) {
				if (pointerUpTakeAllCallBack != null) {
					pointerUpTakeAllCallBack();
				}
			}
			else if (_window.GetButton(ButtonIndexFilter).GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				if (pointerUpFilterButtonCallBack != null) {
					pointerUpFilterButtonCallBack();
				}
			}
			else if (_window.GetButton(ButtonIndexSort).GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				if (pointerUpSortButtonCallBack != null) {
					pointerUpSortButtonCallBack();
				}
			}
		}


		//================================================================
		// 描画.
		//================================================================
		protected override void LocateObjects()
		{
			// スクロールアロー.
			_scrollArrow[0].SetPosition(_scrollArea.GetPosition().x, _scrollArea.GetPosition().y + (_scrollArea.GetSize().y / 2 + _scrollArrow[0].GetSize().y / 2));
			// Arrows sit just outside the area's top and bottom edges: centre y ± (half area
			// height + half arrow height), e.g. -32 ± (224 + h/2) for the 448-high area.
			_scrollArrow[1].SetPosition(_scrollArea.GetPosition().x, _scrollArea.GetPosition().y - (_scrollArea.GetSize().y / 2 + _scrollArrow[1].GetSize().y / 2));

			// スクロールバー.
			_scrollbar.SetPosition(_scrollArea.GetPosition().x + (_scrollArea.GetSize().x / 2 + _scrollbar.GetSize().x / 2 + 2), _scrollArea.GetPosition().y);
		}


		//================================================================
		// リスト内容更新.
		//================================================================
		// プレゼントボックス読み込み.
		public void UpdateList(
			PresentBox presentBox,
			bool sorted,
			MasterDatas masterDatas)
		{
			// Clears old entries so the list holds only the box's current contents; each new
			// entry's index is _dataList.Count, so filtered-out entries leave no gaps.
			_dataList.Clear();

			int num = presentBox.GetItemCount();
			for(int i=0; i<num; ++i) {
				LoginBonusParameter item = presentBox.GetByIndex(i);
				UIPresentBoxItemData data = new UIPresentBoxItemData(
					_dataList.Count,
					item.BoxId,
					item.BonusType,
					item.Contents
					);

				// アイテム種別による詳細チェック.
				if (data.gem != 0){
					if (string.IsNullOrEmpty(data.title)) {
						data.title = _message.fieldMessage.GetMessage(1128);
					}
					data.displayStack = data.gem;
					data.itemId = -3;
				}
				else if (data.kariGold != 0) {
					if (string.IsNullOrEmpty(data.title)) {
						data.title = _message.fieldMessage.GetMessage(1131);
					}
					data.displayStack = data.kariGold;
					data.itemId = -1;
				}
				else if (data.casinoMedal != 0){
					if (string.IsNullOrEmpty(data.title)) {
						data.title = _message.fieldMessage.GetMessage(1703);
					}
					data.displayStack = data.casinoMedal;
					data.itemId = -4;
				}
				else if (data.gold != 0){
					if (string.IsNullOrEmpty(data.title)) {
						data.title = _message.fieldMessage.GetMessage(1537);
					}
					data.displayStack = data.gold;
					data.itemId = -2;
				}
				else if (data.itemId != 0) {
					// The lookup uses item.Contents.ItemMstId. If it finds nothing, title, message
					// and rank fields stay as they came, but displayStack is still set from
					// itemStack.
					ItemData itemData = masterDatas.masterItemData.GetById(item.Contents.ItemMstId);
					if (itemData != null) {
						if (string.IsNullOrEmpty(data.title)) {
							data.title = itemData.name;
							if (data.buildup > 0) {
								// The buildup level goes into the title through format message
								// 1071, and only for slot cores or items with an equip level-up
								// id.
								if (itemData.IsEquipSlotCore() || itemData.equipLevelupId != 0) {
									data.title = TextUtil.Replace(_message.fieldMessage.GetMessage(1071), data.title, data.buildup.ToString());
								}
							}
						}

						if (string.IsNullOrEmpty(data.message)) {
							data.message = itemData.explanation;
							if (itemData.IsEquipSlotCore()) {
								data.message = TextUtil.Replace(
									_message.fieldMessage.GetMessage(1072),
									data.message,
									TextUtil.GetCorePassiveName(itemData, data.buildup, _message, masterDatas)
								);
							}
						}

						data.rareRank			= itemData.rareRank;
						data.awakenType			= itemData.awakenType;
						data.itemCategory		= itemData.itemCategory;
						data.itemFamily			= itemData.itemFamily;
						data.itemIconType		= LegacyUIUtil.GetItemIcon(itemData, masterDatas);
						data.elementalType		= itemData.elementalType;
						data.itemData			= itemData;
					}

					data.displayStack = data.itemStack;
				}

				// When sorted is true, filtering is skipped as well as sorting.
				if (!sorted) {
					// フィルタ.
					if (IsSkipFilter(data)) {
						continue;
					}
				}

				// Display.
				switch(item.BonusType)
				{
					case LoginBonusType.Dayly:
					case LoginBonusType.Event:
					case LoginBonusType.Monthly:
					case LoginBonusType.SpecificDays:
					case LoginBonusType.Continuation:
					case LoginBonusType.VIP:
						data.displayStack = 1;
						break;

					case LoginBonusType.Distribution:
						data.displayStack = 1;
						break;
				}

				_dataList.Add(data);
			}

			// フラグによってはボタンを無効化する.
			bool hasItems = num > 0;
			_window.GetButton(ButtonIndexReceiveAll).SetEnableControlReserve(hasItems);
			if (hasItems) {
				_window.SetButtonType(ButtonIndexReceiveAll, LegacyUIMenuWindow.ButtonType.Selected);
			}
			else {
				_window.SetButtonType(ButtonIndexReceiveAll, LegacyUIMenuWindow.ButtonType.Invalid);
			}

			// Sorting happens before CreateList so the rows bind in sorted order.
			if (!sorted) {
				Sort();
			}

			CreateList();

			// ウインドウ情報.
			_window.SetTitle(_message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_PRESENT_LIST_TITLE));
			int maxItemCount = presentBox.GetMaxItemCount();
			// A maximum of zero falls back to the raw entry count num.
			if (maxItemCount == 0) {
				maxItemCount = num;
			}
			_window.SetCount(System.Convert.ToString(maxItemCount));
		}

		// ソートしなおし.
		public void UpdateListBySort() {
			// ソート.
			Sort();

			// 表示しなおし.
			CreateList();
		}

		// 再構築.
		public void CreateList() {
			// 初期化.
			InitList();

			// リストが空だった場合のテキストを設定.
			ShowEmptyText(_message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_PRESENT_LIST_EMPTY), _uiCreator);
		}

		// アイテム内容の更新.
		public override void UpdateItem(int startIndex, int allIndex)
		{
			// startIndex picks the row view and allIndex picks the data entry. The entry is stored
			// on the view so OnPointerUp can pass it to pointerUpCallBack.
			LegacyUIPresentBoxItem item	= _itemList[startIndex];
			UIPresentBoxItemData itemData = _dataList[allIndex];
			item.itemData				= itemData;
			item.SetItemName(itemData.title);
			item.SetItemExplanation(itemData.message);
			item.SetLimitTime( -1);
			item.SetRewardTime(itemData.daysCount);
			item.SetButtonType(LegacyUIPresentBoxItem.ButtonType.Use);
			// The stack count is shown through format message 1003.
			item.SetItemStack(TextUtil.Replace(_message.fieldMessage.GetMessage(1003), itemData.displayStack.ToString()));
			item.SetAwaken(itemData.awakenType);
			item.SetRareRank(itemData.rareRank);
			item.SetIcon();
			item.SetElementalIcon(itemData.elementalType);
			item.SetEnabled(true);
		}


		//================================================================
		// ソートフィルタ用のボタンアクティブ設定.
		//================================================================
		public void SetActiveFilterButton(bool b) {
			_window.GetButton(ButtonIndexFilter).SetActive(b);
		}


		//================================================================
		// サイズ.
		//================================================================
		public override void SetSize(float width, float height) {
			_rectTransform.sizeDelta = new Vector2(width, height);
			_window.SetSize(width, height);
			// The header strip follows the width only and keeps its 64-pixel height.
			_windowTopUnder.SetSize( width, 64);
		}


		//================================================================
		// 操作の許可/禁止.
		//================================================================
		public void TotalizedEnableStatedChanged(bool enable)
		{
			// 集約された操作許可状態が変動したことを親に伝達.
			base.SetEnableControl(enable);
			// Same as SetEnableControl except for the page control method it calls.
			_window.SetEnableControl(enable);
			pageControl.TotalizedEnableStatedChanged(enable);
		}

		public override void SetEnableControl(bool b)
		{
			base.SetEnableControl(b);
			_window.SetEnableControl(b);
			pageControl.SetEnableControl(b);
		}


		//================================================================
		// ソートの種類.
		//================================================================
		public void SetFilterList(SortFilterTypeData[] filterList) {
			_filterList = filterList;
		}

		public SortFilterTypeData[] GetFilterList() {
			return _filterList;
		}

		public void SetSortType(PresentBoxSortType sortType) {
			_sortType = sortType;
		}

		public PresentBoxSortType GetSortType() {
			return _sortType;
		}
		/// <summary>
		/// Item entries are filtered by LegacyUISortFilterItem. Any currency reward is skipped
		/// whenever the filter list is non-empty, so an active filter shows only master items. An
		/// entry with no itemData and no currency is never skipped.
		/// </summary>
		private bool IsSkipFilter(UIPresentBoxItemData data) {
			if (data.itemData != null) {
				// ソートフィルタリング.
				bool skip = LegacyUISortFilterItem.IsSkipFilter(data.itemData, _filterList);

				// スキップ判定.
				if (skip) {
					return true;
				}
			}

			if (data.gem != 0) {
				if (_filterList.Length > 0) {
					return true;
				}
			}

			if (data.kariGold != 0) {
				if (_filterList.Length > 0) {
					return true;
				}
			}

			if (data.gold != 0) {
				if (_filterList.Length > 0) {
					return true;
				}
			}

			if (data.casinoMedal != 0) {
				if (_filterList.Length > 0) {
					return true;
				}
			}

			return false;
		}

		private void Sort() {
			// Sort types without a case leave _dataList in build order.
			switch(GetSortType()) {
			case PresentBoxSortType.ObtainedTimeAsc:
				_dataList.Sort(UIPresentBoxItemSort.CompareByObtainedTimeAsc);
				break;
			case PresentBoxSortType.ObtainedTimeDesc:
				_dataList.Sort(UIPresentBoxItemSort.CompareByObtainedTimeDesc);
				break;
			case PresentBoxSortType.IdAsc:
				_dataList.Sort(UIPresentBoxItemSort.CompareByIdAsc);
				break;
			case PresentBoxSortType.IdDesc:
				_dataList.Sort(UIPresentBoxItemSort.CompareByIdDesc);
				break;
			case PresentBoxSortType.RareRankAsc:
				_dataList.Sort(UIPresentBoxItemSort.CompareByRareRankAsc);
				break;
			case PresentBoxSortType.RareRankDesc:
				_dataList.Sort(UIPresentBoxItemSort.CompareByRareRankDesc);
				break;
			}
		}


		//================================================================
		// UIタッチ.
		//================================================================
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
			// 何もしない.
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			// viewIndex is not used. Every active row is asked whether the event hit its button;
			// the first hit fires the callback and the loop stops, so one release gives at most
			// one callback.
			for(int i=0; i<_itemList.Count; ++i)
			{
				LegacyUIPresentBoxItem item = _itemList[i];

				// Inactive pooled views are skipped so hidden rows cannot respond.
				if (item.IsActive() == false) {
					continue;
				}

				if (item.GetPushedButtonFlag(e) != false) {
					if (pointerUpCallBack != null) {
						pointerUpCallBack(item.itemData);
					}
					break;
				}
			}
		}

		//================================================================
		// 内部情報.
		//================================================================
		public delegate void OnPointerUpCallBack(UIPresentBoxItemData itemData);
		public delegate void OnPointerUpTakeAllCallBack();
		/// <summary>
		/// This one delegate type serves both the filter and sort button fields.
		/// </summary>
		public delegate void OnPointerUpSortButtonCallBack();
	}
}
