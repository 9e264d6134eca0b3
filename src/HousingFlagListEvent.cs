/*
 * Reads an int array of flag ids under code 0. HousingManager replaces its whole unlocked list
 * with it, and treats a FlagList left null by a missing code as empty.
 */
namespace Briletro
{
	/// <summary>
	/// ハウジングフラグ一覧 (解放済みのフラグ ID)
	/// </summary>
	public class HousingFlagListEvent : EventPacketBase
	{
		public int[] FlagList;

		public override EventCode GetEventCode()
		{
			return EventCode.HousingFlagList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: FlagList = reader.ReadIntArray(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
