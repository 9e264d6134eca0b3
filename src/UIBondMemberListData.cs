using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Holds one member row's display fields, built from either a member or an applicant.
	/// Applicants get role BOND_MEMBER, a logout of 0, and their message as moodMsg. isFriend is
	/// set later by the caller.
	/// </summary>
	public class UIBondMemberListData
	{
		public int playerId;
		public string name;
		public int logOutMinute;
		
		public BondRoleCategory role;
		
		public string moodMsg;

		public bool isFriend;

		public UIBondMemberListData(BondMemberParameter data)
		{
			playerId = data.PlayerID;
			name = data.Name;
			logOutMinute = data.LogOutMinute;
			role = data.Role;
			moodMsg = data.Introduction;
		}

		public UIBondMemberListData(BondApplicationParameter data)
		{
			playerId = data.CharacterId;
			name = data.CharacterName;
			logOutMinute = 0;
			role = BondRoleCategory.BOND_MEMBER;
			moodMsg = data.Message;
		}

	}
}
