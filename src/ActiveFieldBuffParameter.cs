/*
 * Carries an active field buff id under code 1 and its remaining time in seconds under code 2.
 * Read assigns them in any order and skips unknown codes, and Write emits a count of 2 followed by
 * both pairs.
 */
namespace Briletro
{
	public class ActiveFieldBuffParameter : ParameterPacketBase
	{
		public int FieldBuffId;

		public int RemainingTimeSec;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					// Codes start at 1 here, so a code 0 falls to the default branch and is
					// skipped.
					case 1:
					{
						FieldBuffId = reader.ReadPackInt32();
						break;
					}
					case 2:
					{
						RemainingTimeSec = reader.ReadPackInt32();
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

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			writer.WriteParameterCount(2);

			writer.WriteParameterCode(1);
			writer.WritePackInt32(FieldBuffId);
			writer.WriteParameterCode(2);
			writer.WritePackInt32(RemainingTimeSec);
		}
	}
}
