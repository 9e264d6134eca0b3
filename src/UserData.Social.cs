// UserData's friend, block-list and bond parts.
namespace Briletro
{
	public partial class UserData
	{
		/// <summary>
		/// Each part starts as a new empty instance, so these fields are non-null from construction
		/// unless something reassigns them.
		/// </summary>
		public ActiveBondData activeBondData = new ActiveBondData();
		public FriendListData friendListData = new FriendListData();
		public FriendTalkParamData friendTalkParamData = new FriendTalkParamData();
		public BondTalkParamData bondTalkParamData = new BondTalkParamData();
		public UserBlockListData blockList = new UserBlockListData();
	}
}
