/*
 * Decides whether a hairstyle is usable in two ways: against an in-memory id list filled by
 * SetUsableHairIds or AddUsableHairId, or against the hair bits in SaveData. In both, null data is
 * never usable and data without lockFlag always is. The id-based overloads fetch every HairData
 * sharing that hair id from MasterHairData and report unlocked if any one of them passes.
 * AddUsableHairIdForFlag sets the bit of every such entry.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Briletro
{
	public class UsableHairDataList
	{
		private List<int> _usableList = new List<int> ();

		public UsableHairDataList ()
		{
		}

		/// <summary>
		/// Replaces the whole list, so ids from earlier calls are dropped.
		/// </summary>
		public void SetUsableHairIds (int[] hairIds)
		{
			this._usableList.Clear ();
			for (int i = 0, count = hairIds.Length; i < count; i++)
			{
				this._usableList.Add (hairIds [i]);
			}
		}

		/// <summary>
		/// Duplicates are kept. IsContain stops at the first match, so they change no result.
		/// </summary>
		public void AddUsableHairId (int hairId)
		{
			this._usableList.Add (hairId);
		}

		public bool IsContain (int hairId)
		{
			for (int i = 0, c = this._usableList.Count; i < c; i++)
			{
				if (this._usableList [i] == hairId)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsHairUnlock (HairData hairData)
		{
			if (hairData == null)
			{
				return false;
			}

			if (hairData.lockFlag && !IsContain (hairData.hairId))
			{
				return false;
			}

			return true;
		}

		public bool IsHairUnlock (int id, MasterHairData masterHairData)
		{
			// For example, with three entries for one id where only the third is unlocked, the
			// loop checks all three and returns true. A null list returns false.
			bool isUnlock = false;
			List<HairData> dataList = masterHairData.GetListByHairId (id);
			if (dataList != null)
			{
				for (int i = 0, c = dataList.Count; i < c; i++)
				{
					HairData dataWork = dataList [i];
					if (IsHairUnlock (dataWork))
					{
						isUnlock = true;
						break;
					}
				}
			}

			return isUnlock;
		}

		public void AddUsableHairIdForFlag (int id, MasterHairData masterHairData, SaveData saveData)
		{
			// A null list from master data sets no bits.
			List<HairData> dataList = masterHairData.GetListByHairId (id);
			if (dataList != null)
			{
				for (int i = 0, c = dataList.Count; i < c; i++)
				{
					HairData dataWork = dataList [i];
					saveData.SetHairUnlockFlag (dataWork.bitNum, true);
				}
			}
		}

		public bool IsHairUnlockForFlag (HairData hairData, SaveData saveData)
		{
			if (hairData == null)
			{
				return false;
			}

			if (hairData.lockFlag && !saveData.IsHairUnlockFlag (hairData.bitNum))
			{
				return false;
			}

			return true;
		}

		public bool IsHairUnlockForFlag (int id, MasterHairData masterHairData, SaveData saveData)
		{
			bool isUnlock = false;
			List<HairData> dataList = masterHairData.GetListByHairId (id);
			if (dataList != null)
			{
				for (int i = 0, c = dataList.Count; i < c; i++)
				{
					HairData dataWork = dataList [i];
					if (IsHairUnlockForFlag (dataWork, saveData))
					{
						isUnlock = true;
						break;
					}
				}
			}

			return isUnlock;
		}
	}
}
