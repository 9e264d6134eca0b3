/*
 * Puts the value under parameter code 0 into MapPosId and skips every other code. A notice without
 * code 0 leaves MapPosId at 0.
 */
namespace Briletro
{
	/// <summary>
	/// 現在の自宅ポイント
	/// </summary>
	public class HomePointInfoEvent : EventPacketBase
	{
		public int MapPosId;

		public override EventCode GetEventCode()
		{
			return EventCode.HomePointInfo;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: MapPosId = reader.ReadPackInt32(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
