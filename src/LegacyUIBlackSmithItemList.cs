/*
 * Builds and drives the scrollable blacksmith item panel: the constructor creates a sliding root,
 * a titled window with filter, sort and close buttons, and a scroll list backed by a pool of five
 * reusable item views. UpdateItemList sorts the bag, keeps only the entries the requested ListType
 * allows, reorders them, rebuilds the list and sets the title and count.
 * UpdateItemListForAwakenAfter fills the same list from awaken records instead. Taps reach
 * OnPointerUp, which either toggles an entry through SelectItem or forwards it straight to
 * selectedCallBack. The SetSelected* methods keep the data entries and the visible pooled views in
 * step. Update must run every frame so that button presses are polled.
 */
using System;
using UnityEngine;

namespace Briletro {

/**
 * 鍛冶アイテムリスト.
 */
public class LegacyUIBlackSmithItemList : IUIAnimationLoop, LegacyUITableViewListener {

	// リストの種類
	public enum ListType {
		/// <summary>
		/// The list type decides which bag entries UpdateItemList keeps and which title it shows;
		/// All is only the initial value and a title case here.
		/// </summary>
		All,					// 全て
		BuildEquip,				// 強化
		LimitEquip,				// 限界突破
		EquipSlotExpandEquip,	// 装備コア枠拡張
		EquipSlotSetCoreEquip,	// 装備コア設定

		/// <summary>
		/// Entries built for EquipAwakenEquip are marked selectOnly, so a Use press goes to the
		/// callback without toggling; EquipAwakenEquipAfter is set only by
		/// UpdateItemListForAwakenAfter.
		/// </summary>
		EquipAwakenEquip,		// 練磨
		EquipAwakenEquipAfter,	// 練磨処理後

		/// <summary>
		/// Both material types switch UpdateItemList to the material path: equipped or
		/// slot-attached items are dropped, locked weapons and armor are disabled, and the
		/// equip-order sort is skipped.
		/// </summary>
		BuildMaterial,			// 素材
		LimitMaterial,			// 限界突破用素材
	};

	// ItemList の W.
	private const int Width = 552;

	// ItemList の H.
	private const int Height = 636;

	// ItemList のサイズ.
	private const int ScrollAreaWidth  = 512;

	// ItemList のサイズ.
	private const int ScrollAreaHeight = 512;

	/// <summary>
	/// Indices into the window's button array; ButtonIndexMax is the count handed to CreateButtons,
	/// so the other three must stay below it.
	/// </summary>
	private const int ButtonIndexFilter 	= 0;
	private const int ButtonIndexSort 		= 1;
	private const int ButtonIndexClose 		= 2;
	private const int ButtonIndexMax  		= 3;

	/// <summary>
	/// Receives the entry, whether it is now selected, and which part of the item was pressed;
	/// called from SelectItem and OnPointerUp.
	/// </summary>
	public SelectedCallBack 			selectedCallBack;			// 選択時に呼ばれるコールバック
	/// <summary>
	/// Both button callbacks are polled in Update and may be left null.
	/// </summary>
	public OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack;		// フィルターボタン押下時に呼ばれるコールバック
	public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;		// ソートボタン押下時に呼ばれるコールバック
	/// <summary>
	/// Must be assigned before any pointer-up event arrives, because OnPointerUp calls isBusy on it
	/// first.
	/// </summary>
	public BlackSmithMenuMain			_menuMain;
	
	// ItemList 選択時に呼ばれるコールバック
	public delegate void SelectedCallBack(UIBlackSmithItemData data, bool selected, LegacyUIBlackSmithItem.PushedButtonType pushedButtonType);

	//ソートタイプ変更前に呼び出すコールバック
	public delegate void OnPointerUpSortButtonCallBack();

	/// <summary>
	/// Starts empty so UpdateItemList skips filtering; pass an empty array rather than null to
	/// clear filters, since its Length is read.
	/// </summary>
	private SortFilterTypeData[] _filterList = new SortFilterTypeData[0];		// フィルター
	/// <summary>
	/// Holds the type of the last built list; UpdateItemList reads it before overwriting it, to
	/// know which saved scroll position to store.
	/// </summary>
	private LegacyUIBlackSmithItemList.ListType _listType;							// 装備リスト or 合成リスト

	// UIBlackSmithItemList の LegacyUITableView.
	private LegacyUIListBase<UIBlackSmithItemData, LegacyUIBlackSmithItem> _scrollArea;

	// Menu のアニメーション.
	private LegacyUIAnimationObjectNew _animObject;
	
	// タイトルウィンドウ.
	private LegacyUIMenuWindow		_window;

	// メッセージ.
	private FieldMessageResource	_message;

	// UI 作成クラス
	private LegacyUICreator			_uiCreator;

	// 有効状態.
	private bool _enableControl = true;

	// ソート済み配列
	private ItemSort				_itemSort;

	// ソート
	private ItemSortType			_sortType;

	// 選択解除可か判定
	private bool					isUnselectedEnable;

	// 強化装備リストの前回スクロール位置
	private Vector2					_buildEquipPrevScrollPosition;

	// 限界突破装備リストの前回スクロール位置
	private Vector2					_limitEquipPrevScrollPosition;

