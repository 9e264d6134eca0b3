/*
 * Holds one learned skill: uniqueId and skillId both take the packet's skillId, level takes
 * skillLevel, and the master SkillData is looked up once and cached.
 */
namespace Briletro
{
	public class UniqueSkillData
	{
		public int uniqueId;
		public int skillId;
		public int level;
		public SkillData skillData;

		public UniqueSkillData ()
		{
		}

		public SkillData GetSkillData (MasterDatas masterDatas)
		{
			if (this.skillData == null)
			{
				this.skillData = masterDatas.masterSkillData.GetById (skillId);
			}
			return this.skillData;
		}

		public void FromPacket (HaveSkillPacket packet)
		{
			uniqueId = packet.skillId;
			skillId = packet.skillId;
			level = packet.skillLevel;
		}
	}
}
