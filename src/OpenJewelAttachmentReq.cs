/*
 * Sends an OpenJewelAttachment request with the equipment and tool unique ids as longs under codes
 * 0 and 1, and the target slot under code 2.
 */
namespace Briletro
{
	public class OpenJewelAttachmentReq : RequestPacketBase
	{
		public OpenJewelAttachmentReq(long equipUID, long toolUID, int targetSlotNum)
		{
			this.EquipUID = equipUID;
			this.ToolUID = toolUID;
			this.TargetSlotNum = targetSlotNum;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.OpenJewelAttachment;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(0);
			writer.WriteLong(this.EquipUID);
			writer.WriteParameterCode(1);
			writer.WriteLong(this.ToolUID);
			writer.WriteParameterCode(2);
			// The slot number is held as an int but sent as one byte, so a value of 256 would go
			// out as 0.
			writer.WriteByte((byte)this.TargetSlotNum);
		}
		public long EquipUID;

		public long ToolUID;

		public int TargetSlotNum;
	}
}
