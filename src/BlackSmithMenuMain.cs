using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The blacksmith: build equipment up or break its level limit, starting on the page the field asks for. IsBootSystemMenu tells the field whether it was opened from the system menu.
	/// </summary>
	public class BlackSmithMenuMain : SidePanelMenuMain
	{
		private enum MenuType { BuildUp, LimitBreak, Back }

		private bool _bootSystemMenu;
		private BlackSmithBootType _firstPage;

		public BlackSmithMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(bool bootSystemMenu, FieldContext fieldContext, CharacterManager characterManager, UpdateAvatar updateAvatar, FieldResource fieldResource, LegacyUICreator uiCreator, BlackSmithBootType firstPage, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData)
		{
			_bootSystemMenu = bootSystemMenu;
			_firstPage = firstPage;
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
	}
}
