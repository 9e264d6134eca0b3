/*
 * Decodes the battle-start notice. It holds the enemy party, pre-battle direction, layout and
 * auto-attack IDs, the arrays of participating character IDs and skill IDs, a regulation flag, and
 * the used-skill count. Read stores whichever of codes 24, 210, 33, 120, 25, 37, 61 and 0 the
 * server sends and skips the rest.
 */
namespace Briletro
{
	/// <summary>
	/// 戦闘開始通知時に送信されるイベントパケットです。
	/// </summary>
	public class EnterBattleEvent : EventPacketBase
	{
		public EnterBattleEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.EnterBattle;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 24:
						enemyPartyId = reader.ReadPackInt32();
						break;
					case 210:
						preBattleDirectionId = reader.ReadPackInt32();
						break;
					case 33:
						characterIds = reader.ReadIntArray();
						break;
					case 120:
						// The cast does no check, so any integer the sender writes is kept as is,
						// including values no single member names.
						battleRegulation = (BattleRegulationFlag)reader.ReadPackInt32();
						break;
					case 25:
						layoutId = reader.ReadPackInt32();
						break;
					case 37:
						skillIds = reader.ReadIntArray();
						break;
					case 61:
						autoAttackId = reader.ReadPackInt32();
						break;
					case 0:
						this.UsedSkillNum = reader.ReadPackInt32();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		/// <summary>
		/// 戦闘で遭遇する敵パーティのＩＤです。
		/// </summary>
		public int enemyPartyId;

		/// <summary>
		/// 戦闘前の演出IDです。
		/// </summary>
		public int preBattleDirectionId;

		/// <summary>
		/// 戦闘参加キャラクターのＩＤリストです。
		/// </summary>
		public int[] characterIds;

		/// <summary>
		/// このクエストの戦闘の制約フラグです。
		/// </summary>
		public BattleRegulationFlag battleRegulation;

		/// <summary>
		/// 採用されている戦闘レイアウトのＩＤです。
		/// </summary>
		public int layoutId;

		/// <summary>
		/// 戦闘で使用できるスキルのＩＤリストです。
		/// </summary>
		public int[] skillIds;
		/// <summary>
		/// オート攻撃スキルのＩＤです。
		/// 0 でオート攻撃のないセットを使用しています。
		/// </summary>
		public int autoAttackId;

		/// <summary>
		/// クエスト開始時の習得済みスキル使用数
		/// </summary>
		public int UsedSkillNum;
	}
}
