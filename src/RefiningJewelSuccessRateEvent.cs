/*
 * Decodes a list of refining success rates as an array of nested RefiningJewelSuccessRateParameter
 * packets under code 0. Other codes are skipped, and RateList stays null on a new instance when
 * code 0 is absent.
 */
namespace Briletro
{
	public class RefiningJewelSuccessRateEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.RefiningJewelSuccessRate;
		}

		public RefiningJewelSuccessRateEvent()
		{
		}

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
						RateList = reader.ReadParameterPacketArray<RefiningJewelSuccessRateParameter>();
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

		public RefiningJewelSuccessRateParameter[] RateList;
	}
}
