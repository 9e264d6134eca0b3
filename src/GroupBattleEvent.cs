/*
 * Turns the server's group battle notice into public fields: the operation, three point totals, a
 * ranking and a reward. Read walks the tagged parameters in whatever count and order they arrive.
 * Any field whose code is absent keeps its default, which is null for the ranking and reward. Each
 * ranking row is its own nested parameter packet, and it can be both read and written with the
 * same codes.
 */
namespace Briletro
{
	/// <summary>
	/// 大規模放出ミッションの通知（開催、ポイント、ランキングと報酬）
	/// </summary>
	public class GroupBattleEvent : EventPacketBase
	{
		/// <summary>
		/// ランキング1行
		/// </summary>
		public class RankingParameter : ParameterPacketBase
		{
			public int PlayerId;
			public string PlayerName;
			public int TotalPoint;
			public bool IsPlayerGroup;

			/// <summary>
			/// Consumes the nested packet's header, then fills fields by code. Unknown codes are
			/// skipped, so extra parameters do not break parsing.
			/// </summary>
			public override void Read(NetworkReader reader)
			{
				reader.ReadEventCode();
				int parameterCount = reader.ReadParameterCount();
				for (int i = 0; i < parameterCount; i++)
				{
					switch (reader.ReadParameterCode())
					{
						case 0: PlayerId = reader.ReadPackInt32(); break;
						case 1: PlayerName = reader.ReadString(); break;
						case 2: TotalPoint = reader.ReadPackInt32(); break;
						case 3: IsPlayerGroup = reader.ReadBool(); break;
						default: reader.SkipParameter(); break;
					}
				}
			}

			/// <summary>
			/// Always writes all four codes, 0 to 3, with the value types Read expects for each
			/// code.
			/// </summary>
			public override void Write(NetworkWriter writer)
			{
				writer.WriteRequestCode(RequestCode.Parameter);
				writer.WriteParameterCount(4);
				writer.WriteParameterCode(0);
				writer.WriteInt(PlayerId);
				writer.WriteParameterCode(1);
				writer.WriteString(PlayerName);
				writer.WriteParameterCode(2);
				writer.WriteInt(TotalPoint);
				writer.WriteParameterCode(3);
				writer.WriteBool(IsPlayerGroup);
			}
		}

		public GroupBattleOperationCode Operation;
		public int PlayerTotalPoint;
		public int EnemyTotalPoint;
		public int OwnTotalPoint;
		public RankingParameter[] Ranking;
		public TradePacketParameter Reward;

		public override EventCode GetEventCode()
		{
			return EventCode.GroupBattle;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: Operation = (GroupBattleOperationCode)reader.ReadByte(); break;
					case 1: PlayerTotalPoint = reader.ReadPackInt32(); break;
					case 2: EnemyTotalPoint = reader.ReadPackInt32(); break;
					case 3: OwnTotalPoint = reader.ReadPackInt32(); break;
					// Ranking stays null when code 4 is absent, so callers must check it before
					// indexing.
					case 4: Ranking = reader.ReadParameterPacketArray<RankingParameter>(); break;
					case 5: Reward = reader.ReadParameterPacket<TradePacketParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
