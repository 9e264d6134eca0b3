/*
 * Carries one action result made of a target id, an array of nested effect packets and a chain
 * count. Read decodes codes 1, 4 and 9 in any order and hands each array element to
 * ParameterEffectInfoPacket. Write emits the same three codes in that order.
 */
namespace Briletro
{
	public class ActionResultPacket : ParameterPacketBase
	{
		public int targetId;

		public ParameterEffectInfoPacket[] effectInfos;

		public int chainCount;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 1:
					{
						targetId = reader.ReadPackInt32();
						break;
					}
					case 4:
					{
						effectInfos = reader.ReadParameterPacketArray<ParameterEffectInfoPacket>();
						break;
					}
					case 9:
					{
						chainCount = reader.ReadByte();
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

			writer.WriteParameterCode(1);
			writer.WritePackInt32(targetId);
			writer.WriteParameterCode(4);
			// effectInfos must be set before Write runs, because its Length is read here and a
			// null array throws.
			writer.WriteParameterPacketArray<ParameterEffectInfoPacket>(effectInfos, 0, effectInfos.Length);
			writer.WriteParameterCode(9);
			// The cast keeps only the low byte, so in an unchecked context a chainCount of 300 is
			// written as 44.
			writer.WriteByte((byte)chainCount);
		}
	}
}
