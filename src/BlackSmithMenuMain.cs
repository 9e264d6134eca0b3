using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The blacksmith: build equipment up or break its level limit, starting on the page the field asks for. IsBootSystemMenu tells the field whether it was opened from the system menu.
	/// Each page shows the item list LegacyUIBlackSmithItemList and the information panel LegacyUIBlackSmithInfo:
	/// the list's 选择 picks the page's target, the list then shows its materials and the panel the target. Build takes
	/// materials (items giving exp): their exp raises the level by the equipment's level-up table up to its rarity's cap, each
	/// level costing the rarity's build gold; the panel's button sends it. Limit break takes a copy of the equipment (the
	/// rarity's limit break gold), core level up another of the same core, awaken the form chosen (for the entry's gold and
	/// items); slot expand (a slot-expand tool) and set core (a core) go into the slot tapped in the panel's slot list. 返回 goes
	/// back to the targets; each answer shows in an alert.
	/// </summary>
	public class BlackSmithMenuMain : SidePanelMenuMain
	{
		private enum MenuType { BuildUp, LimitBreak, SlotExpand, SetCore, CoreLevelUp, Awaken, Back }

		private bool _bootSystemMenu;
		private BlackSmithBootType _firstPage;
		// the pages' success lines (build, limit break, slot expand, set core, core level up) and a failure: message numbers
		// after the screen's own, in first-use order
		private const int MsgBuildSuccess = 45, MsgLimitSuccess = 46, MsgExpandSuccess = 47, MsgSetCoreSuccess = 48, MsgCoreLevelUpSuccess = 49, MsgFailed = 50, MsgAwakenSuccess = 51;
		private static readonly int[] Titles = { BlackSmithMsgNo.TITLE_BUILD, BlackSmithMsgNo.TITLE_LIMIT, BlackSmithMsgNo.TITLE_EQUIP_SLOT_EXPAND, BlackSmithMsgNo.TITLE_EQUIP_SLOT_SET_CORE, BlackSmithMsgNo.TITLE_EQUIP_SLOT_CORE_LEVEL_UP, BlackSmithMsgNo.BLACKSMITH_MENU_MSG_TITLE_EQUIP_AWAKEN };
		// each page's lists: its targets, then its materials (awaken: the target's forms); All shows the item kind of the page
		private static readonly LegacyUIBlackSmithItemList.ListType[] Targets = { LegacyUIBlackSmithItemList.ListType.BuildEquip, LegacyUIBlackSmithItemList.ListType.LimitEquip,
			LegacyUIBlackSmithItemList.ListType.EquipSlotExpandEquip, LegacyUIBlackSmithItemList.ListType.EquipSlotSetCoreEquip, LegacyUIBlackSmithItemList.ListType.All, LegacyUIBlackSmithItemList.ListType.EquipAwakenEquip };
		private static readonly LegacyUIBlackSmithItemList.ListType[] Materials = { LegacyUIBlackSmithItemList.ListType.BuildMaterial, LegacyUIBlackSmithItemList.ListType.LimitMaterial,
			LegacyUIBlackSmithItemList.ListType.All, LegacyUIBlackSmithItemList.ListType.All, LegacyUIBlackSmithItemList.ListType.All, LegacyUIBlackSmithItemList.ListType.EquipAwakenEquipAfter };
		private static readonly ItemFilterType[] Kinds = { ItemFilterType.None, ItemFilterType.None, ItemFilterType.EquipSlotExpandTool, ItemFilterType.EquipSlotCore, ItemFilterType.EquipSlotCore, ItemFilterType.None };

		private MenuType _page;

		private MasterDatas _masterDatas;
		private UserData _userData;
		private SaveData _saveData;
		private LegacyUICreator _uiCreator;
		private LegacyUIBlackSmithItemList _itemList;
		private LegacyUIBlackSmithInfo _info;
		private UIPopupWindow _alert;
		private UniqueItemData _target;
		private List<UIBlackSmithItemData> _materials = new List<UIBlackSmithItemData>();
		private bool _waiting;
		// the awaken page's choices for the target (the code's own list of awakenings and what each costs) and the one chosen
		private UIEquipAwakenItemDataList _awakenList = new UIEquipAwakenItemDataList();
		private UIEquipAwakenItemData _awaken;

		public BlackSmithMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(bool bootSystemMenu, FieldContext fieldContext, CharacterManager characterManager, UpdateAvatar updateAvatar, FieldResource fieldResource, LegacyUICreator uiCreator, BlackSmithBootType firstPage, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData)
		{
			_bootSystemMenu = bootSystemMenu;
			_firstPage = firstPage;
			_masterDatas = masterDatas;
			_userData = userData;
			_saveData = saveData;
			_uiCreator = uiCreator;
			Begin(fieldContext);
		}

		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}

		/// <summary>
		/// True while the menu is opening or closing, waiting for the server or showing an answer, when its lists take no input.
		/// </summary>
		public bool isBusy()
		{
			return !IsOpen || _waiting || _alert != null;
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			for (int i = 0; i < Titles.Length; i++) {
				panelData.PushButtonData(i, SideMenuIcon.Item, _message.blacksmithMessage.GetMessage(Titles[i]));
			}
			return (int)(_firstPage == BlackSmithBootType.LimitBreak ? MenuType.LimitBreak : MenuType.BuildUp);
		}

		private Message Msg
		{
			get { return _message.blacksmithMessage; }
		}

		protected override void OnSelect(int tag)
		{
			if (tag >= Titles.Length) {
				return;
			}
			_page = (MenuType)tag;
			if (_itemList == null) {
				UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field);
				_itemList = new LegacyUIBlackSmithItemList(canvas, _message, _uiCreator);
				_itemList._menuMain = this;
				_itemList.selectedCallBack = OnSelectItem;
				_itemList.SetPosition(-300f, -40f);
				_itemList.StartOpenAnimation();
				_info = new LegacyUIBlackSmithInfo(canvas, _message, _uiCreator);
				_info.SetEquipSlotListPointerUpCallback(OnSelectSlot);
				_info.SetPosition(-300f, -40f);
			}
			ShowTargets();
		}

		// the page's targets; the panel closes until one is chosen
		private void ShowTargets()
		{
			if (_target != null) {
				_info.StartCloseAnimation();
			}
			_target = null;
			ShowList(Targets[(int)_page]);
		}

		/// <summary>
		/// The target chosen (or shown anew after an answer): the panel shows it, the list its materials (awaken: its forms).
		/// </summary>
		private void ShowTarget(UniqueItemData target)
		{
			if (_target == null) {
				_info.StartOpenAnimation();
			}
			_target = target;
			_awaken = null;
			switch (_page) {
			case MenuType.BuildUp:
			case MenuType.CoreLevelUp:
				_info.ShowBuildup(target, _masterDatas);
				break;
			case MenuType.LimitBreak:
				_info.ShowLimitBreak(target, _masterDatas);
				break;
			case MenuType.Awaken:
				_info.ShowEquipSlotExpand(target, _masterDatas);
				_awakenList.Load(target, _masterDatas, _saveData, _userData.inventory);
				_materials.Clear();
				_itemList.UpdateItemListForAwakenAfter(_awakenList, target, _masterDatas, _saveData);
				_itemList.ViewBackButton(true);
				return;
			default:
				_info.ShowEquipSlotList(target, _masterDatas, _userData.inventory);
				break;
			}
			ShowList(Materials[(int)_page]);
			ShowMaterials();
		}

		private void ShowList(LegacyUIBlackSmithItemList.ListType type)
		{
			_materials.Clear();
			SortFilterTypeData kind = new SortFilterTypeData();
			kind.type = (int)Kinds[(int)_page];
			_itemList.SetFilterList(type == LegacyUIBlackSmithItemList.ListType.All ? new[] { kind } : new SortFilterTypeData[0]);
			_itemList.UpdateItemList(0, type, _target, _masterDatas, _saveData, _userData.inventory);
			_itemList.ViewBackButton(_target != null);
			// a button hidden in the frame it was pushed keeps the push: enabling the list's buttons clears it
			_itemList.SetEnableControl(true);
		}

		/// <summary>
		/// The materials chosen on the panel: build and core level up the level and gold they give, limit break its gold; the
		/// button tells what is short (material, gold, the cap) or sends.
		/// </summary>
		private void ShowMaterials()
		{
			int gold = _userData.inventory.gold.money;
			RarityBaseData rarity = _masterDatas.masterRarityBaseData.GetById(_target.GetItemData(_masterDatas).rareRank);
			if (_page == MenuType.LimitBreak) {
				_info.SetMoney(rarity.LimitBreakCost, gold);
				_info.SetConfirmButton(_materials.Count == 0 ? LegacyUIBlackSmithInfo.ConfirmButtonState.NoMaterial : rarity.LimitBreakCount - _target.overLimit <= 0 ? LegacyUIBlackSmithInfo.ConfirmButtonState.Limit
					: gold < rarity.LimitBreakCost ? LegacyUIBlackSmithInfo.ConfirmButtonState.LackZell : LegacyUIBlackSmithInfo.ConfirmButtonState.LimitBreak);
			}
			else if (_page == MenuType.BuildUp || _page == MenuType.CoreLevelUp) {
				BuildupParams param = GetBuildupParams(_target, _materials.Sum(m => m.masterData.gainExp), _masterDatas);
				_info.SetExperienceBar(_target, param);
				_info.SetAfterStatus(_target, param.buildUpLevel, _target.overLimit, _masterDatas);
				_info.SetMoney(param.costGold, gold);
				_info.SetConfirmButton(_materials.Count == 0 ? LegacyUIBlackSmithInfo.ConfirmButtonState.NoMaterial : _target.buildup >= param.buildUpLevel && param.isLevelMax ? LegacyUIBlackSmithInfo.ConfirmButtonState.Limit
					: gold < param.costGold ? LegacyUIBlackSmithInfo.ConfirmButtonState.LackZell : LegacyUIBlackSmithInfo.ConfirmButtonState.BuildUp);
			}
		}

		/// <summary>
		/// A row's 选择: the target, an awaken form (also a tap on the row: one short of its costs has no 选择), or a material
		/// (build takes several, the other pages one: the former one is let go); a row that is not the page's material for the
		/// target is let go again.
		/// </summary>
		private void OnSelectItem(UIBlackSmithItemData data, bool selected, LegacyUIBlackSmithItem.PushedButtonType pushedButtonType)
		{
			bool form = _target != null && _page == MenuType.Awaken;
			if (pushedButtonType != LegacyUIBlackSmithItem.PushedButtonType.Use && !form) {
				return;
			}
			if (_target == null) {
				ShowTarget(data.uniqueData);
				return;
			}
			if (form) {
				_awaken = _awakenList.records[data.allIndex];
				_info.ShowEquipAwaken(_awaken, _masterDatas);
				return;
			}
			if (!selected) {
				_materials.Remove(data);
			}
			else if (!IsMaterial(_page, _target, data.uniqueData, data.masterData)) {
				_itemList.SetSelectedByIndex(false, data.allIndex);
			}
			else {
				if (_page != MenuType.BuildUp && _materials.Count > 0) {
					_itemList.SetSelectedByIndex(false, _materials[0].allIndex);
					_materials.Clear();
				}
				_materials.Add(data);
			}
			_itemList.SetSelectCnt(_materials.Count);
			ShowMaterials();
		}

		/// <summary>The page's materials for the target: exp items, a copy of the target, expand tools, cores, another of the core.</summary>
		private static bool IsMaterial(MenuType page, UniqueItemData target, UniqueItemData item, ItemData data)
		{
			if (item.uniqueId == target.uniqueId) {
				return false;
			}
			switch (page) {
			case MenuType.BuildUp:
				return data.gainExp > 0;
			case MenuType.LimitBreak:
			case MenuType.CoreLevelUp:
				return item.itemId == target.itemId;
			case MenuType.SlotExpand:
				return data.itemCategory == ItemCategory.EquipSlotExpandTool;
			default:
				return data.IsEquipSlotCore();
			}
		}

		/// <summary>
		/// A slot tapped in the panel's slot list: slot expand opens a closed one with the tool chosen, set core puts the core
		/// chosen into an open empty one.
		/// </summary>
		private void OnSelectSlot(UIBlackSmithEquipSlotItemData data)
		{
			ItemSlotData slot = _target.itemSlotDatas[data.slotIndex];
			if (isBusy() || slot.opened != (_page == MenuType.SetCore) || slot.uniqueId != 0) {
				return;
			}
			if (_materials.Count == 0) {
				ShowAlert(Msg.GetMessage(BlackSmithMsgNo.ALERT_NOMATERIAL));
				return;
			}
			if (_page == MenuType.SetCore) {
				_fieldContext.sendBuffer.SendSetJewel(_target.uniqueId, _materials[0].uniqueData.uniqueId, data.slotIndex);
			}
			else {
				_fieldContext.sendBuffer.SendOpenJewelAttachment(_target.uniqueId, _materials[0].uniqueData.uniqueId, data.slotIndex);
			}
			_waiting = true;
		}

		private void ShowAlert(string text)
		{
			_alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, text, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_alert);
		}

		/// <summary>
		/// The materials' build on the equipment: their exp added to the equipment's, a level for each next-level exp reached (the
		/// equipment's level-up table) up to the rarity's level cap; each level gained costs the rarity's build gold.
		/// </summary>
		public static BuildupParams GetBuildupParams(UniqueItemData target, int gainExp, MasterDatas masterDatas)
		{
			ItemData itemData = target.GetItemData(masterDatas);
			RarityBaseData rarity = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
			List<EquipLevelupData> levels = masterDatas.masterEquipLevelupData.GetListByGrowthId(itemData.equipLevelupId);
			int max = rarity != null ? rarity.GetItemLevelMax(target.overLimit) : target.buildup;
			BuildupParams param = new BuildupParams();
			param.successExp = gainExp;
			param.buildUpLevel = target.buildup;
			int exp = target.Exp + gainExp;
			EquipLevelupData next;
			while (param.buildUpLevel < max && levels != null && (next = levels.Find(d => d.level == param.buildUpLevel)) != null && exp >= next.nextExp) {
				exp -= next.nextExp;
				param.buildUpLevel++;
			}
			param.isLevelMax = param.buildUpLevel >= max;
			param.costGold = rarity != null ? rarity.BuildCost * (param.buildUpLevel - target.buildup) : 0;
			return param;
		}

		protected override void UpdateMenu()
		{
			if (_itemList == null) {
				return;
			}
			if (_alert != null) {
				if (_alert.getResult() != UIPopupWindow.NONE) {
					_alert.setDestroyImmediately();
					_alert = null;
				}
				return;
			}
			_itemList.Update();
			_info.Update();
			if (_waiting) {
				return;
			}
			if (_target != null && _itemList.GetPushedFlagCloseButton()) {
				ShowTargets();
			}
			else if (_target != null && _info.ConfirmButtonGetPushedFlag()) {
				Send();
			}
		}

		// the panel's button: the page's request (the button takes no push while a material, the gold or the cap is short);
		// awaken first checks the level and breaks its form needs
		private void Send()
		{
			NetworkCommandBuffer send = _fieldContext.sendBuffer;
			switch (_page) {
			case MenuType.BuildUp:
				send.SendBuildUp(_target.uniqueId, _materials.ConvertAll(m => m.uniqueData.uniqueId).ToArray());
				break;
			case MenuType.LimitBreak:
				send.SendEquipLevelLimitBreak(_target.uniqueId, _materials[0].uniqueData.uniqueId);
				break;
			case MenuType.Awaken:
				EquipAwakenNeedData need = _awaken.equipAwakenNeedData;
				if (_awaken.IsLackMaterialAndParameter()) {
					ShowAlert(Msg.GetMessage(_awaken.IsLackMaterial() ? BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_COST_ALERT_CONTENT
						: _target.buildup < need.needBuildup ? BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LEVEL_ALERT_CONTENT : BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LIMIT_BREAK_ALERT_CONTENT));
					return;
				}
				send.SendEquipAwaken(_target.uniqueId, need.awakenId, AwakenCosts(need));
				break;
			default:
				send.SendRefiningJewel(_target.uniqueId, _materials[0].uniqueData.uniqueId);
				break;
			}
			_waiting = true;
		}

		private List<UniqueItemData> Items(System.Predicate<UniqueItemData> take)
		{
			var items = new List<UniqueItemData>();
			for (int i = 0; i < _userData.inventory.bag.itemNum; i++) {
				UniqueItemData item = _userData.inventory.bag.GetItemDataByIndex(i);
				if (item != null && take(item)) {
					items.Add(item);
				}
			}
			return items;
		}

		/// <summary>The bag's items an awakening uses: each cost's count taken from its stacks (not the target, not equipped, at its level).</summary>
		private ItemUniqueIdWithStackParameter[] AwakenCosts(EquipAwakenNeedData need)
		{
			var costs = new List<ItemUniqueIdWithStackParameter>();
			for (int i = 0; i < need.costItemMstIds.Length; i++) {
				int rest = need.costItemNumbers[i];
				foreach (UniqueItemData item in Items(x => x.itemId == need.costItemMstIds[i] && x.uniqueId != _target.uniqueId && x.buildup >= need.costItemBuildups[i] && _saveData.GetEquipCharacterId(x.uniqueId) == 0)) {
					if (rest > 0) {
						var cost = new ItemUniqueIdWithStackParameter();
						cost.Set(item.uniqueId, System.Math.Min(rest, item.stack));
						costs.Add(cost);
						rest -= item.stack;
					}
				}
			}
			return costs.ToArray();
		}

		public void OnRecvEquipAwakenEvent(EquipAwakenEvent packet)
		{
			if (packet.Result == EquipAwakenResult.Success) {
				OnResult(Msg.GetMessage(MsgAwakenSuccess), _userData.inventory.bag.GetItemData(packet.AwakenItemUniqueId));
				return;
			}
			OnResult(false, MsgAwakenSuccess,
				packet.Result == EquipAwakenResult.NotHaveCost ? BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_COST_ALERT_CONTENT : BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_FAILURE_ALERT_CONTENT);
		}

		/// <summary>A page's answer: its success line, else the line for the failure given; the lists show the bag anew.</summary>
		public void OnResult(bool success, int successMsg, int failureMsg)
		{
			OnResult(Msg.GetMessage(success ? successMsg : failureMsg), _target != null ? _userData.inventory.bag.GetItemData(_target.uniqueId) : null);
		}

		private void OnResult(string text, UniqueItemData target)
		{
			_waiting = false;
			if (_itemList == null) {
				return;
			}
			ShowAlert(text);
			if (target == null) {
				ShowTargets();
			}
			else {
				ShowTarget(target);
			}
		}

		public void OnRecvLimitBreakEvent(EquipLevelLimitBreakEvent packet)
		{
			OnResult(packet.Result == EquipLevelLimitBreakResult.Succes, MsgLimitSuccess,
				packet.Result == EquipLevelLimitBreakResult.NotEnoughGold ? BlackSmithMsgNo.ALERT_LACK_ZELL : packet.Result == EquipLevelLimitBreakResult.LimitBreakCounterOver ? BlackSmithMsgNo.ALERT_LIMIT : BlackSmithMsgNo.FAILED_LIMIT);
		}

		public void OnRecvOpenJewelAttachmentEvent(OpenJewelAttachmentEvent packet)
		{
			OnResult(packet.Result == OpenJewelAttachmentEvent.OpenJewelAttachmentResult.Success, MsgExpandSuccess,
				packet.Result == OpenJewelAttachmentEvent.OpenJewelAttachmentResult.HaveNotZell ? BlackSmithMsgNo.ALERT_LACK_ZELL : MsgFailed);
		}

		public void OnRecvSetJewelEvent(SetJewelEvent packet)
		{
			OnResult(packet.Result == SetJewelEvent.SetJewelResult.Success, MsgSetCoreSuccess, MsgFailed);
		}

		public void OnRecvRefiningJewelEvent(RefiningJewelEvent packet)
		{
			OnResult(packet.Result == RefiningJewelEvent.RefiningJewelResult.Success, MsgCoreLevelUpSuccess,
				packet.Result == RefiningJewelEvent.RefiningJewelResult.NotHaveMoney ? BlackSmithMsgNo.ALERT_LACK_ZELL : MsgFailed);
		}

		protected override void OnClose()
		{
			if (_itemList != null) {
				_itemList.Destroy();
				_itemList = null;
				_info.Destroy();
				_info = null;
			}
			if (_alert != null) {
				_alert.setDestroyImmediately();
				_alert = null;
			}
			_target = null;
			_waiting = false;
		}

		public void OnRecvBuildUpEvent(BuildUpEvent packet)
		{
			OnResult(packet.Result == BuildupResult.Succes || packet.Result == BuildupResult.GreatSuccess, MsgBuildSuccess,
				packet.Result == BuildupResult.NotEnoughGold ? BlackSmithMsgNo.ALERT_LACK_ZELL : BlackSmithMsgNo.FAILED_BUILD);
		}
	}
}
