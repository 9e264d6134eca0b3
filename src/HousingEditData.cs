/*
 * Plain container for a saved room: its object list plus exterior ids, music id and name, with all
 * but the list set directly by callers.
 */
using UnityEngine;

namespace Briletro
{
	public class HousingEditData
	{
		HousingEditObjectData[] _aObjectData;
		public int		ceilingId;
		public int		floorId;
		public int		wallId;
		public int		landscapeId;
		public int		bgmId;
		public string	roomName;

		public HousingEditData(HousingEditObjectData[] _room_data)
		{
			_aObjectData = _room_data;
		}

		public HousingEditObjectData[] aObjectData
		{
			get{ return _aObjectData; }
		}
	}
}
