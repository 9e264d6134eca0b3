// Message numbers of the housing NPC UI message table (housingNpcuiMessage): the housing menus read their texts by these.
namespace Briletro
{
	public static class MsgStorage
	{
		// Numbered from 13001, past the table's other ids (from 0 they took the menu's 2 编辑房间 and 3 参观房间).
		public enum StorageMsgId
		{
			Blueprint_MaterialTitle = 13001,
			Blueprint_MaterialCaution,
			HousingContinuousMenuTitle,
			HousingLocateDefault,
			HousingLocateContinuous,
			HousingLocateErase,
			CaseOK,
			HousingDeleteAllMenu,
			HousingDeleteSpaceMenu,
			HousingDeleteFurnitureMenu,
			HousingDeleteNpcMenu,
		}
	}
}
