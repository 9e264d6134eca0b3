/*
 * Holds the contents of one trade: items, currency amounts, base experience, quotas, like points
 * and id lists. FromPacket replaces items with new UniqueItemData objects, each filled by its own
 * FromPacket, and copies the scalar fields. recipeIds and skillIds keep the packet's array
 * references. marketExhibitQuota takes the packet's bazarQuota value.
 */
namespace Briletro
{
	public class TradeData
	{
		public UniqueItemData[] items;
		public int gold;
		public int kariGold;
		public int gem;
		public int casinoMedal;
		public int baseExp;
		public int marketExhibitQuota;
		public int bagQuota;
		public int composeQuota;
		public int bondQuota;
		public int[] recipeIds;
		public int[] skillIds;
		public int likePoint;
		public int itemStorageQuota;

		public TradeData ()
		{
		}

		public void FromPacket (TradePacketParameter packet)
		{
			ItemDataPacketParameter[] itemDatas = packet.itemDatas;
			items = new UniqueItemData[itemDatas.Length];
			for (int i = 0; i < itemDatas.Length; ++i)
			{
				UniqueItemData itemData = new UniqueItemData ();
				itemData.FromPacket (itemDatas [i]);
				items [i] = itemData;
			}
			
			this.gold = packet.gold;
			this.kariGold = packet.kariGold;
			this.gem = packet.gem;
			this.casinoMedal = packet.casinoMedal;
			this.baseExp = packet.baseExp;
			this.marketExhibitQuota = packet.bazarQuota;
			this.bagQuota = packet.bagQuota;
			this.composeQuota = packet.composeQuota;
			this.bondQuota = packet.bondQuota;
			this.recipeIds = packet.recipeIds;
			this.skillIds = packet.skillIds;
			this.likePoint = packet.likePoint;
			this.itemStorageQuota = packet.itemStorageQuota;
		}
	}
}
