using System.Collections.Generic;

namespace Briletro
{
	// 有効なフィールドバフの一覧 (サーバーの FieldBuffList / FieldBuffStart で届く)
	public class ActiveFieldBuff
	{
		public List<ActiveFieldBuffData> buffList = new List<ActiveFieldBuffData>();
	}

	// フィールドバフ 1 件: 能力効果 ID と残り秒数
	public class ActiveFieldBuffData
	{
		public int fieldBuffId;
		public int remainingTimeSec;
	}
}
