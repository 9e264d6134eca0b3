using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The skill menu: edit the player's and the partner's skill decks and level skills up, one side panel page each.
	/// </summary>
	public class SkillMenuMain : SidePanelMenuMain
	{
		private enum MenuType { EditPlayerDeck, EditPartnerDeck, LevelUp, Back }

		public SkillMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(FieldContext fieldContext, FieldResource fieldResource, SaveData saveData, UserData userData, CharacterManager characterManager, LegacyUICreator uiCreator, MasterDatas masterDatas)
		{
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.EditPlayerDeck, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_EDIT_PLAYER_DECK));
			panelData.PushButtonData((int)MenuType.EditPartnerDeck, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_EDIT_PARTNER_DECK));
			panelData.PushButtonData((int)MenuType.LevelUp, SideMenuIcon.Skill, _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_SIDE_MENU_LEVELUP));
			return (int)MenuType.EditPlayerDeck;
		}
	}
}
