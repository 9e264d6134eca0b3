/*
 * Carries one effect entry, the element type of ActionResultPacket's effect array, made of a type,
 * an index, two values, and critical and weak markers. Read assigns codes 2, 6, 3, 5, 7 and 8 in
 * any order and skips the rest. Write emits them in that same order after a count of 6.
 */
namespace Briletro
{
	public class ParameterEffectInfoPacket : ParameterPacketBase
	{
		public int type;

		public int index;

		public int value1;

		public int value2;

		public int critical;

		public int weak;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 2:
					{
						type = reader.ReadPackInt32();
						break;
					}
					case 6:
					{
						index = reader.ReadPackInt32();
						break;
					}
					case 3:
					{
						value1 = reader.ReadPackInt32();
						break;
					}
					case 5:
					{
						value2 = reader.ReadPackInt32();
						break;
					}
					case 7:
					{
						// critical and weak travel as single bytes, so Read always yields 0 to
						// 255, and Write keeps only the low byte of each int.
						critical = reader.ReadByte();
						break;
					}
					case 8:
					{
						weak = reader.ReadByte();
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
			writer.WriteParameterCount(6);

			writer.WriteParameterCode(2);
			writer.WritePackInt32(type);
			writer.WriteParameterCode(6);
			writer.WritePackInt32(index);
			writer.WriteParameterCode(3);
			writer.WritePackInt32(value1);
			writer.WriteParameterCode(5);
			writer.WritePackInt32(value2);
			writer.WriteParameterCode(7);
			writer.WriteByte((byte)critical);
			writer.WriteParameterCode(8);
			writer.WriteByte((byte)weak);
		}
	}
}
