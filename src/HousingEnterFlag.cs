// Whether other players may enter a housing room.
namespace Briletro
{
	public enum HousingEnterFlag : byte
	{
		Free,
		LOCK,
	}
}
