/*
 * Decodes a pushed friend talk: code 2 gives the sending friend's id and code 4 gives one nested
 * talk packet, which stays null if absent.
 */
namespace Briletro
{
	/// <summary>
	/// コンタクトトークのプッシュ通知: 送り主と届いた発言
	/// </summary>
	public class FriendTalkPushNoticeEvent : EventPacketBase
	{
		public int FriendId;
		public FriendTalkParam Talk;

		public override EventCode GetEventCode()
		{
			return EventCode.FriendTalkPushNotice;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 2: FriendId = reader.ReadPackInt32(); break;
					case 4: Talk = reader.ReadParameterPacket<FriendTalkParam>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
