/*
 * Decodes a card-battle event whose keys 0 to 8 carry an operation code, a result, invite data, a
 * battle color, action records, a reward, card ids, decks and an end time. Every field is optional
 * on the wire, so which ones get filled depends on what the sender included; the rest keep null or
 * zero.
 */
namespace Briletro
{
	public class AlstCardBattleEvent : EventPacketBase
	{
		public AlstCardBattleOperationCode Operation;
		public AlstCardBattleResult Result;
		public AlstCardBattleInviteParameter InviteParam;
		public AlstCardBattleColor BattleColor;
		public AlstCardBattleActionParameter[] ActionParam;
		public ItemMstIdWithStackParameter Reward;
		public int[] CardIds;
		public AlstCardBattleDeckParameter[] Decks;
		public DateTimePacket EndTime;

		public AlstCardBattleEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AlstCardBattle;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				// Operation, Result and BattleColor each arrive as one byte and are cast to their
				// enums without a range check.
				case 0: Operation = (AlstCardBattleOperationCode)reader.ReadByte(); break;
				case 1: Result = (AlstCardBattleResult)reader.ReadByte(); break;
				case 2: InviteParam = reader.ReadParameterPacket<AlstCardBattleInviteParameter>(); break;
				case 3: BattleColor = (AlstCardBattleColor)reader.ReadByte(); break;
				case 4: ActionParam = reader.ReadParameterPacketArray<AlstCardBattleActionParameter>(); break;
				case 5: Reward = reader.ReadParameterPacket<ItemMstIdWithStackParameter>(); break;
				case 6: CardIds = reader.ReadIntArray(); break;
				case 7: Decks = reader.ReadParameterPacketArray<AlstCardBattleDeckParameter>(); break;
				case 8: EndTime = reader.ReadParameterPacket<DateTimePacket>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
