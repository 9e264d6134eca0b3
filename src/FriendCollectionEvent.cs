/*
 * Decodes the friend collection event into a response code and an array of friend parameters.
 * Codes 1 and 2 are kept and the rest are skipped, so a field whose code is absent keeps its
 * default.
 */
namespace Briletro
{
	/// <summary>
	/// コンタクト候補、及び既存コンタクトコミュニティ一覧
	/// </summary>
	public class FriendCollectionEvent : EventPacketBase
	{
		public FriendResponse Response;
		public FriendParameter[] FriendList;

		public override EventCode GetEventCode()
		{
			return EventCode.FriendCollection;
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
					case 2: FriendList = reader.ReadParameterPacketArray<FriendParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