	// 練磨装備リストの前回スクロール位置
	private Vector2					_equipAwakenEquipPrevScrollPosition;

	// コンストラクタ.
	public LegacyUIBlackSmithItemList(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) {
		// The animated root is created first because the window and the scroll area are parented
		// to its transform.
		_message   = message;
		_uiCreator = uiCreator;

		// アニメーションのルート.
		_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, string.Empty);
		_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
		_animObject.SetAnchor(RectTransformAnchor.Center);
		_animObject.SetActive(false);
		// Registers this list so that the root's loop animation reaches UpdateLoopAnimation.
		_animObject.SetLoopObject(this);

		RectTransform animTransform = _animObject.GetTransform();
		
		// タイトル.
		_window = new LegacyUIMenuWindow(animTransform, uiCreator);
		
		// スクロール.
		_scrollArea = new LegacyUIListBase<UIBlackSmithItemData, LegacyUIBlackSmithItem>(animTransform, string.Empty);
		// A vertical list, ScrollAreaWidth wide and ScrollAreaHeight tall, with this object as its
		// table-view listener.
		_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
		// The scroll area calls this with a pooled view index and a data index whenever a view has
		// to show other data.
		_scrollArea.updateItemCallBack = UpdateItem;
		// Reuse goes with the small fixed pool of item views created below rather than one view
		// per entry.
		_scrollArea.SetReuse(true);
		
		// アイテムを作成.
		CreateMenuItems(5, uiCreator);

		// ボタン作成.
		CreateButtons();
		
		// Starting as All means the first UpdateItemList saves no scroll position.
		_listType = ListType.All;

		isUnselectedEnable = true;

		// サイズを決める.
		SetSize(Width, Height);
	}
	
	// 破棄.
	public void Destroy() {

		// Each part is nulled after being destroyed, so calling Destroy twice does nothing more.
		if (_scrollArea != null) {
			_scrollArea.Destroy();
			_scrollArea = null;
		}

		if (_animObject != null) {
			_animObject.Destroy();
			_animObject = null;
		}
	}
	
	/// <summary>
	/// The scroll list is advanced before the buttons are polled; because of the else-if, a filter
	/// press wins over a sort press in the same frame.
	/// </summary>
	public void Update(){
		_scrollArea.Update();

		if (_window.GetButton(ButtonIndexFilter).GetPushedFlag())
		{
			// The click sound plays even when no callback is registered.
			SoundManager.PlaySE(AudioCueNumber.UI_System_Determination);

			if(pointerUpFilterButtonCallBack != null)
			{
				pointerUpFilterButtonCallBack();
			}
		}
		else if(_window.GetButton(ButtonIndexSort).GetPushedFlag())
		{
			SoundManager.PlaySE(AudioCueNumber.UI_System_Determination);

			if(pointerUpSortButtonCallBack != null)
			{
				pointerUpSortButtonCallBack();
			}
		}
	}
	
	// 絞込み条件式のリスト設定
	public void SetFilterList(SortFilterTypeData[] filterList) 
	{
		// Only the array reference is stored; it is read at the next UpdateItemList.
		_filterList = filterList;
	}
	
	// リストの取得
	public SortFilterTypeData[] GetFilterList() 
	{
		return _filterList;
	}

	// ソートを設定
	public void SetSortType(ItemSortType sortType)
	{
		// Takes effect only when UpdateItemList next sorts the bag.
		_sortType = sortType;
	}

	// ソートを取得
	public ItemSortType GetSortType()
	{
		return _sortType;
	}
	
	// バックボタンの表示を切り替える.
	public void ViewBackButton(bool view) {
		// Hiding the button does not stop GetPushedFlagCloseButton from reporting the back key.
		_window.GetButton(ButtonIndexClose).gameObject.SetActive(view);
	}

	// バックボタンが押されているかを取得する.
	public bool GetPushedFlagCloseButton() {
		// While the panel slides in or out, neither the button nor the back key counts as a close
		// request.
		if (IsAnimation()) {
			return false;
		}

		return ( _window.GetButton(ButtonIndexClose).GetPushedFlag() || KeyConfig.ActionBackDown());
	}
	
	// スクロール位置を1つ前に戻す.
	public void SetPrevScrollPosition() {
		// Restores the position saved for the current list type.
		switch (_listType) {
			case LegacyUIBlackSmithItemList.ListType.BuildEquip:
				_scrollArea.SetScrollPosition(_buildEquipPrevScrollPosition.x, _buildEquipPrevScrollPosition.y);
				break;
			case LegacyUIBlackSmithItemList.ListType.LimitEquip:
				_scrollArea.SetScrollPosition(_limitEquipPrevScrollPosition.x, _limitEquipPrevScrollPosition.y);
				break;
			case LegacyUIBlackSmithItemList.ListType.EquipAwakenEquip:
				_scrollArea.SetScrollPosition(_equipAwakenEquipPrevScrollPosition.x, _equipAwakenEquipPrevScrollPosition.y);
				break;
			default:
				_scrollArea.SetPrevScrollPosition();
				break;
		}
	}
	
