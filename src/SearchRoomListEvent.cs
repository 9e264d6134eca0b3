/*
 * Decodes a room search result as an array of nested CharacterSimpleParameter packets under code
 * 0. Other codes are skipped, and CharacterDatas stays null on a new instance if code 0 is absent.
 */
namespace Briletro
{
	public class SearchRoomListEvent : EventPacketBase
	{
		public CharacterSimpleParameter[] CharacterDatas;

		public override EventCode GetEventCode()
		{
			return EventCode.SearchRoomList;
		}

		public SearchRoomListEvent()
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
					case 0:
					{
						CharacterDatas = reader.ReadParameterPacketArray<CharacterSimpleParameter>();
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
	}
}
