// Stand-in for the game's server: the item menus' requests (bag, item use), answered from the character's bag and money,
// which start as the world file's items and gold and keep what the player changes while the server runs.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqInventoryUpdate = 51, EvInventoryUpdate = 51;
		private const int TradeItemUse = 10;
		private const byte InventorySuccess = 0, InventoryFailure = 4;

		public class BagItem
		{
			public long uniqueId;
			public int id;
			public int count;
		}

		public class Bag
		{
			public List<BagItem> items = new List<BagItem>();
			public int gold;
			public long nextUniqueId = 1;
		}

		private static readonly ConditionalWeakTable<World.Character, Bag> _bags = new ConditionalWeakTable<World.Character, Bag>();

		/// <summary>The character's bag: the world file's items (unique ids their place in the list, from 1) and gold at first.</summary>
		public static Bag BagOf(World.Character c)
		{
			lock (_bags)
			{
				Bag bag;
				if (!_bags.TryGetValue(c, out bag))
				{
					bag = new Bag { gold = World.gold };
					foreach (JsonElement item in World.items.EnumerateArray())
					{
						bag.items.Add(new BagItem { uniqueId = bag.nextUniqueId++, id = item.GetProperty("id").GetInt32(), count = item.GetProperty("count").GetInt32() });
					}
					_bags.Add(c, bag);
				}
				return bag;
			}
		}

		static partial void AnswerItemMenus(Packet request, string account, List<byte[]> events)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null)
			{
				return;
			}
			switch (request.Code)
			{
			case ReqInventoryUpdate:
				{
					int tradeType = request.GetInt(71);
					if (tradeType != TradeItemUse)
					{
						break;
					}
					// item use: one of the item is used up; an item not in the bag fails
					Bag bag = BagOf(c);
					long uniqueId = request.Get<long>(44, 0L);
					BagItem item;
					lock (bag)
					{
						item = bag.items.Find(x => x.uniqueId == uniqueId);
						if (item != null && --item.count <= 0)
						{
							bag.items.Remove(item);
						}
					}
					var ev = new EventBuilder(EvInventoryUpdate).Add(229, item != null ? InventorySuccess : InventoryFailure).Add(71, tradeType).Add(70, request.GetInt(70));
					if (item != null)
					{
						ev.Add(73, new EventBuilder(0).Add(44, new[] { ItemParameter(item, 1) }));
					}
					events.Add(ev.ToArray());
					break;
				}
			}
		}

		/// <summary>An item as the client's ItemDataPacketParameter reads it, with the given stack.</summary>
		private static EventBuilder ItemParameter(BagItem item, int stack)
		{
			// obtained and used times (13, 14) are not kept: 0 ticks; no customisation (15)
			return new EventBuilder(0).Add(4, item.uniqueId).Add(5, item.id).Add(6, stack)
				.Add(13, new EventBuilder(0).Add(230, 0L)).Add(14, new EventBuilder(0).Add(230, 0L)).Add(15, new EventBuilder[0]);
		}
	}
}
