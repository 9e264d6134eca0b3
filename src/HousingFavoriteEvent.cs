/*
 * Defines the favorite result values and reads the reply: a result byte under code 0 and a
 * character name under code 1. Success is the enum's zero value, so a reply without code 0 reads
 * as Success.
 */
namespace Briletro
{
	public enum HousingFavoriteResult
	{
		Success,
		Failure,
	}

	/// <summary>
	/// 好み登録・解除の結果
	/// </summary>
	public class HousingFavoriteEvent : EventPacketBase
	{
		public HousingFavoriteResult Result;
		public string CharacterName;

		public override EventCode GetEventCode()
		{
			return EventCode.HousingFavorite;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: Result = (HousingFavoriteResult)reader.ReadByte(); break;
					case 1: CharacterName = reader.ReadString(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
