// Stand-in for the game's server: the item menus' requests (bag, item use), answered from the character's bag and money,
// which start as the world file's items and gold and keep what the player changes while the server runs.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqInventoryUpdate = 51, EvInventoryUpdate = 51;
		private const byte ReqNpcShopCharge = 166, EvNpcShopCharge = 166;
		private const byte ReqBuyStore = 35, EvBuyStore = 35, StoreSuccess = 0, StoreInvalidId = 8, StoreAcquisitionUpperLimit = 23, StoreNotEnoughGem = 24;
		private const byte ReqReferenceThirdCurrencyShop = 42, EvReferenceThirdCurrencyShop = 42, ReqBuyThirdCurrencyShop = 43, EvBuyThirdCurrencyShop = 43;
		private const byte ReqReferenceStoreBox = 33, ReqPresentBoxPage = 151, ReqRecieveDelivery = 248, EvDeliveryBox = 248;
		private const byte ReqTrade = 52, EvTrade = 52;
		private const byte ReqItemStorageListPage = 147, ReqItemStorageMove = 148, ReqItemStorageNum = 149;
		private const byte ReqRecipeList = 214, EvRecipeList = 218, EvComposeList = 212;
		private const byte ReqComposeCancel = 213, EvComposeCancel = 217;
		private const int ComposeSuccess = 0, ComposeFailure = 1;
		private const byte ReqAlstLottery = 97, LotteryNumberList = 1, LotteryPlay = 2;
		private const byte LotterySuccess = 0, LotteryNotFound = 2, LotteryHaveNotCost = 3, LotteryLimit = 4;
		private const int TradeAlstLottery = 180;
		private const byte ReqBoxGachaItemList = 7, ReqBoxGachaReset = 8, ReqBoxGachaItemGet = 9;
		private const int BoxGachaSuccess = 1, BoxGachaHaveNotCostItem = 2, BoxGachaEmpty = 3, BoxGachaBagFull = 4, TradeBoxGacha = 160;
		private const int TradeItemUse = 10, TradeQuestReward = 50, TradeComposeStart = 61, TradeComposeShortening = 63, TradeComposeGet = 69;
		private const int TradeStorage = 120, TradeRecieveDelivery = 248;
		private const byte InventorySuccess = 0, InventoryFailure = 4;
		// the story flags' mission area (bytes, as the client's SaveData: day, week, then 8-byte slots of mission id, count, received)
		private const int MissionFlags = 2496, MissionFlagsEnd = 2624;
		private const byte InventoryBagIsFull = 1, InventoryNotEnoughMoney = 2;
		private const byte TradeSuccess = 0, TradeNotFoundQuestRewardId = 50;
		// sort kinds of the present box page request (SortItemPresentBoxParameter): category (item id) and obtained, asc/desc
		private const int SortAscendCategory = 0, SortDescendCategory = 1, SortDescendObtained = 3;
		// the present's kind as the client's LoginBonusType numbers it: the raid's rewards are given as compensation
		private const byte PresentCompensation = 7;
		private const byte ReqBuildUp = 39, EvBuildUp = 39;
		private const byte BuildupSuccess = 0, BuildupItemNotFound = 10, BuildupNotEnoughGold = 11;
		private const byte ReqBazarSearchItem = 219, EvBazarSearchItem = 224, ReqBazarExhibitBuy = 224, EvBazarExhibitBuy = 232;
		private const byte ReqBazarExhibitBuyFix = 233, EvBazarExhibitBuyFix = 238;
		private const int BazarSuccess = 0, BazarBagIsFull = 1, BazarNoExhibit = 4, BazarNotEnoughMoney = 5;
		private const int SortAscendPrice = 2, SortDescendPrice = 3;
		private const byte ReqBazarTradeInPrice = 216, EvBazarTradeInPrice = 222, ReqBazarPersonalExhibition = 218, EvBazarPersonalExhibition = 223;
		private const byte ReqBazarTradeIn = 220, EvBazarTradeIn = 228, ReqBazarTradeInFix = 229, EvBazarTradeInFix = 234;
		private const byte ReqBazarExhibitItem = 217, EvBazarExhibitItem = 227, ReqBazarExhibitItemFix = 228, EvBazarExhibitItemFix = 233;
		private const byte ReqBazarCollectSoldPrice = 221, EvBazarCollectSoldPrice = 229, ReqBazarCollectSoldPriceFix = 230, EvBazarCollectSoldPriceFix = 235;
		private const int BazarFailure = 1, BazarNotFoundItem = 2, BazarSlotIsFull = 1, ExhibitNotFoundItem = 3, ExhibitSold = 1, ExhibitExhibition = 0, BazarExhibitQuota = 3;
		private const byte ReqBazarExhibitCancel = 223, EvBazarExhibitCancel = 231, ReqBazarExhibitCancelFix = 232, EvBazarExhibitCancelFix = 237;
		private const int BazarAlreadyBought = 2, BazarCancelUnknown = 3;
		private const byte ReqEquipLevelLimitBreak = 63, EvEquipLevelLimitBreak = 63;
		private const byte LimitBreakSuccess = 0, LimitBreakFailure = 10, LimitBreakNotEnoughGold = 11, LimitBreakCounterOver = 12;
		private const byte ReqOpenJewelAttachment = 26, ReqSetJewel = 27, ReqRefiningJewel = 28;
		private const byte JewelOpenSuccess = 1, JewelOpenFailure = 2, JewelOpenHaveNotZell = 5, JewelOpenNotFoundItem = 6;
		private const byte SetJewelFailure = 0, SetJewelSuccess = 1;
		private const byte RefineSuccess = 1, RefineFailure = 2, RefineNotFoundItem = 3, RefineNotHaveMoney = 4;
		private const int TradeOpenJewelAttachment = 150, TradeRefiningJewel = 151;
		private const byte ReqEquipAwaken = 101, AwakenSuccess = 0, AwakenNotHaveTargetItem = 2, AwakenNotMatch = 3, AwakenNotHaveCost = 4;
		private const byte AwakenNotFound = 5, AwakenNotEnoughLevel = 6, AwakenNotEnoughLimitBreak = 7;
		private const int TradeEquipAwaken = 91;
		private const byte EvSurpriseItemPresent = 31, SurpriseItemEffectByField = 0;

		public class Present
		{
			public long boxId;
			// its kind (LoginBonusType: the login bonus's 0, daily; the world's as world.json gives it)
			public byte type;
			public int itemId;
			public int count;
			public int gold;
		}

		public class BagItem
		{
			public long uniqueId;
			public int id;
			public int count;
			// the equipment's build-up level and its exp toward the next
			public int buildup;
			public int exp;
			// limit breaks done; the equipment's jewel slots (opened, and the jewel set in each: its unique id, 0 none)
			public int limitBreak;
			public bool[] slotOpen;
			public long[] slotJewel;
			// a mining tool's swings since it was last new
			public int worn;
		}

		public class Bag
		{
			public List<BagItem> items = new List<BagItem>();
			public int gold;
			public int gem;
			public int casinoMedal;
			public int kariGold;
			public long nextUniqueId = 1;
			public List<Present> presents = new List<Present>();
			// the warehouse: items moved out of the bag keep their unique ids
			public List<BagItem> storage = new List<BagItem>();
			// the compose slots: the recipe made in each (0: empty) and when it is done
			public int[] composeRecipes;
			public System.DateTime[] composeDone;
			// the box gachas: prizes drawn (by lineup unique id) and resets, by box id
			public Dictionary<int, Dictionary<int, int>> boxDrawn = new Dictionary<int, Dictionary<int, int>>();
			public Dictionary<int, int> boxResets = new Dictionary<int, int>();
			// the lottery tickets bought (number, UTC ticks), by lottery id
			public Dictionary<int, List<long[]>> tickets = new Dictionary<int, List<long[]>>();
			// the NPC shops' trades done, by quest reward id; the web shop's goods bought, by product id
			public Dictionary<int, int> charges = new Dictionary<int, int>();
			public Dictionary<int, int> bought = new Dictionary<int, int>();
			// the quests and the missions (a day's) whose reward was paid
			public HashSet<string> rewarded = new HashSet<string>();
			// the market: the character's exhibits, and the trade-in or exhibit checked and waiting for its fix (null: none)
			public List<Exhibit> exhibits;
			public Exhibit pending;
			public long pendingUniqueId;
		}

		public class Exhibit
		{
			public long exhibitId;
			public int itemId;
			public int stack;
			public int price;
			public bool sold;
		}

		// the market's exhibits of the running world (the world file's at first); a bought one leaves
		private static readonly ConditionalWeakTable<World, List<Exhibit>> _exhibits = new ConditionalWeakTable<World, List<Exhibit>>();

		private static readonly ConditionalWeakTable<World.Character, Bag> _bags = new ConditionalWeakTable<World.Character, Bag>();

		/// <summary>The character's bag: the world file's items (unique ids their place in the list, from 1), gold, gems and medals at first.</summary>
		public static Bag BagOf(World.Character c)
		{
			lock (_bags)
			{
				Bag bag;
				if (!_bags.TryGetValue(c, out bag))
				{
					bag = new Bag { gold = World.gold, gem = World.gems, casinoMedal = World.casinoMedal, kariGold = World.kariGold };
					foreach (JsonElement item in World.items.EnumerateArray())
					{
						var added = new BagItem { uniqueId = bag.nextUniqueId++, id = item.GetProperty("id").GetInt32(), count = item.GetProperty("count").GetInt32() };
						int slots = Int(BuildUpEquip(added.id), "slots");
						if (slots > 0)
						{
							added.slotOpen = new bool[slots];
							added.slotJewel = new long[slots];
						}
						bag.items.Add(added);
					}
					if (World.presents.ValueKind == JsonValueKind.Array)
					{
						foreach (JsonElement p in World.presents.EnumerateArray())
						{
							bag.presents.Add(new Present { boxId = p.GetProperty("boxId").GetInt64(), type = (byte)Int(p, "type"), itemId = Int(p, "itemId"), count = Int(p, "count"), gold = Int(p, "gold") });
						}
					}
					_bags.Add(c, bag);
				}
				return bag;
			}
		}

		/// <summary>The box id a new present in the bag takes: one after the highest, 1 in an empty box.</summary>
		private static long NextBoxId(Bag bag)
		{
			return bag.presents.Count == 0 ? 1 : bag.presents.Max(x => x.boxId) + 1;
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
			case ReqTrade:
				{
					// the trade's preview: what one trade of the quest reward gives and costs
					if (request.GetInt(71) != TradeQuestReward)
					{
						break;
					}
					int id = request.GetInt(70);
					JsonElement reward = QuestReward(id);
					var ev = new EventBuilder(EvTrade).Add(71, TradeQuestReward).Add(70, id);
					if (reward.ValueKind != JsonValueKind.Object)
					{
						events.Add(ev.Add(1, TradeNotFoundQuestRewardId).ToArray());
						break;
					}
					events.Add(ev.Add(1, TradeSuccess).Add(72, TradePreview(reward, "items", "gold")).Add(73, TradePreview(reward, "costItems", "costGold")).ToArray());
					break;
				}
			case ReqInventoryUpdate when request.GetInt(71) == TradeQuestReward:
				events.Add(QuestRewardTrade(c, BagOf(c), request.GetInt(70)));
				break;
			case ReqAlstLottery:
				Lottery(BagOf(c), request.GetInt(0), request.GetInt(1), events);
				break;
			case ReqBoxGachaItemList:
				events.Add(BoxGachaItemList(BoxOf(BagOf(c), request.GetInt(0)), BagOf(c), request.GetInt(0)));
				break;
			case ReqBoxGachaItemGet:
				BoxGachaDraw(BagOf(c), request.GetInt(0), request.GetInt(1), events);
				break;
			case ReqBoxGachaReset:
				{
					// a box is reset (its prizes back in it) once it is empty
					Bag bag = BagOf(c);
					int boxId = request.GetInt(0);
					JsonElement box = FindById(World.boxGachas, boxId);
					bool reset = false;
					lock (bag)
					{
						if (box.ValueKind == JsonValueKind.Object && BoxLeft(box, BoxOf(bag, boxId)) == 0)
						{
							bag.boxDrawn[boxId].Clear();
							bag.boxResets[boxId] = BoxResets(bag, boxId) + 1;
							reset = true;
						}
					}
					events.Add(new EventBuilder(ReqBoxGachaReset).Add(0, reset ? BoxGachaSuccess : 0).ToArray());
					break;
				}
			case ReqRecipeList:
				{
					var ids = new List<int>();
					foreach (JsonElement r in World.recipes.EnumerateArray())
					{
						ids.Add(r.GetProperty("id").GetInt32());
					}
					events.Add(new EventBuilder(EvRecipeList).Add(0, ids.ToArray()).ToArray());
					events.Add(ComposeList(BagOf(c)));
					break;
				}
			case ReqComposeCancel:
				ComposeCancel(BagOf(c), request.GetInt(237), events);
				break;
			case ReqInventoryUpdate when request.GetInt(71) == TradeComposeStart || request.GetInt(71) == TradeComposeGet || request.GetInt(71) == TradeComposeShortening:
				{
					Bag bag = BagOf(c);
					events.Add(Compose(bag, request.GetInt(71), request.GetInt(70), request.GetInt(76)));
					events.Add(ComposeList(bag));
					break;
				}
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
					// an item bringing a surprise present: the present goes into the bag with the use, then its news
					JsonElement present = item == null || World.surprisePresents.ValueKind != JsonValueKind.Array ? default
						: World.surprisePresents.EnumerateArray().FirstOrDefault(p => p[0].GetInt32() == item.id);
					if (present.ValueKind == JsonValueKind.Array)
					{
						int giveId = present[1].GetInt32(), stack = present[2].GetInt32();
						BagItem held;
						lock (bag)
						{
							held = bag.items.Find(x => x.id == giveId);
							if (held != null)
							{
								held.count += stack;
								ev.Add(74, new EventBuilder(0).Add(44, new[] { ItemParameter(held, held.count) }));
							}
							else
							{
								held = new BagItem { uniqueId = bag.nextUniqueId++, id = giveId, count = stack };
								bag.items.Add(held);
								ev.Add(72, new EventBuilder(0).Add(44, new[] { ItemParameter(held, stack) }));
							}
						}
						events.Add(ev.ToArray());
						events.Add(new EventBuilder(EvSurpriseItemPresent).Add(0, SurpriseItemEffectByField).Add(1, giveId).Add(2, stack).Add(3, c.name).Add(4, item.id).ToArray());
						break;
					}
					events.Add(ev.ToArray());
					break;
				}
			case ReqPresentBoxPage:
				{
					// the page of the box asked for (start to end index) in the sort asked for; filters are not applied
					Bag bag = BagOf(c);
					List<Present> sorted;
					lock (bag)
					{
						sorted = new List<Present>(bag.presents);
					}
					int sort = request.GetInt(2);
					if (sort == SortAscendCategory || sort == SortDescendCategory)
					{
						sorted.Sort((a, b) => a.itemId != b.itemId ? a.itemId.CompareTo(b.itemId) : a.boxId.CompareTo(b.boxId));
					}
					if (sort == SortDescendObtained || sort == SortDescendCategory)
					{
						sorted.Reverse();
					}
					int start = System.Math.Max(0, request.GetInt(0)), end = System.Math.Min(sorted.Count - 1, request.GetInt(1));
					events.Add(DeliveryBox(sorted.GetRange(start, System.Math.Max(0, end - start + 1)), sorted.Count));
					break;
				}
			case ReqItemStorageNum:
				{
					Bag bag = BagOf(c);
					lock (bag)
					{
						events.Add(new EventBuilder(ReqItemStorageNum).Add(0, true).Add(1, bag.storage.Count).Add(2, bag.storage.Count)
							.Add(3, World.storageMax).Add(4, World.storageMax).Add(5, 0).Add(6, 0).ToArray());
					}
					break;
				}
			case ReqItemStorageListPage:
				{
					// the page asked for (start to end index, in the order stored); sort and filters are not applied
					Bag bag = BagOf(c);
					var items = new List<EventBuilder>();
					int start = System.Math.Max(0, request.GetInt(0));
					lock (bag)
					{
						for (int i = start; i <= request.GetInt(1) && i < bag.storage.Count; i++)
						{
							items.Add(ItemParameter(bag.storage[i], bag.storage[i].count));
						}
					}
					events.Add(new EventBuilder(ReqItemStorageListPage).Add(0, true).Add(1, start).Add(2, items.ToArray()).ToArray());
					break;
				}
			case ReqItemStorageMove:
				events.Add(StorageMove(BagOf(c), request.Get<object[]>(0, new object[0]), request.Get<object[]>(1, new object[0])));
				break;
			case ReqBazarSearchItem:
				events.Add(BazarSearch(request.GetInt(1), request.GetInt(2), request.GetInt(3), request.GetInt(4)));
				break;
			case ReqBazarExhibitBuy:
			case ReqBazarExhibitBuyFix:
				events.Add(BazarBuy(BagOf(c), request.Get<long>(1, 0L), request.Code == ReqBazarExhibitBuyFix));
				break;
			case ReqEquipLevelLimitBreak:
				events.Add(LimitBreak(BagOf(c), request.Get<long>(0, 0L), request.Get<long>(1, 0L)));
				break;
			case ReqOpenJewelAttachment:
			case ReqSetJewel:
				Jewel(BagOf(c), request.Code, request.Get<long>(0, 0L), request.Get<long>(1, 0L), request.GetInt(2), events);
				break;
			case ReqRefiningJewel:
				Refine(BagOf(c), request.Get<long>(0, 0L), request.Get<long>(1, 0L), events);
				break;
			case ReqEquipAwaken:
				Awaken(BagOf(c), request.Get<long>(0, 0L), request.GetInt(1), request.Get<object[]>(2, new object[0]), events);
				break;
			case ReqBazarTradeInPrice:
				{
					var prices = new List<EventBuilder>();
					foreach (object v in request.Get<object[]>(45, new object[0]))
					{
						int id = System.Convert.ToInt32(v);
						int[] price = BazarPrice(id);
						prices.Add(new EventBuilder(0).Add(1, id).Add(2, 0).Add(3, price == null).Add(30, price == null ? 0 : price[1]).Add(31, price == null ? 0 : price[2]));
					}
					events.Add(new EventBuilder(EvBazarTradeInPrice).Add(1, prices.ToArray()).ToArray());
					break;
				}
			case ReqBazarPersonalExhibition:
				events.Add(new EventBuilder(EvBazarPersonalExhibition).Add(1, 0).Add(2, OwnExhibits(BagOf(c))).Add(3, BazarExhibitQuota).ToArray());
				break;
			case ReqBazarTradeIn:
			case ReqBazarExhibitItem:
			case ReqBazarCollectSoldPrice:
			case ReqBazarExhibitCancel:
				events.Add(BazarCheck(BagOf(c), request));
				break;
			case ReqBazarTradeInFix:
			case ReqBazarExhibitItemFix:
			case ReqBazarCollectSoldPriceFix:
			case ReqBazarExhibitCancelFix:
				events.Add(BazarFix(BagOf(c), request.Code));
				break;
			case ReqBuyStore:
				events.Add(BuyStore(BagOf(c), request.GetInt(6)));
				break;
			case ReqReferenceThirdCurrencyShop:
				events.Add(new EventBuilder(EvReferenceThirdCurrencyShop).Add(1, ThirdCurrencyProducts(BagOf(c)).ConvertAll(p => Int(p, "product_id")).ToArray()).ToArray());
				break;
			case ReqBuyThirdCurrencyShop:
				events.Add(BuyThirdCurrencyShop(BagOf(c), request.GetInt(6)));
				break;
			case ReqBuildUp:
				events.Add(BuildUp(BagOf(c), request.Get<long>(0, 0L), request.Get<object[]>(1, new object[0])));
				break;
			case ReqNpcShopCharge:
				{
					// the shop's trades (world.json questRewards of its shopId): trades done, the limit (0: none) and its charge
					// type, no time limit
					Bag bag = BagOf(c);
					var charges = new List<EventBuilder>();
					lock (bag)
					{
						foreach (JsonElement r in World.questRewards.EnumerateArray())
						{
							if (Int(r, "shopId") == request.GetInt(0))
							{
								charges.Add(new EventBuilder(0).Add(0, Int(r, "id")).Add(1, bag.charges.GetValueOrDefault(Int(r, "id"))).Add(2, Int(r, "maxCharge"))
									.Add(3, new EventBuilder(0).Add(230, 0L)).Add(4, (byte)Int(r, "chargeType")));
							}
						}
					}
					events.Add(new EventBuilder(EvNpcShopCharge).Add(0, charges.ToArray()).ToArray());
					break;
				}
			case ReqReferenceStoreBox:
				{
					Bag bag = BagOf(c);
					lock (bag)
					{
						events.Add(DeliveryBox(new List<Present>(bag.presents), bag.presents.Count));
					}
					break;
				}
			case ReqRecieveDelivery:
				{
					// the present goes into the bag (a stack held grows, else a new item) or the gold; a box id not there fails,
					// a new item with the bag at its limit is refused as full
					Bag bag = BagOf(c);
					long boxId = request.Get<long>(50, 0L);
					var ev = new EventBuilder(EvInventoryUpdate).Add(71, TradeRecieveDelivery);
					lock (bag)
					{
						Present present = bag.presents.Find(x => x.boxId == boxId);
						BagItem held = present == null ? null : bag.items.Find(x => x.id == present.itemId);
						if (present == null)
						{
							ev.Add(229, InventoryFailure);
						}
						else if (present.itemId != 0 && held == null && bag.items.Count >= World.bagMax)
						{
							ev.Add(229, InventoryBagIsFull);
						}
						else
						{
							bag.presents.Remove(present);
							bag.gold += present.gold;
							var get = new EventBuilder(0).Add(41, present.gold);
							if (held != null)
							{
								held.count += present.count;
								ev.Add(74, new EventBuilder(0).Add(44, new[] { ItemParameter(held, held.count) }));
							}
							else if (present.itemId != 0)
							{
								held = new BagItem { uniqueId = bag.nextUniqueId++, id = present.itemId, count = present.count };
								bag.items.Add(held);
								get.Add(44, new[] { ItemParameter(held, held.count) });
							}
							ev.Add(229, InventorySuccess).Add(72, get);
						}
					}
					events.Add(ev.ToArray());
					break;
				}
			}
		}

		private static JsonElement QuestReward(int id)
		{
			return FindById(World.questRewards, id);
		}

		private static JsonElement FindById(JsonElement list, int id)
		{
			if (list.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement r in list.EnumerateArray())
				{
					if (r.GetProperty("id").GetInt32() == id)
					{
						return r;
					}
				}
			}
			return default(JsonElement);
		}

		/// <summary>A trade's items (as [id, count]) and gold as the client's TradePacketParameter reads them (items without unique ids).</summary>
		private static EventBuilder TradePreview(JsonElement reward, string items, string gold)
		{
			var list = new List<EventBuilder>();
			foreach (int[] item in Pairs(reward, items))
			{
				list.Add(ItemParameter(new BagItem { id = item[0] }, item[1]));
			}
			return new EventBuilder(0).Add(44, list.ToArray()).Add(41, Int(reward, gold));
		}

		private static List<int[]> Pairs(JsonElement e, string name)
		{
			var pairs = new List<int[]>();
			JsonElement v;
			if (e.TryGetProperty(name, out v))
			{
				foreach (JsonElement p in v.EnumerateArray())
				{
					pairs.Add(new[] { p[0].GetInt32(), p[1].GetInt32() });
				}
			}
			return pairs;
		}

		/// <summary>
		/// The lottery's tickets the character bought and how many more it may buy; buying one takes its gold (the bag's update
		/// comes first, so the money shown is new) and gives a new six-digit number. Refused for an unknown lottery, too little
		/// gold, or no tickets left to buy.
		/// </summary>
		private static void Lottery(Bag bag, int operation, int lotteryId, List<byte[]> events)
		{
			JsonElement lottery = FindById(World.lotteries, lotteryId);
			var ev = new EventBuilder(ReqAlstLottery).Add(0, (byte)operation);
			lock (bag)
			{
				List<long[]> tickets;
				if (!bag.tickets.TryGetValue(lotteryId, out tickets))
				{
					bag.tickets[lotteryId] = tickets = new List<long[]>();
				}
				int left = lottery.ValueKind == JsonValueKind.Object ? Int(lottery, "tickets") - tickets.Count : 0;
				if (operation == LotteryNumberList)
				{
					events.Add(ev.Add(1, LotterySuccess).Add(2, (byte)left).Add(3, tickets.ConvertAll(Ticket).ToArray()).ToArray());
					return;
				}
				byte result = lottery.ValueKind != JsonValueKind.Object ? LotteryNotFound : left <= 0 ? LotteryLimit
					: bag.gold < Int(lottery, "cost") ? LotteryHaveNotCost : LotterySuccess;
				if (result != LotterySuccess)
				{
					events.Add(ev.Add(1, result).Add(2, (byte)System.Math.Max(0, left)).ToArray());
					return;
				}
				bag.gold -= Int(lottery, "cost");
				long[] ticket = { _random.Next(100000, 1000000), System.DateTime.UtcNow.Ticks };
				tickets.Add(ticket);
				events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, TradeAlstLottery).Add(70, lotteryId)
					.Add(73, new EventBuilder(0).Add(44, new EventBuilder[0]).Add(41, Int(lottery, "cost"))).ToArray());
				events.Add(ev.Add(1, LotterySuccess).Add(2, (byte)(left - 1)).Add(3, new[] { Ticket(ticket) }).ToArray());
			}
		}

		private static EventBuilder Ticket(long[] ticket)
		{
			return new EventBuilder(0).Add(0, (int)ticket[0]).Add(1, new EventBuilder(0).Add(230, ticket[1]));
		}

		private static Dictionary<int, int> BoxOf(Bag bag, int boxId)
		{
			lock (bag)
			{
				Dictionary<int, int> drawn;
				if (!bag.boxDrawn.TryGetValue(boxId, out drawn))
				{
					bag.boxDrawn[boxId] = drawn = new Dictionary<int, int>();
				}
				return drawn;
			}
		}

		private static int BoxResets(Bag bag, int boxId)
		{
			int n;
			return bag.boxResets.TryGetValue(boxId, out n) ? n : 0;
		}

		// the prizes still in the box
		private static int BoxLeft(JsonElement box, Dictionary<int, int> drawn)
		{
			int left = 0, n;
			foreach (JsonElement p in box.GetProperty("prizes").EnumerateArray())
			{
				left += Int(p, "max") - (drawn.TryGetValue(Int(p, "id"), out n) ? n : 0);
			}
			return left;
		}

		private static byte[] BoxGachaItemList(Dictionary<int, int> drawn, Bag bag, int boxId)
		{
			var states = new List<EventBuilder>();
			bool complete;
			lock (bag)
			{
				foreach (KeyValuePair<int, int> d in drawn)
				{
					states.Add(new EventBuilder(0).Add(0, d.Key).Add(1, d.Value));
				}
				JsonElement box = FindById(World.boxGachas, boxId);
				complete = box.ValueKind == JsonValueKind.Object && BoxLeft(box, drawn) == 0;
			}
			return new EventBuilder(ReqBoxGachaItemList).Add(0, states.ToArray()).Add(1, complete).Add(2, BoxResets(bag, boxId)).ToArray();
		}

		/// <summary>
		/// Draws of the box, each for its cost item, picked by weight among the prizes left; the prizes go into the bag (a stack held
		/// grows), and the draw that empties the box also gives its complete reward. Refused when the cost item is short, the box
		/// is empty, or a new item finds the bag full. The draw's answer comes before the bag's update, as the menu waits for both.
		/// </summary>
		private static void BoxGachaDraw(Bag bag, int boxId, int count, List<byte[]> events)
		{
			JsonElement box = FindById(World.boxGachas, boxId);
			var ev = new EventBuilder(ReqBoxGachaItemGet);
			lock (bag)
			{
				Dictionary<int, int> drawn = BoxOf(bag, boxId);
				JsonElement cost = box.ValueKind == JsonValueKind.Object ? box.GetProperty("costItem") : default(JsonElement);
				if (box.ValueKind != JsonValueKind.Object || BoxLeft(box, drawn) == 0)
				{
					events.Add(ev.Add(0, BoxGachaEmpty).ToArray());
					return;
				}
				count = System.Math.Min(System.Math.Max(count, 1), BoxLeft(box, drawn));
				if (Count(bag, cost[0].GetInt32()) < cost[1].GetInt32() * count)
				{
					events.Add(ev.Add(0, BoxGachaHaveNotCostItem).ToArray());
					return;
				}
				if (bag.items.Count + 3 > World.bagMax)
				{
					events.Add(ev.Add(0, BoxGachaBagFull).ToArray());
					return;
				}
				var got = new List<EventBuilder>();
				var gets = new List<int[]>();
				for (int i = 0; i < count; i++)
				{
					int total = 0, n;
					foreach (JsonElement p in box.GetProperty("prizes").EnumerateArray())
					{
						total += Int(p, "max") > (drawn.TryGetValue(Int(p, "id"), out n) ? n : 0) ? Int(p, "weight") : 0;
					}
					int pick = _random.Next(total);
					foreach (JsonElement p in box.GetProperty("prizes").EnumerateArray())
					{
						int w = Int(p, "max") > (drawn.TryGetValue(Int(p, "id"), out n) ? n : 0) ? Int(p, "weight") : 0;
						if (pick < w)
						{
							drawn[Int(p, "id")] = n + 1;
							got.Add(new EventBuilder(0).Add(0, Int(p, "id")).Add(1, 1));
							gets.Add(new[] { Int(p, "item"), Int(p, "count") });
							break;
						}
						pick -= w;
					}
				}
				var complete = new List<EventBuilder>();
				var lose = new List<EventBuilder>();
				var change = new List<EventBuilder>();
				var get = new List<EventBuilder>();
				if (BoxLeft(box, drawn) == 0)
				{
					JsonElement c = box.GetProperty("completeItem");
					gets.Add(new[] { c[0].GetInt32(), c[1].GetInt32() });
				}
				BagItem costItem = bag.items.Find(x => x.id == cost[0].GetInt32());
				costItem.count -= cost[1].GetInt32() * count;
				if (costItem.count <= 0)
				{
					bag.items.Remove(costItem);
				}
				lose.Add(ItemParameter(costItem, cost[1].GetInt32() * count));
				for (int i = 0; i < gets.Count; i++)
				{
					PutItem(bag, gets[i][0], gets[i][1], change, get);
					if (i >= count)
					{
						complete.Add(ItemParameter(new BagItem { id = gets[i][0] }, gets[i][1]));
					}
				}
				events.Add(ev.Add(0, BoxGachaSuccess).Add(1, got.ToArray()).Add(2, new EventBuilder[0])
					.Add(3, new EventBuilder(0).Add(44, complete.ToArray())).Add(4, new EventBuilder(0).Add(44, new EventBuilder[0])).ToArray());
				events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, TradeBoxGacha).Add(70, boxId)
					.Add(72, new EventBuilder(0).Add(44, get.ToArray())).Add(73, new EventBuilder(0).Add(44, lose.ToArray()))
					.Add(74, new EventBuilder(0).Add(44, change.ToArray())).ToArray());
			}
		}

		private static void ComposeSlots(Bag bag)
		{
			if (bag.composeRecipes == null)
			{
				bag.composeRecipes = new int[World.composeSlots];
				bag.composeDone = new System.DateTime[World.composeSlots];
			}
		}

		/// <summary>The compose slots as the client's ComposeListEvent reads them: recipe, minutes left (rounded up), item.</summary>
		private static byte[] ComposeList(Bag bag)
		{
			var slots = new List<EventBuilder>();
			lock (bag)
			{
				ComposeSlots(bag);
				for (int i = 0; i < bag.composeRecipes.Length; i++)
				{
					int recipe = bag.composeRecipes[i];
					int left = recipe == 0 ? 0 : (int)System.Math.Max(0, System.Math.Ceiling((bag.composeDone[i] - System.DateTime.UtcNow).TotalMinutes));
					int item = recipe == 0 ? 0 : Pairs(FindById(World.recipes, recipe), "items")[0][0];
					slots.Add(new EventBuilder(0).Add(235, recipe).Add(228, left).Add(45, item));
				}
			}
			return new EventBuilder(EvComposeList).Add(237, slots.ToArray()).Add(239, World.composeSlots).ToArray();
		}

		/// <summary>
		/// Starting a recipe in an empty slot takes its materials; taking a done slot's item gives it into the bag (a stack held
		/// grows) and empties the slot; shortening a slot still making costs gems (its minutes left rounded up to the next ten) and
		/// makes it done.
		/// </summary>
		private static byte[] Compose(Bag bag, int tradeType, int id, int slot)
		{
			var ev = new EventBuilder(EvInventoryUpdate).Add(71, tradeType).Add(70, id);
			lock (bag)
			{
				ComposeSlots(bag);
				if (tradeType == TradeComposeStart)
				{
					JsonElement recipe = FindById(World.recipes, id);
					if (recipe.ValueKind != JsonValueKind.Object || slot < 0 || slot >= bag.composeRecipes.Length || bag.composeRecipes[slot] != 0)
					{
						return ev.Add(229, InventoryFailure).ToArray();
					}
					List<int[]> costs = Pairs(recipe, "costItems");
					if (costs.Exists(x => Count(bag, x[0]) < x[1]))
					{
						return ev.Add(229, InventoryNotEnoughMoney).ToArray();
					}
					var lose = new List<EventBuilder>();
					foreach (int[] cost in costs)
					{
						BagItem item = bag.items.Find(x => x.id == cost[0]);
						item.count -= cost[1];
						if (item.count <= 0)
						{
							bag.items.Remove(item);
						}
						lose.Add(ItemParameter(item, cost[1]));
					}
					bag.composeRecipes[slot] = id;
					bag.composeDone[slot] = System.DateTime.UtcNow.AddMinutes(Int(recipe, "minutes"));
					return ev.Add(229, InventorySuccess).Add(73, new EventBuilder(0).Add(44, lose.ToArray())).ToArray();
				}
				if (tradeType == TradeComposeShortening)
				{
					int left = id >= 0 && id < bag.composeRecipes.Length && bag.composeRecipes[id] != 0 ? (int)System.Math.Ceiling((bag.composeDone[id] - System.DateTime.UtcNow).TotalMinutes) : 0;
					int gems = (left / 10 + 1) * 10;
					if (left <= 0 || bag.gem < gems)
					{
						return ev.Add(229, left <= 0 ? InventoryFailure : InventoryNotEnoughMoney).ToArray();
					}
					bag.gem -= gems;
					bag.composeDone[id] = System.DateTime.UtcNow;
					return ev.Add(229, InventorySuccess).Add(73, new EventBuilder(0).Add(234, gems)).ToArray();
				}
				if (tradeType != TradeComposeGet || id < 0 || id >= bag.composeRecipes.Length || bag.composeRecipes[id] == 0 || bag.composeDone[id] > System.DateTime.UtcNow)
				{
					return ev.Add(229, InventoryFailure).ToArray();
				}
				int[] made = Pairs(FindById(World.recipes, bag.composeRecipes[id]), "items")[0];
				BagItem held = bag.items.Find(x => x.id == made[0]);
				if (held == null && bag.items.Count >= World.bagMax)
				{
					return ev.Add(229, InventoryBagIsFull).ToArray();
				}
				bag.composeRecipes[id] = 0;
				if (held != null)
				{
					held.count += made[1];
					return ev.Add(229, InventorySuccess).Add(74, new EventBuilder(0).Add(44, new[] { ItemParameter(held, held.count) })).ToArray();
				}
				held = new BagItem { uniqueId = bag.nextUniqueId++, id = made[0], count = made[1] };
				bag.items.Add(held);
				return ev.Add(229, InventorySuccess).Add(72, new EventBuilder(0).Add(44, new[] { ItemParameter(held, held.count) })).ToArray();
			}
		}

		/// <summary>
		/// Cancelling a slot still making gives its recipe's materials back into the bag (a stack held grows, else a new item)
		/// and empties the slot: the bag's change (an InventoryUpdate of no trade type of its own) and the slots come before the
		/// answer; an empty or finished slot is refused.
		/// </summary>
		private static void ComposeCancel(Bag bag, int slot, List<byte[]> events)
		{
			var change = new List<EventBuilder>();
			var get = new List<EventBuilder>();
			lock (bag)
			{
				ComposeSlots(bag);
				if (slot < 0 || slot >= bag.composeRecipes.Length || bag.composeRecipes[slot] == 0 || bag.composeDone[slot] <= System.DateTime.UtcNow)
				{
					events.Add(new EventBuilder(EvComposeCancel).Add(229, ComposeFailure).ToArray());
					return;
				}
				foreach (int[] cost in Pairs(FindById(World.recipes, bag.composeRecipes[slot]), "costItems"))
				{
					PutItem(bag, cost[0], cost[1], change, get);
				}
				bag.composeRecipes[slot] = 0;
			}
			events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, 0).Add(70, slot)
				.Add(72, new EventBuilder(0).Add(44, get.ToArray())).Add(74, new EventBuilder(0).Add(44, change.ToArray())).ToArray());
			events.Add(ComposeList(bag));
			events.Add(new EventBuilder(EvComposeCancel).Add(229, ComposeSuccess).ToArray());
		}

		/// <summary>Puts count of the item in the bag: a stack held grows (listed in change), else a new item (listed in get).</summary>
		internal static void PutItem(Bag bag, int id, int count, List<EventBuilder> change, List<EventBuilder> get)
		{
			BagItem item = bag.items.Find(x => x.id == id);
			if (item != null)
			{
				item.count += count;
				change.Add(ItemParameter(item, item.count));
			}
			else
			{
				item = new BagItem { uniqueId = bag.nextUniqueId++, id = id, count = count };
				bag.items.Add(item);
				get.Add(ItemParameter(item, item.count));
			}
		}

		/// <summary>
		/// One trade of the quest reward: its gold and items are taken from the bag and its rewards put in (a stack held grows,
		/// else a new item) and the trade counted; refused when the reward is unknown or its limit reached, the quest or mission it
		/// pays for is not met or paid already, the bag lacks a cost, or a new item finds the bag full.
		/// </summary>
		private static byte[] QuestRewardTrade(World.Character c, Bag bag, int id)
		{
			JsonElement reward = QuestReward(id);
			var ev = new EventBuilder(EvInventoryUpdate).Add(71, TradeQuestReward).Add(70, id);
			if (reward.ValueKind != JsonValueKind.Object)
			{
				return ev.Add(229, InventoryFailure).ToArray();
			}
			lock (bag)
			{
				List<int[]> costs = Pairs(reward, "costItems"), gets = Pairs(reward, "items");
				int costGold = Int(reward, "costGold");
				string paysFor = RewardPaysFor(c, bag, reward);
				if (Int(reward, "maxCharge") > 0 && bag.charges.GetValueOrDefault(id) >= Int(reward, "maxCharge") || paysFor == null)
				{
					return ev.Add(229, InventoryFailure).ToArray();
				}
				if (bag.gold < costGold || costs.Exists(x => Count(bag, x[0]) < x[1]))
				{
					return ev.Add(229, InventoryNotEnoughMoney).ToArray();
				}
				if (bag.items.Count + gets.FindAll(x => Count(bag, x[0]) == 0).Count > World.bagMax)
				{
					return ev.Add(229, InventoryBagIsFull).ToArray();
				}
				var lose = new List<EventBuilder>();
				var change = new List<EventBuilder>();
				var get = new List<EventBuilder>();
				foreach (int[] cost in costs)
				{
					BagItem item = bag.items.Find(x => x.id == cost[0]);
					item.count -= cost[1];
					if (item.count <= 0)
					{
						bag.items.Remove(item);
					}
					lose.Add(ItemParameter(item, cost[1]));
				}
				foreach (int[] g in gets)
				{
					PutItem(bag, g[0], g[1], change, get);
				}
				bag.gold += Int(reward, "gold") - costGold;
				bag.charges[id] = bag.charges.GetValueOrDefault(id) + 1;
				bag.rewarded.Add(paysFor);
				return ev.Add(229, InventorySuccess).Add(72, new EventBuilder(0).Add(44, get.ToArray()).Add(41, Int(reward, "gold")))
					.Add(73, new EventBuilder(0).Add(44, lose.ToArray()).Add(41, costGold)).Add(74, new EventBuilder(0).Add(44, change.ToArray())).ToArray();
			}
		}

		/// <summary>
		/// What a quest's or mission's reward pays for (world.json questRewards questFlag: the quest's clear flag; mission and its
		/// missionCount), met as the story flags the client sent have it (the mission's slot in their mission area: id, count) and
		/// not paid yet (a mission once a day): its key, kept as paid; "" for a reward of neither, null when none is met and unpaid.
		/// </summary>
		private static string RewardPaysFor(World.Character c, Bag bag, JsonElement reward)
		{
			int flag = Int(reward, "questFlag"), mission = Int(reward, "mission");
			if (flag == 0 && mission == 0)
			{
				return string.Empty;
			}
			if (flag != 0 && c.flags.Length > flag >> 3 && (c.flags[flag >> 3] & 1 << (flag & 7)) != 0 && !bag.rewarded.Contains("quest " + flag))
			{
				return "quest " + flag;
			}
			for (int at = MissionFlags + 8; mission != 0 && at + 8 <= System.Math.Min(MissionFlagsEnd, c.flags.Length); at += 8)
			{
				string key = "mission " + mission + " day " + System.BitConverter.ToInt32(c.flags, MissionFlags);
				if (System.BitConverter.ToInt16(c.flags, at) == mission && System.BitConverter.ToInt32(c.flags, at + 2) >= Int(reward, "missionCount") && !bag.rewarded.Contains(key))
				{
					return key;
				}
			}
			return null;
		}

		/// <summary>
		/// One of the web shop's goods (world.json web /product/, paid in gems) bought: its price taken from the gems and its items put
		/// in the bag (a stack held grows, else a new item); refused when the product is unknown, its purchase limit reached or the
		/// gems short.
		/// </summary>
		private static byte[] BuyStore(Bag bag, int productId)
		{
			var ev = new EventBuilder(EvBuyStore).Add(6, productId);
			JsonElement product = default;
			foreach (JsonElement p in World.web.GetValueOrDefault("/product/").EnumerateArray())
			{
				if (Int(p, "product_id") == productId)
				{
					product = p;
				}
			}
			lock (bag)
			{
				if (product.ValueKind != JsonValueKind.Object)
				{
					return ev.Add(1, StoreInvalidId).ToArray();
				}
				if (bag.bought.GetValueOrDefault(productId) >= Int(product, "purchase_limit"))
				{
					return ev.Add(1, StoreAcquisitionUpperLimit).ToArray();
				}
				if (bag.gem < Int(product, "price"))
				{
					return ev.Add(1, StoreNotEnoughGem).ToArray();
				}
				bag.gem -= Int(product, "price");
				return Deliver(bag, product, ev.Add(1, StoreSuccess)).Add(46, bag.gem).ToArray();
			}
		}

		// a web product bought: its items put in the bag (the answer's got and changed items) and the purchase counted
		private static EventBuilder Deliver(Bag bag, JsonElement product, EventBuilder ev)
		{
			var get = new List<EventBuilder>();
			var change = new List<EventBuilder>();
			foreach (int[] g in Pairs(product, "items"))
			{
				PutItem(bag, g[0], g[1], change, get);
			}
			bag.bought[Int(product, "product_id")] = bag.bought.GetValueOrDefault(Int(product, "product_id")) + 1;
			return ev.Add(43, get.ToArray()).Add(44, change.ToArray());
		}

		/// <summary>The exchange page's products (world.json web /product/ of category 2, WebShopBootType.Change) the character may still
		/// take: those below their purchase limit.</summary>
		private static List<JsonElement> ThirdCurrencyProducts(Bag bag)
		{
			return World.web.GetValueOrDefault("/product/").EnumerateArray().Where(p => Int(p, "category") == 2 && bag.bought.GetValueOrDefault(Int(p, "product_id")) < Int(p, "purchase_limit")).ToList();
		}

		/// <summary>
		/// One of the exchange page's products taken for alchemy stones (kariGold): its price taken and its items put in the bag; refused
		/// when the product is not on the page or the stones are short.
		/// </summary>
		private static byte[] BuyThirdCurrencyShop(Bag bag, int productId)
		{
			var ev = new EventBuilder(EvBuyThirdCurrencyShop).Add(6, productId);
			lock (bag)
			{
				JsonElement product = ThirdCurrencyProducts(bag).Find(p => Int(p, "product_id") == productId);
				if (product.ValueKind != JsonValueKind.Object)
				{
					return ev.Add(1, InventoryFailure).ToArray();
				}
				if (bag.kariGold < Int(product, "price"))
				{
					return ev.Add(1, InventoryNotEnoughMoney).ToArray();
				}
				bag.kariGold -= Int(product, "price");
				return Deliver(bag, product, ev.Add(1, InventorySuccess)).Add(242, bag.kariGold).ToArray();
			}
		}

		/// <summary>
		/// Deposits (bag to warehouse) and withdrawals (warehouse to bag) of the stacks asked for: a stack held on the other side
		/// grows, else the item moves there (a whole stack keeps its unique id). Refused whole when an item or its count is not
		/// there, the warehouse has no slot for a new kind, or the bag is full.
		/// </summary>
		private static byte[] StorageMove(Bag bag, object[] deposits, object[] withdrawals)
		{
			var ev = new EventBuilder(EvInventoryUpdate).Add(71, TradeStorage);
			lock (bag)
			{
				var lose = new List<EventBuilder>();
				var change = new List<EventBuilder>();
				var get = new List<EventBuilder>();
				byte result = Move(bag, deposits, bag.items, bag.storage, World.storageMax, InventoryFailure, lose, change, null);
				if (result == InventorySuccess)
				{
					result = Move(bag, withdrawals, bag.storage, bag.items, World.bagMax, InventoryBagIsFull, null, change, get);
				}
				ev.Add(229, result);
				if (result == InventorySuccess)
				{
					ev.Add(72, new EventBuilder(0).Add(44, get.ToArray())).Add(73, new EventBuilder(0).Add(44, lose.ToArray())).Add(74, new EventBuilder(0).Add(44, change.ToArray()));
				}
			}
			return ev.ToArray();
		}

		// moves the stacks from one list to the other; lose/change/get collect what the bag's side sees (null: not the bag)
		private static byte Move(Bag bag, object[] moves, List<BagItem> from, List<BagItem> to, int toMax, byte full, List<EventBuilder> lose, List<EventBuilder> change, List<EventBuilder> get)
		{
			foreach (Packet move in moves)
			{
				long uniqueId = move.Get<long>(44, 0L);
				int stack = move.GetInt(6);
				BagItem item = from.Find(x => x.uniqueId == uniqueId);
				if (item == null || stack <= 0 || stack > item.count)
				{
					return InventoryFailure;
				}
				BagItem held = to.Find(x => x.id == item.id);
				if (held == null && to.Count >= toMax)
				{
					return full;
				}
			}
			foreach (Packet move in moves)
			{
				long uniqueId = move.Get<long>(44, 0L);
				int stack = move.GetInt(6);
				BagItem item = from.Find(x => x.uniqueId == uniqueId);
				BagItem held = to.Find(x => x.id == item.id);
				item.count -= stack;
				if (item.count <= 0)
				{
					from.Remove(item);
				}
				if (lose != null)
				{
					lose.Add(ItemParameter(item, stack));
				}
				if (held != null)
				{
					held.count += stack;
					if (to == bag.items)
					{
						change.Add(ItemParameter(held, held.count));
					}
				}
				else
				{
					held = new BagItem { uniqueId = item.count <= 0 ? item.uniqueId : bag.nextUniqueId++, id = item.id, count = stack };
					to.Add(held);
					if (get != null)
					{
						get.Add(ItemParameter(held, stack));
					}
				}
			}
			return InventorySuccess;
		}

		/// <summary>
		/// The blacksmith's build-up: each material (one of its stack) gives its exp to the equipment, which goes up a level for
		/// each next-level exp reached up to its cap; each level gained costs the equipment's gold. Refused when the equipment or a
		/// material is not in the bag or gives nothing, or the gold is short.
		/// </summary>
		private static byte[] BuildUp(Bag bag, long targetId, object[] materialIds)
		{
			var ev = new EventBuilder(EvBuildUp);
			lock (bag)
			{
				BagItem target = bag.items.Find(x => x.uniqueId == targetId);
				JsonElement equip = target != null && World.buildUp.ValueKind == JsonValueKind.Object ? FindById(World.buildUp.GetProperty("equips"), target.id) : default;
				List<int[]> gains = World.buildUp.ValueKind == JsonValueKind.Object ? Pairs(World.buildUp, "materials") : new List<int[]>();
				var materials = new List<BagItem>();
				foreach (object id in materialIds)
				{
					BagItem m = bag.items.Find(x => x.uniqueId == (long)id);
					if (m == null || m == target || !gains.Exists(g => g[0] == m.id) || materials.FindAll(x => x == m).Count >= m.count)
					{
						return ev.Add(0, BuildupItemNotFound).ToArray();
					}
					materials.Add(m);
				}
				if (equip.ValueKind != JsonValueKind.Object || materials.Count == 0)
				{
					return ev.Add(0, BuildupItemNotFound).ToArray();
				}
				int level = target.buildup, exp = target.exp, maxLevel = Int(equip, "maxLevel") + target.limitBreak * Int(equip, "limitBreakUpLevel");
				foreach (BagItem m in materials)
				{
					exp += gains.Find(g => g[0] == m.id)[1];
				}
				JsonElement nextExp = equip.GetProperty("nextExp");
				while (level < maxLevel && level < nextExp.GetArrayLength() && exp >= nextExp[level].GetInt32())
				{
					exp -= nextExp[level].GetInt32();
					level++;
				}
				int cost = Int(equip, "cost") * (level - target.buildup);
				if (bag.gold < cost)
				{
					return ev.Add(0, BuildupNotEnoughGold).ToArray();
				}
				var lose = new List<EventBuilder>();
				foreach (BagItem m in materials)
				{
					m.count--;
					if (m.count <= 0)
					{
						bag.items.Remove(m);
					}
					lose.Add(ItemParameter(m, 1));
				}
				bag.gold -= cost;
				target.buildup = level;
				target.exp = level < maxLevel ? exp : 0;
				var diff = new EventBuilder(0).Add(78, new EventBuilder(0).Add(44, lose.ToArray()).Add(41, cost))
					.Add(79, new EventBuilder(0).Add(44, new[] { ItemParameter(target, target.count) }));
				return ev.Add(0, BuildupSuccess).Add(1, diff).ToArray();
			}
		}

		private static JsonElement BuildUpEquip(int itemId)
		{
			return World.buildUp.ValueKind == JsonValueKind.Object ? FindById(World.buildUp.GetProperty("equips"), itemId) : default;
		}

		private static bool HasId(JsonElement e, string name, int id)
		{
			foreach (JsonElement v in e.GetProperty(name).EnumerateArray())
			{
				if (v.GetInt32() == id)
				{
					return true;
				}
			}
			return false;
		}

		private static void Take(Bag bag, BagItem item, List<EventBuilder> lose)
		{
			if (--item.count <= 0)
			{
				bag.items.Remove(item);
			}
			lose.Add(ItemParameter(item, 1));
		}

		/// <summary>
		/// The limit break: a copy of the same equipment is used up and the equipment's level cap rises by the equipment's step,
		/// for its gold. Refused when either is not in the bag (or not a copy), the breaks are at their most or the gold is short.
		/// </summary>
		private static byte[] LimitBreak(Bag bag, long targetId, long materialId)
		{
			var ev = new EventBuilder(EvEquipLevelLimitBreak);
			lock (bag)
			{
				BagItem target = bag.items.Find(x => x.uniqueId == targetId);
				BagItem material = bag.items.Find(x => x.uniqueId == materialId && x != target);
				JsonElement equip = target != null ? BuildUpEquip(target.id) : default;
				if (equip.ValueKind != JsonValueKind.Object || material == null || material.id != target.id)
				{
					return ev.Add(0, LimitBreakFailure).ToArray();
				}
				if (target.limitBreak >= Int(equip, "limitBreakMax"))
				{
					return ev.Add(0, LimitBreakCounterOver).ToArray();
				}
				int cost = Int(equip, "limitBreakCost");
				if (bag.gold < cost)
				{
					return ev.Add(0, LimitBreakNotEnoughGold).ToArray();
				}
				var lose = new List<EventBuilder>();
				Take(bag, material, lose);
				bag.gold -= cost;
				target.limitBreak++;
				var diff = new EventBuilder(0).Add(78, new EventBuilder(0).Add(44, lose.ToArray()).Add(41, cost))
					.Add(79, new EventBuilder(0).Add(44, new[] { ItemParameter(target, target.count) }));
				return ev.Add(0, LimitBreakSuccess).Add(1, diff).ToArray();
			}
		}

		/// <summary>
		/// The equipment's jewel slots (world.json buildUp.jewels): opening the slot asked for uses up a tool for the open gold;
		/// setting a jewel puts it (out of the bag) into an opened empty slot. The bag's change goes first as an inventory update.
		/// </summary>
		private static void Jewel(Bag bag, byte code, long equipId, long itemId, int slot, List<byte[]> events)
		{
			JsonElement jewels = World.buildUp.GetProperty("jewels");
			bool open = code == ReqOpenJewelAttachment;
			byte result;
			lock (bag)
			{
				BagItem equip = bag.items.Find(x => x.uniqueId == equipId);
				BagItem item = bag.items.Find(x => x.uniqueId == itemId && x != equip);
				bool fits = equip != null && equip.slotOpen != null && slot >= 0 && slot < equip.slotOpen.Length && item != null
					&& HasId(jewels, open ? "tools" : "cores", item.id)
					&& (open ? !equip.slotOpen[slot] : equip.slotOpen[slot] && equip.slotJewel[slot] == 0);
				int cost = open ? Int(jewels, "openCost") : 0;
				result = !fits ? (open ? (item == null ? JewelOpenNotFoundItem : JewelOpenFailure) : SetJewelFailure)
					: bag.gold < cost ? JewelOpenHaveNotZell : open ? JewelOpenSuccess : SetJewelSuccess;
				if (result == JewelOpenSuccess || result == SetJewelSuccess)
				{
					var lose = new List<EventBuilder>();
					Take(bag, item, lose);
					bag.gold -= cost;
					if (open)
					{
						equip.slotOpen[slot] = true;
					}
					else
					{
						equip.slotJewel[slot] = item.uniqueId;
					}
					events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, TradeOpenJewelAttachment).Add(70, 0)
						.Add(72, new EventBuilder(0).Add(44, new EventBuilder[0])).Add(73, new EventBuilder(0).Add(44, lose.ToArray()).Add(41, cost))
						.Add(74, new EventBuilder(0).Add(44, new[] { ItemParameter(equip, equip.count) })).ToArray());
				}
			}
			events.Add(new EventBuilder(code).Add(0, result).ToArray());
		}

		/// <summary>
		/// Refining a jewel: another of the same jewel is used up and the base's level rises by one, for the refine gold, up to
		/// the jewels' level cap (then it fails, nothing used).
		/// </summary>
		private static void Refine(Bag bag, long baseId, long materialId, List<byte[]> events)
		{
			JsonElement jewels = World.buildUp.GetProperty("jewels");
			byte result;
			lock (bag)
			{
				BagItem jewel = bag.items.Find(x => x.uniqueId == baseId);
				BagItem material = bag.items.Find(x => x.uniqueId == materialId && x != jewel);
				int cost = Int(jewels, "refineCost");
				result = jewel == null || material == null || material.id != jewel.id || !HasId(jewels, "cores", jewel.id) ? RefineNotFoundItem
					: jewel.buildup >= Int(jewels, "refineMax") ? RefineFailure : bag.gold < cost ? RefineNotHaveMoney : RefineSuccess;
				if (result == RefineSuccess)
				{
					var lose = new List<EventBuilder>();
					Take(bag, material, lose);
					bag.gold -= cost;
					jewel.buildup++;
					events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, TradeRefiningJewel).Add(70, 0)
						.Add(72, new EventBuilder(0).Add(44, new EventBuilder[0])).Add(73, new EventBuilder(0).Add(44, lose.ToArray()).Add(41, cost))
						.Add(74, new EventBuilder(0).Add(44, new[] { ItemParameter(jewel, jewel.count) })).ToArray());
				}
			}
			events.Add(new EventBuilder(ReqRefiningJewel).Add(0, result).ToArray());
		}

		/// <summary>
		/// Awakening (world.json buildUp.awaken): the equipment gives way to the awakening's item (a new one keeping its level, limit
		/// breaks and slots; its unique id is answered), for its gold and the items given,
		/// which must be its costs (not the equipment itself). Refused when the equipment is not in the bag, has no such awakening,
		/// its level or limit breaks are short, the items given are not the costs, or the gold is short.
		/// </summary>
		private static void Awaken(Bag bag, long equipId, int awakenId, object[] costs, List<byte[]> events)
		{
			byte result;
			long awakenedId = 0;
			lock (bag)
			{
				BagItem equip = bag.items.Find(x => x.uniqueId == equipId);
				JsonElement awaken = default;
				foreach (JsonElement a in World.buildUp.GetProperty("awaken").EnumerateArray())
				{
					if (equip != null && Int(a, "id") == equip.id && Int(a, "awakenId") == awakenId)
					{
						awaken = a;
					}
				}
				var given = new List<(BagItem item, int count)>();
				foreach (Packet cost in costs)
				{
					given.Add((bag.items.Find(x => x.uniqueId == cost.Get<long>(44, 0L) && x != equip), cost.GetInt(6)));
				}
				bool match = awaken.ValueKind == JsonValueKind.Object && !given.Exists(g => g.item == null || g.count <= 0 || g.count > g.item.count);
				for (int i = 0; match && i < awaken.GetProperty("items").GetArrayLength(); i++)
				{
					JsonElement need = awaken.GetProperty("items")[i];
					int sum = 0;
					given.FindAll(g => g.item.id == need[0].GetInt32()).ForEach(g => sum += g.count);
					match = sum == need[1].GetInt32();
				}
				match = match && given.TrueForAll(g => Has(awaken.GetProperty("items"), g.item.id));
				result = equip == null ? AwakenNotHaveTargetItem : awaken.ValueKind != JsonValueKind.Object ? AwakenNotFound
					: equip.buildup < Int(awaken, "needBuildup") ? AwakenNotEnoughLevel : equip.limitBreak < Int(awaken, "needLimitBreak") ? AwakenNotEnoughLimitBreak
					: !match ? AwakenNotMatch : bag.gold < Int(awaken, "cost") ? AwakenNotHaveCost : AwakenSuccess;
				if (result == AwakenSuccess)
				{
					var lose = new List<EventBuilder> { ItemParameter(equip, equip.count) };
					foreach (var g in given)
					{
						g.item.count -= g.count;
						if (g.item.count <= 0)
						{
							bag.items.Remove(g.item);
						}
						lose.Add(ItemParameter(g.item, g.count));
					}
					bag.gold -= Int(awaken, "cost");
					bag.items.Remove(equip);
					var awakened = new BagItem { uniqueId = bag.nextUniqueId++, id = Int(awaken, "item"), count = 1, buildup = equip.buildup, exp = equip.exp,
						limitBreak = equip.limitBreak, slotOpen = equip.slotOpen, slotJewel = equip.slotJewel };
					bag.items.Add(awakened);
					awakenedId = awakened.uniqueId;
					events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, TradeEquipAwaken).Add(70, 0)
						.Add(72, new EventBuilder(0).Add(44, new[] { ItemParameter(awakened, 1) })).Add(73, new EventBuilder(0).Add(44, lose.ToArray()).Add(41, Int(awaken, "cost")))
						.Add(74, new EventBuilder(0).Add(44, new EventBuilder[0])).ToArray());
				}
			}
			events.Add(new EventBuilder(ReqEquipAwaken).Add(0, result).Add(1, awakenedId).ToArray());
		}

		private static bool Has(JsonElement pairs, int id)
		{
			foreach (JsonElement p in pairs.EnumerateArray())
			{
				if (p[0].GetInt32() == id)
				{
					return true;
				}
			}
			return false;
		}

		private static List<Exhibit> Exhibits()
		{
			return _exhibits.GetValue(World, w =>
			{
				var exhibits = new List<Exhibit>();
				if (w.bazar.ValueKind == JsonValueKind.Array)
				{
					foreach (JsonElement e in w.bazar.EnumerateArray())
					{
						exhibits.Add(new Exhibit { exhibitId = e.GetProperty("exhibitId").GetInt64(), itemId = Int(e, "itemId"), stack = Int(e, "stack"), price = Int(e, "price") });
					}
				}
				return exhibits;
			});
		}

		/// <summary>
		/// The market's exhibits of one item, sorted by price (else as exhibited, the newest first for a descending sort), the page
		/// from start (at most max), with the count of all.
		/// </summary>
		private static byte[] BazarSearch(int itemId, int sort, int start, int max)
		{
			lock (Exhibits())
			{
				List<Exhibit> found = Exhibits().FindAll(e => e.itemId == itemId);
				if (sort == SortAscendPrice || sort == SortDescendPrice)
				{
					found.Sort((a, b) => sort == SortAscendPrice ? a.price.CompareTo(b.price) : b.price.CompareTo(a.price));
				}
				else if (sort % 2 == 1)
				{
					found.Reverse();
				}
				var page = found.GetRange(System.Math.Min(start, found.Count), System.Math.Max(0, System.Math.Min(max, found.Count - start)));
				var items = page.ConvertAll(e => new EventBuilder(0).Add(20, e.exhibitId).Add(21, e.stack).Add(22, e.price).Add(23, 0)).ToArray();
				return new EventBuilder(EvBazarSearchItem).Add(1, itemId).Add(2, 0).Add(3, items).Add(4, found.Count).ToArray();
			}
		}

		/// <summary>
		/// Buying an exhibit: the check shows what it gives and takes; the fix takes its price from the bag's gold, puts its items
		/// in (a stack held grows, else a new item) and takes it off the market. Refused when it is gone, the gold is short or a new
		/// item finds the bag full.
		/// </summary>
		private static byte[] BazarBuy(Bag bag, long exhibitId, bool fix)
		{
			var ev = new EventBuilder(fix ? EvBazarExhibitBuyFix : EvBazarExhibitBuy);
			lock (Exhibits())
			lock (bag)
			{
				Exhibit e = Exhibits().Find(x => x.exhibitId == exhibitId);
				int result = e == null ? BazarNoExhibit : bag.gold < e.price ? BazarNotEnoughMoney
					: Count(bag, e.itemId) == 0 && bag.items.Count >= World.bagMax ? BazarBagIsFull : BazarSuccess;
				ev.Add(0, result);
				if (result != BazarSuccess)
				{
					return ev.ToArray();
				}
				var goods = new BagItem { id = e.itemId, count = e.stack };
				if (!fix)
				{
					return ev.Add(1, new EventBuilder(0).Add(0, new EventBuilder(0).Add(44, new[] { ItemParameter(goods, e.stack) }))
						.Add(1, new EventBuilder(0).Add(41, e.price))).ToArray();
				}
				Exhibits().Remove(e);
				bag.gold -= e.price;
				var diff = new EventBuilder(0).Add(78, new EventBuilder(0).Add(41, e.price));
				BagItem held = bag.items.Find(x => x.id == e.itemId);
				if (held != null)
				{
					held.count += e.stack;
					diff.Add(79, new EventBuilder(0).Add(44, new[] { ItemParameter(held, held.count) }));
				}
				else
				{
					goods.uniqueId = bag.nextUniqueId++;
					bag.items.Add(goods);
					diff.Add(75, new EventBuilder(0).Add(44, new[] { ItemParameter(goods, goods.count) }));
				}
				return ev.Add(1, diff).ToArray();
			}
		}

		// [item, exhibit price, trade-in price] of the world's market prices; null: the market does not deal in it
		private static int[] BazarPrice(int itemId)
		{
			if (World.bazarPrices.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement p in World.bazarPrices.EnumerateArray())
				{
					if (p[0].GetInt32() == itemId)
					{
						return new[] { itemId, p[1].GetInt32(), p[2].GetInt32() };
					}
				}
			}
			return null;
		}

		private static List<Exhibit> Own(Bag bag)
		{
			if (bag.exhibits == null)
			{
				bag.exhibits = new List<Exhibit>();
				if (World.bazarOwn.ValueKind == JsonValueKind.Array)
				{
					foreach (JsonElement e in World.bazarOwn.EnumerateArray())
					{
						bag.exhibits.Add(new Exhibit { exhibitId = e.GetProperty("exhibitId").GetInt64(), itemId = Int(e, "itemId"), stack = Int(e, "stack"), price = Int(e, "price"), sold = e.GetProperty("sold").GetBoolean() });
					}
				}
			}
			return bag.exhibits;
		}

		private static EventBuilder[] OwnExhibits(Bag bag)
		{
			lock (bag)
			{
				return Own(bag).ConvertAll(e => new EventBuilder(0).Add(10, e.exhibitId).Add(11, e.itemId).Add(12, e.stack).Add(13, e.price)
					.Add(14, BazarPrice(e.itemId) == null ? 0 : BazarPrice(e.itemId)[1]).Add(15, 0).Add(16, e.sold ? ExhibitSold : ExhibitExhibition)).ToArray();
			}
		}

		/// <summary>
		/// The market's checks, kept until their fix: a trade-in (the stack given for its trade-in price each), an exhibit (the
		/// stack at the price asked, in a free exhibit slot) and the collection of a sold exhibit's price. Refused when the item or
		/// count is not in the bag, the market does not deal in it, the slots are full or nothing is sold. A cancel checks one of
		/// the character's exhibits still on the market (its items come back); refused when it is sold.
		/// </summary>
		private static byte[] BazarCheck(Bag bag, Packet request)
		{
			byte code = request.Code;
			var ev = new EventBuilder(code == ReqBazarTradeIn ? EvBazarTradeIn : code == ReqBazarExhibitItem ? EvBazarExhibitItem : code == ReqBazarExhibitCancel ? EvBazarExhibitCancel : EvBazarCollectSoldPrice);
			lock (bag)
			{
				bag.pending = null;
				if (code == ReqBazarExhibitCancel)
				{
					Exhibit own = Own(bag).Find(e => e.exhibitId == request.Get<long>(1, 0L));
					if (own == null || own.sold)
					{
						return ev.Add(0, own == null ? BazarCancelUnknown : BazarAlreadyBought).ToArray();
					}
					bag.pending = own;
					return ev.Add(0, BazarSuccess).Add(1, new EventBuilder(0).Add(0, new EventBuilder(0).Add(44, new[] { ItemParameter(new BagItem { id = own.itemId }, own.stack) }))).ToArray();
				}
				if (code == ReqBazarCollectSoldPrice)
				{
					Exhibit sold = Own(bag).Find(e => e.exhibitId == request.Get<long>(1, 0L) && e.sold);
					if (sold == null)
					{
						return ev.Add(0, BazarFailure).ToArray();
					}
					bag.pending = sold;
					return ev.Add(0, BazarSuccess).Add(1, new EventBuilder(0).Add(0, new EventBuilder(0).Add(41, sold.price))).ToArray();
				}
				long uniqueId = request.Get<long>(1, 0L);
				int stack = request.GetInt(2);
				BagItem item = bag.items.Find(x => x.uniqueId == uniqueId);
				int[] price = item == null ? null : BazarPrice(item.id);
				if (item == null || price == null || stack <= 0 || stack > item.count)
				{
					return ev.Add(0, code == ReqBazarExhibitItem ? ExhibitNotFoundItem : BazarNotFoundItem).ToArray();
				}
				if (code == ReqBazarExhibitItem && Own(bag).Count >= BazarExhibitQuota)
				{
					return ev.Add(0, BazarSlotIsFull).ToArray();
				}
				int gold = code == ReqBazarTradeIn ? price[2] * stack : request.GetInt(3);
				bag.pending = new Exhibit { itemId = item.id, stack = stack, price = gold };
				bag.pendingUniqueId = uniqueId;
				var lose = new EventBuilder(0).Add(44, new[] { ItemParameter(item, stack) });
				return ev.Add(0, BazarSuccess).Add(1, new EventBuilder(0).Add(0, new EventBuilder(0).Add(41, code == ReqBazarTradeIn ? gold : 0)).Add(1, lose)).ToArray();
			}
		}

		/// <summary>The fix of the check waiting: the items leave the bag (traded in for their gold, or onto the market as the
		/// character's exhibit), or the sold exhibit's price comes into the bag and the exhibit leaves the list; a cancelled exhibit
		/// leaves the market and the list, its items come back into the bag (a stack held grows, else a new item).</summary>
		private static byte[] BazarFix(Bag bag, byte code)
		{
			var ev = new EventBuilder(code == ReqBazarTradeInFix ? EvBazarTradeInFix : code == ReqBazarExhibitItemFix ? EvBazarExhibitItemFix : code == ReqBazarExhibitCancelFix ? EvBazarExhibitCancelFix : EvBazarCollectSoldPriceFix);
			lock (Exhibits())
			lock (bag)
			{
				Exhibit pending = bag.pending;
				bag.pending = null;
				if (code == ReqBazarExhibitCancelFix)
				{
					if (pending == null || pending.sold || !Own(bag).Contains(pending))
					{
						return ev.Add(0, pending != null && pending.sold ? BazarAlreadyBought : BazarCancelUnknown).ToArray();
					}
					Own(bag).Remove(pending);
					Exhibits().Remove(pending);
					var back = new EventBuilder(0);
					BagItem held = bag.items.Find(x => x.id == pending.itemId);
					if (held != null)
					{
						held.count += pending.stack;
						back.Add(79, new EventBuilder(0).Add(44, new[] { ItemParameter(held, held.count) }));
					}
					else
					{
						held = new BagItem { uniqueId = bag.nextUniqueId++, id = pending.itemId, count = pending.stack };
						bag.items.Add(held);
						back.Add(75, new EventBuilder(0).Add(44, new[] { ItemParameter(held, held.count) }));
					}
					return ev.Add(0, BazarSuccess).Add(1, back).Add(2, true).Add(3, OwnExhibits(bag)).ToArray();
				}
				BagItem item = bag.items.Find(x => x.uniqueId == bag.pendingUniqueId);
				bool collect = code == ReqBazarCollectSoldPriceFix;
				if (pending == null || collect != Own(bag).Contains(pending) || !collect && (item == null || item.count < pending.stack))
				{
					return ev.Add(0, BazarFailure).ToArray();
				}
				var diff = new EventBuilder(0);
				if (collect)
				{
					Own(bag).Remove(pending);
					bag.gold += pending.price;
					diff.Add(75, new EventBuilder(0).Add(41, pending.price));
				}
				else
				{
					item.count -= pending.stack;
					if (item.count <= 0)
					{
						bag.items.Remove(item);
					}
					diff.Add(78, new EventBuilder(0).Add(44, new[] { ItemParameter(item, pending.stack) }));
					if (code == ReqBazarTradeInFix)
					{
						bag.gold += pending.price;
						diff.Add(75, new EventBuilder(0).Add(41, pending.price));
						return ev.Add(0, BazarSuccess).Add(1, diff).ToArray();
					}
					long next = 1;
					foreach (Exhibit e in Exhibits().Concat(Own(bag)))
					{
						next = System.Math.Max(next, e.exhibitId + 1);
					}
					pending.exhibitId = next;
					Own(bag).Add(pending);
					Exhibits().Add(pending);
				}
				return ev.Add(0, BazarSuccess).Add(1, diff).Add(2, true).Add(3, OwnExhibits(bag)).ToArray();
			}
		}

		private static int Count(Bag bag, int itemId)
		{
			BagItem item = bag.items.Find(x => x.id == itemId);
			return item == null ? 0 : item.count;
		}

		private static int Int(JsonElement e, string name)
		{
			JsonElement v;
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) ? v.GetInt32() : 0;
		}

		/// <summary>The box's presents as the client's ReferenceDeliveryBoxEvent reads them (each of its own kind), with the box's count.</summary>
		private static byte[] DeliveryBox(List<Present> presents, int count)
		{
			var list = new List<EventBuilder>();
			foreach (Present p in presents)
			{
				var contents = new EventBuilder(0).Add(45, p.itemId).Add(47, p.count).Add(41, p.gold);
				list.Add(new EventBuilder(0).Add(176, p.boxId).Add(175, p.type).Add(178, contents));
			}
			return new EventBuilder(EvDeliveryBox).Add(52, list.ToArray()).Add(1, count).ToArray();
		}

		/// <summary>An item as the client's ItemDataPacketParameter reads it, with the given stack.</summary>
		private static EventBuilder ItemParameter(BagItem item, int stack)
		{
			// obtained and used times (13, 14) are not kept: 0 ticks; no customisation (15)
			var p = new EventBuilder(0).Add(4, item.uniqueId).Add(5, item.id).Add(6, stack).Add(7, item.buildup).Add(9, item.exp).Add(8, item.limitBreak)
				.Add(13, new EventBuilder(0).Add(230, 0L)).Add(14, new EventBuilder(0).Add(230, 0L)).Add(15, new EventBuilder[0]);
			if (item.slotOpen != null)
			{
				var slots = new EventBuilder[item.slotOpen.Length];
				for (int i = 0; i < slots.Length; i++)
				{
					slots[i] = new EventBuilder(0).Add(69, item.slotJewel[i]).Add(80, (byte)1).Add(94, item.slotOpen[i]);
				}
				p.Add(237, slots);
			}
			return p;
		}
	}
}
