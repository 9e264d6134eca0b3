// What a housing unlock element opens; also the index of MasterHousingRoomUnlockData.recordLists
// (0 floor, 1 wall, 2 ceiling, 3 landscape, 4 room grade, 10 room expansion).
namespace Briletro
{
	public enum HousingUnlockCategory
	{
		Floor = 0,
		Wall = 1,
		Ceiling = 2,
		Landscape = 3,
		RoomGrade = 4,
		RoomExpand = 10
	}
}
