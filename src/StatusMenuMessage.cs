// Message numbers of status_menu.msg for the equipment item list.
namespace Briletro
{
	public static class StatusMenuMessage
	{
		// Nothing in src fixes these numbers: numbered from 16101 (past every number the status
		// screens use) in the order UIEquipItemListMenu first uses them.
		public static class Uni
		{
			public const int EMPTY_MESSSAGE_LISTBOX = 16101;
			public const int LIST_EMPTY_MISSION_COMPLETE = 16102;
			public const int UNEQUIPMENT = 16103;
			public const int EQUIPMENT = 16104;
		}
	}
}
