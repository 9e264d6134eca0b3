// Housing room grade as the server sends it (a byte); grade N is room size bit N-1.
namespace Briletro
{
	public enum HousingRoomGrade : byte
	{
		None = 0,
		Small = 1,
	}
}
