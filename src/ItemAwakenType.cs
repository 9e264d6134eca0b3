// Kind of awakening item an item record is.
namespace Briletro
{
	public enum ItemAwakenType
	{
		None
	}
}
