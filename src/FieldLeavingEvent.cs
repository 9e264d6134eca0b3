/*
 * Parses the field leaving packet: after the event code it reads each parameter by its code,
 * keeping 30 as objectId and 31 as objectType. Unknown codes are skipped, so parameter order does
 * not matter and a missing one leaves its field at the default.
 */
namespace Briletro
{
	/// <summary>
	/// フィールド参加者の離脱通知
	/// </summary>
	public class FieldLeavingEvent : EventPacketBase
	{
		public int objectId;
		public ObjectType objectType;

		public override EventCode GetEventCode()
		{
			return EventCode.FieldLeaving;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 30: objectId = reader.ReadPackInt32(); break;
					case 31: objectType = (ObjectType)reader.ReadByte(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
