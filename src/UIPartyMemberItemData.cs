/*
 * Row data for one party member; PartyMenuMain reads leave to choose leaving over removing.
 */
using UnityEngine;

namespace Briletro
{
	public class UIPartyMemberItemData
	{
		public int characterId;
		public string characterName;
		public JobData jobData;
		public int jobLevel;
		public MapData mapData;
		public int logOutMinute;
		public bool enabled;
		public bool leave;
	}
}
