/*
 * Builds a roulette request whose shape depends on Operation: Bet sends the operation, room ID and
 * a bet-point packet under codes 0 to 2, and every other operation sends only the first two.
 */
namespace Briletro
{
	public class CasinoRouletteReq : RequestPacketBase
	{
		public CasinoRouletteOperationCode Operation;		// 操作コード（基本通信）
		public int RoomId;  //必須
		public CasinoRouletteBetPointParameter betPoint;

		public CasinoRouletteReq(CasinoRouletteOperationCode inOperation)
		{
			Operation = inOperation;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.CasinoRoulette;
		}

		public override void Write(NetworkWriter writer)
		{
			switch (Operation)
			{
				case CasinoRouletteOperationCode.Bet:       //掛け金ありの送信
					writer.WriteRequestCode(GetRequestCode());
					writer.WriteParameterCount(3);
					writer.WriteParameterCode(0);
					writer.WriteByte((byte)Operation);

					writer.WriteParameterCode(1);
					writer.WriteInt(RoomId);

					writer.WriteParameterCode(2);
					// betPoint is written only on this path, so it can stay unset for the other
					// operations.
					writer.WriteParameterPacket(betPoint);
					break;
				default:
					writer.WriteRequestCode(GetRequestCode());
					writer.WriteParameterCount(2);
					writer.WriteParameterCode(0);
					writer.WriteByte((byte)Operation);

					writer.WriteParameterCode(1);
					writer.WriteInt(RoomId);
					break;
			}

			
		}
	}

}
