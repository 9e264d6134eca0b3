// Stand-in for the game's server: the world it serves, read from world.json, and what the players' actions change in it.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	public class World
	{
		public class Character
		{
			public string originalId { get; set; }
			public string name { get; set; }
			// the character's id on the network (its field object id)
			public int objectId { get; set; }
			public int mapId { get; set; }
			public float[] position { get; set; }
			public float rotationY { get; set; }
			// story flags the character starts with (bit numbers as the client's SaveData numbers them), made into flags at load
			public List<int> flagBits { get; set; } = new List<int>();
			// kept while the server runs (fields are not read from the world file)
			public byte[] flags = new byte[0];
			public byte[] offerQuests = new byte[0];
			public List<int> blocked = new List<int>();
			// job (level, exp won in battles toward the next level), learned skills (id, level; from the world file), skill decks (slots of skill ids) and equipped item unique ids (by EquipsIndex), kept while the server runs
			public int jobId = 1, jobLevel = 1, currentDeck, exp;
			public List<int[]> skills { get; set; } = new List<int[]>();
			public int[][] decks { get; set; } = { new int[6], new int[6], new int[6] };
			public int[] partnerDeck = new int[6];
			// the partner's build (life, power, vitality, magic power, magic vitality), its build value and favorability
			public int[] partnerBuild = new int[5];
			public int partnerBuildValue, partnerFavorability, partnerLimitBreak;
			public long[] equips = new long[8], avatarEquips = new long[8], subEquips = new long[0];
			public string mood = string.Empty;
			// the mounts opened (mount id, level, limit breaks, look id, the looks opened; world file), the registered one (0: none) and whether it is ridden
			public List<int[]> rides { get; set; } = new List<int[]>();
			// the ride's harvest offered (its time limit in ticks; 0: none yet this ride, -1: taken) and its items (id, count)
			public long rideHarvest;
			public List<int[]> rideHarvestItems;
			// the equip templates saved (kept while the server runs)
			public List<EquipTemplate> equipTemplates = new List<EquipTemplate>();
			public int activeRide { get; set; }
			public bool riding;
			// the home point set as its respawn point (world homePoints id; 0: none), kept while the server runs
			public int homePoint { get; set; }
			// the play mode asked for (the client's SoloMode: 0 multi, 1 solo, 2 bond), kept while the server runs
			public byte soloMode;
			// the level and exp reached in each job left
			public Dictionary<int, int> jobLevels = new Dictionary<int, int>(), jobExps = new Dictionary<int, int>();
			// the look the client sent (creation, beauty salon) as it came, sent back in the status; null: none yet
			public Packet look;
			// until then, the world file's look: the avatar's body parts (face id, hair id, ... as the client's HumanAvatarData holds them)
			public int[] bodyParts { get; set; }
		}

		public class EquipTemplate
		{
			public string name;
			public long[] main, avatar;
		}

		public class Account
		{
			public string id { get; set; }
			public List<Character> characters { get; set; } = new List<Character>();
			// the days since the account's last sign-in when the world starts (world file; none: no sign-in before); then, kept while the server runs, the days
			// it had been away at its latest sign-in (0 once the comeback gift is granted) and that sign-in's time
			public int daysAway { get; set; }
			public System.DateTime lastSignIn = System.DateTime.UtcNow;
			// the days it signed in on before the world starts (world file), one more at its first sign-in of each day
			public int signInDays { get; set; }
			// whether its age verification was registered (before a purchase), kept while the server runs
			public bool ageVerified;
		}

		public int minimumNetworkVersion { get; set; }
		public int startMapId { get; set; }
		public List<Account> accounts { get; set; } = new List<Account>();
		public JsonElement maps { get; set; }
		public JsonElement items { get; set; }
		public JsonElement friends { get; set; }
		public JsonElement bond { get; set; }
		public JsonElement party { get; set; }
		// the characters' battle: hit points and the battle skills' power (id, power)
		public JsonElement battle { get; set; }
		public int[] jobs { get; set; } = new int[0];
		// the job level table (as the client's job status master): by level from 1, the exp it takes to the next; the last is the top level's
		public int[] jobNextExp { get; set; } = new int[0];
		// the skills (id, level) a character of each job starts with, given to one that has none of its own
		public Dictionary<int, List<int[]>> jobSkills { get; set; } = new Dictionary<int, List<int[]>>();
		// what each skill level costs (the same for every skill, as the client's master/skill_level_up.txt): level, gold, item id and count
		public JsonElement skillLevelUp { get; set; }
		// every character's partner (the party's second member): its name and job
		public string partnerName { get; set; }
		public int partnerJobId { get; set; } = 1;
		// the partner's build limit, the build-up items (item id, parameter index, value) and the presents it likes (item id, favorability)
		public int partnerBuildLimit { get; set; }
		// how many equip templates a character may keep
		public int equipTemplateMax { get; set; }
		public JsonElement partnerBuildItems { get; set; }
		public JsonElement partnerPresents { get; set; }
		// the items a member gives to his bond for its points (item id, the points of one; as the client's master/item bond point effect)
		public JsonElement bondPointItems { get; set; }
		// the partner's limit breaks (as the client's master/partner_limitbreak): step, the item and count it takes, the build limit it adds
		public JsonElement partnerLimitBreaks { get; set; }
		// the mounts' limit breaks (as the client's master/ride_limit_break): step, the gold, item and count it takes; the looks
		// a mount may open (as master/ride_open_look): mount, look, the item and count it takes
		public JsonElement rideLimitBreaks { get; set; }
		public JsonElement rideLooks { get; set; }
		public JsonElement warps { get; set; }
		// the home points (the map each is on) a character may set as its respawn point
		public JsonElement homePoints { get; set; }
		// the fishing catches: the drop's reward id the client reports, the item it gives and, for a fish, the fish (master/fish) it is
		public JsonElement fishDrops { get; set; }
		// the mining points' drops by map: the reward id the client's drop names, the item and count it gives; the mining tools' endurance
		public JsonElement miningDrops { get; set; }
		public JsonElement miningTools { get; set; }
		// the present box each character starts with: box id, item id and count or gold
		public JsonElement presents { get; set; }
		// the raids the characters joined: monster, joiners, whether it fell, first joiner, the rewards (type, item id, count, gold)
		public JsonElement raids { get; set; }
		// the group finder's contents: its map, the players a group needs, the world's players already waiting for it
		public JsonElement groupFinders { get; set; }
		public JsonElement achievements { get; set; }
		public JsonElement loginBonus { get; set; }
		// the web's topics (topic_id, the accounts they are for, title, text, button, category: the page it opens as the client's
		// AdvertisingResult); one with comebackDays is the comeback campaign's, for an account away that many days or more, with its
		// gift (items as [id, count])
		public JsonElement topics { get; set; }
		// objects the world places in characters' housing rooms: the owner's character id and the objects ([object id, grid number, rotation])
		public JsonElement roomObjects { get; set; }
		// the trades the NPC shops offer (quest reward ids): what one trade costs (gold, items) and gives (gold, items as [id, count])
		public JsonElement questRewards { get; set; }
		// the recipes every character knows: what one make gives and takes (as quest rewards), and its minutes; compose slots
		public JsonElement recipes { get; set; }
		public int composeSlots { get; set; }
		// the box gachas: a draw's cost item, the prizes (lineup unique id, item, count a draw, how many in the box, weight), and
		// the reward for emptying the box
		public JsonElement boxGachas { get; set; }
		// the lottery shops: a ticket's gold and how many tickets a character may buy
		public JsonElement lotteries { get; set; }
		// the blacksmith's build-up: by equipment, the gold a level, the level cap and the exp to each next level (as the
		// client's rarity and level-up tables); the exp each material gives
		public JsonElement buildUp { get; set; }
		// the market's exhibits of other sellers: exhibit id, item, count and price (gold); bought ones leave the running world
		public JsonElement bazar { get; set; }
		// the market's prices by item: [item, exhibit price, trade-in price]; the character's own exhibits at first (one sold)
		public JsonElement bazarPrices { get; set; }
		public JsonElement bazarOwn { get; set; }
		// items whose use in the field brings a surprise present: [item used, item given, count]
		public JsonElement surprisePresents { get; set; }
		public int gold { get; set; }
		// the gems (paid currency) each character holds at first; shortening a compose takes them
		public int gems { get; set; }
		// the alchemy stones (the web shop's exchange page's currency) each character holds at first
		public int kariGold { get; set; }
		// the casino medals each character holds at first
		public int casinoMedal { get; set; }
		// numbers shops: round, tickets an account may buy, price (rising by each ticket), drawn number, medals by digits matched
		public JsonElement numbers { get; set; }
		// card battle: cards (id, element, fire, water, earth, wind) and decks (name, 5 card ids); the invited player plays the last deck
		public JsonElement alstCards { get; set; }
		public int bagMax { get; set; }
		// the warehouse's slots (kinds of item it holds)
		public int storageMax { get; set; }
		public int blockUpperLimit { get; set; }
		public Dictionary<string, string> platformConfig { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, JsonElement> web { get; set; } = new Dictionary<string, JsonElement>();

		private int _nextCharacter = 1;

		public static World Load(string path)
		{
			World world = JsonSerializer.Deserialize<World>(File.ReadAllText(path));
			foreach (Account a in world.accounts)
			{
				a.lastSignIn = a.daysAway == 0 ? System.DateTime.MinValue : a.lastSignIn.AddDays(-a.daysAway);
				world._nextCharacter += a.characters.Count;
				foreach (Character c in a.characters)
				{
					foreach (int bit in c.flagBits)
					{
						if (c.flags.Length <= bit >> 3)
						{
							System.Array.Resize(ref c.flags, (bit >> 3) + 1);
						}
						c.flags[bit >> 3] |= (byte)(1 << (bit & 7));
					}
					world.GiveJobSkills(c);
				}
			}
			return world;
		}

		// A character without skills gets its job's first skills (each its own copy: their levels are kept per character); one without
		// a deck has its skills in its first deck (as many as it has slots)
		private void GiveJobSkills(Character c)
		{
			List<int[]> skills;
			if (c.skills.Count == 0 && jobSkills.TryGetValue(c.jobId, out skills))
			{
				c.skills = skills.ConvertAll(k => (int[])k.Clone());
			}
			if (System.Array.TrueForAll(c.decks, d => System.Array.TrueForAll(d, k => k == 0)))
			{
				for (int i = 0; i < c.skills.Count && i < c.decks[0].Length; i++)
				{
					c.decks[0][i] = c.skills[i][0];
				}
			}
		}

		/// <summary>The rows of one of the world file's tables by its name (none when it is not there).</summary>
		public IEnumerable<JsonElement> Table(string name)
		{
			JsonElement table = (JsonElement)GetType().GetProperty(name).GetValue(this);
			return table.ValueKind == JsonValueKind.Array ? table.EnumerateArray() : new JsonElement[0];
		}

		/// <summary>The account's first character, or null when it has none (an unknown account has none).</summary>
		public Character FindCharacter(string accountId)
		{
			lock (this)
			{
				Account a = accounts.Find(x => x.id == accountId);
				return a == null || a.characters.Count == 0 ? null : a.characters[0];
			}
		}

		/// <summary>Registers a character for the account; false when it already has one or the name is empty.</summary>
		public bool CreateCharacter(string accountId, string name)
		{
			lock (this)
			{
				if (string.IsNullOrEmpty(accountId) || string.IsNullOrEmpty(name) || FindCharacter(accountId) != null)
				{
					return false;
				}
				Account a = accounts.Find(x => x.id == accountId);
				if (a == null)
				{
					a = new Account { id = accountId };
					accounts.Add(a);
				}
				while (accounts.Exists(x => x.characters.Exists(c => c.originalId == "c-" + _nextCharacter.ToString("D4"))))
				{
					++_nextCharacter;
				}
				a.characters.Add(new Character { originalId = "c-" + _nextCharacter.ToString("D4"), objectId = 100 + _nextCharacter, name = name, mapId = startMapId });
				GiveJobSkills(a.characters[a.characters.Count - 1]);
				return true;
			}
		}

		/// <summary>Keeps the account's sign-in: the days away since its last one, and now as its last. Answers the days it signed
		/// in on when this is its first sign-in of the day (the last was on another), else 0.</summary>
		public int SignIn(string accountId)
		{
			lock (this)
			{
				Account a = accounts.Find(x => x.id == accountId);
				System.DateTime now = System.DateTime.UtcNow;
				if (a == null)
				{
					return 0;
				}
				int day = a.lastSignIn.Date != now.Date ? ++a.signInDays : 0;
				a.daysAway = a.lastSignIn == System.DateTime.MinValue ? 0 : (int)(now - a.lastSignIn).TotalDays;
				a.lastSignIn = now;
				return day;
			}
		}

		/// <summary>Keeps where the account's character walked to.</summary>
		public void MoveCharacter(string accountId, float[] position, float rotationY)
		{
			lock (this)
			{
				Character c = FindCharacter(accountId);
				if (c != null)
				{
					c.position = position;
					c.rotationY = rotationY;
				}
			}
		}

		/// <summary>The map's record in the world file (default when the map is not there).</summary>
		public JsonElement MapOf(int mapId)
		{
			foreach (JsonElement m in maps.EnumerateArray())
			{
				if (m.GetProperty("id").GetInt32() == mapId)
				{
					return m;
				}
			}
			return default(JsonElement);
		}

		/// <summary>The name the world file gives a character id (a map's entrant or a friend), or empty.</summary>
		public string NameOf(int characterId)
		{
			foreach (JsonElement m in maps.EnumerateArray())
			{
				foreach (JsonElement e in m.GetProperty("entrants").EnumerateArray())
				{
					if (e.GetProperty("objectId").GetInt32() == characterId)
					{
						return e.GetProperty("name").GetString();
					}
				}
			}
			foreach (JsonElement f in friends.EnumerateArray())
			{
				if (f.GetProperty("id").GetInt32() == characterId)
				{
					return f.GetProperty("name").GetString();
				}
			}
			return string.Empty;
		}

		public int ChannelOf(int mapId)
		{
			foreach (JsonElement m in maps.EnumerateArray())
			{
				if (m.GetProperty("id").GetInt32() == mapId)
				{
					return m.GetProperty("channelId").GetInt32();
				}
			}
			return 0;
		}

		/// <summary>The map's field entry flags (EnterFieldFlag; 1: the group finder is open there), 0 when the map has none.</summary>
		public int EnterFlagsOf(int mapId)
		{
			foreach (JsonElement m in maps.EnumerateArray())
			{
				JsonElement flags;
				if (m.GetProperty("id").GetInt32() == mapId && m.TryGetProperty("enterFlags", out flags))
				{
					return flags.GetInt32();
				}
			}
			return 0;
		}
	}
}
