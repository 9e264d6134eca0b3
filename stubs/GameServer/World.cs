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
			// job, learned skills (id, level), skill decks (slots of skill ids) and equipped item unique ids (by EquipsIndex), kept while the server runs
			public int jobId = 1, jobLevel = 1, currentDeck;
			public List<int[]> skills = new List<int[]>();
			public int[][] decks = { new int[6], new int[6], new int[6] };
			public long[] equips = new long[8], avatarEquips = new long[8];
			public string mood = string.Empty;
			public Dictionary<int, int> jobLevels = new Dictionary<int, int>();
			// the look the client sent (creation, beauty salon) as it came, sent back in the status; null: none yet
			public Packet look;
			// until then, the world file's look: the avatar's body parts (face id, hair id, ... as the client's HumanAvatarData holds them)
			public int[] bodyParts { get; set; }
		}

		public class Account
		{
			public string id { get; set; }
			public List<Character> characters { get; set; } = new List<Character>();
		}

		public int minimumNetworkVersion { get; set; }
		public int startMapId { get; set; }
		public List<Account> accounts { get; set; } = new List<Account>();
		public JsonElement maps { get; set; }
		public JsonElement items { get; set; }
		public JsonElement friends { get; set; }
		public JsonElement bond { get; set; }
		public JsonElement party { get; set; }
		// the characters' battle: hit points and skills (id, power)
		public JsonElement battle { get; set; }
		public int[] jobs { get; set; } = new int[0];
		// every character's partner (the party's second member): its name and job
		public string partnerName { get; set; }
		public int partnerJobId { get; set; } = 1;
		public JsonElement warps { get; set; }
		// the present box each character starts with: box id, item id and count or gold
		public JsonElement presents { get; set; }
		public int gold { get; set; }
		public int casinoMedal { get; set; }
		// numbers shops: round, tickets an account may buy, price (rising by each ticket), drawn number, medals by digits matched
		public JsonElement numbers { get; set; }
		// card battle: cards (id, element, fire, water, earth, wind) and decks (name, 5 card ids); the invited player plays the last deck
		public JsonElement alstCards { get; set; }
		public int bagMax { get; set; }
		public int blockUpperLimit { get; set; }
		public Dictionary<string, string> platformConfig { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, JsonElement> web { get; set; } = new Dictionary<string, JsonElement>();

		private int _nextCharacter = 1;

		public static World Load(string path)
		{
			World world = JsonSerializer.Deserialize<World>(File.ReadAllText(path));
			foreach (Account a in world.accounts)
			{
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
				}
			}
			return world;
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
				return true;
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
	}
}
