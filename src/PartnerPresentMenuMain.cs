using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The menu for giving the partner a present.
	/// </summary>
	public class PartnerPresentMenuMain : SidePanelMenuMain
	{
		private enum MenuType { Present, Back }

		public PartnerPresentMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, FieldTutorialContext tutorialContext, LegacyUICreator uiCreator)
		{
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.Present, SideMenuIcon.Character, _message.presentMenuMessage.GetMessage(1));
			return (int)MenuType.Present;
		}
	}
}
