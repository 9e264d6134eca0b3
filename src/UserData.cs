// What the server tells about the signed-in user for this session: inventory, warehouse, presents,
// unlocks, channel and bond state. (Fields whose types are not written yet come later.)
using System.Collections.Generic;

namespace Briletro
{
	public partial class UserData
	{
		public Inventory inventory = new Inventory();
		public ItemWarehouse warehouse = new ItemWarehouse();
		public PresentBox presentBox = new PresentBox();
		public ComposeSlotList composeSlotList = new ComposeSlotList();
		public UsableHairDataList usableHairData = new UsableHairDataList();
		public UsableFaceDataList usableFaceData = new UsableFaceDataList();
		public UsableEmotionDataList usableEmotionData = new UsableEmotionDataList();
		public List<PartnerActionUserData> partnerActionData = new List<PartnerActionUserData>();
		public SoloMode channelType;
		public int channelId;
		public long currentPartyId;
		public int bondSlot;
		public int marketExhibitQuota;
		public bool receivedActiveBondName;
		public AlstCardInventory AlstCardInventroy = new AlstCardInventory();
		public RideList rideList = new RideList();
		public UsableStampDataList usableStampData = new UsableStampDataList();
		public CourseManager courseManager = new CourseManager();

		public bool IsSoloMode()
		{
			return channelType == SoloMode.Solo;
		}
	}
}
