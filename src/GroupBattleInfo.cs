/*
 * Tracks three flags for a group battle. It becomes active once a state event arrives, started
 * once SetBattleStart is called, and in the lobby map when the given map matches a group-battle
 * entry's map in master data. Clear resets all three.
 */
namespace Briletro
{
	public class GroupBattleInfo
	{
		private bool isActive;
		private bool isBattleStarted;
		private bool isInLobbyMap;

		public GroupBattleInfo()
		{
		}

		public void Clear()
		{
			isActive = false;
			isBattleStarted = false;
			isInLobbyMap = false;
		}

		public bool IsActive()
		{
			return isActive;
		}

		public bool IsBattleStarted()
		{
			return isBattleStarted;
		}
		public void SetBattleStart()
		{
			isBattleStarted = true;
		}

		public bool IsInLobbyMap()
		{
			return isInLobbyMap;
		}
		/// <summary>
		/// Any mismatch, including an unknown contentId or another category, clears the flag.
		/// </summary>
		public void SetInLobbyMap( int mapId, int contentId, MasterDatas masterDatas )
		{
			GroupFinderData contentData = masterDatas.masterGroupFinderData.GetById( contentId );
			if( contentData != null ) {
				if( contentData.contentCategory == GroupFinderContentCategory.GroupBattle ) {
					if( contentData.mapId == mapId ) {
						isInLobbyMap = true;
						return;
					}
				}
			}

			isInLobbyMap = false;
		}

		public void OnRecvGroupBattleStateInfo(GroupBattleEvent packet)
		{
			isActive = true;
		}
	}
}
