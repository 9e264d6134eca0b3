/*
 * Fills the shared popup once with six present box sort entries, labelled with the same field
 * messages that the item and NPC shop sorts use for their matching orders.
 */
namespace Briletro
{
	/// <summary>
	/// Sort popup for the present box: by time received, id or rarity, either way.
	/// </summary>
	public class LegacyUISortFilterPresentBox : LegacyUISortFilterBase
	{
		/// <summary>
		/// Is 0 until the first build and then 1; nothing resets it, so the entries are built only
		/// once per instance.
		/// </summary>
		private int _createdText;

		public LegacyUISortFilterPresentBox(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(type, uiCanvas, message, uiCreator)
		{
		}

		public void CreatePresentBoxSortText()
		{
			if (_createdText != 0) return;
			_createdText = 1;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(601));
			Message msg = _message.fieldMessage;
			// 新しい順 / 古い順
			_popup.AddSortFilter((int)PresentBoxSortType.ObtainedTimeDesc, msg.GetMessage(5801));
			_popup.AddSortFilter((int)PresentBoxSortType.ObtainedTimeAsc, msg.GetMessage(5802));
			_popup.AddSortFilter((int)PresentBoxSortType.IdAsc, msg.GetMessage(5811));
			_popup.AddSortFilter((int)PresentBoxSortType.IdDesc, msg.GetMessage(5812));
			_popup.AddSortFilter((int)PresentBoxSortType.RareRankAsc, msg.GetMessage(5813));
			_popup.AddSortFilter((int)PresentBoxSortType.RareRankDesc, msg.GetMessage(5814));
		}
	}
}
