/*
 * Carries no data. Read only consumes the header and skips every parameter, so the event's arrival
 * is the whole message.
 */
namespace Briletro
{
	/// <summary>
	/// 退室強制（家の持ち主による追い出し、部屋の閉鎖）
	/// </summary>
	public class HouseExitForceEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.HouseExitForce;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
