// Housing unlock master table: what an unlock costs and what it opens (room parts, grades,
// expansions). recordLists gathers the elements by HousingUnlockCategory.
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class HousingRoomUnlockElem
	{
		public HousingUnlockCategory category;
		/// <summary>
		/// The value this element opens; GetByIdWithCategory matches it against the value argument.
		/// </summary>
		public int unlockDataValue;
		/// <summary>
		/// The unlock record the element belongs to.
		/// </summary>
		public HousingRoomUnlockData unlockData;
	}

	public class HousingRoomUnlockData : IdData
	{
		public int unlockCost;
		public HousingRoomUnlockElem[] unlockElems;
	}

	public class MasterHousingRoomUnlockData
	{
		/// <summary>
		/// One list slot for each category value from 0 through RoomExpand.
		/// </summary>
		private const int CategoryMax = (int)HousingUnlockCategory.RoomExpand + 1;

		public HousingRoomUnlockData[] records;
		/// <summary>
		/// Indexed by (int)HousingUnlockCategory and rebuilt from records after every Load and
		/// Unload, so it always mirrors the current records.
		/// </summary>
		public List<HousingRoomUnlockElem>[] recordLists;

		public bool Load(UnityEngine.Object res)
		{
			TextAsset text = res as TextAsset;
			if (text == null)
			{
				Unload();
				return false;
			}
			return LoadBinary(text.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			var stream = new ByteArrayInputStream(data);

			stream.ReadInt();
			var ver = stream.ReadInt();
			switch(ver) {
			case 1: // Version1
				LoadForVersion1(stream, out records);
				break;
			default:
				Unload();
				return false;
			}
			// Lists are rebuilt here only when a known version was read; the default branch
			// rebuilds them through Unload.
			BuildLists();
			return true;
		}

		public void Unload()
		{
			records = new HousingRoomUnlockData[0];
			BuildLists();
		}

		public bool IsReady()
		{
			return records != null;
		}

		public HousingRoomUnlockData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, records);
		}

		/// <summary>
		/// The element of the category that opens value, or null.
		/// </summary>
		public HousingRoomUnlockElem GetByIdWithCategory(int value, HousingUnlockCategory category)
		{
			// Needs BuildLists to have run through a Load or Unload; before that recordLists is
			// null and this throws. Scans in record order and returns the first match.
			foreach (var elem in recordLists[(int)category]) {
				if (elem.unlockDataValue == value) {
					return elem;
				}
			}
			return null;
		}

		private void BuildLists()
		{
			// Every slot gets a list, even for categories no element uses, so a lookup never meets
			// a null list.
			recordLists = new List<HousingRoomUnlockElem>[CategoryMax];
			for (int i = 0; i < recordLists.Length; i++) {
				recordLists[i] = new List<HousingRoomUnlockElem>();
			}
			foreach (var record in records) {
				foreach (var elem in record.unlockElems) {
					// A category value above RoomExpand would index past the array and throw.
					recordLists[(int)elem.category].Add(elem);
				}
			}
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out HousingRoomUnlockData[] records)
		{
			var tmprecords = new HousingRoomUnlockData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new HousingRoomUnlockData();
				record.id = stream.ReadInt();
				record.unlockCost = stream.ReadInt();
				// The element count is one byte; each element is a category byte followed by a
				// value int.
				record.unlockElems = new HousingRoomUnlockElem[stream.ReadByte()];
				for (int k = 0; k < record.unlockElems.Length; k++) {
					var elem = new HousingRoomUnlockElem();
					elem.category = (HousingUnlockCategory)stream.ReadByte();
					elem.unlockDataValue = stream.ReadInt();
					// The back reference lets a category lookup reach the owning record's id and
					// unlockCost.
					elem.unlockData = record;
					record.unlockElems[k] = elem;
				}
				tmprecords[j] = record;
			}
			records = tmprecords;
		}
	}
}
