// What the housing room menu was opened for.
namespace Briletro
{
	public enum HousingRoomMenuType
	{
		None,
		RoomLike,
		RoomFavorite,
		RoomExit,
		RoomExitForce,
		RoomEnterError,
	}
}
