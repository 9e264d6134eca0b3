/*
 * Fills the shared popup once with four NPC shop sort entries: id and rarity, each ascending and
 * descending.
 */
namespace Briletro
{
	/// <summary>
	/// Sort popup for the NPC shop's goods: by id or by rarity, either way.
	/// </summary>
	public class LegacyUISortFilterNpcShop : LegacyUISortFilterBase
	{
		/// <summary>
		/// Goes from 0 to 1 on the first build and is never reset, so later calls leave the popup's
		/// entries as they are.
		/// </summary>
		private int _createdText;

		public LegacyUISortFilterNpcShop(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(type, uiCanvas, message, uiCreator)
		{
		}

		public void CreateNpcShopSortText()
		{
			if (_createdText != 0) return;
			_createdText = 1;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(601));
			Message msg = _message.fieldMessage;
			_popup.AddSortFilter((int)NpcShopSortType.IdAsc, msg.GetMessage(5811));
			_popup.AddSortFilter((int)NpcShopSortType.IdDesc, msg.GetMessage(5812));
			_popup.AddSortFilter((int)NpcShopSortType.RareRankAsc, msg.GetMessage(5813));
			_popup.AddSortFilter((int)NpcShopSortType.RareRankDesc, msg.GetMessage(5814));
		}
	}
}
