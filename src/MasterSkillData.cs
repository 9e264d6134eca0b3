/*
 * Describes a skill as stored in master data and resolves skill ids across two sources. SkillData
 * converts millisecond timings to seconds, classifies damage and targeting, and pulls ability
 * effects or level-up rows from the master objects passed in. GetAbilityEffects caches its first
 * non-null result, and IsHaveEffectPassiveType builds on it. MasterSkillData needs both
 * masterCardData and masterJobSkillPassiveData assigned before GetById is called, and it checks
 * card skills first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
    public class SkillData : IdData
    {
        public enum SkillDataType
        {
            NONE,
            CARD,
            JOB_SKILL_PASSIVE,
        }
        
		public string name;
		public string explanation;
		public int rareRank;
		public int jobLimit;
		public int weaponLimit;
        public int condArg1;
        public int condArg2;
        public int condionalType2;
        public int cond2Arg1;
        public int cond2Arg2;
        public SkillFlag flags;
        public int readyMsTime;
        public int castMsTime;
        public int effectMsTime;
        public int cooldownMsTime;
        public int allStopMsTime;
        public ShowSkillCategory showSkillCategory;
        public int attackValue;
        public SelectType selectType;
        public string effectScriptName;
		public ElementalType elementalType;
		public ActiveSkillType activeSkillType;
        public SkillConditionalType condionalType;
        public int failureSkillId;
        public int[] condionalSkillIds;
        public ElementalType[] condionalElementals;
        public int matchComboDerive;
        public int[] matchComboTrigger;
        public int activeEffect;
        public int abilityID;
        public int passiveBuffId;
        public int jobId;
        public int levelupId;

        /// <summary>
        /// Chooses which id feeds GetAbilityEffects: abilityID for CARD and passiveBuffId for
        /// JOB_SKILL_PASSIVE.
        /// </summary>
        public SkillDataType type;

        /// <summary>
        /// Cached by GetAbilityEffects. Null means not yet looked up, so a NONE skill or a missing
        /// entry is looked up again on each call.
        /// </summary>
        private List<AbilityEffectData> abilityEffects;

        /// <summary>
        /// Converts integer milliseconds to seconds, so 1500 becomes 1.5.
        /// </summary>
        public float GetReadyTime()
        {
            return readyMsTime / 1000.0f;
        }

        public float GetCastTime()
        {
            return castMsTime / 1000.0f;
        }

        public float GetEffectTime()
        {
            return effectMsTime / 1000.0f;
        }

        /// <summary>
        /// The switch has only a default branch, so this returns false for every activeSkillType.
        /// </summary>
        public bool IsAutoRepeat()
        {
            switch (activeSkillType)
            {
                default: return false;
            }
        }

        /// <summary>
        /// True only for a CARD whose showSkillCategory is Damage.
        /// </summary>
        public bool IsDamageEffect()
        {
            switch (type)
            {
                case SkillDataType.CARD:
                switch (showSkillCategory)
                {
                    case ShowSkillCategory.Damage: 
                        return true;
                    default:
                        return false;
                }

                default:
                return false;
            }
        }

        public bool IsTargetByEnemySingle()
        {
            return selectType == SelectType.EnemySingle;
        }

        public bool IsTargetByEnemyAll()
        {
            return selectType == SelectType.EnemyOverall;
        }

        /// <summary>
        /// The master object is consulted only until a call produces a list. Later calls return the
        /// cache even if a different master is passed.
        /// </summary>
        public List<AbilityEffectData> GetAbilityEffects(MasterAbilityEffect masterAbilityEffectData)
        {
            if (abilityEffects == null)
            {
                switch(type)
                {
                    case SkillDataType.CARD:
                        abilityEffects = masterAbilityEffectData.GetById(abilityID);
                        break;
                    
                    case SkillDataType.JOB_SKILL_PASSIVE:
                        abilityEffects = masterAbilityEffectData.GetById(passiveBuffId);
                        break;
                }
            }
            return abilityEffects;
        }

        public bool IsHaveEffectPassiveType(EffectPassiveType passiveType, MasterAbilityEffect masterAbilityEffectData)
        {
            List<AbilityEffectData> abilityEffectList = GetAbilityEffects(masterAbilityEffectData);
            if (abilityEffectList != null)
            {
                for (int i=0; i<abilityEffectList.Count; ++i)
                {
                    AbilityEffectData abilityEffect = abilityEffectList[i];
                    // None, Deck and Hand never match. Have and Equip accept the same five ability
                    // periods, and the first matching effect returns true.
                    switch (passiveType)
                    {
                        case EffectPassiveType.None:
                            break;
                        case EffectPassiveType.Deck:
                            break;
                        case EffectPassiveType.Hand:
                            break;
                        case EffectPassiveType.Have:
                            switch (abilityEffect.abilityPeriod)
                            {
                                case AbilityEffectCondition.Constant:
                                case AbilityEffectCondition.EquippedWeapon:
                                case AbilityEffectCondition.EquippedWeaponFamily:
                                case AbilityEffectCondition.DualWeaponMainEquippedWeaponFamily:
                                case AbilityEffectCondition.DualWeaponSubEquippedWeaponFamily:
                                    return true;
                            }
                            break;
                        case EffectPassiveType.Equip:
                            switch (abilityEffect.abilityPeriod)
                            {
                                case AbilityEffectCondition.Constant:
                                case AbilityEffectCondition.EquippedWeapon:
                                case AbilityEffectCondition.EquippedWeaponFamily:
                                case AbilityEffectCondition.DualWeaponMainEquippedWeaponFamily:
                                case AbilityEffectCondition.DualWeaponSubEquippedWeaponFamily:
                                    return true;
                            }
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the level of the last entry in the level-up list for levelupId. A skill with no
        /// list has a maximum of 1.
        /// </summary>
        public int GetLevelMax(MasterSkillLevelUpData masterSkillLevelUpData)
        {
            List<SkillLevelUpData> skillLevelUpList = masterSkillLevelUpData.GetById(levelupId);
            if (skillLevelUpList != null)
            {
                return skillLevelUpList[skillLevelUpList.Count - 1].level;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// With a level-up id, the rate grows by 2 per level over a base of 800 and is divided by
        /// 100 in integer math: attackValue 50 at level 10 gives 50 * 820 / 100 = 410. Without one,
        /// it is a flat attackValue * 10, which here gives 500.
        /// </summary>
        public int GetDamageRate(int level)
        {
            if (levelupId != 0)
            {
                return attackValue * (800 + level * 2) / 100;
            }
            else
            {
                return attackValue * 10;
            }
        }
	}

    public class MasterSkillData
    {
        public MasterCardData masterCardData;
        public MasterJobSkillPassiveData masterJobSkillPassiveData;

        /// <summary>
        /// The passive source is asked only when the card lookup returns null, so an id present in
        /// both resolves to the card skill.
        /// </summary>
        public SkillData GetById(int id)
        {
            SkillData   ret;
            ret = masterCardData.GetById(id);
            if (ret == null){
                ret = masterJobSkillPassiveData.GetById(id);
            }
            return ret;
        }
    }
}
