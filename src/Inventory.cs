// What the player owns account-wide: the item bag and the currencies.
namespace Briletro
{
	public class Inventory
	{
		/// <summary>
		/// An amount of one currency.
		/// </summary>
		public class Money
		{
			public int money;

			/// <summary>
			/// True when the amount covers value.
			/// </summary>
			public bool Check(int value)
			{
				return money >= value;
			}

			public void Remove(int value)
			{
				money -= value;
			}
		}

		public ItemBag bag = new ItemBag();
		public Money gold = new Money();
		public Money gem = new Money();
		public Money kariGold = new Money();
		public Money casinoMedal = new Money();
		public Money likePoint = new Money();
		public Money gachaTicket = new Money();
	}
}
