/*
 * Reads a single HousingEditResult byte under code 0 and skips every other code. Result keeps the
 * enum's zero value when code 0 is absent.
 */
namespace Briletro
{
	/// <summary>
	/// 編集部屋確定の結果（分割送信ごとに届く）
	/// </summary>
	public class HousingFixEditRoomEvent : EventPacketBase
	{
		public HousingEditResult Result;

		public override EventCode GetEventCode()
		{
			return EventCode.HousingFixEditRoom;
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
