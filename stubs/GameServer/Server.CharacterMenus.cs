// Stand-in for the game's server: the character menus' requests (status, equipment, skills, partner, job change, ride).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		// the bond list (ReqBondMyList, the status menu's active bond name) is answered with the bond menu's (Server.SocialMenus.cs)
		private const byte ReqJobList = 40, ReqJobChange = 41, ReqEquip = 122, ReqEquip2 = 136, ReqSubEquip = 123, ReqSubEquip2 = 137, ReqOtherMood = 66, ReqMoodChange = 241;
		private const byte EvJobList = 40, EvOtherMood = 66, EvMyMood = 250;
		private const byte ReqDeckChoice = 124, ReqPartnerBuildUp = 64, ReqPartnerPresent = 67, ReqPartnerBuildState = 68, ReqPartnerBuildReset = 70;
		private const byte ReqPartnerLimitBreak = 65, EvPartnerLimitBreak = 65;
		private const byte EvPartnerBuildUp = 64, EvPartnerBuildState = 68, EvPartnerBuildReset = 85, EvPartnerFavor = 55;
		private const int TradeSkillLevelUp = 70, TradeItemPresent = 11;
		private const byte ReqCharacterRide = 14, EvCharacterRide = 14, ReqEquipAll = 135, ReqEquipAll2 = 139, ReqEquipTemplate = 105, EvEquipTemplate = 105;
		private const byte TemplateList = 1, TemplateGet = 2, TemplateSave = 3, TemplateDelete = 4, TemplateMove = 5, TemplateRename = 6, TemplateFailure = 254;
		private const byte RideStart = 1, RideList = 2, RideSetActive = 11, RideSuccess = 1, RideNotFoundCharacter = 6;

		static partial void AnswerCharacterMenus(Packet request, string account, List<byte[]> events)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null)
			{
				return;
			}
			switch (request.Code)
			{
			case ReqJobList:
				events.Add(JobList(c));
				break;
			case ReqJobChange:
				{
					// the job left keeps its level and exp; the new job goes on at the level and exp reached in it (1 and 0 when never taken)
					int jobId = request.Get<int>(52, c.jobId), level, exp;
					if (!World.jobs.Contains(jobId))
					{
						break;
					}
					c.jobLevels[c.jobId] = c.jobLevel;
					c.jobExps[c.jobId] = c.exp;
					c.jobLevel = c.jobLevels.TryGetValue(jobId, out level) ? level : 1;
					c.exp = c.jobExps.TryGetValue(jobId, out exp) ? exp : 0;
					c.jobId = jobId;
					// the answer is the status only: the job menu closes on Yes and asks the list again the next time it opens
					events.Add(Status(c));
					break;
				}
			case ReqEquip:
			case ReqEquip2:
				// the equipment the status menu confirmed (item unique ids by slot): kept for the character, no answer (the client has it)
				if (request.Get<int>(30, 0) == c.objectId)
				{
					c.equips = System.Array.ConvertAll(request.Get<object[]>(44, new object[0]), v => (long)v);
				}
				break;
			case ReqSubEquip:
			case ReqSubEquip2:
				// the sub equipment (as many slots as the character's skill passives open): kept and sent back in the status
				if (request.Get<int>(30, 0) == c.objectId)
				{
					c.subEquips = System.Array.ConvertAll(request.Get<object[]>(44, new object[0]), v => (long)v);
				}
				break;
			case ReqDeckChoice:
				{
					// the deck sent is kept in the slot asked for and the selected one becomes current; the answer is the party's status
					var deck = request.Get<Packet>(63, null);
					int index = request.GetInt(60), id = request.GetInt(30);
					object[] ids = deck == null ? null : deck.Get<object[]>(37, null);
					if (ids == null || (id != c.objectId && id != c.objectId + 100000) || index < 0 || index >= (id == c.objectId ? c.decks.Length : 1))
					{
						break;
					}
					int[] slots = System.Array.ConvertAll(ids, v => System.Convert.ToInt32(v));
					if (id == c.objectId)
					{
						c.decks[index] = slots;
						c.currentDeck = request.GetInt(64);
					}
					else
					{
						c.partnerDeck = slots;
					}
					events.Add(Status(c));
					break;
				}
			case ReqInventoryUpdate:
				if (request.GetInt(71) == TradeSkillLevelUp)
				{
					events.Add(SkillLevelUp(c, request.GetInt(70)));
				}
				break;
			case ReqPartnerBuildState:
				events.Add(PartnerBuildState(c));
				break;
			case ReqPartnerBuildUp:
				{
					// each item given adds its world value to its parameter and to the build value, which may not pass the limit
					var change = new List<EventBuilder>();
					var lose = new List<EventBuilder>();
					bool result = PartnerUse(c, request, "partnerBuildItems", (row, stack) =>
					{
						if (c.partnerBuildValue + Int(row, "value") * stack > PartnerBuildLimit(c))
						{
							return false;
						}
						c.partnerBuild[Int(row, "param")] += Int(row, "value") * stack;
						c.partnerBuildValue += Int(row, "value") * stack;
						return true;
					}, change, lose);
					events.Add(new EventBuilder(EvPartnerBuildUp).Add(0, result).Add(1, change.ToArray()).Add(2, lose.ToArray()).ToArray());
					events.Add(PartnerBuildState(c));
					break;
				}
			case ReqPartnerBuildReset:
				c.partnerBuild = new int[5];
				c.partnerBuildValue = 0;
				events.Add(new EventBuilder(EvPartnerBuildReset).Add(0, true).Add(1, PartnerBuildLimit(c)).ToArray());
				events.Add(PartnerBuildState(c));
				break;
			case ReqPartnerLimitBreak:
				{
					// the next break (world.json partnerLimitBreaks, step = breaks done + 1) takes its item and count; none past the last
					var change = new List<EventBuilder>();
					var lose = new List<EventBuilder>();
					JsonElement step = World.Table("partnerLimitBreaks").FirstOrDefault(r => Int(r, "step") == c.partnerLimitBreak + 1);
					var costs = new Packet();
					costs.Parameters[0] = request.Get<object>(0, null) is Packet cost ? new object[] { cost } : new object[0];
					bool result = step.ValueKind == JsonValueKind.Object && PartnerUse(c, costs, "partnerLimitBreaks", (row, stack) => Int(row, "itemId") == Int(step, "itemId") && stack == Int(step, "count"), change, lose);
					if (result)
					{
						c.partnerLimitBreak++;
					}
					events.Add(new EventBuilder(EvPartnerLimitBreak).Add(0, result).Add(1, change.ToArray()).Add(2, lose.ToArray()).ToArray());
					events.Add(PartnerBuildState(c));
					break;
				}
			case ReqPartnerPresent:
				{
					// a present the partner likes (the world's favorability for the item) raises its favorability; the item leaves the bag
					var change = new List<EventBuilder>();
					var lose = new List<EventBuilder>();
					bool result = PartnerUse(c, request, "partnerPresents", (row, stack) =>
					{
						c.partnerFavorability += Int(row, "favorability") * stack;
						return true;
					}, change, lose);
					change.AddRange(lose);
					var ev = new EventBuilder(EvInventoryUpdate).Add(229, result ? InventorySuccess : InventoryFailure).Add(71, TradeItemPresent).Add(70, 0);
					if (result)
					{
						ev.Add(73, new EventBuilder(0).Add(44, change.ToArray()));
					}
					events.Add(ev.ToArray());
					events.Add(new EventBuilder(EvPartnerFavor).Add(0, c.partnerFavorability).ToArray());
					break;
				}
			case ReqEquipAll:
			case ReqEquipAll2:
				// a whole set at once (an equip template applied): main and avatar equipment kept, no answer
				if (request.GetInt(0) == c.objectId)
				{
					c.equips = System.Array.ConvertAll(request.Get<object[]>(1, new object[0]), v => (long)v);
					c.avatarEquips = System.Array.ConvertAll(request.Get<object[]>(3, new object[0]), v => (long)v);
				}
				break;
			case ReqEquipTemplate:
				events.Add(EquipTemplate(c, request));
				break;
			case ReqCharacterRide:
				{
					// the mounts opened (world.json rides): one is registered (active); riding starts on it or, on it while riding, ends
					byte op = (byte)request.GetInt(0);
					int mountId = request.GetInt(1);
					if (op != RideList && op != RideStart && op != RideSetActive)
					{
						RideMenu(c, op, request, events);
						break;
					}
					if (op != RideList && !c.rides.Exists(r => r[0] == mountId))
					{
						events.Add(new EventBuilder(EvCharacterRide).Add(1, op).Add(2, RideNotFoundCharacter).ToArray());
						break;
					}
					bool riding = c.riding;
					if (op == RideSetActive)
					{
						c.riding = false;
						c.activeRide = c.activeRide == mountId ? 0 : mountId;
					}
					else if (op == RideStart)
					{
						c.riding = !(c.riding && c.activeRide == mountId);
						c.activeRide = mountId;
					}
					events.Add(Rides(c, op));
					if (riding != c.riding)
					{
						// a new ride may harvest again
						c.rideHarvest = 0;
						events.AddRange(Mount(c));
					}
					break;
				}
			case ReqOtherMood:
				{
					// the asked character (a player, or another on the map as the server plays him): his mood, bond and job
					string bondName;
					World.Character asked = AskedCharacter(c, request.GetInt(32), out bondName);
					events.Add(new EventBuilder(EvOtherMood).Add(32, request.GetInt(32)).Add(10, asked != null ? asked.mood : string.Empty).Add(2, bondName)
						.Add(3, asked != null ? asked.jobId : 0).ToArray());
					break;
				}
			case ReqMoodChange:
				c.mood = request.Get<string>(10, string.Empty);
				events.Add(new EventBuilder(EvMyMood).Add(10, c.mood).ToArray());
				break;
			}
		}

		/// <summary>
		/// A skill's next level: the world's cost of that level (gold and an item) is taken from the bag; a skill not
		/// learned, at its last level, or whose cost the bag does not hold fails.
		/// </summary>
		private static byte[] SkillLevelUp(World.Character c, int skillId)
		{
			var ev = new EventBuilder(EvInventoryUpdate).Add(71, TradeSkillLevelUp).Add(70, skillId);
			int[] skill = c.skills.Find(k => k[0] == skillId);
			JsonElement cost = default(JsonElement);
			if (skill != null)
			{
				foreach (JsonElement row in World.skillLevelUp.EnumerateArray())
				{
					if (row.GetProperty("level").GetInt32() == skill[1] + 1)
					{
						cost = row;
					}
				}
			}
			Bag bag = BagOf(c);
			lock (bag)
			{
				int gold = cost.ValueKind == JsonValueKind.Object ? Int(cost, "gold") : 0, itemId = cost.ValueKind == JsonValueKind.Object ? Int(cost, "itemId") : 0, count = itemId != 0 ? Int(cost, "count") : 0;
				BagItem item = bag.items.Find(x => x.id == itemId);
				if (cost.ValueKind != JsonValueKind.Object || bag.gold < gold || (count > 0 && (item == null || item.count < count)))
				{
					return ev.Add(229, InventoryFailure).ToArray();
				}
				bag.gold -= gold;
				var lose = new EventBuilder(0).Add(41, gold);
				if (count > 0)
				{
					item.count -= count;
					if (item.count <= 0)
					{
						bag.items.Remove(item);
					}
					lose.Add(44, new[] { ItemParameter(item, count) });
				}
				skill[1]++;
				return ev.Add(229, InventorySuccess).Add(72, new EventBuilder(0).Add(9, new[] { skillId })).Add(73, lose).ToArray();
			}
		}

		/// <summary>The partner's build limit: the world's, raised by each limit break done.</summary>
		private static int PartnerBuildLimit(World.Character c)
		{
			return World.partnerBuildLimit + World.Table("partnerLimitBreaks").Where(r => Int(r, "step") <= c.partnerLimitBreak).Sum(r => Int(r, "limit"));
		}

		/// <summary>The partner's build: limit breaks done, limit, the parameters built (life, power, vitality, magic power, magic vitality) and value.</summary>
		private static byte[] PartnerBuildState(World.Character c)
		{
			int[] b = c.partnerBuild;
			var state = new EventBuilder(0).Add(59, b[0]).Add(57, b[1]).Add(58, b[2]).Add(65, b[3]).Add(66, b[4]);
			return new EventBuilder(EvPartnerBuildState).Add(0, c.partnerLimitBreak).Add(1, PartnerBuildLimit(c)).Add(2, state).Add(3, World.Table("partnerLimitBreaks").Count()).Add(4, c.partnerBuildValue).ToArray();
		}

		/// <summary>
		/// Gives the partner the items of the request (unique id 0 or 44, stack 1 or 6; each a row of the world's table),
		/// taken from the bag: the changed stacks and the items used up are listed. Fails, changing nothing more, at an item
		/// not in the bag or the table, a stack the bag lacks, or one the rule refuses.
		/// </summary>
		private static bool PartnerUse(World.Character c, Packet request, string table, System.Func<JsonElement, int, bool> use, List<EventBuilder> change, List<EventBuilder> lose)
		{
			Bag bag = BagOf(c);
			lock (bag)
			{
				foreach (object o in request.Get<object[]>(0, new object[0]))
				{
					var p = (Packet)o;
					long uniqueId = System.Convert.ToInt64(p.Parameters.ContainsKey(0) ? p.Parameters[0] : p.Get<object>(44, 0L));
					int stack = System.Convert.ToInt32(p.Parameters.ContainsKey(1) ? p.Parameters[1] : p.Get<object>(6, 0));
					BagItem item = bag.items.Find(x => x.uniqueId == uniqueId);
					JsonElement row = item == null ? default(JsonElement) : World.Table(table).FirstOrDefault(r => Int(r, "itemId") == item.id);
					if (item == null || stack <= 0 || item.count < stack || row.ValueKind != JsonValueKind.Object || !use(row, stack))
					{
						return false;
					}
					item.count -= stack;
					if (item.count == 0)
					{
						bag.items.Remove(item);
						lose.Add(ItemParameter(item, stack));
					}
					else
					{
						change.Add(ItemParameter(item, item.count));
					}
				}
				return true;
			}
		}

		/// <summary>
		/// The equip templates (a name and the main and avatar equipment saved, up to world.json equipTemplateMax): the list of
		/// names, one template, saving the character's equipment at a place (the next free one adds, a taken one is overwritten),
		/// deleting, moving and renaming one; a place out of the list or a full list fails.
		/// </summary>
		private static byte[] EquipTemplate(World.Character c, Packet request)
		{
			byte op = (byte)request.GetInt(0);
			int at = request.GetInt(1), to = request.GetInt(2);
			string name = request.Get<string>(3, string.Empty);
			var ev = new EventBuilder(EvEquipTemplate).Add(0, op);
			var list = c.equipTemplates;
			bool taken = at >= 0 && at < list.Count;
			switch (op)
			{
			case TemplateList:
				return ev.Add(1, (byte)0).Add(3, list.ConvertAll(t => t.name).ToArray()).Add(4, (byte)World.equipTemplateMax).ToArray();
			case TemplateGet when taken:
				return ev.Add(1, (byte)0).Add(2, new EventBuilder(0).Add(0, list[at].name).Add(1, list[at].main).Add(2, new long[0]).Add(3, list[at].avatar)).ToArray();
			case TemplateSave when taken || (at == list.Count && at < World.equipTemplateMax):
				var saved = new World.EquipTemplate { name = name, main = (long[])c.equips.Clone(), avatar = (long[])c.avatarEquips.Clone() };
				if (taken)
				{
					list[at] = saved;
				}
				else
				{
					list.Add(saved);
				}
				return ev.Add(1, (byte)0).ToArray();
			case TemplateDelete when taken:
				list.RemoveAt(at);
				return ev.Add(1, (byte)0).ToArray();
			case TemplateMove when taken && to >= 0 && to < list.Count:
				var moved = list[at];
				list.RemoveAt(at);
				list.Insert(to, moved);
				return ev.Add(1, (byte)0).ToArray();
			case TemplateRename when taken:
				list[at].name = name;
				return ev.Add(1, (byte)0).ToArray();
			}
			return ev.Add(1, TemplateFailure).ToArray();
		}

		/// <summary>The answer to a ride operation: success and the character's mounts (id, level, exp, limit breaks, opened looks, look, riding, active).</summary>
		public static byte[] Rides(World.Character c, byte op)
		{
			var rides = c.rides.ConvertAll(r => new EventBuilder(0).Add(0, r[0]).Add(1, r[1]).Add(2, 0).Add(3, (byte)r[2]).Add(4, r.Skip(4).ToArray()).Add(5, new int[0])
				.Add(6, r[3]).Add(7, c.riding && c.activeRide == r[0]).Add(8, c.activeRide == r[0]));
			return new EventBuilder(EvCharacterRide).Add(1, op).Add(2, RideSuccess).Add(3, rides.ToArray()).ToArray();
		}

		/// <summary>The world's jobs, each with the level the character has reached in it (1 when never taken).</summary>
		private static byte[] JobList(World.Character c)
		{
			var jobs = new List<EventBuilder>();
			foreach (int id in World.jobs)
			{
				int level;
				jobs.Add(new EventBuilder(0).Add(52, id).Add(53, id == c.jobId ? c.jobLevel : c.jobLevels.TryGetValue(id, out level) ? level : 1).Add(54, 0));
			}
			return new EventBuilder(EvJobList).Add(52, jobs.ToArray()).ToArray();
		}
	}
}
