/*
 * Decodes the gem and gold balances after a gacha draw, together with the server's result code.
 */
namespace Briletro
{
	/// <summary>
	/// ガチャの結果の後の残高
	/// </summary>
	public class GachaAfterStatusEvent : EventPacketBase
	{
		public WebApiResponse Result;
		public int AfterGem;
		public int AfterGold;

		public override EventCode GetEventCode()
		{
			return EventCode.GachaAfterStatus;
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
					// Only codes 1, 46 and 47 are taken here. Every other code is skipped so the
					// loop stays in step with the stream.
					case 46: AfterGem = reader.ReadPackInt32(); break;
					case 47: AfterGold = reader.ReadPackInt32(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
