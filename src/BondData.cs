/*
 * Holds a bond's status as last sent by the server, copied in by FromPacket from a
 * contribution-info event.
 */
namespace Briletro
{
	/// <summary>
	/// 絆(ギルド)の状態: 名前、レベル、人数、貢献(ゼル・ポイント)と次のレベルまでの残り。
	/// </summary>
	public class BondData
	{
		public int bondId;
		public string name = "";
		public int bondLevel;
		public int maxBondLevel;
		public int memberCount;
		public int memberMax;
		public long totalContribution;
		public long totalPoint;
		public int needNextZell;
		public int needNextPoint;

		public void FromPacket(BondContributionInfoEvent packet)
		{
			// Without bond info the previous bond fields stay. The two remaining-to-next-level
			// values are always replaced.
			if (packet.bond != null)
			{
				bondId = packet.bond.BondID;
				name = packet.bond.Name;
				bondLevel = packet.bond.BondLevel;
				maxBondLevel = packet.bond.MaxBondLevel;
				memberCount = packet.bond.MemberCount;
				memberMax = packet.bond.MemberMax;
				totalContribution = packet.bond.TotalContribution;
				totalPoint = packet.bond.TotalPoint;
			}
			needNextZell = packet.needNextZell;
			needNextPoint = packet.needNextPoint;
		}
	}
}
