/*
 * Carries one owned skill id and its level as a nested parameter packet, read and written under
 * the shared ParameterCode values for skill ids and skill levels.
 */
namespace Briletro
{
	/// <summary>
	/// 所持スキル1件（スキルIDとレベル）
	/// </summary>
	public class HaveSkillPacket : ParameterPacketBase
	{
		public int skillId;
		public int skillLevel;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case (byte)ParameterCode.SkillIds	: skillId = reader.ReadPackInt32();		break;
					case (byte)ParameterCode.SkillLvs	: skillLevel = reader.ReadPackInt32();	break;
					default								: reader.SkipParameter();				break;
				}
			}
		}

		/// <summary>
		/// Writes both values every time, under the same codes Read matches, so a reader fills both
		/// fields.
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			writer.WriteParameterCount(2);
			writer.WriteParameterCode((byte)ParameterCode.SkillIds);
			writer.WriteInt(skillId);
			writer.WriteParameterCode((byte)ParameterCode.SkillLvs);
			writer.WriteInt(skillLevel);
		}
	}
}
