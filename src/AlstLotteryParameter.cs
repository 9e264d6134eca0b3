/*
 * Carries a lottery entry, with an unsigned number under code 0 and a play time as a nested
 * DateTimePacket under code 1. Read assigns them in any order and skips unknown codes, and Write
 * emits both pairs after a count of 2.
 */
namespace Briletro
{
	public class AlstLotteryParameter : ParameterPacketBase
	{
		public uint number;

		public DateTimePacket playTime;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 0:
					{
						number = reader.ReadPackUInt32();
						break;
					}
					case 1:
					{
						playTime = reader.ReadParameterPacket<DateTimePacket>();
						break;
					}
					default:
					{
						reader.SkipParameter();
						break;
					}
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			writer.WriteParameterCount(2);

			writer.WriteParameterCode(0);
			writer.WritePackUInt32(number);
			writer.WriteParameterCode(1);
			writer.WriteParameterPacket(playTime);
		}
	}
}
