/*
 * Bundles what a battle start needs: party and skill IDs, rule flags, layout, enemy party,
 * encounter position, BGM, tutorial and leader. Copying the struct still shares both arrays.
 */
using UnityEngine;
namespace Briletro {
	/// <summary>
	/// バトルの開始のために必要な情報群を格納します。
	/// </summary>
	public struct BattleStartInfo {
		public int[] characterIds;
		public int[] skillIds;
		public BattleRegulationFlag battleRegulation;
		public int layoutId;
		public int enemyPartyId;
		public int preBattleDirectionId;
		public int usedSkillNum;
		public int encountEnemyId;
		public Vector3 encountPosition;
		public bool encountFixedPositionFlag;
		public bool nextBattleFadeInFlag;
		public int tutorialId;
		public int battleBgmId;
		public Character leader;
	}
}
