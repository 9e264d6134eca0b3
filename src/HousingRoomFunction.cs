// A room function, named by the recordLists index of MasterHousingRoomUnlockData that lists it.
namespace Briletro
{
	public enum HousingRoomFunction
	{
		RoomSize = HousingUnlockCategory.RoomGrade
	}
}
