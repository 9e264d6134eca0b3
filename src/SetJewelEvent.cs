/*
 * Decodes the result of setting a jewel as one byte under code 0, cast to the nested
 * SetJewelResult enum.
 */
namespace Briletro
{
	public class SetJewelEvent : EventPacketBase
	{
		public SetJewelResult Result;

		public override EventCode GetEventCode()
		{
			return EventCode.SetJewel;
		}

		public SetJewelEvent()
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
						Result = (SetJewelResult)reader.ReadByte();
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

		/// <summary>
		/// Failure is 0 and Success is 1, so a new instance that never receives code 0 reads as
		/// Failure.
		/// </summary>
		public enum SetJewelResult : byte
		{
			Failure,

			Success
		}
	}
}
