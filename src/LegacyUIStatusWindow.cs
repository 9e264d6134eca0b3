/*
 * Names the values a status screen shows and reads each one from a character's status, and looks
 * up which job and level teach a skill. GetStatusValue takes most values from the
 * equipment-applied parameters, but takes experience from growth and the two limits from the base
 * parameter. GetLearnSkillJobIdAndLevel scans the job skill master data in record order.
 */
namespace Briletro
{
	/// <summary>
	/// ステータス表示の項目と、その値の取り出し
	/// </summary>
	public class LegacyUIStatusWindow
	{
		public enum StatusType
		{
			TotalPower,
			Exp,
			NextExp,
			HitPoint,
			Attack,
			Defense,
			MagicAttack,
			MagicDefense,
			AttackFire,
			DefenseFire,
			AttackWater,
			DefenseWater,
			AttackEarth,
			DefenseEarth,
			AttackWind,
			DefenseWind,
			DamageLimit,
			AttackCountLimit,
		}

		/// <summary>装備反映後のパラメータから項目の値を返す</summary>
		public static int GetStatusValue(CharacterStatus characterStatus, StatusType statusType)
		{
			CharacterStatusEquipParameter p = characterStatus.parameter.equipParam;
			switch (statusType)
			{
			case StatusType.TotalPower:			return p.GetTotalPower();
			case StatusType.Exp:				return characterStatus.growth.baseExp;
			// baseNextExp はこのレベルで次までに要る経験値なので、残りは差
			case StatusType.NextExp:			return System.Math.Max(0, characterStatus.growth.baseNextExp - characterStatus.growth.baseExp);
			case StatusType.HitPoint:			return p.maxHitPoint;
			case StatusType.Attack:				return p.attack;
			case StatusType.Defense:			return p.defense;
			case StatusType.MagicAttack:		return p.magicAttack;
			case StatusType.MagicDefense:		return p.magicDefense;
			case StatusType.AttackFire:			return p.attackElemental.fire;
			case StatusType.DefenseFire:		return p.defenseElemental.fire;
			case StatusType.AttackWater:		return p.attackElemental.water;
			case StatusType.DefenseWater:		return p.defenseElemental.water;
			case StatusType.AttackEarth:		return p.attackElemental.earth;
			case StatusType.DefenseEarth:		return p.defenseElemental.earth;
			case StatusType.AttackWind:			return p.attackElemental.wind;
			case StatusType.DefenseWind:		return p.defenseElemental.wind;
			case StatusType.DamageLimit:		return characterStatus.parameter.damageLimit;
			case StatusType.AttackCountLimit:	return characterStatus.parameter.attackCountLimit;
			}
			// A value outside the enum gives 0.
			return 0;
		}

		/// <summary>スキルを覚えるジョブとそのレベル。どのジョブのスキル表にも無ければ false</summary>
		public static bool GetLearnSkillJobIdAndLevel(int skillId, MasterJobSkillData masterJobSkillData, out int jobId, out int jobLevel)
		{
			jobId = 0;
			jobLevel = 0;
			// When this returns false, both out values stay 0.
			if (masterJobSkillData == null || masterJobSkillData.records == null) return false;
			foreach (JobSkillData job in masterJobSkillData.records)
			{
				if (job.levels == null) continue;
				foreach (JobSkillLevelData level in job.levels)
				{
					// The first match in record order and then level order wins, so a skill taught
					// by several jobs reports the earliest listed one.
					if (level.skillIds == null || System.Array.IndexOf(level.skillIds, skillId) < 0) continue;
					jobId = job.id;
					jobLevel = level.level;
					return true;
				}
			}
			return false;
		}
	}
}
