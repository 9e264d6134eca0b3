/*
 * Decides whether a face is usable in two ways: against an in-memory id list filled by
 * SetUsableFaceIds or AddUsableFaceId, or against the face bits in SaveData. In both, null data is
 * never usable and data without lockFlag always is. The id-based overloads fetch every FaceData
 * sharing that face id from MasterFaceData and report unlocked if any one of them passes.
 * AddUsableFaceIdForFlag sets the bit of every such entry.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Briletro
{
	public class UsableFaceDataList
	{
		private List<int> _usableList = new List<int> ();

		public UsableFaceDataList ()
		{
		}

		/// <summary>
		/// Replaces the whole list, so ids from earlier calls are dropped.
		/// </summary>
		public void SetUsableFaceIds (int[] faceIds)
		{
			this._usableList.Clear ();
			for (int i = 0, count = faceIds.Length; i < count; i++)
			{
				this._usableList.Add (faceIds [i]);
			}
		}

		/// <summary>
		/// Duplicates are kept. IsContain stops at the first match, so they change no result.
		/// </summary>
		public void AddUsableFaceId (int faceId)
		{
			this._usableList.Add (faceId);
		}

		public bool IsContain (int faceId)
		{
			for (int i = 0, c = this._usableList.Count; i < c; i++)
			{
				if (this._usableList [i] == faceId)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsFaceUnlock (FaceData faceData)
		{
			if (faceData == null)
			{
				return false;
			}

			if (faceData.lockFlag && !IsContain (faceData.faceId))
			{
				return false;
			}

			return true;
		}

		public bool IsFaceUnlock (int id, MasterFaceData masterFaceData)
		{
			// For example, with three entries for one id where the second lacks lockFlag, the loop
			// stops at the second and returns true. A null list returns false.
			bool isUnlock = false;
			List<FaceData> dataList = masterFaceData.GetListByFaceId (id);
			if (dataList != null)
			{
				for (int i = 0, c = dataList.Count; i < c; i++)
				{
					FaceData dataWork = dataList [i];
					if (IsFaceUnlock (dataWork))
					{
						isUnlock = true;
						break;
					}
				}
			}

			return isUnlock;
		}

		public void AddUsableFaceIdForFlag (int id, MasterFaceData masterFaceData, SaveData saveData)
		{
			// A null list from master data sets no bits.
			List<FaceData> dataList = masterFaceData.GetListByFaceId (id);
			if (dataList != null)
			{
				for (int i = 0, c = dataList.Count; i < c; i++)
				{
					FaceData dataWork = dataList [i];
					saveData.SetFaceUnlockFlag (dataWork.bitNum, true);
				}
			}
		}

		public bool IsFaceUnlockForFlag (FaceData faceData, SaveData saveData)
		{
			if (faceData == null)
			{
				return false;
			}

			if (faceData.lockFlag && !saveData.IsFaceUnlockFlag (faceData.bitNum))
			{
				return false;
			}

			return true;
		}

		public bool IsFaceUnlockForFlag (int id, MasterFaceData masterFaceData, SaveData saveData)
		{
			bool isUnlock = false;
			List<FaceData> dataList = masterFaceData.GetListByFaceId (id);
			if (dataList != null)
			{
				for (int i = 0, c = dataList.Count; i < c; i++)
				{
					FaceData dataWork = dataList [i];
					if (IsFaceUnlockForFlag (dataWork, saveData))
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
