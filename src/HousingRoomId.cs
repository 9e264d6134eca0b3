// Housing room exterior: the wall, floor, ceiling and landscape parts a room is built with.
namespace Briletro
{
	public struct HousingRoomId
	{
		public int wallId;
		public int floorId;
		public int ceilingId;
		public int landscapeId;
	}
}
