/*
 * Reads the outcome of an assistant application as one byte under key 1, cast to
 * AssistanEventCode; no case handles key 0, so key 0 is skipped like any other unknown key.
 */
namespace Briletro
{
	public class AssistantApplicationEvent : EventPacketBase
	{
		public AssistanEventCode ResultCode;

		public AssistantApplicationEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AssistantApplication;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 1: this.ResultCode = (AssistanEventCode)reader.ReadByte(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
