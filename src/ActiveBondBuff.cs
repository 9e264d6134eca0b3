using System.Collections.Generic;

namespace Briletro
{
	// 有効な絆バフの一覧 (サーバーの BondBuffList で届く)
	public class ActiveBondBuff
	{
		public List<ActiveBondBuffData> buffList = new List<ActiveBondBuffData>();
	}

	// 絆バフ 1 件: 能力効果 ID と残り秒数
	public class ActiveBondBuffData
	{
		public int bondBuffId;
		public int remainingTimeSec;
	}
}
