/*
 * Ability effect parameter ids in three numbered bands: 0 to 41, 100 to 117, and 200 upward.
 * StartNonBattleBuff (200) and EndNonBattleBuff (208) mark the third band.
 */
using Briletro;

namespace Briletro
{
	public enum AbilityEffectParameter
	{
		None,
		MaxHP,
		PhysicalAttack,
		PhysicalDefense,
		MagicAttack,
		MagicDefense,
		FireAttack,
		WaterAttack,
		EarthAttack,
		WindAttack,
		EtherAttack,
		PrimaMateriaAttack,
		FireDefense,
		WaterDefense,
		EarthDefense,
		WindDefense,
		EtherDefense,
		PrimaMateriaDefense,
		DamageLimit,
		LimitNumberOfAttack,
		NumberOfAttack,
		HpRecovery,
		ReviveRate,
		HpAfterRevive,
		/// <summary>
		/// No member takes the value 24; numbering resumes at 25 here.
		/// </summary>
		CriticalEffect = 25,
		CriticalTime,
		IntervalHpCureAmount,
		IntervalHpCurePeriod,
		OrcSpecialAttack,
		CoolDownTime,
		DamageOfTimeAmount,
		DamageOfTimePeriod,
		DamageCutUpperLimitOnce,
		UseHP,
		HateRateAtAttack,
		DirectAttack,
		CastTime,
		ReactionHP,
		DamageRate,
		NightWalker,
		PolishedIron,
		NumberOfFriendSide = 100,
		CurrentHp,
		DecreaseHp,
		LastDoDamage,
		Zero,
		NumberOfDiscard,
		SkillTargetCurrentHp,
		UseHPResult,
		HpRecoveryResult,
		CurrentJobLevel,
		CurrentSkillLevel,
		ChainLevel,
		PartnerMaxHp,
		PartnerPhyAtk,
		PartnerPhyDef,
		PartnerMagAtk,
		PartnerMagDef,
		NumberOfEnemySide,
		/// <summary>
		/// StartNonBattleBuff and BattleMoney are both 200, so the start marker is also the first
		/// member of the band.
		/// </summary>
		StartNonBattleBuff = 200,
		BattleMoney = 200,
		BattleRewardItem,
		BattleExp,
		BazarExhibitNumber,
		IgnoreEncount,
		SubEquip,
		DeckNumberAddition,
		DualWeaponEnabled,
		/// <summary>
		/// EndNonBattleBuff works out to 208, one past DualWeaponEnabled (207).
		/// </summary>
		EndNonBattleBuff,
		Empty = None,
		MyAttackPhysical = 200,	// UIPassiveList: 200 から 8 種
		// nothing in src fixes these numbers: numbered after the existing values in the order callers use them
		MyResistBuff = EndNonBattleBuff + 1,
		MyResistSpecial
	}
}
