// Stand-in for the game's server: the mini-games' requests (casino blackjack, roulette and numbers, fishing, mining), answered from the
// character's medals and bag and each account's table, kept while the server runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqCasinoBlackjack = 109, EvCasinoBlackjack = 109;
		// CasinoBlackjackOperationCode, CasinoBlackjackResult, CasinoBlackjackActionType as the client numbers them
		private const byte BjEnter = 1, BjPlay = 2, BjHit = 3, BjStand = 4, BjJudgment = 5, BjAgain = 6, BjChangeBet = 7, BjExit = 8;
		private const byte BjSuccess = 0, BjPlayerWin = 1, BjDealerWin = 2, BjDraw = 3, BjFailure = 4, BjNotHaveCost = 5;
		private const int BjDealer = 2;

		/// <summary>One account's blackjack table: the shoe, both hands (number 1-13, suit 1-4) and the stake.</summary>
		private class BlackjackTable
		{
			public List<(int number, byte suit)> shoe = new List<(int, byte)>();
			public List<(int number, byte suit)> player = new List<(int, byte)>();
			public List<(int number, byte suit)> dealer = new List<(int, byte)>();
			public int bet;
		}

		private static readonly Dictionary<string, BlackjackTable> _blackjack = new Dictionary<string, BlackjackTable>();
		private static readonly Random _random = new Random();
		private const byte ReqCasinoRoulette = 110, EvCasinoRoulette = 110;
		// CasinoRouletteOperationCode, CasinoRouletteResult, CasinoRouletteRoomState, BettingRule as the client numbers them
		private const byte RlEnter = 1, RlBet = 3, RlBetErasure = 4, RlStart = 5, RlReward = 6, RlRetry = 7, RlExit = 8;
		private const byte RlSuccess = 0, RlFailure = 1, RlNotHaveBetAmount = 3, RlBetAmountOver = 4;
		private const byte RlRoomBet = 0, RlRoomStart = 1, RlRoomReward = 2;
		private const int RlBetSeconds = 10, RlRoundLimit = 5000;

		/// <summary>One account's roulette room (the player alone at the table): its round and the bets (rule, index, medals).</summary>
		private class RouletteRoom
		{
			public int id;
			public byte state;
			public long endTicks;
			public byte result;
			public List<(byte rule, byte index, int medal)> bets = new List<(byte, byte, int)>();
		}

		private static readonly Dictionary<string, RouletteRoom> _roulette = new Dictionary<string, RouletteRoom>();
		private const byte ReqCasinoNumbers = 115, EvCasinoNumbers = 115;
		// CasinoNumbersOperationCode, CasinoNumbersResult as the client numbers them
		private const byte NbBuyList = 1, NbBuy = 2, NbReward = 3, NbExchangeList = 4;
		private const byte NbSuccess = 0, NbNotFound = 2, NbNotHaveCost = 3, NbBuyLimit = 4, NbNotExchange = 6, NbNotReward = 7;
		// each account's tickets by shop id (number, exchanged) and how many it exchanged; the periods run from the server's start
		private static readonly Dictionary<(string, int), List<(byte[] number, bool exchanged)>> _tickets = new Dictionary<(string, int), List<(byte[], bool)>>();
		private static readonly Dictionary<(string, int), int> _exchanged = new Dictionary<(string, int), int>();
		private static readonly DateTime _numbersStart = DateTime.UtcNow;
		private const byte ReqHousingFlagUnLock = 162, EvHousingFlagUnLock = 163;
		// the housing unlocks each account was given (the free ones the housing menu asks for), kept while the server runs
		private static readonly Dictionary<string, List<int>> _housingUnlocked = new Dictionary<string, List<int>>();
		private const byte ReqRoomsData = 158, EvRoomsData = 160;
		// each account's housing rooms (floor, number, grade, name, entrance); an account starts with its entrance room 1-1
		private static readonly Dictionary<string, List<(byte floor, byte number, byte grade, string name, bool entrance)>> _rooms =
			new Dictionary<string, List<(byte, byte, byte, string, bool)>>();
		// TryEnterHouseRoom answers EnterHouseRoomResult (1: entered); the room is told by EnterRoom, the map is the housing map 64
		private const byte ReqTryEnterHouseRoom = 152, EvTryEnterHouseRoom = 152, EvEnterRoom = 157;
		private const int HousingMapId = 64;
		private const byte ReqHousingFavorite = 12, EvHousingFavorite = 12, ReqSearchRoomList = 159, EvSearchRoomList = 161;
		// SearchRoomListCategory as the client numbers it; each account's favourite rooms (their owners' character ids)
		private const int SearchFriend = 0, SearchBond = 1, SearchRandom = 2, SearchFavorite = 3;
		private static readonly Dictionary<string, List<int>> _favoriteRooms = new Dictionary<string, List<int>>();
		// the edit mode asks for the bag's items (the client keeps those with a housing object) and saves a room's edit: the
		// objects removed by grid number, those set, the room's total housing point; each account's edited objects kept by grid number
		private const byte ReqHousingFixEditRoom = 156, EvHousingFixEditRoom = 156, ReqHousingItemList = 160, EvHousingItemList = 162;
		private static readonly Dictionary<string, SortedDictionary<int, Packet>> _roomObjects = new Dictionary<string, SortedDictionary<int, Packet>>();
		private const byte ReqAlstCardBattle = 114, EvAlstCardBattle = 114;
		// AlstCardBattleOperationCode, AlstCardBattleResult as the client numbers them; the inviter plays blue
		private const byte AcInvite = 1, AcInviteResult = 3, AcDeck = 4, AcCard = 5, AcJudge = 6, AcReward = 7, AcRetry = 8,
			AcCardDeck = 9, AcCardList = 10, AcExit = 11;
		private const byte AcSuccess = 0, AcFailure = 1, AcNoDeck = 4, AcNoCard = 5, AcCancel = 8;
		private const int AcSeconds = 30;

		/// <summary>One account's card battle against the invited player (the server plays his deck in order): hands and wins.</summary>
		private class CardBattle
		{
			public int opponent;
			public List<int> own, other;
			public int ownWins, otherWins;
		}

		private static readonly Dictionary<string, CardBattle> _cardBattles = new Dictionary<string, CardBattle>();
		// invites to a connected player on the map, by the invited account: the inviting account and the rule, until answered
		private const byte AcInviteInfo = 2;
		private static readonly Dictionary<string, (string inviter, byte rule)> _cardInvites = new Dictionary<string, (string, byte)>();
		private const byte ReqTryFishing = 144, ReqTryMining = 165;

		static partial void AnswerMiniGames(Packet request, string account, List<byte[]> events)
		{
			switch (request.Code)
			{
			case ReqCasinoBlackjack:
				lock (_blackjack)
				{
					AnswerBlackjack(request, account, events);
				}
				break;
			case ReqCasinoRoulette:
				lock (_roulette)
				{
					AnswerRoulette(request, account, events);
				}
				break;
			case ReqCasinoNumbers:
				lock (_tickets)
				{
					AnswerNumbers(request, account, events);
				}
				break;
			case ReqHousingFlagUnLock:
				lock (_housingUnlocked)
				{
					if (!_housingUnlocked.TryGetValue(account ?? string.Empty, out var unlocked))
					{
						unlocked = _housingUnlocked[account ?? string.Empty] = new List<int>();
					}
					int unlockId = request.GetInt(0);
					bool given = unlockId > 0 && !unlocked.Contains(unlockId);
					if (given)
					{
						unlocked.Add(unlockId);
					}
					events.Add(new EventBuilder(EvHousingFlagUnLock).Add(0, given).ToArray());
				}
				break;
			case ReqRoomsData:
				lock (_rooms)
				{
					events.Add(new EventBuilder(EvRoomsData).Add(0, RoomsOf(account).ConvertAll(r => new EventBuilder(0).Add(0, (r.floor << 16) | r.number)
						.Add(1, r.floor).Add(2, r.number).Add(3, r.grade).Add(4, 0).Add(5, r.name).Add(6, r.entrance).Add(7, (byte)0)
						.Add(8, 1).Add(9, 1).Add(10, 1).Add(11, 1).Add(12, 0).Add(13, 0)).ToArray()).ToArray());
				}
				break;
			case ReqTryEnterHouseRoom:
				lock (_rooms)
				{
					// one's own rooms by id (0: the entrance room); another's room is his entrance room as the world starts it
					World.Character c = World.FindCharacter(account);
					bool own = c != null && request.GetInt(0) == c.objectId;
					var rooms = own ? RoomsOf(account) : new List<(byte floor, byte number, byte grade, string name, bool entrance)> { (1, 1, 1, "玄关", true) };
					int at = rooms.FindIndex(r => request.GetInt(1) == 0 ? r.entrance : ((r.floor << 16) | r.number) == request.GetInt(1));
					events.Add(new EventBuilder(EvTryEnterHouseRoom).Add(0, at >= 0 && c != null ? (byte)1 : (byte)0).ToArray());
					if (at >= 0 && c != null)
					{
						var r = rooms[at];
						List<byte[]> pages = RoomPages(own ? account : OwnerAccount(request.GetInt(0)), request.GetInt(0));
						events.Add(new EventBuilder(EvEnterRoom).Add(0, true).Add(1, new EventBuilder(0).Add(0, (r.floor << 16) | r.number).Add(1, r.floor)
							.Add(2, r.number).Add(3, r.grade).Add(4, 0).Add(5, r.name).Add(6, r.entrance).Add(7, (byte)0).Add(8, 1).Add(9, 1).Add(10, 1)
							.Add(11, 1).Add(12, 0).Add(13, 0)).Add(2, request.GetInt(2)).Add(4, pages.Count).Add(5, false).ToArray());
						events.AddRange(pages);
						EnterMap(c, HousingMapId, events);
					}
				}
				break;
			case ReqHousingItemList:
				{
					Bag bag = BagOf(World.FindCharacter(account));
					lock (bag)
					{
						events.Add(new EventBuilder(EvHousingItemList).Add(0, bag.items.ConvertAll(x => new EventBuilder(0).Add(45, x.id).Add(6, x.count)).ToArray()).ToArray());
					}
				}
				break;
			case ReqHousingFixEditRoom:
				lock (_roomObjects)
				{
					if (!_roomObjects.TryGetValue(account ?? string.Empty, out var objects))
					{
						objects = _roomObjects[account ?? string.Empty] = new SortedDictionary<int, Packet>();
					}
					// a block placed leaves the character's bag, one taken away (or replaced) comes back: counted by item, then settled
					// in the bag and told to the client once an item
					var placed = new Dictionary<int, int>();
					foreach (object n in request.Get(0, new object[0]))
					{
						if (objects.Remove(Convert.ToInt32(n), out Packet removed))
						{
							PlaceBlock(placed, removed, -1);
						}
					}
					foreach (object o in request.Get(1, new object[0]))
					{
						if (objects.TryGetValue(((Packet)o).GetInt(1), out Packet replaced))
						{
							PlaceBlock(placed, replaced, -1);
						}
						objects[((Packet)o).GetInt(1)] = (Packet)o;
						PlaceBlock(placed, (Packet)o, 1);
					}
					Bag bag = BagOf(World.FindCharacter(account));
					lock (bag)
					{
						var get = new List<EventBuilder>();
						var lose = new List<EventBuilder>();
						var change = new List<EventBuilder>();
						foreach (KeyValuePair<int, int> p in placed)
						{
							BagItem item = bag.items.Find(x => x.id == p.Key);
							for (int i = 0; i < p.Value && item != null && item.count > 0; i++)
							{
								Take(bag, item, lose);
							}
							if (p.Value < 0)
							{
								PutItem(bag, p.Key, -p.Value, change, get);
							}
						}
						events.Add(ItemUpdate(get, lose, change));
					}
					events.Add(new EventBuilder(EvHousingFixEditRoom).Add(0, (byte)0).ToArray());
				}
				break;
			case ReqSearchRoomList:
			case ReqHousingFavorite:
				lock (_favoriteRooms)
				{
					AnswerRoomVisits(request, account, events);
				}
				break;
			case ReqTryFishing:
				// the catch is the client's draw (the drop's reward id): the server takes one bait for it and gives the catch's item
				{
					Bag bag = BagOf(World.FindCharacter(account));
					lock (bag)
					{
						BagItem bait = bag.items.Find(x => x.uniqueId == request.Get(0, 0L));
						if (bait == null)
						{
							events.Add(ItemFailure());
							break;
						}
						var get = new List<EventBuilder>();
						var lose = new List<EventBuilder>();
						var change = new List<EventBuilder>();
						Take(bag, bait, lose);
						foreach (JsonElement d in World.fishDrops.EnumerateArray())
						{
							if (d.GetProperty("rewardId").GetInt32() == request.GetInt(1))
							{
								PutItem(bag, d.GetProperty("itemId").GetInt32(), 1, change, get);
							}
						}
						events.Add(ItemUpdate(get, lose, change));
					}
				}
				break;
			case ReqAlstCardBattle:
				lock (_cardBattles)
				{
					AnswerCardBattle(request, account, events);
				}
				break;
			case ReqTryMining:
				// one swing of the character's tool gives the reward the client's drop names, as a mining point of the character's map drops
				// it (world.json miningDrops); the tool wears, and after its endurance (world.json miningTools) one of it is used up
				{
					World.Character c = World.FindCharacter(account);
					Bag bag = BagOf(c);
					lock (bag)
					{
						BagItem tool = bag.items.Find(x => x.uniqueId == request.Get(0, 0L));
						JsonElement kind = World.Table("miningTools").FirstOrDefault(t => tool != null && Int(t, "itemId") == tool.id);
						JsonElement drop = World.Table("miningDrops").FirstOrDefault(d => Int(d, "mapId") == c.mapId && Int(d, "rewardId") == request.GetInt(1));
						if (kind.ValueKind != JsonValueKind.Object || drop.ValueKind != JsonValueKind.Object)
						{
							events.Add(ItemFailure());
							break;
						}
						var lose = new List<EventBuilder>();
						if (++tool.worn >= Int(kind, "endurance"))
						{
							tool.worn = 0;
							Take(bag, tool, lose);
						}
						var get = new List<EventBuilder>();
						var change = new List<EventBuilder>();
						PutItem(bag, Int(drop, "itemId"), Int(drop, "count"), change, get);
						events.Add(ItemUpdate(get, lose, change));
					}
				}
				break;
			}
		}

		/// <summary>A room object placed (n 1) or taken away (n -1): counted against the item of its housing object (world.json items housingObject).</summary>
		private static void PlaceBlock(Dictionary<int, int> placed, Packet o, int n)
		{
			int id = Int(World.items.EnumerateArray().FirstOrDefault(i => Int(i, "housingObject") == o.GetInt(0)), "id");
			if (id != 0)
			{
				placed[id] = placed.GetValueOrDefault(id) + n;
			}
		}

		private static byte[] ItemUpdate(List<EventBuilder> get, List<EventBuilder> lose, List<EventBuilder> change)
		{
			return new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(72, new EventBuilder(0).Add(44, get.ToArray()))
				.Add(73, new EventBuilder(0).Add(44, lose.ToArray())).Add(74, new EventBuilder(0).Add(44, change.ToArray())).ToArray();
		}

		private static byte[] ItemFailure()
		{
			return new EventBuilder(EvInventoryUpdate).Add(229, InventoryFailure).ToArray();
		}

		private static void AnswerBlackjack(Packet request, string account, List<byte[]> events)
		{
			byte op = Convert.ToByte(request.Parameters.GetValueOrDefault(0, (byte)0));
			World.Character c = World.FindCharacter(account);
			BlackjackTable table;
			_blackjack.TryGetValue(account ?? string.Empty, out table);
			var answer = new EventBuilder(EvCasinoBlackjack).Add(0, op);
			// the client sits down with its first play (it sends no enter)
			if (op == BjPlay && table == null)
			{
				table = _blackjack[account ?? string.Empty] = new BlackjackTable();
			}
			if (op != BjEnter && table == null)
			{
				events.Add(answer.Add(1, BjFailure).ToArray());
				return;
			}
			switch (op)
			{
			case BjEnter:
				_blackjack[account ?? string.Empty] = new BlackjackTable();
				answer.Add(1, BjSuccess);
				break;
			case BjPlay:
				{
					int bet = request.GetInt(1);
					if (bet <= 0 || bet > BagOf(c).casinoMedal)
					{
						answer.Add(1, BjNotHaveCost);
						break;
					}
					table.bet = bet;
					BagOf(c).casinoMedal -= bet;
					table.player.Clear();
					table.dealer.Clear();
					Deal(table, table.player, 2);
					Deal(table, table.dealer, 2);
					answer.Add(1, BjSuccess).Add(2, Cards(table.player)).Add(3, Cards(table.dealer));
					events.Add(MedalUpdate(-bet));
					break;
				}
			case BjHit:
				{
					bool dealer = request.GetInt(2) == BjDealer;
					List<(int, byte)> hand = dealer ? table.dealer : table.player;
					Deal(table, hand, 1);
					answer.Add(1, BjSuccess).Add(dealer ? (byte)3 : (byte)2, Cards(hand.GetRange(hand.Count - 1, 1)));
					break;
				}
			case BjJudgment:
				{
					int player = HandValue(table.player), dealer = HandValue(table.dealer);
					byte result = player > 21 ? BjDealerWin : dealer > 21 || player > dealer ? BjPlayerWin : player < dealer ? BjDealerWin : BjDraw;
					// a win pays the stake twice, a draw gives it back
					int got = result == BjPlayerWin ? table.bet * 2 : result == BjDraw ? table.bet : 0;
					answer.Add(1, result).Add(4, got);
					if (got > 0)
					{
						BagOf(c).casinoMedal += got;
						events.Add(answer.ToArray());
						events.Add(MedalUpdate(got));
						return;
					}
					break;
				}
			case BjExit:
				_blackjack.Remove(account ?? string.Empty);
				answer.Add(1, BjSuccess);
				break;
			default:
				// stand, again, change of bet: nothing to deal
				answer.Add(1, BjSuccess);
				break;
			}
			events.Add(answer.ToArray());
		}

		private static void AnswerRoulette(Packet request, string account, List<byte[]> events)
		{
			byte op = Convert.ToByte(request.Parameters.GetValueOrDefault(0, (byte)0));
			World.Character c = World.FindCharacter(account);
			RouletteRoom room;
			_roulette.TryGetValue(account ?? string.Empty, out room);
			var answer = new EventBuilder(EvCasinoRoulette).Add(0, op);
			if (c == null || (op != RlEnter && (room == null || request.GetInt(1) != room.id)))
			{
				events.Add(answer.Add(1, RlFailure).ToArray());
				return;
			}
			var placed = new List<(byte rule, byte index, int medal)>();
			byte result = RlSuccess;
			switch (op)
			{
			case RlEnter:
				room = _roulette[account] = new RouletteRoom { id = _roulette.Count + 1 };
				NewRound(room);
				break;
			case RlBet:
				{
					var point = request.Get<Packet>(2, null);
					int medal = point?.GetInt(2) ?? 0, total = 0;
					room.bets.ForEach(b => total += b.medal);
					// medals go on the table while the round takes bets, up to the medals held and 5000 a round
					if (room.state != RlRoomBet)
					{
						result = RlFailure;
					}
					else if (medal <= 0 || medal > BagOf(c).casinoMedal)
					{
						result = RlNotHaveBetAmount;
					}
					else if (total + medal > RlRoundLimit)
					{
						result = RlBetAmountOver;
					}
					else
					{
						placed.Add((Convert.ToByte(point.Parameters.GetValueOrDefault(0, (byte)0)), Convert.ToByte(point.Parameters.GetValueOrDefault(1, (byte)0)), medal));
						room.bets.AddRange(placed);
						BagOf(c).casinoMedal -= medal;
						events.Add(MedalUpdate(-medal));
					}
					break;
				}
			case RlBetErasure:
			case RlExit:
				{
					int back = 0;
					// erased bets go back while the round takes bets; who leaves loses what is on the table
					if (room.state == RlRoomBet && op == RlBetErasure)
					{
						room.bets.ForEach(b => back += b.medal);
					}
					room.bets.Clear();
					if (back > 0)
					{
						BagOf(c).casinoMedal += back;
						events.Add(MedalUpdate(back));
					}
					if (op == RlExit)
					{
						_roulette.Remove(account);
					}
					break;
				}
			case RlStart:
				if (room.state == RlRoomBet)
				{
					room.state = RlRoomStart;
					room.result = (byte)_random.Next(37);
				}
				break;
			case RlReward:
				if (room.state == RlRoomStart)
				{
					// a winning bet returns its medals times the rate, the bet included
					int got = 0;
					room.bets.ForEach(b => got += RouletteCovers(b.rule, b.index, room.result) ? b.medal * RouletteRate(b.rule) : 0);
					room.bets.Clear();
					room.state = RlRoomReward;
					if (got > 0)
					{
						BagOf(c).casinoMedal += got;
						events.Add(MedalUpdate(got));
					}
				}
				break;
			case RlRetry:
				if (room.state == RlRoomReward)
				{
					NewRound(room);
				}
				break;
			}
			var bets = placed.ConvertAll(b => new EventBuilder(0).Add(0, b.rule).Add(1, b.index).Add(2, b.medal)).ToArray();
			var me = new EventBuilder(0).Add(0, c.objectId).Add(1, c.name).Add(2, bets).Add(3, BagOf(c).casinoMedal);
			var info = new EventBuilder(0).Add(0, room.id).Add(1, room.state).Add(2, new EventBuilder(0).Add(230, room.endTicks)).Add(3, room.result).Add(4, (byte)RlBetSeconds);
			events.Add(answer.Add(1, result).Add(2, info).Add(3, new[] { me }).ToArray());
		}

		private static void NewRound(RouletteRoom room)
		{
			room.state = RlRoomBet;
			room.endTicks = DateTime.UtcNow.AddSeconds(RlBetSeconds).Ticks;
			room.bets.Clear();
		}

		/// <summary>Whether a bet covers the number (0 only a single on 0); indexes as the client's table numbers them.</summary>
		private static bool RouletteCovers(byte rule, int index, int n)
		{
			int corner = 3 * (index / 2) + index % 2 + 1;
			bool red = Array.IndexOf(new[] { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 }, n) >= 0;
			if (n == 0)
			{
				return rule == 18 && index == 0;
			}
			switch (rule)
			{
			case 1: return red;
			case 2: return !red;
			case 3: return n % 2 == 1;
			case 4: return n % 2 == 0;
			case 5: return n >= 19;
			case 6: return n <= 18;
			case 7: case 8: case 9: return (n - 1) / 12 == rule - 7;
			case 10: case 11: case 12: return (n - 1) % 3 == rule - 10;
			case 13: return n >= 3 * index + 1 && n <= 3 * index + 6;
			case 14: return n == corner || n == corner + 1 || n == corner + 3 || n == corner + 4;
			case 15: return (n - 1) / 3 == index;
			case 16: return n == index + 1 || n == index + 4;
			case 17: return n == corner || n == corner + 1;
			case 18: return n == index;
			}
			return false;
		}

		private static int RouletteRate(byte rule)
		{
			return rule == 18 ? 36 : rule == 16 || rule == 17 ? 18 : rule == 15 ? 12 : rule == 14 ? 9 : rule == 13 ? 6 : rule >= 7 ? 3 : 2;
		}

		private static void AnswerNumbers(Packet request, string account, List<byte[]> events)
		{
			byte op = Convert.ToByte(request.Parameters.GetValueOrDefault(0, (byte)0));
			int id = request.GetInt(1);
			var answer = new EventBuilder(EvCasinoNumbers).Add(0, op);
			System.Text.Json.JsonElement shop = default;
			foreach (var n in World.numbers.EnumerateArray())
			{
				shop = n.GetProperty("id").GetInt32() == id ? n : shop;
			}
			World.Character c = World.FindCharacter(account);
			if (shop.ValueKind == System.Text.Json.JsonValueKind.Undefined)
			{
				events.Add(answer.Add(1, NbNotFound).ToArray());
				return;
			}
			var key = (account ?? string.Empty, id);
			if (!_tickets.TryGetValue(key, out var tickets))
			{
				tickets = _tickets[key] = new List<(byte[], bool)>();
			}
			byte[] result = new byte[4], picked = Array.ConvertAll((request.Get<object[]>(2, null) ?? new object[0]), v => Convert.ToByte(v));
			for (int i = 0; i < 4; i++)
			{
				result[i] = (byte)shop.GetProperty("result")[i].GetInt32();
			}
			var list = tickets;
			byte answerResult = NbSuccess;
			switch (op)
			{
			case NbBuy:
				{
					// each ticket costs more than the last, up to the shop's limit a round
					int cost = shop.GetProperty("baseCost").GetInt32() + shop.GetProperty("increaseCost").GetInt32() * tickets.Count;
					if (tickets.Count >= shop.GetProperty("limit").GetInt32())
					{
						answerResult = NbBuyLimit;
					}
					else if (BagOf(c).casinoMedal < cost)
					{
						answerResult = NbNotHaveCost;
					}
					else
					{
						tickets.Add((picked, false));
						BagOf(c).casinoMedal -= cost;
						events.Add(MedalUpdate(-cost));
					}
					list = answerResult == NbSuccess ? tickets.GetRange(tickets.Count - 1, 1) : new List<(byte[], bool)>();
					break;
				}
			case NbReward:
				{
					// the prize goes by how many of the last digits match the drawn number
					int at = tickets.FindIndex(t => !t.exchanged && t.number.Length == 4 && System.Linq.Enumerable.SequenceEqual(t.number, picked));
					int digits = 0;
					while (digits < 4 && at >= 0 && picked[3 - digits] == result[3 - digits])
					{
						digits++;
					}
					int medals = shop.GetProperty("rewards")[digits].GetInt32();
					if (at < 0)
					{
						answerResult = NbNotExchange;
					}
					else if (medals <= 0)
					{
						answerResult = NbNotReward;
					}
					else
					{
						tickets[at] = (picked, true);
						_exchanged[key] = _exchanged.GetValueOrDefault(key) + 1;
						BagOf(c).casinoMedal += medals;
						events.Add(MedalUpdate(medals));
					}
					list = new List<(byte[], bool)>();
					break;
				}
			}
			answer.Add(1, answerResult).Add(2, list.ConvertAll(t => new EventBuilder(0).Add(0, t.number).Add(1, t.exchanged)).ToArray())
				.Add(3, new EventBuilder(0).Add(230, _numbersStart.AddDays(7).Ticks)).Add(5, op == NbBuy || op == NbBuyList ? tickets.Count : _exchanged.GetValueOrDefault(key))
				.Add(6, shop.GetProperty("heldTimes").GetInt32()).Add(7, new EventBuilder(0).Add(230, _numbersStart.AddDays(14).Ticks));
			if (op != NbBuyList && op != NbBuy)
			{
				// the drawn number is told where tickets are exchanged
				answer.Add(4, result);
			}
			events.Add(answer.ToArray());
		}

		// the room's saved objects and the world file's (roomObjects: the owner's character id, objects as [object id, grid number, rotation])
		// as HousingRoomDividedTrans pages of 100 (HousingFixEditRoomReq.DataNumPerPacket), sent after EnterRoom
		private const byte EvHousingRoomDividedTrans = 158;

		private static List<byte[]> RoomPages(string owner, int ownerId)
		{
			var pages = new List<byte[]>();
			var list = new List<EventBuilder>();
			lock (_roomObjects)
			{
				if (owner != null && _roomObjects.TryGetValue(owner, out var objects))
				{
					foreach (Packet o in objects.Values)
					{
						list.Add(new EventBuilder(0).Add(0, o.GetInt(0)).Add(1, o.GetInt(1)).Add(2, (byte)o.GetInt(2))
							.Add(3, Array.ConvertAll(o.Get(3, new object[0]), Convert.ToInt32)).Add(4, o.Get(4, false)));
					}
				}
			}
			foreach (JsonElement r in World.Table("roomObjects"))
			{
				for (int i = 0; r.GetProperty("owner").GetInt32() == ownerId && i < r.GetProperty("objects").GetArrayLength(); i++)
				{
					JsonElement o = r.GetProperty("objects")[i];
					list.Add(new EventBuilder(0).Add(0, o[0].GetInt32()).Add(1, o[1].GetInt32()).Add(2, (byte)o[2].GetInt32()).Add(3, new int[0]).Add(4, false));
				}
			}
			for (int page = 0; page * 100 < list.Count; page++)
			{
				pages.Add(new EventBuilder(EvHousingRoomDividedTrans).Add(0, page).Add(1, list.GetRange(page * 100, Math.Min(100, list.Count - page * 100)).ToArray()).ToArray());
			}
			return pages;
		}

		/// <summary>The account whose character has this id (null: none).</summary>
		private static string OwnerAccount(int characterId)
		{
			World.Account a = World.accounts.Find(x => x.characters.Exists(c => c.objectId == characterId));
			return a?.id;
		}

		private static List<(byte floor, byte number, byte grade, string name, bool entrance)> RoomsOf(string account)
		{
			if (!_rooms.TryGetValue(account ?? string.Empty, out var rooms))
			{
				rooms = _rooms[account ?? string.Empty] = new List<(byte, byte, byte, string, bool)> { (1, 1, 1, "玄关", true) };
			}
			return rooms;
		}

		/// <summary>Rooms to visit by category (friends, the bond's members, the world's other characters, favourites), at
		/// most the number asked; a favourite added or removed by its owner's id.</summary>
		private static void AnswerRoomVisits(Packet request, string account, List<byte[]> events)
		{
			World.Character me = World.FindCharacter(account);
			if (!_favoriteRooms.TryGetValue(account ?? string.Empty, out var favorites))
			{
				favorites = _favoriteRooms[account ?? string.Empty] = new List<int>();
			}
			var owners = new List<(int id, string name, string originalId)>();
			foreach (World.Account a in World.accounts)
			{
				foreach (World.Character c in a.characters)
				{
					owners.Add((c.objectId, c.name, c.originalId));
				}
			}
			foreach (var f in World.friends.EnumerateArray())
			{
				if (!owners.Exists(o => o.id == f.GetProperty("id").GetInt32()))
				{
					owners.Add((f.GetProperty("id").GetInt32(), f.GetProperty("name").GetString(), f.GetProperty("originalId").GetString()));
				}
			}
			owners.RemoveAll(o => me != null && o.id == me.objectId);
			if (request.Code == ReqHousingFavorite)
			{
				int owner = request.GetInt(0);
				int at = owners.FindIndex(o => o.id == owner);
				bool add = request.Get(1, false);
				bool done = at >= 0 && add != favorites.Contains(owner);
				if (done && add)
				{
					favorites.Add(owner);
				}
				else if (done)
				{
					favorites.Remove(owner);
				}
				events.Add(new EventBuilder(EvHousingFavorite).Add(0, done ? (byte)0 : (byte)1).Add(1, at >= 0 ? owners[at].name : string.Empty).ToArray());
				return;
			}
			var bond = new List<string>();
			foreach (var m in World.bond.GetProperty("members").EnumerateArray())
			{
				bond.Add(m.GetString());
			}
			var friendIds = new List<int>();
			foreach (var f in World.friends.EnumerateArray())
			{
				friendIds.Add(f.GetProperty("id").GetInt32());
			}
			int category = request.GetInt(0);
			var found = owners.FindAll(o => category == SearchFriend ? friendIds.Contains(o.id) : category == SearchBond ? bond.Contains(o.originalId)
				: category == SearchFavorite ? favorites.Contains(o.id) : category == SearchRandom);
			if (category == SearchRandom)
			{
				found.Sort((x, y) => _random.Next(3) - 1);
			}
			found = found.GetRange(0, Math.Min(found.Count, Math.Max(1, request.GetInt(1))));
			events.Add(new EventBuilder(EvSearchRoomList).Add(0, found.ConvertAll(o => new EventBuilder(0).Add(0, o.id).Add(1, o.name)).ToArray()).ToArray());
		}

		/// <summary>Draws cards from the table's shoe (a fresh shuffled deck when it runs low) into the hand.</summary>
		private static void Deal(BlackjackTable table, List<(int number, byte suit)> hand, int count)
		{
			for (int i = 0; i < count; i++)
			{
				if (table.shoe.Count == 0)
				{
					for (byte suit = 1; suit <= 4; suit++)
					{
						for (int n = 1; n <= 13; n++)
						{
							table.shoe.Insert(_random.Next(table.shoe.Count + 1), (n, suit));
						}
					}
				}
				hand.Add(table.shoe[table.shoe.Count - 1]);
				table.shoe.RemoveAt(table.shoe.Count - 1);
			}
		}

		/// <summary>A hand's value: pictures count 10, an ace 11 while that does not bust the hand, else 1.</summary>
		private static int HandValue(List<(int number, byte suit)> hand)
		{
			int value = 0, aces = 0;
			foreach (var card in hand)
			{
				value += Math.Min(card.number, 10);
				aces += card.number == 1 ? 1 : 0;
			}
			return aces > 0 && value + 10 <= 21 ? value + 10 : value;
		}

		private static EventBuilder[] Cards(List<(int number, byte suit)> hand)
		{
			return hand.ConvertAll(c => new EventBuilder(0).Add(0, c.number).Add(1, c.suit)).ToArray();
		}

		private static void AnswerCardBattle(Packet request, string account, List<byte[]> events)
		{
			byte op = Convert.ToByte(request.Parameters.GetValueOrDefault(0, (byte)0));
			var invite = request.Get<Packet>(1, null) ?? new Packet();
			var answer = new EventBuilder(EvAlstCardBattle).Add(0, op);
			var end = new EventBuilder(0).Add(230, DateTime.UtcNow.AddSeconds(AcSeconds).Ticks);
			JsonElement decks = World.alstCards.GetProperty("decks");
			_cardBattles.TryGetValue(account ?? string.Empty, out CardBattle battle);
			switch (op)
			{
			case AcInvite:
				{
					// the invited player (an other player on the leader's map) takes it at once with his last deck
					World.Character c = World.FindCharacter(account);
					int target = invite.GetInt(0);
					string invited = c == null ? null : OnlineOn(c.mapId).GetValueOrDefault(target);
					if (invited != null)
					{
						// a connected player is told of the invite and answers it himself
						byte rule = Convert.ToByte(invite.Parameters.GetValueOrDefault(1, (byte)0));
						_cardInvites[invited] = (account, rule);
						events.Add(answer.Add(1, AcSuccess).ToArray());
						PushTo(invited, account, new EventBuilder(EvAlstCardBattle).Add(0, AcInviteInfo).Add(1, AcSuccess)
							.Add(2, new EventBuilder(0).Add(0, c.objectId).Add(1, rule).Add(2, false).Add(3, false)).ToArray());
						break;
					}
					if (c == null || OtherPlayer(c, target) == null)
					{
						events.Add(answer.Add(1, AcFailure).ToArray());
						break;
					}
					_cardBattles[account ?? string.Empty] = new CardBattle { opponent = target };
					events.Add(answer.Add(1, AcSuccess).ToArray());
					var accepted = new EventBuilder(0).Add(0, target).Add(1, Convert.ToByte(invite.Parameters.GetValueOrDefault(1, (byte)0))).Add(2, false).Add(3, true);
					events.Add(new EventBuilder(EvAlstCardBattle).Add(0, AcInviteResult).Add(1, AcSuccess).Add(2, accepted).Add(8, end).ToArray());
					break;
				}
			case AcInviteResult:
				{
					// the invited player's answer goes to him and to the inviter; accepted, each plays against the other
					World.Character c = World.FindCharacter(account);
					if (c == null || !_cardInvites.Remove(account ?? string.Empty, out var asked) || World.FindCharacter(asked.inviter) == null)
					{
						events.Add(answer.Add(1, AcFailure).ToArray());
						break;
					}
					World.Character inviter = World.FindCharacter(asked.inviter);
					bool accept = invite.Get(3, false);
					if (accept)
					{
						_cardBattles[account ?? string.Empty] = new CardBattle { opponent = inviter.objectId };
						_cardBattles[asked.inviter] = new CardBattle { opponent = c.objectId };
					}
					events.Add(answer.Add(1, AcSuccess).Add(2, new EventBuilder(0).Add(0, inviter.objectId).Add(1, asked.rule).Add(2, false).Add(3, accept)).Add(8, end).ToArray());
					PushTo(asked.inviter, account, new EventBuilder(EvAlstCardBattle).Add(0, AcInviteResult).Add(1, accept ? AcSuccess : AcCancel)
						.Add(2, new EventBuilder(0).Add(0, c.objectId).Add(1, asked.rule).Add(2, false).Add(3, accept)).Add(8, end).ToArray());
					break;
				}
			case AcCardDeck:
				events.Add(answer.Add(1, AcSuccess).Add(7, DeckList(decks, decks.GetArrayLength() - 1)).ToArray());
				break;
			case AcCardList:
				events.Add(answer.Add(1, AcSuccess).Add(6, CardIds(World.alstCards.GetProperty("cards"), 0)).ToArray());
				break;
			case AcDeck:
				{
					int number = request.GetInt(2);
					if (battle == null || number >= decks.GetArrayLength() - 1)
					{
						events.Add(answer.Add(1, AcNoDeck).ToArray());
						break;
					}
					battle.own = new List<int>(CardIds(decks[number].GetProperty("cards"), -1));
					battle.other = new List<int>(CardIds(decks[decks.GetArrayLength() - 1].GetProperty("cards"), -1));
					battle.ownWins = battle.otherWins = 0;
					var chosen = new List<EventBuilder>(DeckList(decks, decks.GetArrayLength()));
					events.Add(answer.Add(1, AcSuccess).Add(3, (byte)0).Add(7, new[] { chosen[number], chosen[chosen.Count - 1] }).Add(8, end).ToArray());
					break;
				}
			case AcCard:
				{
					var picked = request.Get<object[]>(3, new object[0]);
					int own = picked.Length > 0 ? Convert.ToInt32(picked[0]) : 0;
					if (battle == null || battle.own == null || !battle.own.Remove(own) || battle.other.Count == 0)
					{
						events.Add(answer.Add(1, AcNoCard).ToArray());
						break;
					}
					int other = battle.other[0];
					battle.other.RemoveAt(0);
					// a round's winner scores, a draw scores for both
					int score = CardScore(own, other);
					battle.ownWins += score >= 0 ? 1 : 0;
					battle.otherWins += score <= 0 ? 1 : 0;
					World.Character c = World.FindCharacter(account);
					events.Add(answer.Add(1, AcSuccess).Add(6, new[] { own, other }).Add(4, new[] {
						new EventBuilder(0).Add(0, c != null ? c.objectId : 0).Add(1, (byte)battle.ownWins).Add(2, new EventBuilder[0]),
						new EventBuilder(0).Add(0, battle.opponent).Add(1, (byte)battle.otherWins).Add(2, new EventBuilder[0]) }).ToArray());
					break;
				}
			case AcJudge:
			case AcReward:
				events.Add(answer.Add(1, battle != null ? AcSuccess : AcFailure).Add(8, end).ToArray());
				break;
			case AcRetry:
				// the invited player plays again when asked; a refusal cancels the battle
				events.Add(answer.Add(1, battle != null && invite.Get(3, false) ? AcSuccess : AcCancel).ToArray());
				break;
			case AcExit:
				_cardBattles.Remove(account ?? string.Empty);
				events.Add(answer.Add(1, AcSuccess).ToArray());
				break;
			}
		}

		/// <summary>An event from one account to another's connections (each on the sender's map first told of the sender's character once).</summary>
		private static void PushTo(string account, string from, byte[] ev)
		{
			World.Character c = World.FindCharacter(from);
			lock (_joined)
			{
				foreach (KeyValuePair<NetworkStream, string> other in _joined)
				{
					if (other.Value != account)
					{
						continue;
					}
					if (World.FindCharacter(account)?.mapId == c.mapId && _introduced.Add((other.Key, from)))
					{
						Push(other.Key, Entrant(c));
					}
					Push(other.Key, ev);
				}
			}
		}

		/// <summary>The world's decks up to count, as the client reads them (name, card ids).</summary>
		private static EventBuilder[] DeckList(JsonElement decks, int count)
		{
			var list = new List<EventBuilder>();
			for (int i = 0; i < count; i++)
			{
				list.Add(new EventBuilder(0).Add(0, decks[i].GetProperty("name").GetString()).Add(1, CardIds(decks[i].GetProperty("cards"), -1)));
			}
			return list.ToArray();
		}

		/// <summary>A list's card ids (column: the id's place in each row of a table, -1 for a plain list of ids).</summary>
		private static int[] CardIds(JsonElement list, int column)
		{
			var ids = new List<int>();
			foreach (JsonElement e in list.EnumerateArray())
			{
				ids.Add(column < 0 ? e.GetInt32() : e[column].GetInt32());
			}
			return ids.ToArray();
		}

		/// <summary>1 when own beats other, -1 when it loses, 0 for a draw: the four stats (a card facing the element its own is
		/// weak to has that stat halved, rounded up) each score for the higher card, for both on a tie.</summary>
		private static int CardScore(int own, int other)
		{
			int[] a = CardStats(own), b = CardStats(other);
			Weaken(a, b[1]);
			Weaken(b, a[1]);
			int score = 0;
			for (int i = 0; i < 4; i++)
			{
				score += Math.Sign(a[2 + i] - b[2 + i]);
			}
			return Math.Sign(score);
		}

		/// <summary>Halves (rounded up) the stat of the card's element when the other card's element is the one it is weak to
		/// (fire to water, water to earth, earth to wind, wind to fire).</summary>
		private static void Weaken(int[] card, int otherElement)
		{
			if (card[1] > 0 && card[1] % 4 + 1 == otherElement)
			{
				card[1 + card[1]] = (card[1 + card[1]] + 1) / 2;
			}
		}

		/// <summary>A card's row of the world's cards: id, element (0 none, 1-4 fire water earth wind), fire, water, earth, wind.</summary>
		private static int[] CardStats(int id)
		{
			foreach (JsonElement e in World.alstCards.GetProperty("cards").EnumerateArray())
			{
				if (e[0].GetInt32() == id)
				{
					var row = new int[6];
					for (int i = 0; i < 6; i++)
					{
						row[i] = e[i].GetInt32();
					}
					return row;
				}
			}
			return new int[6];
		}

		/// <summary>An inventory update that gives (or, negative, takes) casino medals.</summary>
		private static byte[] MedalUpdate(int medals)
		{
			var trade = new EventBuilder(0).Add(15, Math.Abs(medals));
			return new EventBuilder(EvInventoryUpdate).Add(229, (byte)0).Add(medals > 0 ? (byte)72 : (byte)73, trade).Add(74, new EventBuilder(0)).ToArray();
		}
	}
}
