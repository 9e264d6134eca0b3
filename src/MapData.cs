/*
 * Holds one map's settings: ids, floor, distance, model and asset names, collision bounds, minimap
 * padding, day/night flags and BGM ids. GetFullPath builds the model path from filename.
 */
using UnityEngine;

namespace Briletro
{
	public class MapData : IdData
	{
		public int placeId;
		public int nameId;
		public int warpMapPosId;
		public int floor;
		public int distance;
		public string filename;
		public string minimapName;
		public string waypointName;
		public int scriptId;
		public string gimmickName;
		public string actionEventName;
		public string npcName;
		public string triggerName;
		public string dynamicsName;
		public string ambientName;
		public Vector3 collisionMin;
		public Vector3 collisionMax;
		public int minimapPaddingX;
		public int minimapPaddingY;
		public MapDayNightCycleFlag dayNightCycleFlags;
		public int fieldBGMId;
		public int battleBGMId;

		/// <summary>
		/// Plain concatenation, so filename "town01" gives "models/map/town01". A null filename
		/// yields "models/map/", because C# string concatenation treats null as empty.
		/// </summary>
		public string GetFullPath()
		{
			return "models/map/" + this.filename;
		}
	}
}
