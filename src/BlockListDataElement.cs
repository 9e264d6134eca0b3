/*
 * Pairs a blocked partner's character ID with the name shown for them.
 */
namespace Briletro
{
	/// <summary>
	/// ブロックリストの1件: 相手のキャラクターIDと名前。
	/// </summary>
	public class BlockListDataElement
	{
		public int PartnerId;
		public string Name;

		public BlockListDataElement(int partnerId, string name)
		{
			PartnerId = partnerId;
			Name = name;
		}
	}
}
