using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The partner build-up menu: build the partner up, break its limit or reset it. Opening asks the server for the partner's build state.
	/// </summary>
	public class PartnerBuildUpMenuMain : SidePanelMenuMain
	{
		private enum MenuType { Build, LimitBreak, Reset, Back }

		public PartnerBuildUpMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(CharacterLoader characterLoader, CharacterManager characterManager, IResource presentEffectResource, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			_fieldContext.sendBuffer.SendPartnerBuildState();
			panelData.PushButtonData((int)MenuType.Build, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_BUILD));
			panelData.PushButtonData((int)MenuType.LimitBreak, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_LIMITBREAK));
			panelData.PushButtonData((int)MenuType.Reset, SideMenuIcon.Character, _message.partnerBuildupMenuMessage.GetMessage(PartnerBuildupMenuMsgNo.PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_RESET));
			return (int)MenuType.Build;
		}
	}
}
