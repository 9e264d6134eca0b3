// One compose slot of the item synthesis screen: the slot it shows, and whether it takes presses.
namespace Briletro
{
	public class LegacyUIItemSynthesisButton : LegacyUITableViewItemBase
	{
		public UIComposeEachSlot itemData;

		private bool _enabled = true;

		public void SetEnabled(bool b)
		{
			_enabled = b;
		}
	}
}
