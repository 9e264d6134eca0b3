/*
 * Reads an exit-field notice that stores nothing. The switch has only a default branch, so each
 * parameter goes to SkipParameter.
 */
namespace Briletro
{
	public class ExitFieldEvent : EventPacketBase
	{
		public ExitFieldEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.ExitField;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					default:
						reader.SkipParameter();
						break;
				}
			}
		}
	}
}
