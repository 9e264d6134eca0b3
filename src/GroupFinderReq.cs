/*
 * Serializes a GroupFinderMatching request with two parameters: the operation as one byte under
 * code 0 and MstGroupFinderId as an int under code 1.
 */
namespace Briletro
{
	public class GroupFinderReq : RequestPacketBase
	{
		public GroupFinderReq(GroupFinderOperationCode operationCode)
		{
			this.Operation = operationCode;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.GroupFinderMatching;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);
			writer.WriteByte((byte)this.Operation);
			writer.WriteParameterCode(1);
			writer.WriteInt(this.MstGroupFinderId);
		}
		public GroupFinderOperationCode Operation;
		/// <summary>
		/// The constructor does not set this, so it stays 0 unless the caller assigns it before
		/// Write.
		/// </summary>
		public int MstGroupFinderId;
		private enum ParameterCode
		{
			Operation,
			MstGroupFinderId
		}
	}
}
