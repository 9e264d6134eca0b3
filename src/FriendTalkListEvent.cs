/*
 * Decodes one friend's talk history, where codes 1, 2 and 4 carry the response, the friend id and
 * the array of talk entries.
 */
namespace Briletro
{
	/// <summary>
	/// フレンドとの会話一覧
	/// </summary>
	public class FriendTalkListEvent : EventPacketBase
	{
		public FriendResponse Response;
		public int FriendId;
		public FriendTalkParam[] TalkList;

		public override EventCode GetEventCode()
		{
			return EventCode.FriendTalkList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 1: Response = (FriendResponse)reader.ReadByte(); break;
					case 2: FriendId = reader.ReadPackInt32(); break;
					// TalkList stays null when code 4 is not sent, so callers must handle null as
					// well as an empty array.
					case 4: TalkList = reader.ReadParameterPacketArray<FriendTalkParam>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
