/*
 * Carries a skill swap as tagged parameters, with the used skill id under code 1 and the added one
 * under code 2. Read assigns them by code in any order and skips unknown codes, and Write emits
 * both pairs after a count of 2.
 */
namespace Briletro
{
	public class ActionReplaceSkillPacket : ParameterPacketBase
	{
		public int usedSkillId;

		public int addSkillId;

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
						usedSkillId = reader.ReadPackInt32();
						break;
					}
					case 2:
					{
						addSkillId = reader.ReadPackInt32();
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
			writer.WritePackInt32(usedSkillId);
			writer.WriteParameterCode(2);
			writer.WritePackInt32(addSkillId);
		}
	}
}
