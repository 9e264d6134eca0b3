/*
 * A side-panel menu with three pages plus Back, whose number is passed to the base constructor.
 * PushButtons adds the three page buttons. Opening a page first closes whatever screen is open, so
 * at most one of _deckEdit and _levelUp exists at a time. UpdateMenu updates whichever screen
 * exists, and OnClose destroys both. Server results for a skill level-up reach the open level-up
 * screen through OnRecvInventoryUpdateEvent.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The skill menu: edit the player's and the partner's skill decks and level skills up, one side panel page each.
	/// </summary>
	public class SkillMenuMain : SidePanelMenuMain
	{
		private enum MenuType { EditPlayerDeck, EditPartnerDeck, LevelUp, Back }

		private SaveData _saveData;
		private UserData _userData;
		private LegacyUICreator _uiCreator;
		private MasterDatas _masterDatas;
		private LegacyUISkillDeckEdit _deckEdit;
		private LegacyUISkillLevelUp _levelUp;

		public SkillMenuMain()
			: base((int)MenuType.Back)
		{
		}

		/// <summary>
		/// The fields are stored before Begin, so they are already set when OnSelect later builds a
		/// screen from them.
		/// </summary>
		public void Start(FieldContext fieldContext, FieldResource fieldResource, SaveData saveData, UserData userData, CharacterManager characterManager, LegacyUICreator uiCreator, MasterDatas masterDatas)
		{
			_saveData = saveData;
			_userData = userData;
			_uiCreator = uiCreator;
			_masterDatas = masterDatas;
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.EditPlayerDeck, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_EDIT_PLAYER_DECK));
			panelData.PushButtonData((int)MenuType.EditPartnerDeck, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_EDIT_PARTNER_DECK));
			panelData.PushButtonData((int)MenuType.LevelUp, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_LEVELUP));
			return (int)MenuType.EditPlayerDeck;
		}

		/// <summary>
		/// A page opens its screen in place of the one open: the deck of the player or the partner, or the level-up of the player's skills.
		/// </summary>
		protected override void OnSelect(int tag)
		{
			// Closing first destroys the previous screen before the new one is created.
			OnClose();
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			if (tag == (int)MenuType.LevelUp) {
				_levelUp = new LegacyUISkillLevelUp(canvas, _message, _masterDatas, _saveData.GetPlayer(), _userData.inventory, _fieldContext.sendBuffer, _uiCreator);
			}
			else {
				// Any tag other than LevelUp and EditPartnerDeck opens the player's deck.
				CharacterData chara = tag == (int)MenuType.EditPartnerDeck ? _saveData.GetPartner() : _saveData.GetPlayer();
				// A character without a status gets no deck screen, and the page stays empty.
				if (chara.status != null) {
					_deckEdit = new LegacyUISkillDeckEdit(canvas, _message, _masterDatas, chara, _fieldContext.sendBuffer, _uiCreator);
				}
			}
		}

		protected override void UpdateMenu()
		{
			if (_deckEdit != null) {
				_deckEdit.Update();
			}
			if (_levelUp != null) {
				_levelUp.Update();
			}
		}

		protected override void OnClose()
		{
			if (_deckEdit != null) {
				_deckEdit.Destroy();
				_deckEdit = null;
			}
			if (_levelUp != null) {
				_levelUp.Destroy();
				_levelUp = null;
			}
		}

		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			// Only SkillLevelUp trades count, and only while the level-up screen is open. It
			// receives true when the response code is NO_ERROR.
			if (_levelUp != null && packet.tradeType == TradeType.SkillLevelUp) {
				_levelUp.OnRecvLevelUp(packet.responseCode == InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR);
			}
		}
	}
}
