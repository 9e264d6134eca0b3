namespace Briletro
{
	/// <summary>
	/// ガチャ一覧: 引けるガチャの ID
	/// </summary>
	public class GachaListEvent : EventPacketBase
	{
		public WebApiResponse Result;
		public int[] GachaIdList;

		public override EventCode GetEventCode()
		{
			return EventCode.GachaList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 1: Result = (WebApiResponse)reader.ReadByte(); break;
					// Code 7 carries a whole int array here, while GachaExecEvent reads the same
					// code as a single gacha id.
					case 7: GachaIdList = reader.ReadIntArray(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
