/*
 * Keeps working copies of the character's decks and edits them until Decide writes the chosen one
 * back into the status and sends it. Update polls every button each frame and changes _deckIndex,
 * _slotIndex, the decks or the skill order. Each change ends in Refresh, which redraws the slot
 * names, highlights, equipped marks, title and total attack from that state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The skill menu's deck edit: the character's decks (one tab each), the chosen deck's slots and the skills it has.
	/// A slot is chosen, then a skill sets it there (a skill already in the deck moves); 取下 empties the slot; 确定 makes
	/// the deck the current one and sends it (a deck without skills is refused). The sort button turns the skills' order to the next
	/// of the list's orders (UISkillListSort; equal keys keep id order) and shows its name.
	/// </summary>
	public class LegacyUISkillDeckEdit
	{
		private const int Width = 720;
		private const int Height = 560;

		private LegacyUIAnimationObjectNew _animObject;
		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private CharacterData _chara;
		private NetworkCommandBuffer _sendBuffer;
		private CustomText _titleText;
		private CustomText _infoText;
		private LegacyUIRawImageButton[] _deckButtons;
		private LegacyUIRawImageButton[] _slotButtons;
		private List<LegacyUIRawImageButton> _haveButtons = new List<LegacyUIRawImageButton>();
		private LegacyUIRawImageButton _removeButton;
		private LegacyUIRawImageButton _decideButton;
		private List<UISkillListData> _list = new List<UISkillListData>();
		/// <summary>
		/// Working copies of every deck's skill ids. 0 marks an empty slot.
		/// </summary>
		private int[][] _decks;
		private int _deckIndex;
		/// <summary>
		/// Slot that the next chosen skill fills; Refresh draws it highlighted.
		/// </summary>
		private int _slotIndex;
		private LegacyUIRawImageButton _sortButton;
		/// <summary>
		/// Index into both SortMessages and SortOrders, which are read at the same position.
		/// </summary>
		private int _sortIndex;

		// the orders the sort button turns through, each with its name (SkillMenuMsgNo 1311 default, 1301 obtained, ...)
		private static readonly int[] SortMessages = { 1311, 1312, 1301, 1302, 1303, 1304, 1305, 1306, 1307, 1308 };
		private static readonly System.Comparison<UISkillListData>[] SortOrders = {
			UISkillListSort.CompareByIdAsc, UISkillListSort.CompareByIdDesc, UISkillListSort.CompareByObtainedTimeAsc, UISkillListSort.CompareByObtainedTimeDesc,
			UISkillListSort.CompareByRareRankAsc, UISkillListSort.CompareByRareRankDesc, UISkillListSort.CompareByLevelAsc, UISkillListSort.CompareByLevelDesc,
			UISkillListSort.CompareByAttackAsc, UISkillListSort.CompareByAttackDesc,
		};

		public LegacyUISkillDeckEdit(UICanvas uiCanvas, FieldMessageResource message, MasterDatas masterDatas, CharacterData chara, NetworkCommandBuffer sendBuffer, LegacyUICreator uiCreator)
		{
			_message = message;
			_masterDatas = masterDatas;
			_chara = chara;
			_sendBuffer = sendBuffer;
			StatusSkill skill = chara.status.statusSkill;
			_decks = new int[skill.skillDecks.Length][];
			for (int i = 0; i < _decks.Length; i++) {
				// Cloned so edits leave the character's status alone until Decide.
				_decks[i] = (int[])skill.skillDecks[i].skillIds.Clone();
			}
			_deckIndex = skill.currentSkillDeckIndex;

			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "SkillDeckEdit");
			_animObject.SetSize(Width, Height);
			RectTransform parent = _animObject.GetTransform();
			Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
			var window = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			window.SetParent(parent);
			window.SetImage(texture);
			window.SetUVPixel(512, 512, 88, 88);
			window.SetNinePatchBorder(40, 40, 40, 40);
			window.SetSize(Width, Height);
			_titleText = CreateText(parent, uiCreator, 24, Height / 2 - 40);
			_infoText = CreateText(parent, uiCreator, 20, -Height / 2 + 40);

			_deckButtons = new LegacyUIRawImageButton[_decks.Length];
			for (int i = 0; i < _decks.Length; i++) {
				// Deck tabs step 140 pixels apart, starting at x -140 (three decks sit at -140, 0
				// and 140).
				_deckButtons[i] = CreateButton(parent, uiCreator, texture, (i + 1).ToString(), -140 + i * 140, Height / 2 - 100);
			}
			// Every deck is read with as many slots as the first deck has.
			_slotButtons = new LegacyUIRawImageButton[_decks[0].Length];
			for (int i = 0; i < _slotButtons.Length; i++) {
				// Three slots per row at x -200, 0 and 200, each further row 72 pixels lower.
				_slotButtons[i] = CreateButton(parent, uiCreator, texture, string.Empty, -200 + (i % 3) * 200, Height / 2 - 180 - (i / 3) * 72);
			}
			StatusSkill statusSkill = chara.status.statusSkill;
			for (int i = 0; i < statusSkill.haveSkillNum; i++) {
				UniqueSkillData have = statusSkill.haveSkills[i];
				SkillData data = masterDatas.masterSkillData.GetById(have.skillId);
				// Skills with no master entry are left out. cardIndex keeps the position in
				// haveSkills.
				if (data != null) {
					_list.Add(new UISkillListData(i, have, data) { cardIndex = i });
				}
			}
			_list.Sort(UISkillListSort.CompareByIdAsc);
			for (int i = 0; i < _list.Count; i++) {
				_list[i].buttonIndex = i;
				// Attack is the damage rate at the owned level; Refresh sums it over the deck.
				_list[i].attack = _list[i].masterData.GetDamageRate(_list[i].uniqueData.level);
				_haveButtons.Add(CreateButton(parent, uiCreator, texture, _list[i].masterData.name, -200 + (i % 3) * 200, -40 - (i / 3) * 72));
			}
			_removeButton = CreateButton(parent, uiCreator, texture, message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_HAVE_LIST_BUTTON_REMOVE), 160, -Height / 2 + 100);
			_decideButton = CreateButton(parent, uiCreator, texture, message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_INPUT_NUMBER_DECISION), 300, -Height / 2 + 100);
			_sortButton = CreateButton(parent, uiCreator, texture, message.skillMenuMessage.GetMessage(SortMessages[0]), -300, -Height / 2 + 100);
			_animObject.SetActive(true);
			Refresh();
		}

		internal static CustomText CreateText(RectTransform parent, LegacyUICreator uiCreator, int fontSize, float y)
		{
			var text = uiCreator.CreateText();
			text.transform.SetParent(parent, false);
			text.rectTransform.SetAnchor(RectTransformAnchor.Center);
			text.alignment = TextAnchor.MiddleCenter;
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(fontSize);
			// Width minus a 40-pixel margin on each side, one line high, centred at height y.
			text.rectTransform.sizeDelta = new Vector2(Width - 80, 32);
			text.rectTransform.anchoredPosition = new Vector2(0.0f, y);
			return text;
		}

		private static LegacyUIRawImageButton CreateButton(RectTransform parent, LegacyUICreator uiCreator, Object texture, string text, float x, float y)
		{
			LegacyUIRawImageButton button = uiCreator.CreateChoiceButton(parent, texture, 128, 64, text);
			button.SetPosition(x, y);
			return button;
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
			// Pushes are handled in this order within a frame. Changing deck moves the cursor back
			// to the first slot.
			for (int i = 0; i < _deckButtons.Length; i++) {
				if (_deckButtons[i].GetPushedFlag()) {
					_deckIndex = i;
					_slotIndex = 0;
					Refresh();
				}
			}
			for (int i = 0; i < _slotButtons.Length; i++) {
				if (_slotButtons[i].GetPushedFlag()) {
					_slotIndex = i;
					Refresh();
				}
			}
			for (int i = 0; i < _haveButtons.Count; i++) {
				if (_haveButtons[i].GetPushedFlag()) {
					// Button i always stands for _list[i], because Sort relabels the buttons
					// instead of moving them.
					SetSkill(_list[i].masterData.id);
				}
			}
			if (_removeButton.GetPushedFlag()) {
				_decks[_deckIndex][_slotIndex] = 0;
				Refresh();
			}
			if (_decideButton.GetPushedFlag()) {
				Decide();
			}
			if (_sortButton.GetPushedFlag()) {
				// There are ten orders, so after the last (9) it wraps back to 0.
				_sortIndex = (_sortIndex + 1) % SortOrders.Length;
				Sort();
			}
		}

		private void Sort()
		{
			System.Comparison<UISkillListData> order = SortOrders[_sortIndex];
			// List.Sort is not stable, so ties fall back to ascending id to keep the order the
			// same on every press.
			_list.Sort((a, b) => order(a, b) != 0 ? order(a, b) : UISkillListSort.CompareByIdAsc(a, b));
			for (int i = 0; i < _list.Count; i++) {
				_list[i].buttonIndex = i;
				_haveButtons[i].SetText(_list[i].masterData.name);
			}
			_sortButton.SetText(_message.skillMenuMessage.GetMessage(SortMessages[_sortIndex]));
			Refresh();
		}

		/// <summary>
		/// Sets the skill in the chosen slot (moved from where the deck had it) and goes on to the next slot.
		/// </summary>
		private void SetSkill(int skillId)
		{
			int[] deck = _decks[_deckIndex];
			// With deck [5, 0, 7], cursor 0 and skill 7: 7 is found at 2 and cleared, slot 0 gets
			// 7, giving [7, 0, 0], and the cursor moves to 1. After the last slot the cursor wraps
			// to 0.
			int at = System.Array.IndexOf(deck, skillId);
			if (at >= 0) {
				deck[at] = 0;
			}
			deck[_slotIndex] = skillId;
			_slotIndex = (_slotIndex + 1) % deck.Length;
			Refresh();
		}

		private void Decide()
		{
			int[] deck = _decks[_deckIndex];
			if (System.Array.TrueForAll(deck, id => id == 0)) {
				_infoText.text = _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_DECK_CHECK_MESSAGE);
				return;
			}
			StatusSkill statusSkill = _chara.status.statusSkill;
			SkillDeck skillDeck = statusSkill.skillDecks[_deckIndex];
			// A clone is stored, so later edits in the panel stay local until the next Decide.
			skillDeck.skillIds = (int[])deck.Clone();
			// This makes Refresh mark the deck's title with " *".
			statusSkill.currentSkillDeckIndex = _deckIndex;
			_sendBuffer.SendDeckChoice(_chara.id, _deckIndex, _deckIndex, skillDeck);
			Refresh();
		}

		private void Refresh()
		{
			int[] deck = _decks[_deckIndex];
			int attack = 0;
			for (int i = 0; i < _slotButtons.Length; i++) {
				// An id with no entry in _list shows as the empty-slot text and adds 0 to the
				// total.
				UISkillListData data = _list.Find(d => d.masterData.id == deck[i]);
				_slotButtons[i].SetText(data != null ? data.masterData.name : _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_DECK_LIST_EMPTY));
				// The cursor slot is drawn in the disabled colour to mark it.
				_slotButtons[i].SetEnableControlColor(i != _slotIndex);
				attack += data != null ? data.attack : 0;
			}
			for (int i = 0; i < _list.Count; i++) {
				// Skills already in the deck are drawn greyed.
				_list[i].isEquip = System.Array.IndexOf(deck, _list[i].masterData.id) >= 0;
				_haveButtons[i].SetEnableControlColor(!_list[i].isEquip);
			}
			_titleText.text = TextUtil.Replace(_message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_INFO_DECK_NAME), _chara.name, _deckIndex + 1)
				+ (_deckIndex == _chara.status.statusSkill.currentSkillDeckIndex ? " *" : string.Empty);
			_infoText.text = TextUtil.Replace(_message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_DECK_LIST_TOTAL_ATTACK), attack);
		}
	}
}
