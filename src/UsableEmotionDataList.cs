/*
 * Decides emotion unlocks by reading and writing emotion bits in SaveData and keeps no state of
 * its own. An emotion without lockFlag counts as unlocked.
 */
using UnityEngine;

namespace Briletro
{
	public class UsableEmotionDataList
	{
		public UsableEmotionDataList ()
		{
		}

		public void AddUsableEmotionId (int id, MasterEmotionData masterEmotionData, SaveData saveData)
		{
			EmotionData emotionData = masterEmotionData.GetById (id);
			saveData.SetEmotionUnlockFlag (emotionData.bitNum, true);
		}

		/// <summary>
		/// Null data counts as locked. Locked data passes only when its bit is set.
		/// </summary>
		public bool IsEmotionUnlock (EmotionData emotionData, SaveData saveData)
		{
			if (emotionData == null)
			{
				return false;
			}
			if (emotionData.lockFlag && !saveData.IsEmotionUnlockFlag (emotionData.bitNum))
			{
				return false;
			}
			return true;
		}

		public bool IsEmotionUnlock (int id, MasterEmotionData masterEmotionData, SaveData saveData)
		{
			return IsEmotionUnlock (masterEmotionData.GetById (id), saveData);
		}
	}
}
