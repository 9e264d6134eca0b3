/*
 * Carries a card battle invitation made of the target character id, the game rule, and the npc and
 * accept flags, under codes 0 to 3. Read assigns them in any order and skips unknown codes, and
 * Write emits all four after a count of 4.
 */
namespace Briletro
{
	public class AlstCardBattleInviteParameter : ParameterPacketBase
	{
		public int targetCharacterId;

		public AlstCardBattleRule gameRule;

		public bool isNpc;

		public bool isAccept;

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
						targetCharacterId = reader.ReadPackInt32();
						break;
					}
					case 1:
					{
						// The rule travels as one byte, so only rule values from 0 to 255 survive
						// a round trip through Write's byte cast and this read.
						gameRule = (AlstCardBattleRule)reader.ReadByte();
						break;
					}
					case 2:
					{
						isNpc = reader.ReadBool();
						break;
					}
					case 3:
					{
						isAccept = reader.ReadBool();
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
			writer.WriteParameterCount(4);
			writer.WriteParameterCode(0);
			writer.WriteInt(targetCharacterId);
			writer.WriteParameterCode(1);
			writer.WriteByte((byte)gameRule);
			writer.WriteParameterCode(2);
			writer.WriteBool(isNpc);
			writer.WriteParameterCode(3);
			writer.WriteBool(isAccept);
		}
	}
}
