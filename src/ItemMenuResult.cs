namespace Briletro
{
	/// <summary>
	/// What the item menu ended with: the screen to open next, and the item to use up once that
	/// screen is done (null when none).
	/// </summary>
	public class ItemMenuResult
	{
		public ItemMenuMain.MenuResult menuResult;
		public UniqueItemData noUseItem;
	}
}
