using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The blacksmith: build equipment up or break its level limit, starting on the page the field asks for. IsBootSystemMenu tells the field whether it was opened from the system menu.
	/// Build lists the bag's equipment; the one chosen then takes a material (an item giving exp): the material's exp raises the
	/// level by the equipment's level-up table up to its rarity's cap, each level costing the rarity's build gold; 强化 sends it.
	/// </summary>
	public class BlackSmithMenuMain : SidePanelMenuMain
	{
		private enum MenuType { BuildUp, LimitBreak, Back }

		private bool _bootSystemMenu;
		private BlackSmithBootType _firstPage;
		// the build's success line: a message number after the screen's own, in first-use order
		private const int MsgBuildSuccess = 37;

		private MasterDatas _masterDatas;
		private UserData _userData;
		private LegacyUICreator _uiCreator;
		private LegacyUIPartnerItemWindow _window;
		private UniqueItemData _target;
		private UniqueItemData _material;
		private bool _waiting;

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
			panelData.PushButtonData((int)MenuType.BuildUp, SideMenuIcon.Item, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.TITLE_BUILD));
			panelData.PushButtonData((int)MenuType.LimitBreak, SideMenuIcon.Item, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.TITLE_LIMIT));
			return (int)(_firstPage == BlackSmithBootType.LimitBreak ? MenuType.LimitBreak : MenuType.BuildUp);
		}

		private Message Msg
		{
			get { return _message.blacksmithMessage; }
		}

		protected override void OnSelect(int tag)
		{
			OnClose();
			if (tag != (int)MenuType.BuildUp) {
				return;
			}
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
			_window = new LegacyUIPartnerItemWindow(canvas, "BlackSmith", Msg.GetMessage(target == null ? BlackSmithMsgNo.SELECT : BlackSmithMsgNo.TITLE_BUILD), _uiCreator);
			Refresh(string.Empty);
		}

		/// <param name="info">The information line (empty: the step's own; null: kept).</param>
		private void Refresh(string info)
		{
			if (_window == null) {
				return;
			}
			if (_target == null) {
				_window.SetItems(_userData.inventory.bag, _masterDatas, data => data.IsWeapon() || data.IsArmor());
				if (info == string.Empty) {
					info = Msg.GetMessage(_window.GetItemCount() == 0 ? BlackSmithMsgNo.DATA_EMPTY_MSG : BlackSmithMsgNo.BASE_EQUIOPLIST);
				}
				_window.SetTexts(Msg.GetMessage(BlackSmithMsgNo.TITLE_BUILD), string.Empty, info);
				return;
			}
			_window.SetItems(_userData.inventory.bag, _masterDatas, data => data.gainExp > 0);
			_material = _window.GetSelected();
			ItemData itemData = _target.GetItemData(_masterDatas);
			string title = itemData.name + "  " + TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.LV), _target.buildup);
			string state = string.Empty;
			if (_material != null) {
				BuildupParams param = GetBuildupParams(_target, _material.GetItemData(_masterDatas), _masterDatas);
				state = TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.LV), param.buildUpLevel) + "  " + TextUtil.Replace(Msg.GetMessage(BlackSmithMsgNo.COST_ZELL), param.costGold);
			}
			if (info == string.Empty) {
				info = Msg.GetMessage(_window.GetItemCount() == 0 ? BlackSmithMsgNo.ALERT_NOMATERIAL : BlackSmithMsgNo.BUILD_MATERIAL);
			}
			_window.SetTexts(title, state, info);
			_window.SetActionEnabled(!_waiting);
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
