namespace Briletro
{
	/// <summary>
	/// ハウジング部屋データ分割転送: ページ番号
	/// </summary>
	public class HousingRoomDividedTransEvent : EventPacketBase
	{
		public int pageNum;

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
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
