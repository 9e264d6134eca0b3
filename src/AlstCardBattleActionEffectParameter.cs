/*
 * Carries one card battle effect, an elemental type and a value, each encoded as a single byte
 * under codes 0 and 1. Read assigns them by code and skips the rest, and Write emits both after a
 * count of 2.
 */
namespace Briletro
{
	public class AlstCardBattleActionEffectParameter : ParameterPacketBase
	{
		public AlstCardElementalType elementalType;

		public byte value;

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
						// The cast does not check the byte against the enum's named members, so
						// any of the 256 byte values is accepted.
						elementalType = (AlstCardElementalType)reader.ReadByte();
						break;
					}
					case 1:
					{
						value = reader.ReadByte();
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
			writer.WriteParameterCode(0);
			writer.WriteByte((byte)elementalType);
			writer.WriteParameterCode(1);
			writer.WriteByte(value);
		}
	}
}
