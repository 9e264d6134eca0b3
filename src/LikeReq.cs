/*
 * Sends a Like request whose single int parameter, under code 0, is the target object id passed to
 * the constructor and stored as DestinationObjectId.
 */
namespace Briletro
{
	public class LikeReq : RequestPacketBase
	{
		public LikeReq(int _targetObjectId)
		{
			this.DestinationObjectId = _targetObjectId;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Like;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.DestinationObjectId);
		}
		public int DestinationObjectId;
	}
}
