using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The item synthesis menu: pick a recipe and make its item. Opening asks the server for the recipe list; IsTransitionCourse tells the field to open the course shop after closing.
	/// </summary>
	public class ItemSynthesisMenuMain : SidePanelMenuMain
	{
		private enum MenuType { Recipe, Back }

		private bool _transitionCourse;

		public ItemSynthesisMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(FieldContext fieldContext, Authenticate authenticate, ItemSynthesisTutorialMain tutorial, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			Begin(fieldContext);
		}

		public bool IsTransitionCourse()
		{
			return _transitionCourse;
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			_fieldContext.sendBuffer.SendRecipeList();
			panelData.PushButtonData((int)MenuType.Recipe, SideMenuIcon.Item, _message.itemSynthesisMenuMessage.GetMessage(1));
			return (int)MenuType.Recipe;
		}
	}
}
