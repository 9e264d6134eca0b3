/*
 * Reads one page of a room's objects: the page number under code 0 and a
 * HousingEditObjectParameter array under code 1. HousingManager appends each page's objects to the
 * room's blocks, and it ignores a page whose objectList stayed null.
 */
namespace Briletro
{
	/// <summary>
	/// ハウジング部屋データ分割転送: ページ番号と、その頁の置物 (編集の保存で送ったのと同じ形)
	/// </summary>
	public class HousingRoomDividedTransEvent : EventPacketBase
	{
		public int pageNum;
		public HousingEditObjectParameter[] objectList;

		public override EventCode GetEventCode()
		{
			return EventCode.HousingRoomDividedTrans;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: pageNum = reader.ReadPackInt32(); break;
					case 1: objectList = reader.ReadParameterPacketArray<HousingEditObjectParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
