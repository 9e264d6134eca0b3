/*
 * Sends an OtherMood request carrying the character id from the constructor as a single int
 * parameter under code 32.
 */
namespace Briletro
{
	public class OtherMoodReq : RequestPacketBase
	{
		public OtherMoodReq(int characterId)
		{
			this.CharacterId = characterId;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.OtherMood;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(32);
			writer.WriteInt(this.CharacterId);
		}
		public int CharacterId;
	}
}
