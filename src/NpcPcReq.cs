/*
 * Sends an NpcPc request whose single parameter, under code 1, is the whole byte array of indexes
 * given to the constructor.
 */
namespace Briletro
{
	public class NpcPcReq : RequestPacketBase
	{
		public NpcPcReq(byte[] indexes)
		{
			this.indexes = indexes;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.NpcPc;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(1);
			// Reading Length on a null indexes array throws.
			writer.WriteByteArray(this.indexes, 0, this.indexes.Length);
		}
		public byte[] indexes;
	}
}
