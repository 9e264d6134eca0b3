/*
 * Serializes a bazaar cancel request as two coded parameters: code 1 holds ExhibitID as a long and
 * code 2 holds the remaining time the caller passed in.
 */
namespace Briletro
{
	public class BazarExhibitCancelReq : RequestPacketBase
	{
		public long ExhibitID;
		public int PlayerSawRemainingTime;	//プレイヤーが見た残り時間。

		/// <summary>
		/// The remainingMinute argument is stored unchanged in PlayerSawRemainingTime and written
		/// as a plain int.
		/// </summary>
		public BazarExhibitCancelReq(long exhibitID, int remainingMinute)
		{
			ExhibitID = exhibitID;
			PlayerSawRemainingTime = remainingMinute;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BazarExhibitCancel;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(1);	writer.WriteLong(ExhibitID);
			writer.WriteParameterCode(2);	writer.WriteInt(PlayerSawRemainingTime);

		}
	}
}
