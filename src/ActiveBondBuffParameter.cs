/*
 * Carries an active bond buff made of an id, a point value and an expiry time held as a nested
 * DateTimePacket. Read assigns codes 0, 1 and 2 in any order and skips the rest. Write emits the
 * three in code order and passes LimitedAt to WriteParameterPacket.
 */
namespace Briletro
{
	public class ActiveBondBuffParameter : ParameterPacketBase
	{
		public int BondBuffId;

		public int BondPoint;

		/// <summary>
		/// On a new instance this stays null after Read if code 2 never arrives, since it is
		/// assigned only in that case.
		/// </summary>
		public DateTimePacket LimitedAt;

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
						BondBuffId = reader.ReadPackInt32();
						break;
					}
					case 1:
					{
						BondPoint = reader.ReadPackInt32();
						break;
					}
					case 2:
					{
						LimitedAt = reader.ReadParameterPacket<DateTimePacket>();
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
			writer.WriteParameterCount(3);

			writer.WriteParameterCode(0);
			writer.WritePackInt32(BondBuffId);
			writer.WriteParameterCode(1);
			writer.WritePackInt32(BondPoint);
			writer.WriteParameterCode(2);
			writer.WriteParameterPacket(LimitedAt);
		}
	}
}
