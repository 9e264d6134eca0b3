/*
 * Decodes an assistant matching event giving a map id, a position as a Vector3Parameter packet, a
 * float rotation, and the boss and recruiter names, under keys 1 to 5.
 */
namespace Briletro
{
	public class AssistantMatchingEvent : EventPacketBase
	{
		public int MapGameId;
		/// <summary>
		/// Position and the two names stay null unless their keys appear; Rotation stays 0.
		/// </summary>
		public Vector3Parameter Position;
		public float Rotation;
		public string BossName;
		public string RecruiterName;
		
		public AssistantMatchingEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AssistantMatching;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 1: MapGameId = reader.ReadPackInt32(); break;
				case 2: Position = reader.ReadParameterPacket<Vector3Parameter>(); break;
				case 3: this.Rotation = reader.ReadFloat(); break;
				case 4: this.BossName = reader.ReadString(); break;
				case 5: this.RecruiterName = reader.ReadString(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
