/*
 * Decodes a trade refusal: the trade ID at code 1, and the request and response kinds at codes 6
 * and 7.
 */
namespace Briletro
{
	public class DealingRefusalEvent : EventPacketBase
	{
		public DealingRefusalEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.DealingrRefusal;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 1:
						this.dealingId = reader.ReadPackInt32();
						break;
					case 6:
						// Both enums are read as packed integers and cast without a range check.
						this.request = (DealingRequest)reader.ReadPackInt32();
						break;
					case 7:
						this.response = (DealingResponse)reader.ReadPackInt32();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public int dealingId;
		public DealingRequest request;
		public DealingResponse response;
	}
}
