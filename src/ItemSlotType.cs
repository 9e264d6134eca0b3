// Colour of an equipment core slot (read as a byte).
namespace Briletro
{
	public enum ItemSlotType
	{
		White,
		Red,
		Blue,
		Yellow,
		Green
	}
}
