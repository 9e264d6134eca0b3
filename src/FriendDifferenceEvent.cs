/*
 * Decodes one friend change. Code 0 is the original request and code 1 the response, each cast
 * from a byte to its enum, and code 3 is the friend's parameters. Other codes, including 2, are
 * skipped, and missing codes leave defaults.
 */
namespace Briletro
{
	/// <summary>
	/// フレンド1件の変化（成立、拒否）。Request で元の要求を示す
	/// </summary>
	public class FriendDifferenceEvent : EventPacketBase
	{
		public FriendRequest Request;
		public FriendResponse Response;
		public FriendParameter Friend;

		public override EventCode GetEventCode()
		{
			return EventCode.FriendDifference;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: Request = (FriendRequest)reader.ReadByte(); break;
					case 1: Response = (FriendResponse)reader.ReadByte(); break;
					case 3: Friend = reader.ReadParameterPacket<FriendParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
