/*
 * Sends a KPIStartStates request with two long parameters from the constructor: AppStartTime under
 * code 0 and GameTitleTime under code 1.
 */
namespace Briletro
{
	public class KPIAppStartStatesReq : RequestPacketBase
	{
		public KPIAppStartStatesReq(long _appStart, long _titleStart)
		{
			this.AppStartTime = _appStart;
			this.GameTitleTime = _titleStart;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.KPIStartStates;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);
			// Both values go out exactly as given; no conversion happens here.
			writer.WriteLong(this.AppStartTime);
			writer.WriteParameterCode(1);
			writer.WriteLong(this.GameTitleTime);
		}
		public long AppStartTime;
		public long GameTitleTime;
	}
}
