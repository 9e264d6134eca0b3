// Room size bits: a blueprint lists the sizes it fits, a room the sizes unlocked.
namespace Briletro
{
	[System.Flags]
	public enum HousingRoomSizeFlag
	{
		None = 0
	}
}
