/*
 * Records where the player stood before a duel and marks PvP active. Save writes the warp info's
 * raw bytes to PlayerPrefs as Base64. InitPvPFlag clears the flag only in memory, so storage sees
 * the change on the next Save.
 */
using System;
using UnityEngine;

namespace Briletro
{
	// 決闘前の戻り先 (PvPWarpInfo) を保持して端末に保存する
	public class PvPManager
	{
		private const string PrefsKey = "PvPWarpInfo";
		private PvPWarpInfo _warpInfo = new PvPWarpInfo();

		public void SetWarpInfoForDuel(int mapId, Character player)
		{
			_warpInfo.SetPvPFlag(PvPFlag.Active);
			_warpInfo.SetMapId(mapId);
			_warpInfo.SetPosition(player.Position);
			_warpInfo.SetRotation(player.GetRotationY());
		}

		public PvPWarpInfo GetWarpInfo()
		{
			return _warpInfo;
		}

		public void InitPvPFlag()
		{
			_warpInfo.SetPvPFlag(PvPFlag.None);
		}

		public void Save()
		{
			PlayerPrefs.SetString(PrefsKey, Convert.ToBase64String(_warpInfo.work));
			PlayerPrefs.Save();
		}
	}
}
