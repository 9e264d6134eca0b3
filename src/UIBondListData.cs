/*
 * Flattens a bond's server parameters into display fields. The recruitment constructor fills only
 * the id and name, leaving the counts, level and active flag at their defaults.
 */
using UnityEngine;

namespace Briletro
{
	public class UIBondListData
	{
		public int bondId;
		public string name;
		public int memberCount;
		public int memberMax;
		public int level;
		public bool activeBond;

		public UIBondListData(BondParameter data)
		{
			bondId = data.BondID;
			name = data.Name;
			memberCount = data.MemberCount;
			memberMax = data.MemberMax;
			level = data.BondLevel;
			// Levels of zero or below are shown as 1.
			if(level <= 0)
			{
				level = 1;
			}
			activeBond = data.ActiveBond;
		}

		public UIBondListData(BondRecruitmentParameter data)
		{
			bondId = data.BondId;
			name = data.BondName;
		}
	}
}
