/*
 * Decodes one battle action: who acted, the helper for a follow-up hit, which action and target,
 * the combo kind and hit count, any skills replaced by auto-evasion, the attacker's reaction and
 * an array of per-target results. Read matches each parameter code to one field, so the wire order
 * is free, and unknown codes are skipped.
 */
namespace Briletro
{
	public class ActionEvent : EventPacketBase
	{
		public int				attackerId;		///< 攻撃者Id
		public int				subAttackerId;	///< 攻撃者（補助）Id（主に追い打ちなど）
		public int				actionId;		///< 行動Id
		public int				targetId;		///< 対象Id

		public SkillConditionalType	comboType;			///< コンボの種別
		public int					attackCount;		///< 連撃回数

		public ActionReplaceSkillPacket[]	replaceSkills;		///< 自動回避によって置き換えられた技の情報（なければnull）

		public ActionResponse		actionResponse;		///< 攻撃者の反応（攻撃成功時の喜び、ブロック時の嫌がる動作など）
		public ActionResultPacket[]	actionResults;		///< 行動の結果

		public long					itemUniqueId;		// イベント識別子（QTEなどを行なったので、それの結果を送信するときなどに使用する。）

		public ActionEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.Action;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 30: attackerId = reader.ReadPackInt32(); break;
				case 38: subAttackerId = reader.ReadPackInt32(); break;
				case 84: actionId = reader.ReadPackInt32(); break;
				case 85: targetId = reader.ReadPackInt32(); break;
				// comboType and actionResponse arrive as single bytes and are cast straight to
				// their enums, so a byte with no named member is kept as its raw value.
				case 89:  comboType = (SkillConditionalType)reader.ReadByte(); break;
				case 90: attackCount = reader.ReadPackInt32(); break;
				case 86: replaceSkills = reader.ReadParameterPacketArray<ActionReplaceSkillPacket>(); break;
				case 83: actionResponse = (ActionResponse)reader.ReadByte(); break;
				case 81: actionResults = reader.ReadParameterPacketArray<ActionResultPacket>(); break;
				case 44: itemUniqueId = reader.ReadLong(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
