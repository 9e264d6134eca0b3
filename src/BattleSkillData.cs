// Stands in for the missing BattleSkillData: a skill of the deck as the battle's skill panels hold it, its times adjusted by the user's parameters.
namespace Briletro
{
	public class BattleSkillData
	{
		public int uniqueId;
		public SkillData skillData;

		public BattleSkillData(int uniqueId, SkillData skillData)
		{
			this.uniqueId = uniqueId;
			this.skillData = skillData;
		}

		public bool IsValid()
		{
			return skillData != null;
		}

		public float GetReadyTime(CharacterParameter param)
		{
			return skillData.GetReadyTime();
		}

		public float GetCastTime(CharacterParameter param)
		{
			return skillData.GetCastTime();
		}

		public float GetEffectTime(CharacterParameter param)
		{
			return skillData.GetEffectTime();
		}

		// 使用者のクールダウン短縮 (ミリ秒) を加味する
		public float GetCooldownTime(CharacterParameter param)
		{
			return UnityEngine.Mathf.Max(0, skillData.cooldownMsTime + param.coolDownMsTime) / 1000f;
		}

		// 準備から効果終了までに掛かる時間
		public float GetCostTime(CharacterParameter param)
		{
			return GetReadyTime(param) + GetCastTime(param) + GetEffectTime(param);
		}
	}
}
