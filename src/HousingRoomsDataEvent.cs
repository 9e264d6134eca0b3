/*
 * Reads the server's rooms data: after the event code each parameter is checked, code 0 becomes
 * the roomParameter array and any other code is skipped; if code 0 never comes, roomParameter
 * stays null.
 */
namespace Briletro
{
	/// <summary>
	/// 家の各部屋のデータ
	/// </summary>
	public class HousingRoomsDataEvent : EventPacketBase
	{
		public HousingEditRoomParameter[] roomParameter;

		public override EventCode GetEventCode()
		{
			return EventCode.RoomsData;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: roomParameter = reader.ReadParameterPacketArray<HousingEditRoomParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
