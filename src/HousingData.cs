// The housing room the player is in: its exterior, size, name, placed blocks and owner.
using System.Collections.Generic;

namespace Briletro
{
	public class HousingData
	{
		public int currentRoomId;
		public int ownerCharacterId;
		public bool isFavorite;
		public string roomName = string.Empty;
		public HousingRoomId roomId;
		public HousingRoomSizeFlag roomSize;
		public HousingRoomSizeFlag unlockRoomSize;
		/// <summary>The placed blocks; edit mode takes them out while it runs and puts them back.</summary>
		public List<HousingBlock> instancedBlockList = new List<HousingBlock>();
		/// <summary>Whether warp points 1 to 4 are placed.</summary>
		public bool[] isPortalLocated = new bool[4];
		public HousingRoomController roomController;
		public HousingBlockResources blockResources;
	}
}
