/*
 * Sends a HousingFixEditRoom request with three caller-assigned parameters: an int array under
 * code 0, an array of edit-object packets under code 1 and TotalHousingPoint under code 2.
 */
namespace Briletro
{
	public class HousingFixEditRoomReq : RequestPacketBase
	{
		public HousingFixEditRoomReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingFixEditRoom;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(0);
			// Both arrays are written whole from index 0, so each must be assigned before Write,
			// even if empty; reading Length on a null array throws.
			writer.WriteIntArray(this.ObjPosNumbers, 0, this.ObjPosNumbers.Length);
			writer.WriteParameterCode(1);
			writer.WriteParameterPacketArray<HousingEditObjectParameter>(this.SetEditDatas, 0, this.SetEditDatas.Length);
			writer.WriteParameterCode(2);
			writer.WriteInt(this.TotalHousingPoint);
		}
		public const int DataNumPerPacket = 100;

		public int[] ObjPosNumbers;

		public HousingEditObjectParameter[] SetEditDatas;

		public int TotalHousingPoint;
	}
}
