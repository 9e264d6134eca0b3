/*
 * Decodes a respawn reply, with a revive type under code 1 and a response code under code 208.
 * Both are read with ReadPackInt32 and cast to their enums without range checks, and unknown codes
 * are skipped.
 */
namespace Briletro
{
	public class RespawnEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.Respawn;
		}

		public RespawnEvent()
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
						result = (ReviveType)reader.ReadPackInt32();
						break;
					}
					case 208:
					{
						reason = (ReviveResponseCode)reader.ReadPackInt32();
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

		public ReviveType result;

		public ReviveResponseCode reason;
	}
}
