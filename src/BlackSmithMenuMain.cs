using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The blacksmith: build equipment up or break its level limit, starting on the page the field asks for. IsBootSystemMenu tells the field whether it was opened from the system menu.
	/// Build lists the bag's equipment; the one chosen then takes a material (an item giving exp): the material's exp raises the
	/// level by the equipment's level-up table up to its rarity's cap, each level costing the rarity's build gold; 强化 sends it.
	/// The other pages take the same two steps: limit break (a copy of the equipment, the rarity's limit break gold), slot
	/// expand (a slot-expand tool opens the first closed slot), set core (a core into the first open empty slot), core level
	/// up (a core refined with another of the same core), awaken (equipment with an awaken table entry turns into the form
	/// chosen, for the entry's gold and items).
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

		private MenuType _page;

		private MasterDatas _masterDatas;
		private UserData _userData;
		private SaveData _saveData;
		private LegacyUICreator _uiCreator;
		private LegacyUIPartnerItemWindow _window;
		private UniqueItemData _target;
		private UniqueItemData _material;
		private bool _waiting;
		// the awaken page's choices for the target (the code's own list of awakenings and what each costs)
		private UIEquipAwakenItemDataList _awakenList = new UIEquipAwakenItemDataList();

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
		/// True while the menu is opening or closing, when its lists take no input.
		/// </summary>
		public bool isBusy()
		{
			return !IsOpen;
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
			OnClose();
			if (tag >= Titles.Length) {
				return;
			}
			_page = (MenuType)tag;
			OpenWindow(null);
		}

		/// <summary>
		/// The window of the build's step: the bag's equipment (no target yet), else the materials for the target.
		/// </summary>
		private void OpenWindow(UniqueItemData target)
		{
			if (_window != null) {
				_window.Destroy();
			}
			_target = target;
			_material = null;
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			_window = new LegacyUIPartnerItemWindow(canvas, "BlackSmith", Msg.GetMessage(target == null ? BlackSmithMsgNo.SELECT : Titles[(int)_page]), _uiCreator);
			Refresh(string.Empty);
		}

		/// <param name="info">The information line (empty: the step's own; null: kept).</param>
		private void Refresh(string info)
		{
			if (_window == null) {
				return;
			}
			ItemBag bag = _userData.inventory.bag;
			if (_target == null) {
				_window.SetItems(Items(item => IsTarget(_page, item, item.GetItemData(_masterDatas), bag, _masterDatas)), _masterDatas, Label);
				if (info == string.Empty) {
					info = Msg.GetMessage(_window.GetItemCount() == 0 ? BlackSmithMsgNo.DATA_EMPTY_MSG : BlackSmithMsgNo.BASE_EQUIOPLIST);
				}
				_window.SetTexts(Msg.GetMessage(Titles[(int)_page]), string.Empty, info);
				return;
			}
			if (_page == MenuType.Awaken) {
				_awakenList.Load(_target, _masterDatas, _saveData, _userData.inventory);
				_window.SetItems(_awakenList.records.ConvertAll(r => new UniqueItemData { uniqueId = _awakenList.records.IndexOf(r) + 1, itemId = r.itemData.id, stack = 1 }), _masterDatas, Label);
			}
			else {
				_window.SetItems(Items(item => IsMaterial(_page, _target, item, item.GetItemData(_masterDatas))), _masterDatas, Label);
			}
			_material = _window.GetSelected();
			ItemData itemData = _target.GetItemData(_masterDatas);
			RarityBaseData rarity = _masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
			string title = Label(_target, itemData);
			string state = string.Empty;
			if (_page == MenuType.LimitBreak && rarity != null) {
				state = TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.LV_LIMIT), rarity.GetItemLevelMax(_target.overLimit)) + "  " + TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.COST_ZELL), rarity.LimitBreakCost);
			}
			else if (_page == MenuType.BuildUp && _material != null) {
				BuildupParams param = GetBuildupParams(_target, _material.GetItemData(_masterDatas), _masterDatas);
				state = TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.LV), param.buildUpLevel) + "  " + TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.COST_ZELL), param.costGold);
			}
			else if (_page == MenuType.Awaken && _material != null) {
				UIEquipAwakenItemData awaken = Awaken();
				state = TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.COST_ZELL), awaken.equipAwakenNeedData.costZell);
				for (int i = 0; i < awaken.costItemDatas.Length; i++) {
					if (awaken.costItemDatas[i] != null) {
						state += "  " + awaken.costItemDatas[i].name + "×" + awaken.equipAwakenNeedData.costItemNumbers[i];
					}
				}
			}
			if (info == string.Empty) {
				info = Msg.GetMessage(_window.GetItemCount() == 0 ? BlackSmithMsgNo.ALERT_NOMATERIAL : BlackSmithMsgNo.BUILD_MATERIAL);
			}
			_window.SetTexts(title, state, info);
			_window.SetActionEnabled(!_waiting);
		}

		private List<UniqueItemData> Items(System.Predicate<UniqueItemData> take)
		{
			var items = new List<UniqueItemData>();
			for (int i = 0; i < _userData.inventory.bag.itemNum; i++) {
				UniqueItemData item = _userData.inventory.bag.GetItemDataByIndex(i);
				if (item != null && item.GetItemData(_masterDatas) != null && take(item)) {
					items.Add(item);
				}
			}
			return items;
		}

		// an item's button: name and count, an equipment's level (Lv), a slot's state as 孔 open/all
		private string Label(UniqueItemData item, ItemData data)
		{
			string label = data.name + "×" + item.stack;
			if (data.IsWeapon() || data.IsArmor() || data.IsEquipSlotCore()) {
				label += " " + TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.LV), item.buildup);
			}
			if (item.itemSlotDatas != null && item.itemSlotDatas.Length > 0) {
				label += " " + TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.ADD_NUM), System.Array.FindAll(item.itemSlotDatas, s => s.opened).Length, item.itemSlotDatas.Length);
			}
			return label;
		}

		/// <summary>
		/// The page's first list: equipment that builds up (build, limit break with a copy of it in the bag), equipment with a
		/// closed slot (expand) or an open empty one (set core), cores (level up).
		/// </summary>
		private static bool IsTarget(MenuType page, UniqueItemData item, ItemData data, ItemBag bag, MasterDatas masterDatas)
		{
			switch (page) {
			case MenuType.Awaken:
				EquipAwakenData awaken = masterDatas.masterEquipAwakenData.GetById(data.id);
				return awaken != null && awaken.awakeness.Length > 0;
			case MenuType.BuildUp:
				return data.IsWeapon() || data.IsArmor();
			case MenuType.LimitBreak:
				return data.equipLevelupId != 0 && bag.CheckExistCountByMstId(data.id) >= 2;
			case MenuType.SlotExpand:
				return FindSlot(item, false) >= 0;
			case MenuType.SetCore:
				return FindSlot(item, true) >= 0;
			default:
				return data.IsEquipSlotCore();
			}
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

		/// <summary>The first slot closed (open false) or open and empty (open true); -1 when none.</summary>
		public static int FindSlot(UniqueItemData item, bool open)
		{
			for (int i = 0; item.itemSlotDatas != null && i < item.itemSlotDatas.Length; i++) {
				if (item.itemSlotDatas[i].opened == open && (!open || item.itemSlotDatas[i].uniqueId == 0)) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// One material's build on the equipment: its exp added to the equipment's, a level for each next-level exp reached (the
		/// equipment's level-up table) up to the rarity's level cap; each level gained costs the rarity's build gold.
		/// </summary>
		public static BuildupParams GetBuildupParams(UniqueItemData target, ItemData material, MasterDatas masterDatas)
		{
			ItemData itemData = target.GetItemData(masterDatas);
			RarityBaseData rarity = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
			List<EquipLevelupData> levels = masterDatas.masterEquipLevelupData.GetListByGrowthId(itemData.equipLevelupId);
			int max = rarity != null ? rarity.GetItemLevelMax(target.overLimit) : target.buildup;
			BuildupParams param = new BuildupParams();
			param.successExp = material.gainExp;
			param.buildUpLevel = target.buildup;
			int exp = target.Exp + material.gainExp;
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
			if (_window == null) {
				return;
			}
			bool pushed = _window.Update();
			if (_target != null && _window.GetSelected() != _material) {
				Refresh(null);
			}
			if (!pushed || _waiting) {
				return;
			}
			if (_target == null) {
				if (_window.GetSelected() != null) {
					OpenWindow(_window.GetSelected());
				}
				return;
			}
			if (_material == null) {
				_window.SetInfo(Msg.GetMessage(BlackSmithMsgNo.ALERT_NOMATERIAL));
				return;
			}
			if (_page != MenuType.BuildUp) {
				Send();
				return;
			}
			BuildupParams param = GetBuildupParams(_target, _material.GetItemData(_masterDatas), _masterDatas);
			if (_target.buildup >= param.buildUpLevel && param.isLevelMax) {
				_window.SetInfo(Msg.GetMessage(BlackSmithMsgNo.FAILED_BUILD));
			}
			else if (_userData.inventory.gold.money < param.costGold) {
				_window.SetInfo(Msg.GetMessage(BlackSmithMsgNo.ALERT_LACK_ZELL));
			}
			else {
				_waiting = true;
				_fieldContext.sendBuffer.SendBuildUp(_target.uniqueId, new[] { _material.uniqueId });
				_window.SetActionEnabled(false);
			}
		}

		// the other pages' request; limit break first checks the breaks left and the gold as the code's list does
		private void Send()
		{
			RarityBaseData rarity = _masterDatas.masterRarityBaseData.GetById(_target.GetItemData(_masterDatas).rareRank);
			NetworkCommandBuffer send = _fieldContext.sendBuffer;
			switch (_page) {
			case MenuType.LimitBreak:
				if (rarity == null || rarity.LimitBreakCount - _target.overLimit <= 0) {
					_window.SetInfo(Msg.GetMessage(BlackSmithMsgNo.ALERT_LIMIT));
					return;
				}
				if (_userData.inventory.gold.money < rarity.LimitBreakCost) {
					_window.SetInfo(Msg.GetMessage(BlackSmithMsgNo.ALERT_LACK_ZELL));
					return;
				}
				send.SendEquipLevelLimitBreak(_target.uniqueId, _material.uniqueId);
				break;
			case MenuType.SlotExpand:
				send.SendOpenJewelAttachment(_target.uniqueId, _material.uniqueId, FindSlot(_target, false));
				break;
			case MenuType.SetCore:
				send.SendSetJewel(_target.uniqueId, _material.uniqueId, FindSlot(_target, true));
				break;
			case MenuType.Awaken:
				UIEquipAwakenItemData awaken = Awaken();
				EquipAwakenNeedData need = awaken.equipAwakenNeedData;
				if (awaken.IsLackMaterialAndParameter()) {
					_window.SetInfo(Msg.GetMessage(awaken.IsLackMaterial() ? BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_COST_ALERT_CONTENT
						: _target.buildup < need.needBuildup ? BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LEVEL_ALERT_CONTENT : BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LIMIT_BREAK_ALERT_CONTENT));
					return;
				}
				send.SendEquipAwaken(_target.uniqueId, need.awakenId, AwakenCosts(need));
				break;
			default:
				send.SendRefiningJewel(_target.uniqueId, _material.uniqueId);
				break;
			}
			_waiting = true;
			_window.SetActionEnabled(false);
		}

		private UIEquipAwakenItemData Awaken()
		{
			return _awakenList.records[(int)_material.uniqueId - 1];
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
				_target = _userData.inventory.bag.GetItemData(packet.AwakenItemUniqueId);
			}
			OnResult(packet.Result == EquipAwakenResult.Success, MsgAwakenSuccess,
				packet.Result == EquipAwakenResult.NotHaveCost ? BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_COST_ALERT_CONTENT : BlackSmithMsgNo.BLACKSMITH_MENU_MSG_AWAKEN_FAILURE_ALERT_CONTENT);
		}

		/// <summary>A page's answer: its success line, else the line for the failure given; the lists show the bag anew.</summary>
		public void OnResult(bool success, int successMsg, int failureMsg)
		{
			_waiting = false;
			if (_target != null) {
				_target = _userData.inventory.bag.GetItemData(_target.uniqueId);
			}
			Refresh(Msg.GetMessage(success ? successMsg : failureMsg));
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
			if (_window != null) {
				_window.Destroy();
				_window = null;
			}
			_target = null;
			_material = null;
			_waiting = false;
		}

		public void OnRecvBuildUpEvent(BuildUpEvent packet)
		{
			_waiting = false;
			bool success = packet.Result == BuildupResult.Succes || packet.Result == BuildupResult.GreatSuccess;
			string info = Msg.GetMessage(success ? MsgBuildSuccess : packet.Result == BuildupResult.NotEnoughGold ? BlackSmithMsgNo.ALERT_LACK_ZELL : BlackSmithMsgNo.FAILED_BUILD);
			if (_target != null && _userData.inventory.bag.GetItemData(_target.uniqueId) == null) {
				_target = null;
			}
			Refresh(info);
		}
	}
}
