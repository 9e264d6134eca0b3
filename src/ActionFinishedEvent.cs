/*
 * Decodes the end-of-battle event: base and job experience, gold, a dropped chest, the enemy ids,
 * a cut scene, the enemy party, post-battle damage, flags for showing a result and for a following
 * battle, two bonuses and a display message kind.
 */
namespace Briletro
{
	public class ActionFinishedEvent : EventPacketBase
	{
		public int baseExp;
		public int jobExp;
		public int gold;
		public int dropChestId;
		public int[] enemyIds;

		public int		CutSceneId;					//!< バトル演出映像

		public int		EnemyPartyId;				//< 敵パーティID

		public int		AfterBattleDamage;			///< バトル後ダメージ
		public bool		ShowResult;					///< ボス戦の結果をリザルトで表示するフラグ
		public bool		NextBattle;					///< 次戦闘発生用フラグ
		public int		ExpBonus;							// 経験値ボーナス(百分率)
		public int		GoldBonus;							// ゴールドボーナス(百分率)
		public BattleFinishedDisplayReason	Message;	///< 表示メッセージの種別

		public ActionFinishedEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.ActionFinished;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 40: baseExp = reader.ReadPackInt32(); break;
				case 54: jobExp = reader.ReadPackInt32(); break;
				case 41: gold = reader.ReadPackInt32(); break;
				case 42: dropChestId = reader.ReadPackInt32(); break;
				// enemyIds stays null if key 39 is absent.
				case 39: enemyIds = reader.ReadIntArray(); break;
				case 247: CutSceneId = reader.ReadPackInt32(); break;
				case 24: EnemyPartyId = reader.ReadPackInt32(); break;
				case 248: AfterBattleDamage = reader.ReadPackInt32(); break;
				case 229: ShowResult = reader.ReadBool(); break;
				case 120: NextBattle = reader.ReadBool(); break;
				// Message, GoldBonus and ExpBonus use the small keys 0, 1 and 2; GoldBonus is key
				// 1 and ExpBonus key 2, the reverse of the order in which the fields are declared.
				case 0: this.Message	= (BattleFinishedDisplayReason)reader.ReadPackInt32(); break;
				case 2: this.ExpBonus	= reader.ReadPackInt32(); break;
				case 1: this.GoldBonus	= reader.ReadPackInt32(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
