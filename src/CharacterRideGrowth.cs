/*
 * Holds a ride character's growth figures and derives its rank, level cap and experience to the
 * next level from master data. Callers first set level, exp and limitBreakCount through
 * SetBaseDefault or SetBaseStatus. CalcGrowth then reads those fields to fill in rank, maxRank,
 * maxLevel and nextExp. Clone and Subtract let two snapshots be compared as a field-by-field
 * difference.
 */
using UnityEngine;

namespace Briletro
{
	public class CharacterRideGrowth
	{
		public const int RareRankMax = 5;

		public int rank;
		public int maxRank;
		public int level;
		public int maxLevel;
		public int exp;
		public int nextExp;
		public int limitBreakCount;

		public CharacterRideGrowth()
		{

		}

		public void SetBaseDefault()
		{
			level = 1;
			exp = 0;
			limitBreakCount = 0;
		}

		public void SetBaseStatus(CharacterRideStatus rideStatus)
		{
			level = rideStatus.level;
			exp = rideStatus.exp;
			limitBreakCount = rideStatus.limitBreakCount;
		}

		public void CalcGrowth(int rideMasterId, MasterDatas masterDatas)
		{
			RideCharacterData characterData = masterDatas.masterRideCharacterData.GetById(rideMasterId);
			// Rank is rarity plus limit breaks, capped at RareRankMax; for example, rarity 4 with
			// 2 breaks gives min(6, 5) = 5.
			rank = Mathf.Min(characterData.rarity + limitBreakCount, RareRankMax);
			maxRank = Mathf.Min(characterData.rarity + characterData.maxLimitBreak, RareRankMax);

			RideRarityData rarityData = masterDatas.masterRideRarityData.GetById(rank);
			maxLevel = rarityData.maxLevel;

			nextExp = 0;
			// At or above the cap, nextExp stays 0. Only inside this branch is the cap lowered to
			// the level table's length, when that table is shorter.
			if( (1 <= level) && (level < maxLevel) )
			{
				RideLevelUpData levelUpData = masterDatas.masterRideLevelUpData.GetById(characterData.levelupTableId);
				if (levelUpData != null)
				{
					if (levelUpData.levels.Length < maxLevel)
					{
						maxLevel = levelUpData.levels.Length;
					}

					RideLevelUpLevelData levelData = levelUpData.GetByLevel(level);
					if (levelData != null)
					{
						nextExp = levelData.nextLevelExp;
					}
				}
			}
		}

		/// <summary>
		/// Field-by-field difference; limitBreakCount is left unchanged.
		/// </summary>
		public void Subtract(CharacterRideGrowth rideGrowth)
		{
			rank -= rideGrowth.rank;
			maxRank -= rideGrowth.maxRank;
			level -= rideGrowth.level;
			maxLevel -= rideGrowth.maxLevel;
			exp -= rideGrowth.exp;
			nextExp -= rideGrowth.nextExp;
		}

		public CharacterRideGrowth Clone()
		{
			return new CharacterRideGrowth
			{
				rank = rank,
				maxRank = maxRank,
				level = level,
				maxLevel = maxLevel,
				exp = exp,
				nextExp = nextExp,
				limitBreakCount = limitBreakCount,
			};
		}
	}
}
