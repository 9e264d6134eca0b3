/*
 * Holds which bond the player is active in, with its name and the player's role. An ID of 0 means
 * no bond, and IsLeader is true only with a nonzero ID and the leader role.
 */
namespace Briletro
{
	/// <summary>
	/// 今アクティブにしている絆: ID(0 は無所属)、名前、自分の権限。
	/// </summary>
	public class ActiveBondData
	{
		public int activeBondID;
		public string activeBondName = "";
		public BondRoleCategory activeBondRole = BondRoleCategory.BOND_MEMBER;
		public int unreadNum;

		public bool IsActiveBond()
		{
			return activeBondID != 0;
		}

		public bool IsLeader()
		{
			return IsActiveBond() && activeBondRole == BondRoleCategory.BOND_LEADER;
		}

		// BondGetActiveEvent の内容を反映
		public void Set(int bondId, BondRoleCategory role)
		{
			// A nonzero ID keeps the previous name, so the name must be set separately when
			// switching bonds.
			activeBondID = bondId;
			activeBondRole = role;
			if (bondId == 0) activeBondName = "";	// 除名などで無所属になった: 名前も消す
		}

		// 脱退: 無所属に戻す
		public void Leave()
		{
			activeBondID = 0;
			activeBondName = "";
			activeBondRole = BondRoleCategory.BOND_MEMBER;
		}
	}
}
