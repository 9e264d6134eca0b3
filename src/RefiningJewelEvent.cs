/*
 * Decodes the outcome of a jewel refining request as a single byte under code 0, cast to the
 * nested RefiningJewelResult enum.
 */
namespace Briletro
{
	public class RefiningJewelEvent : EventPacketBase
	{
		public RefiningJewelResult Result;

		public override EventCode GetEventCode()
		{
			return EventCode.RefiningJewel;
		}

		public RefiningJewelEvent()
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
						Result = (RefiningJewelResult)reader.ReadByte();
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
		/// Members are numbered from 0 in order, so a new instance whose code 0 never arrives reads
		/// as UpRateFailure.
		/// </summary>
		public enum RefiningJewelResult : byte
		{
			UpRateFailure,

			Success,

			Failure,

			NotFoundItem,

			NotHaveMoney
		}
	}
}