	// Sort
	private void Sort(ItemSortType sortType, MasterDatas masterDatas, ItemBag bag)
	{
		// Created once on first use and reused for every later rebuild.
		if(_itemSort == null)
		{
			_itemSort = new ItemSort();
		}

		// Sets the sort type, caches the keys it needs, then sorts the bag's items; the build loop
		// walks the bag by index afterwards, so this order decides the list order.
		_itemSort.SetItemSortType(sortType);
		_itemSort.CacheBySortType(sortType, bag.items, bag.itemNum, masterDatas, bag);
		_itemSort.ExecuteItemSort(bag.items, bag.itemNum);
	}
	
	//並び替え
	void Sort()
	{
		// Orders entries by sortOrder and then by their original allIndex, then renumbers allIndex
		// so that it equals each entry's list position.
		_scrollArea.SortData(CompareByAllIndex);
		for (int i=0; i < _scrollArea.GetDataCount(); i++)
		{
			// Example: an unequipped entry at allIndex 0 and an equipped entry at allIndex 3 swap
			// places, and the equipped one becomes allIndex 0; UpdateItem and SetSelectedByIndex
			// rely on this numbering.
			_scrollArea.GetData(i).allIndex = i;
		}
	}

	static int CompareByAllIndex(UIBlackSmithItemData lhs, UIBlackSmithItemData rhs)
	{
		// Ties on sortOrder fall back to allIndex, which is distinct for each entry, so entries
		// with equal rank keep the bag's sorted order.
		int sord = lhs.sortOrder - rhs.sortOrder;
		if (0 != sord)
		{
			return sord;
		}
		return lhs.allIndex - rhs.allIndex;
	}
	
