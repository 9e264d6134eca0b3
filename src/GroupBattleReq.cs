/*
 * Serializes a single-parameter GroupBattle request that carries the operation chosen at
 * construction, under code 0.
 */
namespace Briletro
{
	public class GroupBattleReq : RequestPacketBase
	{
		public GroupBattleReq(GroupBattleOperationCode inOperation)
		{
			this.Operation = inOperation;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.GroupBattle;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			// The operation enum is narrowed to one byte, so only underlying values 0 to 255
			// arrive intact.
			writer.WriteByte((byte)this.Operation);
		}
		public GroupBattleOperationCode Operation;
		private enum ParameterCode
		{

			Operation
		}
	}
}
