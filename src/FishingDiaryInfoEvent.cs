/*
 * Decodes the server event that carries one fishing diary entry. After the event code, parameters
 * are read by code: code 1 fills DiaryInfo and any other code is skipped, so unknown parameters
 * don't break decoding.
 */
namespace Briletro
{
	/// <summary>
	/// 釣り人日記: 釣った魚一種類の記録
	/// </summary>
	public class FishingDiaryInfoEvent : EventPacketBase
	{
		public FishingDiaryParam DiaryInfo;

		public override EventCode GetEventCode()
		{
			return EventCode.FishingDiaryInfo;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 1: DiaryInfo = reader.ReadParameterPacket<FishingDiaryParam>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