	// データ設定.
	public void UpdateItemList(int equipIndex, ListType listType, UniqueItemData selectItem, MasterDatas masterDatas, SaveData saveData, Inventory inventory) {
		// Rebuilds the list from scratch: sort the bag, filter each item by list type and filters,
		// build data entries, reorder, then refresh the title and count.
		ItemBag bag = inventory.bag;

		// キャラクターデータ
		CharacterData pcData = saveData.GetPlayer();

		// ソートされた配列を取得
		Sort(GetSortType(), masterDatas, bag);
		
		// Old entries are cleared before refilling; only the scroll position survives, saved
		// below.
		_scrollArea.ClearData();

		ItemEquipType equipType;
		int slotIndex;

		// Counts added entries, including each copy of a stacked item, so every entry gets its own
		// allIndex.
		int allIndex = 0;
		
		bool materialAlgorithm = (listType == ListType.BuildMaterial || listType == ListType.LimitMaterial);
		bool selectOnly = (listType == ListType.EquipAwakenEquip);
		
		long selectItemUniqueId;
		ItemData selectItemMaster;
		// With no selected item the id is 0; the selected item's master data is looked up only for
		// material lists, because only the LimitMaterial tool check uses it.
		if (null != selectItem)
		{
			selectItemUniqueId = selectItem.uniqueId;
			if (materialAlgorithm)
			{
				selectItemMaster = selectItem.GetItemData(masterDatas);
			}
			else
			{
				selectItemMaster = null;
			}
		}
		else
		{
			selectItemUniqueId = 0;
			selectItemMaster = null;
		}

		// The current position belongs to the list being replaced, so it is saved under the old
		// _listType before that field is overwritten at the end.
		Vector2 prevScrollPosition = _scrollArea.GetContentRectTransform().anchoredPosition;
		switch (_listType) {
			case LegacyUIBlackSmithItemList.ListType.BuildEquip:
				_buildEquipPrevScrollPosition = prevScrollPosition;
				break;
			case LegacyUIBlackSmithItemList.ListType.LimitEquip:
				_limitEquipPrevScrollPosition = prevScrollPosition;
				break;
			case LegacyUIBlackSmithItemList.ListType.EquipAwakenEquip:
				_equipAwakenEquipPrevScrollPosition = prevScrollPosition;
				break;
		}

		// 取得
		for (int index2 = 0; index2 < bag.itemNum; index2 ++) {
			
			// 保持データ.
			UniqueItemData			uniqueData	= bag.GetItemDataByIndex(index2);
			ItemData				m           = uniqueData.GetItemData(masterDatas);
			
			// 表示しない.
			if (! m.IsShownInItemBag()) {
				continue;
			}

			// レアリティ.
			RarityBaseData rareData = masterDatas.masterRarityBaseData.GetById(m.rareRank);
			// Items whose rarity has no master record are skipped.
			if(rareData == null)
			{
				continue;
			}

			// An entry can stay visible but greyed out; each case below either skips the item or
			// clears this flag.
			bool enabled = true;
			
			switch (listType) {
			case ListType.BuildEquip:
				// 強化素材不可.
				if(m.equipLevelupId == 0){
					continue;
				}

				// 既に上限突破
				if (rareData.GetItemLevelMax(uniqueData.overLimit) <= uniqueData.buildup) {
					enabled = false;
				}
				break;
			case ListType.LimitEquip:
				// 進化素材不可.
				if (m.equipLevelupId == 0) {
					continue;
				}

				// 2つ未満で、限界突破ツールも使えなければ表示しない.
				if (inventory.bag.CheckExistCountByMstId(m.id) < 2 && !IsEquipLimitBreakToolEnabled(uniqueData, m, masterDatas, inventory.bag)) {
					continue;
				}

				// 最大突破回数に到達しているため選択不可に設定
				if (rareData.LimitBreakCount - uniqueData.overLimit <= 0) {
					enabled = false;
				}
				break;
			case ListType.EquipSlotExpandEquip:
				// ベースに存在するか
				EquipCoreSlotData targetEquipCoreData = masterDatas.masterEquipCoreSlotData.GetById(m.id);
				if (targetEquipCoreData == null) {
					continue;
				}

				// 未開放のスロットがあるか
				enabled = IsSlotExpandEnabled(uniqueData);
				break;
			case ListType.EquipSlotSetCoreEquip:
				// ベースに存在するか
				EquipCoreSlotData targetSetCoreData = masterDatas.masterEquipCoreSlotData.GetById(m.id);
				if (targetSetCoreData == null) {
					continue;
				}

				// 解放済みのスロットがない
				if (!IsSlotSetCoreEnabled(uniqueData)) {
					continue;
				}
				break;
			case ListType.EquipAwakenEquip:
				// ベースに存在するか
				EquipAwakenData targetAwakenData = masterDatas.masterEquipAwakenData.GetById(m.id);
				if (targetAwakenData == null) {
					continue;
				}

				// 練磨可能な状態か
				if (targetAwakenData.awakeness.Length < 1) {
					continue;
				}
				break;
			case ListType.BuildMaterial:
			{
				// 選択している本体 は除く.
				if (selectItemUniqueId == uniqueData.uniqueId) {
					continue;
				}

				// 素材
				if (m.gainExp <= 0) {
					continue;
				}
			}
				break;
			case ListType.LimitMaterial:
				// 選択している本体は除く.
				if (selectItemUniqueId == uniqueData.uniqueId) {
					continue;
				}
				// 選択した武器には使用できない素材
				ItemEffectInfo itemEffectTmp = m.itemEffects[0];
				if (itemEffectTmp.type == CommandEffectType.EquipLimitBreakTool) {
					if (!IsEquipLimitBreakToolEnabled(m, itemEffectTmp.value1, selectItemMaster, masterDatas)) {
						continue;
					}
				} else {
					if (selectItem.itemId != m.id) {
						continue;
					}
				}
				break;
			}
			
			// フィルタによるスキップ.
			if (_filterList.Length > 0 && LegacyUISortFilterItem.IsSkipFilter(m, _filterList)) {
				continue;
			}
			
			// 装備者かどうか.
			int characterId = saveData.GetEquipCharacterId(uniqueData.uniqueId, out equipType, out slotIndex);
			UIItemListData.EquipType equip = UIItemListData.EquipType.None;
			
			if (pcData.id == characterId) {
				// Material lists drop equipped items, whoever wears them.
				if (materialAlgorithm) {
					continue;
				}else {
					equip = UIItemListData.EquipType.My;
				}
			}else if (characterId != 0) {
				if (materialAlgorithm) {
					continue;
				}else {
					equip = UIItemListData.EquipType.Other;
				}
			}
			
			// Items attached to an equip slot are also never offered as materials.
			if (materialAlgorithm && uniqueData.IsAttachEquipSlot()) {
				continue;
			}
			
			// 強化素材.
			bool material = (m.equipLevelupId == 0);
			ItemIconType itemIconType = LegacyUIUtil.GetItemIcon(m, masterDatas);
			bool canLock = false;
			// Unequipped items, and items worn in the Avatar slot, keep Int32.MaxValue and sort
			// after equipped ones, which rank by their equip type's value.
			int sortOrder = Int32.MaxValue;
			if ((equip != UIItemListData.EquipType.None) && (equipType != ItemEquipType.Avatar))
			{
				sortOrder = (int)equip;
			}
			if (m.IsWeapon() || m.IsArmor()) {
				canLock = true;
				// Locked gear stays visible in material lists but cannot be picked.
				if (materialAlgorithm && uniqueData.locked) {
					enabled = false;
				}
			}
			
			// データ追加.
			if (!m.IsStack() || listType != ListType.BuildMaterial) {
				// The first argument is the entry's position, that is, the number of entries added
				// so far.
				UIBlackSmithItemData blackSmithItemData = new UIBlackSmithItemData(_scrollArea.GetDataCount(), uniqueData, m, rareData);
				blackSmithItemData.equipType = equip;
				blackSmithItemData.isEnable = enabled;
				blackSmithItemData.isMaterial = material;
				blackSmithItemData.selectOnly = selectOnly;
				blackSmithItemData.itemIconType = itemIconType;
				blackSmithItemData.canLockItem = canLock;
				blackSmithItemData.sortOrder = sortOrder;
				blackSmithItemData.allIndex = allIndex++;
				_scrollArea.AddData(blackSmithItemData);
			}
			else {
				// Example: a stack of 3 adds three entries that share the same uniqueData and have
				// consecutive allIndex values.
				int stack = uniqueData.stack;
				for (int index = 0; index < stack; index ++) {
					UIBlackSmithItemData blackSmithItemData = new UIBlackSmithItemData(_scrollArea.GetDataCount(), uniqueData, m, rareData);
					blackSmithItemData.equipType = equip;
					blackSmithItemData.isEnable = enabled;
					blackSmithItemData.isMaterial = material;
					blackSmithItemData.selectOnly = selectOnly;
					blackSmithItemData.itemIconType = itemIconType;
					blackSmithItemData.canLockItem = canLock;
					blackSmithItemData.sortOrder = sortOrder;
					blackSmithItemData.allIndex = allIndex++;
					_scrollArea.AddData(blackSmithItemData);
				}
			}
		}

		// Material lists keep the bag's sorted order; other lists move equipped items to the
		// front.
		if (!materialAlgorithm)
		{
			Sort();
		}
		
		// Every rebuild allows deselection again, whatever EnableUnselectedButton set earlier.
		isUnselectedEnable = true;

		// データ設定
		CreateList();

		// リストの種類を設定.
		_listType = listType;
		
		// Switches on the new type, which was assigned just above.
		switch (_listType) {
		case ListType.All:
			_window.SetTitle(_message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BUILD_MATERIAL));
			_window.SetCount(string.Empty);
			break;
		case ListType.BuildEquip:
		case ListType.LimitEquip:
		case ListType.EquipSlotExpandEquip:
		case ListType.EquipSlotSetCoreEquip:
		case ListType.EquipAwakenEquip:
			_window.SetTitle(_message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BASE_EQUIOPLIST));
			_window.SetCount(string.Empty);
			break;
		case ListType.BuildMaterial:
			_window.SetTitle(_message.blacksmithMessage.GetMessage(BlackSmithMsgNo.MATERIAL_LIST));
			// Starts as zero selected out of all entries; SetSelectCnt updates the first number.
			_window.SetCount(TextUtil.CommonFraction(0, _scrollArea.GetDataCount()));
			break;
		case ListType.LimitMaterial:
			_window.SetTitle(_message.blacksmithMessage.GetMessage(BlackSmithMsgNo.MATERIAL_LIST));
			_window.SetCount(string.Empty);
			break;
		}
	}

	// 装備練磨処理後のアイテムリストを設定する
	public void UpdateItemListForAwakenAfter(UIEquipAwakenItemDataList list, UniqueItemData selectItem, MasterDatas masterDatas, SaveData saveData) {
		// Builds one entry per awaken record; every entry shares the selected item's unique data
		// and equip state, while the item data differs per record.
		_scrollArea.ClearData();

		// キャラクターデータ
		CharacterData pcData = saveData.GetPlayer();

		for (int index = 0; index < list.records.Count; index ++)
		{
			UIEquipAwakenItemData record = list.records[index];
			ItemData itemData = record.itemData;

			ItemEquipType equipType;
			int slotIndex;
			// Looks up the selected item's wearer; the result is the same on every pass.
			int characterId = saveData.GetEquipCharacterId(selectItem.uniqueId, out equipType, out slotIndex);
			UIItemListData.EquipType equip = UIItemListData.EquipType.None;
			
			if (pcData.id == characterId) {
				equip = UIItemListData.EquipType.My;
			} else if (characterId != 0) {
				equip = UIItemListData.EquipType.Other;
			}

			// レアリティ.
			RarityBaseData rareData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);

			bool canLock = false;
			if (itemData.IsWeapon() || itemData.IsArmor()) {
				canLock = true;
			}
			
			UIBlackSmithItemData blackSmithItemData = new UIBlackSmithItemData(_scrollArea.GetDataCount(), selectItem, itemData, rareData);
			blackSmithItemData.equipType = equip;
			// A record that lacks materials or parameters is listed but disabled.
			blackSmithItemData.isEnable = !record.IsLackMaterialAndParameter();
			blackSmithItemData.isMaterial = false;
			// selectOnly routes a Use press straight to the callback instead of toggling.
			blackSmithItemData.selectOnly = true;
			blackSmithItemData.itemIconType = LegacyUIUtil.GetItemIcon(itemData, masterDatas);
			blackSmithItemData.canLockItem = canLock;
			_scrollArea.AddData(blackSmithItemData);
		}

		isUnselectedEnable = true;

		// データ設定
		CreateList();

		// リストの種類を設定.
		_listType = ListType.EquipAwakenEquipAfter;
		
		// The list type is set before the title, so SetSelectCnt clears the count for this list.
		_window.SetTitle(_message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_LIST));
		_window.SetCount(string.Empty);
	}

	// 材料の数を設定.
	public void SetSelectCnt(int cnt) {
		// Only the build-material list shows a selected-out-of-total count.
		if (_listType == ListType.BuildMaterial) {
			_window.SetCount(TextUtil.CommonFraction(cnt, _scrollArea.GetDataCount()));
		}else {
			_window.SetCount(string.Empty);
		}
	}
	
	// 指定のIDを選択状態にする.
	public void SetSelectedByUniqueItem(bool b, UniqueItemData item) {

		// データ.
		for (int index = 0; index < _scrollArea.GetDataCount(); index ++) {
			// Every entry with this unique id changes, which covers all copies of a stacked item.
			if (_scrollArea.GetData(index).uniqueData.uniqueId != item.uniqueId) {
				continue;
			}
			_scrollArea.GetData(index).selected = b;
		}

		// Item.
		for (int index = 0; index < _scrollArea.GetItemCount(); index ++) {
			LegacyUIBlackSmithItem backsmith = _scrollArea.GetItem(index);
			
			// Inactive pooled views hold no current entry; they are redrawn through UpdateItem
			// when reused.
			if (! backsmith.IsActive()) {
				continue;
			}

			if (backsmith.data.uniqueData.uniqueId != item.uniqueId) {
				continue;
			}
			
			backsmith.data.selected = b;
			backsmith.SetSelected(b);
			// The stack text depends on the selected flag, so it is rebuilt after the flag
			// changes.
			backsmith.SetItemStack(GetItemStackText(backsmith.data));
		}
	}

	// 指定のIDを選択状態にする.
	public void SetSelectedByUniqueItemAndCount(bool b, UniqueItemData item, int selectedCount) {
		
		// データ.
		for (int index = 0; index < _scrollArea.GetDataCount(); index ++) {
			// Changes at most selectedCount matching entries in list order; example: five copies
			// and a count of 2 change only the first two.
			if (_scrollArea.GetData(index).uniqueData.uniqueId != item.uniqueId) {
				continue;
			}

			if (0 < selectedCount) {
				_scrollArea.GetData(index).selected = b;
				selectedCount--;
			}
		}

		// Item.
		for (int index = 0; index < _scrollArea.GetItemCount(); index ++) {
			LegacyUIBlackSmithItem item_ = _scrollArea.GetItem(index);
			
			if (! item_.IsActive()) {
				continue;
			}

			if (item_.data.uniqueData.uniqueId != item.uniqueId) {
				continue;
			}

			// Only views whose data already carries the new state are redrawn.
			if(item_.data.selected == b)
			{
				item_.data.selected = b;
				item_.SetSelected(b);
				item_.SetItemStack(GetItemStackText(item_.data));
			}
		}
	}

	// 指定のIndexを選択状態にする.
	public void SetSelectedByIndex(bool b, int index) {
		
		// データ.
		for (int index_ = 0, count = _scrollArea.GetDataCount(); index_ < count; index_++) {
			UIBlackSmithItemData data = _scrollArea.GetData(index_);
			// allIndex is distinct for each entry, so the loop stops at the first match.
			if (data.allIndex == index)
			{
				data.selected = b;
				break;
			}
		}

		// Item.
		for (int index_ = 0; index_ < _scrollArea.GetItemCount(); index_ ++) {
			LegacyUIBlackSmithItem item_ = _scrollArea.GetItem(index_);
			
			if (! item_.IsActive()) {
				continue;
			}

			if (item_.data.allIndex == index)
			{
				item_.SetSelected(b);
				item_.SetItemStack(GetItemStackText(item_.data));
				// Uses the same enable rule as UpdateItem, so a deselected entry greys out when
				// deselection is locked.
				if (!item_.data.selected && (!isUnselectedEnable || !item_.data.isEnable))
				{
					item_.SetEnabled(false);
				}
				else
				{
					item_.SetEnabled(item_.data.isEnable);
				}
				break;
			}
		}
	}
	
	// アイテム選択.
	private void SelectItem(LegacyUIBlackSmithItem button, LegacyUIBlackSmithItem.PushedButtonType pushedButtonType) {
		
		// Toggles the entry; index becomes the entry's allIndex when it is selected and -1 when it
		// is deselected, so the callback's flag is true only for a new selection.
		int index = 0;
		
		// 選択状態を切り替える.
		if (! button.data.selected) {
			// 選択更新.
			button.data.selected = true;
			
			// 表示更新.
			button.SetSelected(true);
			index = button.data.allIndex;
		}else {
			// 選択更新.
			button.data.selected = false;
			
			// 表示更新.
			button.SetSelected(false);

			index = button.data.allIndex;
			index = -1;
		}

		// Refreshed after the toggle because the text depends on the selected state.
		button.SetItemStack(GetItemStackText(button.data));
		
		if (selectedCallBack != null) {
			selectedCallBack(button.data, (index >= 0), pushedButtonType);
		} 
	}

	// 持っている数を表示する文字列を作成する.
	string GetItemStackText(UIBlackSmithItemData data) {

		// 装備限界突破ツールの場合は所持数を表示する
		if (data.masterData.IsStack()) {
			// Only stackable items whose first effect is a limit-break tool show a count.
			ItemEffectInfo itemEffect = data.masterData.itemEffects[0];
			if (itemEffect.type == CommandEffectType.EquipLimitBreakTool) {
				if (data.selected) {
					// When selected, the message is filled with the current count and the count
					// minus one, for example 4 and 3.
					return TextUtil.Replace(_message.presentMenuMessage.GetMessage(PresentMenuMsgNo.PRESENT_MENU_MSG_LIST_SELECTED), data.itemStack.ToString(), (data.itemStack - 1).ToString());
				} else {
					// When unselected, only the current count is shown.
					return TextUtil.Replace(_message.fieldMessage.GetMessage(1003), data.itemStack.ToString());
				}
			}
		}

		// Every other item shows no stack text.
		return string.Empty;
	}
		
	// 選択解除可かどうかを切り替え
	public void EnableUnselectedButton(bool isEnable)
	{
		// Does nothing if the value is unchanged; otherwise each active view is redrawn so that
		// the enable rule is applied again.
		if(isUnselectedEnable == isEnable)
		{
			return;
		}

		isUnselectedEnable = isEnable;
		for (int index = 0; index < _scrollArea.GetItemCount(); index++) {
			if (! _scrollArea.GetItem(index).IsActive()) {
				continue;
			}
			// Passes the view's pool index and its entry's allIndex, which UpdateItem reads as the
			// data position.
			UpdateItem(_scrollArea.GetItem(index).startIndex, _scrollArea.GetItem(index).data.allIndex);
		}
	}

	// 全ての装備品を選択不可にする
	public void DisableAllButtons()
	{
		// Clearing isEnable on the data keeps views disabled even after they are redrawn with
		// other entries.
		for (int index = 0; index < _scrollArea.GetDataCount(); index ++) {
			// データ.
			UIBlackSmithItemData data = _scrollArea.GetData(index);
			data.isEnable = false;
		}
		for (int index = 0; index < _scrollArea.GetItemCount(); index ++) {
			LegacyUIBlackSmithItem item = _scrollArea.GetItem(index);
			if(item != null) {
				item.SetEnabled(false);
			}
		}
	}

	/// <summary>
	/// Number of entries in the last built list, stacked copies included.
	/// </summary>
	public int	GetDataCount()
	{
		return _scrollArea.GetDataCount();
	}
	
	public UIBlackSmithItemData	GetData( int index )
	{
		return _scrollArea.GetData(index);
	}
	
	// 更新 : 表示非表示.
	public void SetActive(bool b) {
		// Shows or hides the whole panel through its animated root.
		_animObject.SetActive(b);
	}
	
	// 更新 : 表示中か.
	public bool IsActive() {
		return _animObject.IsActive();
	}
	
	// 更新 : 座標.
	public void SetPosition(float x, float y) {
		_animObject.SetPosition(x, y);
	}
	
	// 更新 : サイズ.
	public void SetSize(float width, float height) {
		// The root and the window are kept the same size.
		_animObject.SetSize(width, height);
		_window.SetSize(width, height);
	}
	
	// 更新 : サイズ.
	public Vector2 GetSize() {
		return _animObject.GetSize();
	}
	
	// 有効状態を変更.
	public void SetEnableControl(bool b) {
		// Stored so that TotalizedEnableStatedChanged can respect it later.
		_enableControl = b;
		_scrollArea.SetEnableControl(b);
		_window.SetEnableControl(b);
	}
	
	/// <summary>
	/// A false argument always disables control; a true argument restores whatever SetEnableControl
	/// last set, and the stored value is left unchanged.
	/// </summary>
	public void TotalizedEnableStatedChanged(bool enable)
	{
		if (enable)
		{
			enable = _enableControl;
		}

		_scrollArea.SetEnableControl(enable);
		_window.SetEnableControl(enable);
	}

	// アニメーション中か.
	public bool IsAnimation() {
		// GetPushedFlagCloseButton uses this to ignore close requests during a slide.
		return _animObject.IsAnimation();
	}

	// 開く.
	public void StartOpenAnimation() {
		// Control is enabled as opening starts and disabled as closing starts.
		_animObject.StartOpenAnimation();
		SetEnableControl(true);
	}
	
	// 閉じる.
	public void StartCloseAnimation() {
		_animObject.StartCloseAnimation();
		SetEnableControl(false);
	}

	// アニメーション.
	public void UpdateLoopAnimation(float t) {
		// Forwarded so that the scroll list animates with the panel.
		_scrollArea.UpdateLoopAnimation(t);
	}

	// アイテム更新.
	public void UpdateItem(int startIndex, int allIndex) {
		// Ignores pool indices outside the view pool.
		if (startIndex >= _scrollArea.GetItemCount()) {
			return;
		}
		
		LegacyUIBlackSmithItem item = _scrollArea.GetItem(startIndex);
		
		// allIndex is used as a list position here, which holds once Sort has renumbered the
		// entries.
		UIBlackSmithItemData data = _scrollArea.GetData(allIndex);

		item.SetData(data);
		
		item.SetItemStack(GetItemStackText(data));
		// 選択解除不可の場合はisEnable=falseにする
		if(!data.selected && (!isUnselectedEnable || !data.isEnable))
		{
			// An unselected entry is greyed out if deselection is locked or it is disabled; a
			// selected one keeps its own isEnable, so it stays pressable and can be deselected.
			item.SetEnabled(false);
		}
		else
		{
			item.SetEnabled(data.isEnable);
		}
	}

	/// <summary>
	/// Left empty; selection happens only on pointer release.
	/// </summary>
	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData e, int viewIndex) {
	}

	public void OnPointerUp(UnityEngine.EventSystems.PointerEventData e, int viewIndex) {
		// UI更新中に選択されると不具合につながりため処理終了まで選択処理を行わない
		if(_menuMain.isBusy())
		{
			// Taps arriving while the menu is busy are dropped, not queued.
			return;
		}
		// The first active view that reports a hit handles the release, and the loop then stops.
		for (int index = 0; index < _scrollArea.GetItemCount(); index ++) {
			LegacyUIBlackSmithItem backsmith = _scrollArea.GetItem(index);
			
			if (! backsmith.IsActive()) {
				continue;
			}
			
			LegacyUIBlackSmithItem.PushedButtonType result = backsmith.GetPushedButtonType(e);
			// A Use press on a selectOnly entry only reports the tap with selected false; on other
			// entries it toggles the selection.
			if (result == LegacyUIBlackSmithItem.PushedButtonType.Use) {
				if (backsmith.data.selectOnly) {
					if (selectedCallBack != null) {
						selectedCallBack(backsmith.data, false, result);
					}
				} else {
					SelectItem(backsmith, result);
				}
				break;
			}else if (result == LegacyUIBlackSmithItem.PushedButtonType.Base) {
				if (selectedCallBack != null) {
					selectedCallBack(backsmith.data, false, result);
				}
				break;
			}
		}
	}	

	// スクロールアイテム作成.
	private void CreateMenuItems(int num, LegacyUICreator uiCreator) {
		// The first view is built from scratch and the others clone its GameObject, so view 0 must
		// exist before any copy is made.
		LegacyUIBlackSmithItem obj;
		_scrollArea.CreateMenuItems(num);
		
		RectTransform uiRoot = _scrollArea.GetContentRectTransform();
		for (int index = 0; index < num; index ++) {
			if (index < 1) {
				obj = new LegacyUIBlackSmithItem(uiRoot, _message);
				obj.CreateObjects(uiCreator);
			}else {
				// Clones the already registered first view's object, then wraps the clone.
				GameObject obj2 = UnityEngine.Object.Instantiate(_scrollArea.GetItem(0).gameObject);
				obj = new LegacyUIBlackSmithItem(_message);
				obj.Duplicate(uiRoot, obj2);
			}
			_scrollArea.AddScrollItem(obj);
		}
	}

	// ボタン作成.
	private void CreateButtons() {
		// Creates the three buttons; each is 152 wide and they are placed 160 apart at -160, 0 and
		// 160, which leaves an 8 gap between neighbours.
		_window.CreateButtons(ButtonIndexMax);
		
		_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
		_window.SetButtonSize(ButtonIndexFilter, 152);
		_window.SetButtonPosition(ButtonIndexFilter, 0);
		
		_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
		_window.SetButtonSize(ButtonIndexSort, 152);
		_window.SetButtonPosition(ButtonIndexSort, 160);

		_window.SetButton(ButtonIndexClose, LegacyUIMenuWindow.ButtonType.Cancel, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BACK));
		_window.SetButtonSize(ButtonIndexClose, 152);
		_window.SetButtonPosition(ButtonIndexClose, -160);
	}

	// データ設定.
	private void CreateList() {
		// Lays out the new data, then sets the text shown when the list is empty.
		_scrollArea.InitList();
		_scrollArea.ShowEmptyText(_message.itemMenuMessage.GetMessage(1103), _uiCreator);
	}
	
	// コア解放スロットを拡張可能かを判定.
	private bool IsSlotExpandEnabled(UniqueItemData item) {
		// True as soon as one slot is unopened; a null or empty slot array gives false.
		ItemSlotData[] itemSlots = item.itemSlotDatas;
		if (itemSlots != null) {
			for (int i = 0; i < itemSlots.Length; i++) {
				ItemSlotData itemSlot = itemSlots[i];
				// 未開放のスロットが存在する
				if (!itemSlot.opened) {
					return true;
				}
			}
		}
		return false;
	}

	// コア解放スロットを使用可能かを判定.
	private bool IsSlotSetCoreEnabled(UniqueItemData item) {
		// The inverse test: true as soon as one slot is opened, false for null or empty.
		ItemSlotData[] itemSlots = item.itemSlotDatas;
		if (itemSlots != null) {
			for (int i = 0; i < itemSlots.Length; i++) {
				ItemSlotData itemSlot = itemSlots[i];
				// 解放済みのスロットが存在する
				if (itemSlot.opened) {
					return true;
				}
			}
		}
		return false;
	}

	// 装備限界突破ツールを使用可能かを判定.
	private bool IsEquipLimitBreakToolEnabled(UniqueItemData targetItem, ItemData targetItemData, MasterDatas masterDatas, ItemBag bag) {
		// Scans the bag for any other item whose first effect is a limit-break tool that fits the
		// target; the target itself is skipped.
		for (int i=0; i<bag.itemNum; ++i) {
			UniqueItemData item = bag.GetItemDataByIndex(i);
			if (item.uniqueId != targetItem.uniqueId) {
				ItemData itemData = item.GetItemData(masterDatas);
				ItemEffectInfo itemEffect = itemData.itemEffects[0];
				if (itemEffect.type == CommandEffectType.EquipLimitBreakTool) {
					if (IsEquipLimitBreakToolEnabled(itemData, itemEffect.value1, targetItemData, masterDatas)) {
						return true;
					}
				}
			}
		}
		return false;
	}

	// 装備限界突破ツールを使用可能かを判定.
	private bool IsEquipLimitBreakToolEnabled(ItemData itemData, int equipLimitBreakToolId, ItemData selectItemData, MasterDatas masterDatas) {
		// The tool fits when its master data exists, its rarity is at least the target's, and it
		// covers the target's category; example: a target of rareRank 3 passes with a tool of rank
		// 4 and fails with one of rank 2.
		EquipLimitBreakToolData data = masterDatas.masterEquipLimitBreakToolData.GetById(equipLimitBreakToolId);
		if (data != null && selectItemData.rareRank <= itemData.rareRank && data.HasCategory(selectItemData.itemCategory)) {
			return true;
		}
		return false;
	}
}

} // namespace Briletro
