/*
 * The start packet is kept whole so its bag size and currency values can be copied into the merged
 * event; list packets append items and count pages, and a complete pop resets for the next
 * transfer. Lists arriving before a start packet are dropped when it arrives.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// インベントリの分割転送をまとめる。開始通知のページ数だけ鞄リストが届いたら1つの InventoryAllGetEvent にする
	/// </summary>
	public class MergingInventoryDividedTransEvent
	{
		/// <summary>
		/// Null while no transfer is in progress; the pop checks it before reading pageNum.
		/// </summary>
		private InventoryDividedTransEvent _start;
		private int _receivedPages;
		private List<ItemDataPacketParameter> _items = new List<ItemDataPacketParameter>();

		public void OnRecvInventoryDividedTransEvent(InventoryDividedTransEvent packet)
		{
			_start = packet;
			_receivedPages = 0;
			_items.Clear();
		}

		public void OnRecvItemBagDividedTransEvent(ItemBagDividedTransEvent packet)
		{
			if (packet.items != null) _items.AddRange(packet.items);
			// A page whose items are null still counts as received.
			++_receivedPages;
		}

		// 全ページ揃ったときだけ返し、次の転送に備えて空にする
		public InventoryAllGetEvent PopInventoryAllGetEvent()
		{
			// Example: pageNum 2 gives null after one bag list and the merged event after the
			// second.
			if (_start == null || _receivedPages < _start.pageNum) return null;
			var getEvent = new InventoryAllGetEvent();
			getEvent.itemBag = new ItemBagPacketParameter { bagMax = _start.bagMax, itemDatas = _items.ToArray() };
			getEvent.gold = _start.gold;
			getEvent.gem = _start.gem;
			getEvent.kariGold = _start.kariGold;
			getEvent.casinoMedal = _start.casinoMedal;
			getEvent.likePoint = _start.likePoint;
			_start = null;
			_receivedPages = 0;
			_items.Clear();
			return getEvent;
		}
	}
}
