/*
 * Reads one boolean under code 0 and skips other codes. A reply without code 0 reads as false.
 */
namespace Briletro
{
	/// <summary>
	/// ハウジングフラグ解放の結果
	/// </summary>
	public class HousingFlagUnLockEvent : EventPacketBase
	{
		public bool Result;

		public override EventCode GetEventCode()
		{
			return EventCode.HousingFlagUnLock;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: Result = reader.ReadBool(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
