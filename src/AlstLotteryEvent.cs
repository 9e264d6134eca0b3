/*
 * Reads a lottery event: operation and result bytes, the ResidualNumber byte and an array of
 * lottery parameter packets, under keys 0 to 3; unknown keys are skipped.
 */
namespace Briletro
{
	public class AlstLotteryEvent : EventPacketBase
	{
		public AlstLotteryOperationCode OperationBinary;
		public AlstLotteryResult Result;
		/// <summary>
		/// Held as a raw byte, so it ranges from 0 to 255, and it is 0 when key 2 is missing.
		/// </summary>
		public byte ResidualNumber;
		public AlstLotteryParameter[] NumberList;

		public AlstLotteryEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AlstLottery;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: OperationBinary = (AlstLotteryOperationCode)reader.ReadByte(); break;
				case 1: this.Result = (AlstLotteryResult)reader.ReadByte(); break;
				case 2: ResidualNumber = reader.ReadByte(); break;
				case 3: NumberList = reader.ReadParameterPacketArray<AlstLotteryParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
