/*
 * Holds the delivery box list from one packet and the total count from another, and lowers the
 * counts together when an entry is removed by box ID.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class PresentBox
	{
		public PresentBox ()
		{

		}

		public void FromPacket (ReferenceDeliveryBoxEvent packet)
		{
			// Replaces the list and the item count on each call, leaving the total from
			// NumberDeliveryBoxEvent untouched.
			_items = new List<LoginBonusParameter> (packet.BonusItems.Length);
			_itemNum = packet.BonusItems.Length;
			_filterdItemNum = packet.FilterdDeliveryBoxNum;
			for (int i = 0; i < _itemNum; i++) {
				var item = packet.BonusItems [i];
				_items.Add (item);
			}
		}
		public void FromPacket (NumberDeliveryBoxEvent packet)
		{
			_maxNum = packet.Number;
		}
		
		/// <summary>
		/// Reads the list directly, so it fails before the first FromPacket and on an out-of-range
		/// index.
		/// </summary>
		public LoginBonusParameter GetByIndex (int index)
		{
			return _items [index];
		}

		public LoginBonusParameter GetById (long boxId)
		{
			for (int i = 0, count = _items.Count; i < count; i++) {
				var item = _items [i];
				if (item.BoxId == boxId) {
					return item;
				}
			}
			return null;
		}

		public int GetItemCount ()
		{
			return _itemNum;
		}

		public int GetMaxItemCount()
		{
			return _maxNum;
		}

		public int GetFilterdMaxItemCount()
		{
			return _filterdItemNum;
		}

		/// <summary>
		/// Removes only the first entry with the given box ID and lowers all three counts. The
		/// total and filtered counts stop at zero, and an unknown ID changes nothing.
		/// </summary>
		public void RemoveItem (long boxId)
		{
			for (int i = 0, count = _items.Count; i < count; i++) {
				var item = _items [i];
				if (item.BoxId == boxId) {
					_items.RemoveAt (i);
					_itemNum--;
					if (_maxNum > 0) {
						_maxNum--;
					}
					if (_filterdItemNum > 0) {
						_filterdItemNum--;
					}
					break;
				}
			}
		}

		private List<LoginBonusParameter> _items;
		private int _itemNum;
		private int _maxNum;
		private int _filterdItemNum;
	}
}
