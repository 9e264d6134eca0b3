/*
 * Reads the reply to a bag extension: a WebApiResponse result read as a packed int, the new bag
 * maximum and the AfterGem value.
 */
namespace Briletro
{
	public class BagExtendEvent : EventPacketBase
	{
		public WebApiResponse Result;
		public int BagMax;
		public int AfterGem;

		public BagExtendEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BagExtend;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 1: this.Result = (WebApiResponse)reader.ReadPackInt32(); break;
				case 2: BagMax = reader.ReadPackInt32(); break;
				// AfterGem uses key 46, while the other two fields use 1 and 2.
				case 46: AfterGem = reader.ReadPackInt32(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
