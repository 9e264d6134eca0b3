/*
 * Sends a LikeWithTarget request with two int parameters from the constructor: the destination
 * object id under code 0 and the target type under code 1.
 */
namespace Briletro
{
	public class LikeWithTargetReq : RequestPacketBase
	{
		public LikeWithTargetReq(int _targetObjectId, LikeTargetType inTargetType)
		{
			this.DestinationObjectId = _targetObjectId;
			this.TargetType = inTargetType;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.LikeWithTarget;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.DestinationObjectId);
			writer.WriteParameterCode(1);
			// The target type enum is widened to an int on the wire.
			writer.WriteInt((int)this.TargetType);
		}
		public int DestinationObjectId;

		public LikeTargetType TargetType;
	}
}
