/*
 * Carries one card battle action made of a character id, a victories count and an array of nested
 * effect parameters. Read decodes codes 0, 1 and 2 in any order and hands each array element to
 * AlstCardBattleActionEffectParameter.Read. Write emits the same three codes in order.
 */
namespace Briletro
{
	public class AlstCardBattleActionParameter : ParameterPacketBase
	{
		public int characterId;

		public byte victoriesCount;

		public AlstCardBattleActionEffectParameter[] effect;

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
						characterId = reader.ReadPackInt32();
						break;
					}
					case 1:
					{
						victoriesCount = reader.ReadByte();
						break;
					}
					case 2:
					{
						effect = reader.ReadParameterPacketArray<AlstCardBattleActionEffectParameter>();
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
			writer.WriteInt(characterId);
			writer.WriteParameterCode(1);
			writer.WriteByte(victoriesCount);
			writer.WriteParameterCode(2);
			// effect must be non-null before Write runs, because its Length is read so that the
			// whole array is written.
			writer.WriteParameterPacketArray(effect, 0, effect.Length);
		}
	}
}
