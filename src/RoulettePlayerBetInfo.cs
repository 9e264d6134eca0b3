/*
 * Keeps one player's chips on the roulette table, grouped by bet rule and spot index, and forwards
 * per-frame Update and Draw to each chip. Chips are added on top of a spot's stack and can be
 * consolidated into fewer chips; after a spin the losing ones are sent away or removed, while the
 * rest get reward copies and move to a goal. Within each spot the list order is the stack order,
 * so a chip's index is its height. The position ID also picks the chip colour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
    public class RoulettePlayerBetInfo
    {
		public RoulettePlayerBetInfo(int characterID, int positionID, CasinoBetChipResourceCache resource, Transform parent)
		{
			_characterID = characterID;
			_positionID = positionID;
			_resource = resource;
			// Rule values start at 1, so rule r lives at slot r-1; each rule gets one list per
			// index from 0 to its max index inclusive.
			_betChipJag = new List<RouletteBetChip>[(int)BettingRule.Num][];
			for (int i = 0; i < (int)BettingRule.Num; i++)
			{
				int maxIndex = RouletteUtility.GetMaxIndexByBettingRule((BettingRule)(i + 1));
				_betChipJag[i] = new List<RouletteBetChip>[maxIndex + 1];
                for (int j = 0; j <= maxIndex; j++)
				{
                    _betChipJag[i][j] = new List<RouletteBetChip>();
                }
			}
			_parent = parent;
		}
		
		public void Destroy()
		{
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					for (int k = 0; k < _betChipJag[i][j].Count; k++)
					{
						// Chips are nulled and the lists cleared, leaving the array structure in
						// place but empty.
						_betChipJag[i][j][k].Destroy();
                    	_betChipJag[i][j][k] = null;
					}
					
					_betChipJag[i][j].Clear();
				}
			}
		}
		
		public void Update()
		{
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					for (int k = 0; k < _betChipJag[i][j].Count; k++)
					{
						_betChipJag[i][j][k].Update();
					}
				}
			}
		}
		
		public void Draw()
		{
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					for (int k = 0; k < _betChipJag[i][j].Count; k++)
					{
						_betChipJag[i][j][k].Draw();
					}
				}
			}
		}
		
		public int GetCharacterID()
		{
			return _characterID;
		}
		
		public int GetPositionID()
		{
			return _positionID;
		}

		public void AddBetChip(CasinoRouletteBetPointParameter betPoint)
		{
			// The current count becomes the new chip's height, so it lands on top: with 2 chips
			// already at the spot it stacks at height 2 and animates in.
			int positionCount = GetBetChipCountByBettingRuleAndIndex(betPoint.rule, betPoint.index);
			CasinoChipType chipType = CasinoUtility.GetChipTypeByValue(betPoint.betMedal);
			Mesh mesh;
			Material material;
			// Chip type follows the bet amount, and the colour follows the player's position ID.
			_resource.GetCasinoChipMeshAndMaterial(chipType, (CasinoChipColorType)_positionID, out mesh, out material);
			_betChipJag[(int)betPoint.rule - 1][betPoint.index].Add(new RouletteBetChip(mesh, material, _parent, betPoint, positionCount, true, _positionID));
		}
		
		/// <summary>
		/// Returns the internal array itself, so changes by the caller affect this player's chips.
		/// </summary>
		public List<RouletteBetChip>[][] GetBetChipJagList()
		{
			return _betChipJag;
		}
		
		public bool GetIsBet()
		{
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					if (0 < _betChipJag[i][j].Count)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		private int GetBetChipCountByBettingRuleAndIndex(BettingRule rule, int in_index)
		{
			return _betChipJag[(int)rule - 1][in_index].Count;
		}
		
		private void GetNonAnimationBetChipNumByBettingRuleAndIndex(BettingRule rule, int in_index, out int betChipCount, out int betChipNum)
		{
			betChipNum = 0;
			betChipCount = 0;
			// Counts only the settled chips at the bottom of the stack and stops at the first one
			// still animating; chips above it are skipped even if settled.
			for (int i = 0; i < _betChipJag[(int)rule - 1][in_index].Count; i++)
			{
				if (_betChipJag[(int)rule - 1][in_index][i].GetIsAnimation())
				{
					break;
				}
				betChipNum += _betChipJag[(int)rule - 1][in_index][i].betPoint.betMedal;
				betChipCount++;
			}
		}
		
		private bool IsExistBetChipByBettingRule(BettingRule rule)
		{
            for (int i = 0; i < _betChipJag[(int)rule - 1].Length; i++)
            {
                if (0 < _betChipJag[(int)rule - 1][i].Count)
                {
                    return true;
                }
            }
			return false;
		}

		public void CheckBetChipEnableConvert()
		{
			int maxIndex = 0;
			// Walks every rule value from Single through Num; rules with no chips at any index are
			// skipped.
			for (BettingRule rule = BettingRule.Single; rule <= BettingRule.Num; rule++)
			{
				//割り当てが無ければ次へ
				if (!IsExistBetChipByBettingRule(rule))
				{
					continue;
				}
				maxIndex = RouletteUtility.GetMaxIndexByBettingRule(rule);
				
				for (int i = 0; i <= maxIndex; i++)
				{
					//そこにベットしている枚数、金額を数える
					int betChipCount = 0;
					int betChipTotal = 0;
					GetNonAnimationBetChipNumByBettingRuleAndIndex(rule, i, out betChipCount, out betChipTotal);
					// Spots with fewer than four settled chips are left as they are.
					if (betChipCount < 4)
					{
						continue;
					}
					
					//現在賭けている金額から最小チップ数割り出し
					int minBetChipCount = 0;
					minBetChipCount = CasinoUtility.GetMinBetChipCountByMedalNum(betChipTotal);
					// Five chips of one value whose sum equals one chip of a larger value need
					// only one chip, so 1 < 5 and the spot is rebuilt.
					if (minBetChipCount < betChipCount)
					{
						//チップを減らす
						ClearBetChipWithBettingRuleAndIndexAndCount(rule, i, betChipCount);
						RefleshPositionCount(rule, i);
						//新しく足す
						betChipCount = GetBetChipCountByBettingRuleAndIndex(rule, i);
            			// Greedy refill: for each chip type from the highest index down to 0, adds
            			// as many chips of its value as the remaining total allows, each stacked
            			// on top and animating in.
            			for (int j = (int)CasinoChipType.Max - 1; 0 <= j ; j--)
            			{
            			    CasinoChipType chipType = (CasinoChipType)j;
							int value = CasinoUtility.GetValueByChipType(chipType);
							while (value <= betChipTotal)
            			    {
								betChipTotal -= value;
								CasinoRouletteBetPointParameter betPoint = new CasinoRouletteBetPointParameter();
								betPoint.rule = rule;
								betPoint.index = (byte)i;
								betPoint.betMedal = value;
								Mesh mesh;
								Material material;
								_resource.GetCasinoChipMeshAndMaterial(chipType, (CasinoChipColorType)_positionID, out mesh, out material);
								_betChipJag[(int)betPoint.rule - 1][betPoint.index].Add(new RouletteBetChip(mesh, material, _parent, betPoint, betChipCount, true, _positionID));
								betChipCount++;
							}
            			}
					}
				}
			}
		}
		
		private void ClearBetChipWithBettingRuleAndIndexAndCount(BettingRule rule, int in_index, int count)
		{
			// Always removes index 0 while count shrinks, so exactly count chips are taken from
			// the bottom of the stack.
			int i = 0;
			while (i < count)
			{
				_betChipJag[(int)rule - 1][in_index][i].Destroy();
				_betChipJag[(int)rule - 1][in_index].RemoveAt(i);
				count--;
			}
		}
		
		private void RefleshPositionCount(BettingRule rule, int in_index)
		{
			int positionCount = 0;
			for (int i = 0; i < _betChipJag[(int)rule - 1][in_index].Count; i++)
			{
				_betChipJag[(int)rule - 1][in_index][i].SetNewPositionCount(positionCount);
				positionCount++;
			}
		}
		
		public void ClearBetChipWithNotHitBetInfo(int rouletteResult)
		{
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					// Walks backwards so RemoveAt does not shift unvisited chips into slots
					// already checked.
					for (int k = _betChipJag[i][j].Count - 1; 0 <= k; k--)
					{
						if (!RouletteUtility.GetIsHit(_betChipJag[i][j][k].betPoint, rouletteResult))
						{
							_betChipJag[i][j][k].Destroy();
							_betChipJag[i][j].RemoveAt(k);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Tests no result: every chip still held grows reward copies, so losing chips have to be
		/// cleared first. Returns true when at least one chip was present.
		/// </summary>
		public bool CreateHitBetChipForReward()
		{
			bool isHitSomething = false;
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					for (int k = 0; k < _betChipJag[i][j].Count; k++)
					{
						_betChipJag[i][j][k].IncreaseForReward();
						isHitSomething = true;
					}
				}
			}
			return isHitSomething;
		}
		
		/// <summary>
		/// Losing chips only start moving away here; they stay in the lists until
		/// ClearBetChipWithNotHitBetInfo removes them.
		/// </summary>
		public void StartOutAnimationWithNotHitBetChip(int rouletteResult)
		{
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					for (int k = 0; k < _betChipJag[i][j].Count; k++)
					{
						if (!RouletteUtility.GetIsHit(_betChipJag[i][j][k].betPoint, rouletteResult))
						{
							_betChipJag[i][j][k].StartOutAnimation();
						}
					}
				}
			}		
		}
		
		public void StartRewardAnimation(Vector3 goalPos)
		{
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					for (int k = 0; k < _betChipJag[i][j].Count; k++)
					{
						_betChipJag[i][j][k].StartRewardAnimation(goalPos);
					}
				}
			}
		}	
        
        /// <summary>
        /// True when any chip is still animating.
        /// </summary>
        public bool GetIsAnimation()
        {
            bool isAnimation = false;
			for (int i = 0; i < _betChipJag.Length; i++)
			{
			    for (int j = 0; j < _betChipJag[i].Length; j++)
				{
					for (int k = 0; k < _betChipJag[i][j].Count; k++)
					{
						if (_betChipJag[i][j][k].GetIsAnimation())
                        {
                            isAnimation = true;
                            break;
                        }
					}
				}
			}
            return isAnimation;
		}

		private int _characterID;

		private int _positionID;
		
		private List<RouletteBetChip>[][] _betChipJag;
		
		private CasinoBetChipResourceCache _resource;
		
		private Transform _parent;
    }
}
