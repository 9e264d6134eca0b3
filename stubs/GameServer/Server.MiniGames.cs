// Stand-in for the game's server: the mini-games' requests (casino blackjack, fishing, mining), answered from the world's
// medals and bag and each account's table, kept while the server runs.
using System;
using System.Collections.Generic;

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
		private const byte ReqTryFishing = 144, ReqTryMining = 165;
		// the bag's items (by unique id, their place in the world's list from 1) used up while the server runs
		private static readonly Dictionary<long, int> _used = new Dictionary<long, int>();
		private static long _lastUniqueId = 1000;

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
			case ReqTryFishing:
				// the catch is the client's draw; the server takes one bait for it
				lock (_used)
				{
					events.Add(UseItem(request.Get(0, 0L), 0, 0));
				}
				break;
			case ReqTryMining:
				// one swing of the tool (kept) gives the item the client's drop names
				lock (_used)
				{
					long tool = request.Get(0, 0L);
					events.Add(ItemCount(tool) > 0 ? ItemUpdate(new EventBuilder(0).Add(44, new[] { Item(0, request.GetInt(1), 1) }), new EventBuilder(0)) : ItemFailure());
				}
				break;
			}
		}

		/// <summary>Takes one of the bag's item (refused when none is left) and gives itemId (none when 0).</summary>
		private static byte[] UseItem(long uniqueId, int itemId, int count)
		{
			if (ItemCount(uniqueId) <= 0)
			{
				return ItemFailure();
			}
			_used[uniqueId] = _used.GetValueOrDefault(uniqueId) + 1;
			var lose = new EventBuilder(0).Add(44, new[] { Item(uniqueId, World.items[(int)uniqueId - 1].GetProperty("id").GetInt32(), 1) });
			var get = itemId != 0 ? new EventBuilder(0).Add(44, new[] { Item(0, itemId, count) }) : new EventBuilder(0);
			return ItemUpdate(get, lose);
		}

		/// <summary>How many of the bag's item with this unique id are left (0 when there is none).</summary>
		private static int ItemCount(long uniqueId)
		{
			if (uniqueId < 1 || uniqueId > World.items.GetArrayLength())
			{
				return 0;
			}
			return World.items[(int)uniqueId - 1].GetProperty("count").GetInt32() - _used.GetValueOrDefault(uniqueId);
		}

		/// <summary>An item as the bag reads it: unique id (a new item: the next from 1001), item id, stack.</summary>
		private static EventBuilder Item(long uniqueId, int itemId, int stack)
		{
			return new EventBuilder(0).Add(4, uniqueId != 0 ? uniqueId : ++_lastUniqueId).Add(5, itemId).Add(6, stack)
				.Add(13, new EventBuilder(0).Add(230, 0L)).Add(14, new EventBuilder(0).Add(230, 0L)).Add(15, new EventBuilder[0]);
		}

		private static byte[] ItemUpdate(EventBuilder get, EventBuilder lose)
		{
			return new EventBuilder(EvInventoryUpdate).Add(229, (byte)0).Add(72, get).Add(73, lose).Add(74, new EventBuilder(0)).ToArray();
		}

		private static byte[] ItemFailure()
		{
			return new EventBuilder(EvInventoryUpdate).Add(229, InventoryFailure).ToArray();
		}

		private static void AnswerBlackjack(Packet request, string account, List<byte[]> events)
		{
			byte op = Convert.ToByte(request.Parameters.GetValueOrDefault(0, (byte)0));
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
					if (bet <= 0 || bet > World.casinoMedal)
					{
						answer.Add(1, BjNotHaveCost);
						break;
					}
					table.bet = bet;
					World.casinoMedal -= bet;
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
						World.casinoMedal += got;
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

		/// <summary>An inventory update that gives (or, negative, takes) casino medals.</summary>
		private static byte[] MedalUpdate(int medals)
		{
			var trade = new EventBuilder(0).Add(15, Math.Abs(medals));
			return new EventBuilder(EvInventoryUpdate).Add(229, (byte)0).Add(medals > 0 ? (byte)72 : (byte)73, trade).Add(74, new EventBuilder(0)).ToArray();
		}
	}
}
