/*
 * Serializes a numbers-lottery request whose parameter set depends on Operation: every handled
 * case sends the operation byte under code 0, NumbersId under 1 and HeldTimes under 3, and
 * BuyNumber, GetReward and NumbersInfomation also send SelectedNumber as a byte array under code
 * 2.
 */
namespace Briletro
{
	public class CasinoNumbersReq : RequestPacketBase
	{
		public CasinoNumbersOperationCode Operation;
		public int NumbersId;
		public byte[] SelectedNumber;
		public int HeldTimes;

		/// <summary>
		/// The constructor sets only Operation; NumbersId, SelectedNumber and HeldTimes keep their
		/// defaults until assigned.
		/// </summary>
		public CasinoNumbersReq(CasinoNumbersOperationCode operation)
		{
			Operation = operation;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.CasinoNumbers;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.CasinoNumbers);
			// An Operation outside the five cases matches no branch, so only the request code is
			// written, with no parameter count.
			switch (Operation)
			{
				case CasinoNumbersOperationCode.GetBuyNumberList:
					// Three pairs follow; code 2 is skipped, so SelectedNumber may be null for
					// this operation.
					writer.WriteParameterCount(3);
					writer.WriteParameterCode(0);
					writer.WriteByte((byte)Operation);
					writer.WriteParameterCode(1);
					writer.WriteInt(NumbersId);
					writer.WriteParameterCode(3);
					writer.WriteInt(HeldTimes);
					break;
				case CasinoNumbersOperationCode.BuyNumber:
					writer.WriteParameterCount(4);
					writer.WriteParameterCode(0);
					writer.WriteByte((byte)Operation);
					writer.WriteParameterCode(1);
					writer.WriteInt(NumbersId);
					writer.WriteParameterCode(2);
					// SelectedNumber.Length is read, so the array must be non-null here, and
					// likewise for GetReward and NumbersInfomation.
					writer.WriteByteArray(SelectedNumber, 0, SelectedNumber.Length);
					writer.WriteParameterCode(3);
					writer.WriteInt(HeldTimes);
					break;
				case CasinoNumbersOperationCode.GetReward:
					writer.WriteParameterCount(4);
					writer.WriteParameterCode(0);
					writer.WriteByte((byte)Operation);
					writer.WriteParameterCode(1);
					writer.WriteInt(NumbersId);
					writer.WriteParameterCode(2);
					writer.WriteByteArray(SelectedNumber, 0, SelectedNumber.Length);
					writer.WriteParameterCode(3);
					writer.WriteInt(HeldTimes);
					break;
				case CasinoNumbersOperationCode.GetExchangeNumberList:
					writer.WriteParameterCount(3);
					writer.WriteParameterCode(0);
					writer.WriteByte((byte)Operation);
					writer.WriteParameterCode(1);
					writer.WriteInt(NumbersId);
					writer.WriteParameterCode(3);
					writer.WriteInt(HeldTimes);
					break;
				case CasinoNumbersOperationCode.NumbersInfomation:
					writer.WriteParameterCount(4);
					writer.WriteParameterCode(0);
					writer.WriteByte((byte)Operation);
					writer.WriteParameterCode(1);
					writer.WriteInt(NumbersId);
					writer.WriteParameterCode(2);
					writer.WriteByteArray(SelectedNumber, 0, SelectedNumber.Length);
					writer.WriteParameterCode(3);
					writer.WriteInt(HeldTimes);
					break;
			}
		}
	}
}
