/*
 * Lists the character's skills. Refresh recomputes the chosen one's level line, its next-level
 * cost rows and whether the bag covers them. Update polls the buttons; a level-up press sends the
 * request and sets _waiting, which freezes input until OnRecvLevelUp. That answer raises the local
 * level by one on success and redraws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The skill menu's level-up: the player's skills; the one chosen shows its level and what the next level costs
	/// (money and materials, LegacyUISkillLevelUpMaterial rows); 升级 is enabled only when the bag holds the cost and the
	/// skill is below its last level, and asks the server, whose answer raises the level.
	/// </summary>
	public class LegacyUISkillLevelUp
	{
		private const int Width = 720;
		private const int Height = 560;

		private LegacyUIAnimationObjectNew _animObject;
		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private CharacterData _chara;
		private Inventory _inventory;
		private NetworkCommandBuffer _sendBuffer;
		private CustomText _levelText;
		private CustomText _infoText;
		private List<LegacyUIRawImageButton> _haveButtons = new List<LegacyUIRawImageButton>();
		private List<LegacyUISkillLevelUpMaterial> _materials = new List<LegacyUISkillLevelUpMaterial>();
		private LegacyUIRawImageButton _levelUpButton;
		private List<UISkillListData> _list = new List<UISkillListData>();
		/// <summary>
		/// Index into _list of the skill being shown; 0 at start.
		/// </summary>
		private int _selected;
		/// <summary>
		/// True from sending a request until its answer. It blocks input, and an answer arriving
		/// without a request is ignored.
		/// </summary>
		private bool _waiting;

		public LegacyUISkillLevelUp(UICanvas uiCanvas, FieldMessageResource message, MasterDatas masterDatas, CharacterData chara, Inventory inventory, NetworkCommandBuffer sendBuffer, LegacyUICreator uiCreator)
		{
			_message = message;
			_masterDatas = masterDatas;
			_chara = chara;
			_inventory = inventory;
			_sendBuffer = sendBuffer;

			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "SkillLevelUp");
			_animObject.SetSize(Width, Height);
			RectTransform parent = _animObject.GetTransform();
			Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
			var window = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			window.SetParent(parent);
			window.SetImage(texture);
			window.SetUVPixel(512, 512, 88, 88);
			window.SetNinePatchBorder(40, 40, 40, 40);
			window.SetSize(Width, Height);
			_levelText = LegacyUISkillDeckEdit.CreateText(parent, uiCreator, 24, Height / 2 - 40);
			_infoText = LegacyUISkillDeckEdit.CreateText(parent, uiCreator, 20, -Height / 2 + 40);

			StatusSkill statusSkill = chara.status.statusSkill;
			for (int i = 0; i < statusSkill.haveSkillNum; i++) {
				UniqueSkillData have = statusSkill.haveSkills[i];
				SkillData data = masterDatas.masterSkillData.GetById(have.skillId);
				if (data != null) {
					_list.Add(new UISkillListData(i, have, data));
				}
			}
			_list.Sort(UISkillListSort.CompareByIdAsc);
			for (int i = 0; i < _list.Count; i++) {
				LegacyUIRawImageButton button = uiCreator.CreateChoiceButton(parent, texture, 128, 64, _list[i].masterData.name);
				// Skill buttons run down the left side at y 170, 98, 26 and so on, 72 pixels
				// apart.
				button.SetPosition(-Width / 2 + 120, Height / 2 - 110 - i * 72);
				_haveButtons.Add(button);
			}
			// There is one row more than MaterialItemMax: row 0 is the money, the rest the
			// material items.
			for (int i = 0; i <= SkillLevelUpData.MaterialItemMax; i++) {
				var row = new LegacyUISkillLevelUpMaterial(parent, message, uiCreator);
				row.SetPosition(80, Height / 2 - 110 - i * LegacyUISkillLevelUpMaterial.Height);
				_materials.Add(row);
			}
			_levelUpButton = uiCreator.CreateChoiceButton(parent, texture, 128, 64, message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_HAVE_LIST_BUTTON_LEVELUP));
			_levelUpButton.SetPosition(Width / 2 - 100, -Height / 2 + 100);
			_animObject.SetActive(true);
			Refresh();
		}

		public void Destroy()
		{
			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public void Update()
		{
			if (_waiting) {
				return;
			}
			for (int i = 0; i < _haveButtons.Count; i++) {
				if (_haveButtons[i].GetPushedFlag()) {
					_selected = i;
					_infoText.text = string.Empty;
					Refresh();
				}
			}
			// canLevelUp comes from the last Refresh. The button is disabled while the answer is
			// pending.
			if (_levelUpButton.GetPushedFlag() && _list.Count > 0 && _list[_selected].canLevelUp) {
				_waiting = true;
				_levelUpButton.SetEnableControlAndColor(false);
				_sendBuffer.SendSkillLevelUpInventory(_chara.id, _list[_selected].masterData.id);
			}
		}

		/// <summary>
		/// The server's answer: the level goes up by one (the money and materials it took come with the inventory update), else the failure is shown.
		/// </summary>
		public void OnRecvLevelUp(bool success)
		{
			if (!_waiting) {
				return;
			}
			_waiting = false;
			if (success) {
				// _selected cannot change while waiting, so this raises the skill that was sent.
				_chara.status.statusSkill.SkillLevelUp(_list[_selected].masterData.id, 1);
				_infoText.text = string.Empty;
			}
			else {
				_infoText.text = _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SKILL_LEVELUP_FAILED);
			}
			Refresh();
		}

		/// <summary>
		/// The cost of the chosen skill's next level: its row of the level-up table, null at the last level.
		/// </summary>
		public static SkillLevelUpData GetNextLevel(SkillData skill, int level, MasterSkillLevelUpData table)
		{
			List<SkillLevelUpData> rows = table.GetById(skill.levelupId);
			// At level 3 this looks for the row with level 4. It gives null when the skill has no
			// rows or no such level.
			return rows == null ? null : rows.Find(r => r.level == level + 1);
		}

		private void Refresh()
		{
			for (int i = 0; i < _haveButtons.Count; i++) {
				_haveButtons[i].SetEnableControlColor(i != _selected);
			}
			foreach (LegacyUISkillLevelUpMaterial row in _materials) {
				row.SetActive(false);
			}
			// With no skills there is nothing to select, so the text is cleared and the button
			// stays disabled.
			if (_list.Count == 0) {
				_levelText.text = string.Empty;
				_levelUpButton.SetEnableControlAndColor(false);
				return;
			}
			UISkillListData data = _list[_selected];
			_levelText.text = data.masterData.name + "  " + TextUtil.Replace(_message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_INFO_LEVEL), data.uniqueData.level, data.masterData.GetLevelMax(_masterDatas.masterSkillLevelUpData));
			SkillLevelUpData next = GetNextLevel(data.masterData, data.uniqueData.level, _masterDatas.masterSkillLevelUpData);
			// Starts true only when a next level exists; each ShowMaterial below can clear it.
			data.canLevelUp = next != null;
			if (next == null) {
				_infoText.text = _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SKILL_LEVELUP_MAX);
			}
			else {
				int row = 0;
				ShowMaterial(row++, new UISkillLevelUpMaterialData { isZell = true, needNum = next.zell, haveNum = _inventory.gold.money }, ref data.canLevelUp);
				for (int i = 0; i < SkillLevelUpData.MaterialItemMax; i++) {
					// Slots with a zero count or an unknown item are skipped. row advances only
					// when a row is shown, so shown rows stay packed from the top.
					ItemData item = next.materialItemNums[i] > 0 ? _masterDatas.masterItemData.GetById(next.materialItemIds[i]) : null;
					if (item != null) {
						ShowMaterial(row++, new UISkillLevelUpMaterialData { itemData = item, needNum = next.materialItemNums[i], haveNum = _inventory.bag.CheckExistCountByMstId(item.id) }, ref data.canLevelUp);
					}
				}
			}
			_levelUpButton.SetEnableControlAndColor(data.canLevelUp);
		}

		private void ShowMaterial(int row, UISkillLevelUpMaterialData material, ref bool enough)
		{
			_materials[row].SetLevelUpData(material);
			_materials[row].SetActive(true);
			// A shortfall clears the flag for good: needing 500 money with 300 on hand gives
			// false, and later rows cannot set it back.
			enough &= material.haveNum >= material.needNum;
		}
	}
}
