/*
 * Holds one reward entry that is both read from and written to the wire, keyed by the ItemMstId
 * and ItemStack parameter codes.
 */
namespace Briletro
{
	/// <summary>
	/// ガチャで当たったアイテム1つ (BuyGachaEvent.Rewards の要素): アイテム id と個数
	/// </summary>
	public class GachaRewardParam : ParameterPacketBase
	{
		public int ItemMstId;
		public int ItemStack;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
				// Read accepts the two fields in either order. A field that is missing stays zero.
				case (byte)ParameterCode.ItemMstId:	ItemMstId = reader.ReadPackInt32();	break;
				case (byte)ParameterCode.ItemStack:	ItemStack = reader.ReadPackInt32();	break;
				default:							reader.SkipParameter();				break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// The count of 2 must match the number of code and value pairs written below, or a
			// reader would misparse the stream.
			writer.WriteParameterCount(2);
			writer.WriteParameterCode((byte)ParameterCode.ItemMstId);
			writer.WriteInt(ItemMstId);
			writer.WriteParameterCode((byte)ParameterCode.ItemStack);
			writer.WriteInt(ItemStack);
		}
	}
}
