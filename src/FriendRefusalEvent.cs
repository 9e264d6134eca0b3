/*
 * Decodes a friend-request refusal event from the network by reading parameters by code, in
 * whatever order they arrive.
 */
namespace Briletro
{
	/// <summary>
	/// フレンド要求の失敗。Request で失敗した要求（引き合わせ、関係性、会話、気持ち、ログ）を示す
	/// </summary>
	public class FriendRefusalEvent : EventPacketBase
	{
		public FriendRequest Request;
		public FriendResponse Response;
		public int FriendId;

		public override EventCode GetEventCode()
		{
			return EventCode.FriendRefusal;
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
					case 2: FriendId = reader.ReadPackInt32(); break;
					// Skipping an unknown code keeps the reader aligned with the parameters after
					// it. A field whose code never arrives keeps its default of zero.
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
