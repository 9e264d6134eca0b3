/*
 * The start packet sets the expected page count and discards anything buffered; each list packet
 * appends its items and counts as one page, and PopInventoryAllGetEvent hands back the merged
 * event and resets.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// ドレッサーの分割転送をまとめる。開始通知のページ数だけリストが届いたら1つのイベントにする
	/// </summary>
	public class MergingDresserDividedTransEvent
	{
		/// <summary>
		/// -1 means no transfer has been announced.
		/// </summary>
		private int _pageNum = -1;
		private int _receivedPages;
		private List<ItemDataPacketParameter> _items = new List<ItemDataPacketParameter>();

		public void OnRecvDresserDividedTransEvent(DresserDividedTransEvent packet)
		{
			_pageNum = packet.pageNum;
			_receivedPages = 0;
			_items.Clear();
		}

		public void OnRecvItemDresserListDividedTransEvent(ItemDresserListDividedTransEvent packet)
		{
			if (packet.items != null) _items.AddRange(packet.items);
			// A page with null items still counts toward the total.
			++_receivedPages;
		}

		// 全ページ揃ったときだけ返し、次の転送に備えて空にする
		public ItemDresserListEvent PopInventoryAllGetEvent()
		{
			// Example: pageNum 3 returns null after two lists and the merged event after the
			// third; pageNum 0 returns an empty event at once.
			if (_pageNum < 0 || _receivedPages < _pageNum) return null;
			var getEvent = new ItemDresserListEvent { items = _items.ToArray() };
			_pageNum = -1;
			_receivedPages = 0;
			_items.Clear();
			return getEvent;
		}
	}
}
