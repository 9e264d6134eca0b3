/*
 * Sends one blackjack action: all three fields go out every time, the operation and action type as
 * bytes under codes 0 and 2 and the medal cost as an int under 1.
 */
namespace Briletro
{
	public class CasinoBlackjackReq : RequestPacketBase
	{
		public CasinoBlackjackOperationCode Operation;		// 操作コード（基本通信）
		public int CostMedal;
		public CasinoBlackjackActionType ActionType;


		/// <summary>
		/// Only Operation is set here; CostMedal and ActionType stay 0 unless assigned before
		/// Write.
		/// </summary>
		public CasinoBlackjackReq(CasinoBlackjackOperationCode inOperation)
		{
			Operation = inOperation;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.CasinoBlackjack;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(0);
			writer.WriteByte((byte)Operation);

			writer.WriteParameterCode(1);
			writer.WriteInt(CostMedal);

			writer.WriteParameterCode(2);
			writer.WriteByte((byte)ActionType);
		}
	}

}
