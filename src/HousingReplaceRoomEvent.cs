/*
 * Reads a single HousingEditResult byte under code 0 and skips every other code. A reply without
 * code 0 leaves Result at the enum's zero value.
 */
namespace Briletro
{
	/// <summary>
	/// 編集済み部屋とのすげ替えの結果
	/// </summary>
	public class HousingReplaceRoomEvent : EventPacketBase
	{
		public HousingEditResult Result;

		public override EventCode GetEventCode()
		{
			return EventCode.HousingReplaceRoom;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: Result = (HousingEditResult)reader.ReadByte(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
