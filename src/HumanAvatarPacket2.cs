/*
 * Serializes a human avatar as a parameter request: the looks from WriteLooks, then customData as
 * a packet array under the HumanAvatarCustom parameter code.
 */
namespace Briletro
{
	/// <summary>
	/// 人型アバターパケット (武器・アクセサリのカスタマイズ情報つき)
	/// </summary>
	public class HumanAvatarPacket2 : HumanAvatarPacket
	{
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			writer.WriteParameterCount(30);
			WriteLooks(writer);
			writer.WriteParameterCode((byte)ParameterCode.HumanAvatarCustom);
			writer.WriteParameterPacketArray(customData, 0, customData.Length);
		}
	}
}
