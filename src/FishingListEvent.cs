/*
 * Decodes the fishing list event. Parameter code 0 becomes the array of diary entries and every
 * other parameter is skipped, so fishingList stays null if no code 0 arrives.
 */
namespace Briletro
{
	/// <summary>
	/// 釣り人図鑑（釣った魚ごとの記録）
	/// </summary>
	public class FishingListEvent : EventPacketBase
	{
		public FishingDiaryParam[] fishingList;

		public override EventCode GetEventCode()
		{
			return EventCode.FishingList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: fishingList = reader.ReadParameterPacketArray<FishingDiaryParam>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
