// Stand-in for the game's server: the world and system menus' requests (world map, warps, play mode, logout, achievements,
// the login bonus, the notice boards, the home point, the fish dictionary).
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqAchievementMidList = 88, ReqAchievementGetReward = 89, ReqAchievementCompleteList = 90;
		private const byte EvAchievementGetReward = 76, EvAchievementMidList = 77, EvAchievementCompleteList = 79;
		private const int RewardOk = 0, RewardNotFound = 2;
		private const byte SoloModeSolo = 1, SoloModeBond = 2;
		private const byte ReqTraveledWorldMapList = 87, ReqLogout = 93, ReqReplaceField = 95, ReqNewReplaceField = 96, ReqSoloMode = 204;
		private const byte EvTraveledWorldMapList = 74, EvSoloMode = 134, EvLogout = 193, EvReplaceField = 195;
		private const byte ReqNoticeBoardPost = 244, ReqNoticeBoardGetLog = 245, EvNoticeBoardPost = 246, EvNoticeBoardGetLog = 247;
		private const int PostOk = 0, PostFailed = 1;
		private const byte ReqSetHomePoint = 112, EvSetHomePoint = 112, EvHomePointInfo = 98, ReqFishingList = 146, EvFishingList = 146, ReqCaughtFish = 144;

		// the fish each character has caught while the server runs: fish id -> largest, smallest size and count
		private static readonly Dictionary<string, SortedDictionary<int, int[]>> _caught = new Dictionary<string, SortedDictionary<int, int[]>>();

		// the posts on each notice board while the server runs (board id, text, signed name or empty, poster's object id)
		private static readonly List<(int board, string text, string name, int poster)> _posts = new List<(int, string, string, int)>();

		// the maps each character has been on while the server runs (the map it started on counts)
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<World.Character, List<int>> _traveled = new System.Runtime.CompilerServices.ConditionalWeakTable<World.Character, List<int>>();
		// the achievements whose reward each character has taken while the server runs
		private static readonly Dictionary<string, List<int>> _collected = new Dictionary<string, List<int>>();

		static partial void AnswerWorldMenus(Packet request, string account, List<byte[]> events)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null)
			{
				return;
			}
			switch (request.Code)
			{
			case ReqTraveledWorldMapList:
				events.Add(new EventBuilder(EvTraveledWorldMapList).Add(1, Traveled(c).ToArray()).ToArray());
				break;
			case ReqNewReplaceField:
				{
					// a warp: the destination must be one of this map's warps and the fare must be in the purse
					JsonElement warp = default;
					foreach (JsonElement w in World.warps.EnumerateArray())
					{
						if (w.GetProperty("fromMapId").GetInt32() == c.mapId && w.GetProperty("mapPosId").GetInt32() == request.GetInt(1))
						{
							warp = w;
						}
					}
					bool paid = false;
					Bag bag = BagOf(c);
					lock (World)
					{
						if (warp.ValueKind == JsonValueKind.Object && bag.gold >= warp.GetProperty("fare").GetInt32())
						{
							bag.gold -= warp.GetProperty("fare").GetInt32();
							paid = true;
						}
					}
					events.Add(new EventBuilder(EvReplaceField).Add(1, paid).Add(41, bag.gold).ToArray());
					if (paid)
					{
						EnterMap(c, warp.GetProperty("mapId").GetInt32(), events);
						// at the warp's arrival point (its map position, master/map_pos)
						JsonElement p = warp.GetProperty("position");
						World.MoveCharacter(account, new[] { p[0].GetSingle(), p[1].GetSingle(), p[2].GetSingle() }, warp.GetProperty("rotationY").GetSingle());
						events.Add(Move(c, MoveTeleportation));
					}
					break;
				}
			case ReqReplaceField:
				// a warp to a map (WarpPlayer, a quest event's way out): to a map the world has, at the place asked (its move puts the leader there)
				if (World.ChannelOf(request.GetInt(17)) != 0)
				{
					events.Add(new EventBuilder(EvReplaceField).Add(1, true).Add(41, BagOf(c).gold).ToArray());
					EnterMap(c, request.GetInt(17), events);
					Packet position = request.Get<Packet>(23, null);
					if (position != null)
					{
						World.MoveCharacter(account, new[] { position.Get(158, 0f), position.Get(159, 0f), position.Get(160, 0f) }, request.Get(113, 0f));
						events.Add(Move(c, MoveTeleportation));
					}
				}
				break;
			case ReqAchievementMidList:
				{
					// the world's achievements whose reward is not taken, with their progress
					var list = new List<EventBuilder>();
					foreach (JsonElement a in World.achievements.EnumerateArray())
					{
						if (!Collected(c).Contains(a.GetProperty("id").GetInt32()))
						{
							list.Add(new EventBuilder(0).Add(0, a.GetProperty("id").GetInt32()).Add(1, a.GetProperty("state").GetInt32()).Add(2, false));
						}
					}
					events.Add(new EventBuilder(EvAchievementMidList).Add(0, list.ToArray()).ToArray());
					break;
				}
			case ReqAchievementCompleteList:
				events.Add(new EventBuilder(EvAchievementCompleteList).Add(0, Collected(c).ToArray()).ToArray());
				break;
			case ReqAchievementGetReward:
				{
					// the reward of an achievement met and not yet taken: its gold goes to the purse, its items to the bag
					int id = request.GetInt(0);
					JsonElement met = default;
					foreach (JsonElement a in World.achievements.EnumerateArray())
					{
						if (a.GetProperty("id").GetInt32() == id && a.GetProperty("state").GetInt32() >= a.GetProperty("condition").GetInt32())
						{
							met = a;
						}
					}
					List<int> collected = Collected(c);
					bool ok;
					lock (collected)
					{
						ok = met.ValueKind == JsonValueKind.Object && !collected.Contains(id);
						if (ok)
						{
							collected.Add(id);
						}
					}
					if (ok)
					{
						int gold = met.GetProperty("gold").GetInt32();
						Bag bag = BagOf(c);
						var items = new List<EventBuilder>();
						var change = new List<EventBuilder>();
						lock (bag)
						{
							bag.gold += gold;
							foreach (JsonElement item in met.GetProperty("items").EnumerateArray())
							{
								PutItem(bag, item[0].GetInt32(), item[1].GetInt32(), change, items);
							}
						}
						var get = new EventBuilder(0).Add(41, gold).Add(44, items.ToArray());
						events.Add(new EventBuilder(EvInventoryUpdate).Add(229, (byte)0).Add(72, get).Add(73, new EventBuilder(0)).Add(74, new EventBuilder(0).Add(44, change.ToArray())).ToArray());
					}
					events.Add(new EventBuilder(EvAchievementGetReward).Add(0, ok ? RewardOk : RewardNotFound).ToArray());
					break;
				}
			case ReqNoticeBoardGetLog:
				{
					var texts = new List<EventBuilder>();
					lock (_posts)
					{
						foreach (var p in _posts)
						{
							if (p.board == request.GetInt(0))
							{
								texts.Add(NoticeBoardText(p.text, p.name, p.poster, c));
							}
						}
					}
					events.Add(new EventBuilder(EvNoticeBoardGetLog).Add(0, texts.ToArray()).ToArray());
					break;
				}
			case ReqNoticeBoardPost:
				{
					// an empty post is refused; a signed one carries the character's name
					string text = request.Get<string>(1, null);
					if (string.IsNullOrWhiteSpace(text))
					{
						events.Add(new EventBuilder(EvNoticeBoardPost).Add(0, PostFailed).ToArray());
						break;
					}
					string name = request.Get<bool>(2, false) ? c.name : string.Empty;
					lock (_posts)
					{
						_posts.Add((request.GetInt(0), text, name, c.objectId));
					}
					events.Add(new EventBuilder(EvNoticeBoardPost).Add(0, PostOk).Add(1, NoticeBoardText(text, name, c.objectId, c)).ToArray());
					break;
				}
			case ReqSetHomePoint:
				{
					// a home point of the world on the character's map becomes its respawn point
					bool set = false;
					foreach (JsonElement h in World.homePoints.EnumerateArray())
					{
						set |= h.GetProperty("id").GetInt32() == request.GetInt(0) && h.GetProperty("mapId").GetInt32() == c.mapId;
					}
					if (set)
					{
						c.homePoint = request.GetInt(0);
					}
					events.Add(new EventBuilder(EvSetHomePoint).Add(0, set).ToArray());
					break;
				}
			case ReqCaughtFish:
				// a catch (answered by the mini-games' part): a catch the world names a fish goes in the character's dictionary
				foreach (JsonElement d in World.fishDrops.EnumerateArray())
				{
					if (d.GetProperty("rewardId").GetInt32() == request.GetInt(1) && d.TryGetProperty("fishId", out _))
					{
						lock (_caught)
						{
							int size = request.GetInt(3);
							int[] fish = Caught(c).GetValueOrDefault(d.GetProperty("fishId").GetInt32()) ?? new[] { size, size, 0 };
							Caught(c)[d.GetProperty("fishId").GetInt32()] = new[] { System.Math.Max(fish[0], size), System.Math.Min(fish[1], size), fish[2] + 1 };
						}
					}
				}
				break;
			case ReqFishingList:
				{
					var list = new List<EventBuilder>();
					lock (_caught)
					{
						foreach (var f in Caught(c))
						{
							list.Add(new EventBuilder(0).Add(0, f.Key).Add(1, f.Value[0]).Add(2, f.Value[1]).Add(3, f.Value[2]));
						}
					}
					events.Add(new EventBuilder(EvFishingList).Add(0, list.ToArray()).ToArray());
					break;
				}
			case ReqLogout:
				events.Add(new EventBuilder(EvLogout).ToArray());
				break;
			case ReqSoloMode:
				// kept: the map's re-entry that follows then brings no other players in solo mode, only its bond's in bond mode
				c.soloMode = request.Get<byte>(210, 0);
				events.Add(new EventBuilder(EvSoloMode).Add(210, c.soloMode).ToArray());
				LeaveOthers(c, account, events);
				break;
			}
		}

		/// <summary>The world's login bonus, given to the characters it names at their account's first sign-in of a day (day: the days
		/// it signed in on, 0 for a later sign-in that day): its item and gold go to the present box (a present each), the answer
		/// names the item's present and the stamp card (master/login_bonus_card) stamped to those days.</summary>
		private static EventBuilder[] LoginBonuses(string account, int day)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null || day == 0 || World.loginBonus.ValueKind != JsonValueKind.Object)
			{
				return new EventBuilder[0];
			}
			bool named = false;
			foreach (JsonElement to in World.loginBonus.GetProperty("to").EnumerateArray())
			{
				named |= to.GetString() == c.originalId;
			}
			if (!named)
			{
				return new EventBuilder[0];
			}
			JsonElement b = World.loginBonus;
			Bag bag = BagOf(c);
			long boxId = NextBoxId(bag);
			bag.presents.Add(new Present { boxId = boxId, itemId = Int(b, "itemId"), count = Int(b, "stack") });
			bag.presents.Add(new Present { boxId = boxId + 1, gold = Int(b, "gold") });
			var contents = new EventBuilder(0).Add(45, b.GetProperty("itemId").GetInt32()).Add(47, b.GetProperty("stack").GetInt32()).Add(41, b.GetProperty("gold").GetInt32())
				.Add(179, b.GetProperty("title").GetString()).Add(11, b.GetProperty("message").GetString()).Add(181, day);
			return new[] { new EventBuilder(0).Add(176, boxId).Add(175, (byte)0).Add(177, (byte)Int(b, "card")).Add(178, contents) };
		}

		/// <summary>The comeback campaign's gift (its topic's items) put in the account's character's present box, a present each.</summary>
		public static void GrantComeback(string account, JsonElement topic)
		{
			Bag bag = BagOf(World.FindCharacter(account));
			foreach (int[] item in Pairs(topic, "items"))
			{
				bag.presents.Add(new Present { boxId = NextBoxId(bag), type = PresentCompensation, itemId = item[0], count = item[1] });
			}
		}

		private static EventBuilder NoticeBoardText(string text, string name, int poster, World.Character reader)
		{
			return new EventBuilder(0).Add(107, text).Add(108, poster == reader.objectId).Add(91, name).Add(101, poster);
		}

		private static SortedDictionary<int, int[]> Caught(World.Character c)
		{
			SortedDictionary<int, int[]> fish;
			if (!_caught.TryGetValue(c.originalId, out fish))
			{
				_caught[c.originalId] = fish = new SortedDictionary<int, int[]>();
			}
			return fish;
		}

		private static List<int> Collected(World.Character c)
		{
			lock (_collected)
			{
				List<int> ids;
				if (!_collected.TryGetValue(c.originalId, out ids))
				{
					_collected[c.originalId] = ids = new List<int>();
				}
				return ids;
			}
		}

		private static List<int> Traveled(World.Character c)
		{
			lock (_traveled)
			{
				List<int> maps;
				if (!_traveled.TryGetValue(c, out maps))
				{
					_traveled.Add(c, maps = new List<int>());
				}
				if (!maps.Contains(c.mapId))
				{
					maps.Add(c.mapId);
				}
				return maps;
			}
		}

		/// <summary>Moves the character to the map: it leaves its field (ExitField) and the old map's connected players are told it left, then the
		/// answer of a field entry: the entry (with the map's enter flags), the map's characters, the connected players there (who are told of
		/// the one who came) and a rider's mount; the account following it there is not told it left, nor are the players of the map it is on
		/// when it enters that map again (a client takes a frame's entrants before its leavings: told both, it would lose the character).</summary>
		private static void EnterMap(World.Character c, int mapId, List<byte[]> events, string following = null)
		{
			events.Add(new EventBuilder(EvExitField).ToArray());
			if (mapId != c.mapId)
			{
				TellLeaving(c, AccountOfCharacter(c.originalId), c.mapId, following);
			}
			Traveled(c);
			c.mapId = mapId;
			Traveled(c);
			events.Add(new EventBuilder(EvEnterField).Add(221, true).Add(17, mapId).Add(0, World.ChannelOf(mapId)).Add(4, World.EnterFlagsOf(mapId)).ToArray());
			events.AddRange(FieldEntrants(mapId, c));
			events.AddRange(FieldPlayers(AccountOfCharacter(c.originalId), c, mapId, true));
			if (c.riding)
			{
				events.AddRange(Mount(c));
			}
		}

		/// <summary>At field entry: the character's home point as its map position (world homePoints mapPosId), none when it has not set one.</summary>
		private static List<byte[]> HomePointInfo(World.Character c)
		{
			var events = new List<byte[]>();
			foreach (JsonElement h in World.homePoints.EnumerateArray())
			{
				if (h.GetProperty("id").GetInt32() == c.homePoint)
				{
					events.Add(new EventBuilder(EvHomePointInfo).Add(0, h.GetProperty("mapPosId").GetInt32()).ToArray());
				}
			}
			return events;
		}

		/// <summary>A character going solo (or to its bond): the other players on its map kept apart leave its field (the world's and the connected ones), and it leaves theirs.</summary>
		private static void LeaveOthers(World.Character c, string account, List<byte[]> events)
		{
			JsonElement map = World.MapOf(c.mapId), entrants;
			if (map.ValueKind == JsonValueKind.Object && map.TryGetProperty("entrants", out entrants))
			{
				foreach (JsonElement e in entrants.EnumerateArray())
				{
					if (e.GetProperty("objectType").GetInt32() == ObjUser && Apart(c, "entrant-" + e.GetProperty("objectId").GetInt32()))
					{
						events.Add(new EventBuilder(EvFieldLeaving).Add(30, e.GetProperty("objectId").GetInt32()).Add(31, (byte)ObjUser).ToArray());
					}
				}
			}
			lock (_joined)
			{
				foreach (KeyValuePair<System.Net.Sockets.NetworkStream, string> other in _joined)
				{
					World.Character o = World.FindCharacter(other.Value);
					if (other.Value != account && o != null && o.mapId == c.mapId && Apart(c, o))
					{
						events.Add(new EventBuilder(EvFieldLeaving).Add(30, o.objectId).Add(31, (byte)ObjUser).ToArray());
						if (_introduced.Remove((other.Key, account)))
						{
							Push(other.Key, new EventBuilder(EvFieldLeaving).Add(30, c.objectId).Add(31, (byte)ObjUser).ToArray());
						}
					}
				}
			}
		}

		/// <summary>Whether two characters are kept apart: either plays alone (solo mode), or with its bond (bond mode) and the other is not of it.</summary>
		private static bool Apart(World.Character a, World.Character b)
		{
			return Apart(a, b.originalId) || Apart(b, a.originalId);
		}

		/// <summary>Whether a's play mode keeps the other (original id; a map entrant's: entrant-id, who plays with all) from it.</summary>
		private static bool Apart(World.Character a, string other)
		{
			return a.soloMode == SoloModeSolo || a.soloMode == SoloModeBond && (BondIdOf(a.originalId) == 0 || BondIdOf(a.originalId) != BondIdOf(other));
		}
	}
}
