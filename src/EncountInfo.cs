/*
 * Plain data holder with no logic; its fields are read and written directly.
 */
using UnityEngine;

namespace Briletro
{
	// 次の戦闘の出現情報 (スクリプトやシンボル接触が書き、BattleMain が読む)
	public class EncountInfo
	{
		public Vector3 encountEnemyPosition;
		public bool encountFixedPositionFlag;
		public int battleBgmId;
	}
}
