/*
 * Sends a HousingFavorite request with two caller-assigned parameters: CharacterId as an int under
 * code 0 and the IsFavorite flag as a bool under code 1.
 */
namespace Briletro
{
	public class HousingFavoriteReq : RequestPacketBase
	{
		public HousingFavoriteReq()
		{
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.HousingFavorite;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);
			writer.WriteInt(this.CharacterId);
			writer.WriteParameterCode(1);
			writer.WriteBool(this.IsFavorite);
		}
		public int CharacterId;
		public bool IsFavorite;
	}
}
