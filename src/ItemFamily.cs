// Item family of an item record (read from the item master as a short); no value is named in code.
namespace Briletro
{
	public enum ItemFamily
	{
		None
	}
}
