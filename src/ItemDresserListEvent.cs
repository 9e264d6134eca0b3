namespace Briletro
{
	/// <summary>
	/// 分割転送で届いたドレッサーアイテムをまとめたリスト (MergingDresserDividedTransEvent が作る)
	/// </summary>
	public class ItemDresserListEvent
	{
		public ItemDataPacketParameter[] items;
	}
}
