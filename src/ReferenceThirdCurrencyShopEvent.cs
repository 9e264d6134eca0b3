/*
 * Decodes a shop event that carries only an array of product ids under code 1. Every other
 * parameter is skipped, and ProductIds stays null on a new instance if code 1 is absent.
 */
namespace Briletro
{
	public class ReferenceThirdCurrencyShopEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.ReferenceThirdCurrencyShop;
		}

		public ReferenceThirdCurrencyShopEvent()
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
					case 1:
					{
						ProductIds = reader.ReadIntArray();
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

		public int[] ProductIds;
	}
}
