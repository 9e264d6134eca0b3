/*
 * Decodes the reply to a claim-all coupon request into two counts: freeRevive at code 238 and
 * likeRemainCount at code 0.
 */
namespace Briletro
{
	public class CouponAllGetEvent : EventPacketBase
	{
		public CouponAllGetEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.CouponAllGet;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 238:
						freeRevive = reader.ReadPackInt32();
						break;
					case 0:
						// On a fresh instance, either count stays 0 if its code is absent.
						likeRemainCount = reader.ReadPackInt32();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public int freeRevive;
		public int likeRemainCount;
	}
}
