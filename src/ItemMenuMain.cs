using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The item menu: the bag's items to use, sort or discard. An item that opens another screen (status, teleport, beauty salon, rename, web shop) ends the menu with that screen in GetResult, holding the item to use once that screen is done.
	/// </summary>
	public class ItemMenuMain : SidePanelMenuMain
	{
		public enum MenuResult
		{
			None,
			Status,
			Teleport,
			BeautySalonForPlayer,
			BeautySalonForPartner,
			PlayerRename,
			PartnerRename,
			OddEyeBeautySalonForPlayer,
			OddEyeBeautySalonForPartner,
			WebShop
		}

		private enum MenuType { Item, Back }

		private ItemMenuResult _result = new ItemMenuResult();

		public ItemMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			Begin(fieldContext);
		}

		public void GetResult(out ItemMenuResult result)
		{
			result = _result;
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.Item, SideMenuIcon.Item, _message.itemMenuMessage.GetMessage(1));
			return (int)MenuType.Item;
		}
	}
}
