// Message numbers of the housing NPC UI message table (housingNpcuiMessage): the housing menus read their texts by these.
namespace Briletro
{
	public static class MsgStorage
	{
		public enum StorageMsgId
		{
			Blueprint_MaterialTitle,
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
