/*
 * Decodes a delivery box event made of a LoginBonusParameter array under code 52 and a filtered
 * box count under code 1. The event code read first is discarded, and unknown codes are skipped so
 * extra parameters do not stop decoding.
 */
namespace Briletro
{
	public class ReferenceDeliveryBoxEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.DeliveryBox;
		}

		public ReferenceDeliveryBoxEvent()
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
					case 52:
					{
						BonusItems = reader.ReadParameterPacketArray<LoginBonusParameter>();
						break;
					}
					case 1:
					{
						FilterdDeliveryBoxNum = reader.ReadPackInt32();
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

		public LoginBonusParameter[] BonusItems;

		public int FilterdDeliveryBoxNum;
	}
}
