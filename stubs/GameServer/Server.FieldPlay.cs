// Stand-in for the game's server, the field's play: other players on the same map (their moves and chat reach each other),
// and a symbol battle (the world file's field enemy, fought with the skills of the character's current deck until its or the character's hit points are gone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using ExitGames.Client.Photon;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqChat = 10, ReqBattleSelect = 102, ReqTrySymbolBattle = 249, ReqEnterBattleAck = 255;
		private const byte EvChat = 10, EvMove = 111, EvFieldLeaving = 93, EvEnterBattle = 196, EvExitBattle = 198, EvBattleEntrant = 126, EvBattleLeaving = 127,
			EvAction = 102, EvActionFinished = 205, EvAbleToEnterBattle = 123;
		private const int ObjUser = 1, ObjFieldEnemy = 3, EffectDamage = 2, SkillCommandEscape = 5, SkillPanels = 3;	// the battle's skill panels (the client's UIBattleControlPanel.SkillPanelCount)
		private const byte MoveTeleportation = 2;	// the move's mode: placed there, not walked (MoveInterpolation)

		private class Battle
		{
			public int enemyId, enemyPartyId, enemyLevel, enemyHitPoint, enemyMaxHitPoint, hitPoint;
			// the current deck's skills not on the panels, in the order they come to a panel
			public List<int> deck;
		}

		// The connections signed in (the account of each), who each one has been told about, and the battles being fought
		private static readonly Dictionary<NetworkStream, string> _joined = new Dictionary<NetworkStream, string>();
		private static readonly HashSet<(NetworkStream, string)> _introduced = new HashSet<(NetworkStream, string)>();
		private static readonly Dictionary<string, Battle> _battles = new Dictionary<string, Battle>();

		static partial void AnswerFieldPlay(Packet request, string account, List<byte[]> events)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null)
			{
				return;
			}
			switch (request.Code)
			{
			case ReqChat:
				{
					byte[] chat = new EventBuilder(EvChat).Add(30, c.objectId).Add(91, c.name).Add(11, request.Get(11, string.Empty)).Add(12, request.Get<byte>(12, 0)).ToArray();
					Broadcast(account, c.mapId, chat);
					break;
				}
			case ReqTrySymbolBattle:
				{
					JsonElement enemy = EntrantOf(c.mapId, request.GetInt(30));
					if (enemy.ValueKind != JsonValueKind.Object || enemy.GetProperty("objectType").GetInt32() != ObjFieldEnemy)
					{
						break;
					}
					var battle = new Battle { enemyId = request.GetInt(30), enemyPartyId = enemy.GetProperty("enemyPartyId").GetInt32(), enemyLevel = enemy.GetProperty("level").GetInt32(),
						enemyHitPoint = enemy.GetProperty("hitPoint").GetInt32(), hitPoint = World.battle.GetProperty("hitPoint").GetInt32() };
					battle.enemyMaxHitPoint = battle.enemyHitPoint;
					int[] dealt = Deal(c, out battle.deck);
					lock (_battles)
					{
						_battles[account] = battle;
					}
					events.Add(new EventBuilder(EvEnterBattle).Add(24, battle.enemyPartyId).Add(33, new[] { c.objectId, battle.enemyId }).Add(37, dealt).Add(61, 0).ToArray());
					events.Add(new EventBuilder(EvBattleEntrant).Add(30, c.objectId).Add(31, (byte)ObjUser).Add(91, c.name).Add(118, battle.hitPoint).Add(119, battle.hitPoint).ToArray());
					events.Add(new EventBuilder(EvBattleEntrant).Add(30, battle.enemyId).Add(31, (byte)ObjFieldEnemy).Add(91, enemy.GetProperty("name").GetString())
						.Add(118, battle.enemyHitPoint).Add(119, battle.enemyMaxHitPoint).Add(34, 0).ToArray());
					break;
				}
			case ReqBattleSelect:
				{
					Battle battle;
					lock (_battles)
					{
						_battles.TryGetValue(account, out battle);
					}
					int power = SkillPower(c, request.GetInt(84));
					// the escape command (the client's SkillConstant.SKILL_COMMAND_ESCAPE) ends the battle; the symbol stays, not to be
					// fought again by the one who escaped until the map is entered again
					if (battle != null && request.GetInt(30) == c.objectId && request.GetInt(84) == SkillCommandEscape)
					{
						lock (_battles)
						{
							_battles.Remove(account);
						}
						events.Add(new EventBuilder(EvAbleToEnterBattle).Add(30, battle.enemyId).Add(31, (byte)ObjFieldEnemy).Add(165, false).ToArray());
						events.Add(new EventBuilder(EvExitBattle).ToArray());
						break;
					}
					if (battle == null || request.GetInt(30) != c.objectId || request.GetInt(32) != battle.enemyId || power == 0)
					{
						break;
					}
					// The skill's power, doubled on a critical; the enemy strikes back with its level's worth while it stands, and at the
					// character's 0 the battle is lost (the symbol stays)
					int damage = request.Get(82, false) ? power * 2 : power;
					battle.enemyHitPoint = Math.Max(0, battle.enemyHitPoint - damage);
					events.Add(Action(c.objectId, request.GetInt(84), battle.enemyId, damage, Next(battle.deck, request.GetInt(84))));
					if (battle.enemyHitPoint > 0)
					{
						battle.hitPoint = Math.Max(0, battle.hitPoint - battle.enemyLevel * 3);
						events.Add(Action(battle.enemyId, 0, c.objectId, battle.enemyLevel * 3));
					}
					if (battle.enemyHitPoint > 0 && battle.hitPoint > 0)
					{
						break;
					}
					lock (_battles)
					{
						_battles.Remove(account);
					}
					if (battle.hitPoint == 0)
					{
						events.Add(new EventBuilder(EvExitBattle).ToArray());
						break;
					}
					// The winnings are the character's (its purse and exp, kept); the job level rises while the exp reaches the level's next
					// (world.json jobNextExp), the rest going on to the next, lost at the top level (as the client's CharacterStatusUtil.AddExp)
					int exp = battle.enemyLevel * 10, gold = battle.enemyLevel * 5;
					BagOf(c).gold += gold;
					c.exp += exp;
					while (c.exp >= World.jobNextExp[c.jobLevel - 1])
					{
						c.exp = c.jobLevel < World.jobNextExp.Length ? c.exp - World.jobNextExp[c.jobLevel - 1] : 0;
						c.jobLevel = Math.Min(c.jobLevel + 1, World.jobNextExp.Length);
					}
					events.Add(new EventBuilder(EvBattleLeaving).Add(30, battle.enemyId).Add(31, (byte)ObjFieldEnemy).ToArray());
					events.Add(new EventBuilder(EvActionFinished).Add(40, exp).Add(41, gold).Add(39, new[] { battle.enemyId }).Add(24, battle.enemyPartyId).ToArray());
					events.Add(new EventBuilder(EvExitBattle).ToArray());
					events.Add(Status(c));
					AssistantTargetFinished(account);
					GroupBattleWon(account, battle.enemyLevel * 10, events);
					// The beaten symbol leaves the field (it is back when the map is entered again)
					byte[] leaving = new EventBuilder(EvFieldLeaving).Add(30, battle.enemyId).Add(31, (byte)ObjFieldEnemy).ToArray();
					events.Add(leaving);
					Broadcast(account, c.mapId, leaving);
					break;
				}
			case ReqEnterBattleAck:
				break;
			}
		}

		private static byte[] Action(int attackerId, int actionId, int targetId, int damage, int replaceId = 0)
		{
			var effect = new EventBuilder(0).Add(2, EffectDamage).Add(3, damage);
			var result = new EventBuilder(0).Add(1, targetId).Add(4, new[] { effect });
			// the used skill's panel takes the skill replacing it; a strike back (action 0) replaces none
			var replace = actionId == 0 ? new EventBuilder[0] : new[] { new EventBuilder(0).Add(1, actionId).Add(2, replaceId) };
			return new EventBuilder(EvAction).Add(30, attackerId).Add(84, actionId).Add(85, targetId).Add(86, replace).Add(81, new[] { result }).ToArray();
		}

		// The panels dealt from the character's current deck (its skills in slot order); the rest wait their turn in deck
		private static int[] Deal(World.Character c, out List<int> deck)
		{
			deck = new List<int>(Array.FindAll(c.decks[c.currentDeck], k => k != 0));
			int[] dealt = deck.GetRange(0, Math.Min(SkillPanels, deck.Count)).ToArray();
			deck.RemoveRange(0, dealt.Length);
			return dealt;
		}

		// The used skill goes to the back of the deck, and its panel takes the deck's next one
		private static int Next(List<int> deck, int used)
		{
			deck.Add(used);
			int next = deck[0];
			deck.RemoveAt(0);
			return next;
		}

		// The power the world file gives a battle skill (0: not one of the character's skills)
		private static int SkillPower(World.Character c, int skillId)
		{
			if (!c.skills.Exists(k => k[0] == skillId))
			{
				return 0;
			}
			foreach (JsonElement skill in World.battle.GetProperty("skills").EnumerateArray())
			{
				if (skill.GetProperty("id").GetInt32() == skillId)
				{
					return skill.GetProperty("power").GetInt32();
				}
			}
			return 0;
		}

		private static JsonElement EntrantOf(int mapId, int objectId)
		{
			JsonElement map = World.MapOf(mapId);
			if (map.ValueKind == JsonValueKind.Object)
			{
				foreach (JsonElement e in map.GetProperty("entrants").EnumerateArray())
				{
					if (e.GetProperty("objectId").GetInt32() == objectId)
					{
						return e;
					}
				}
			}
			return default(JsonElement);
		}

		/// <summary>At field entry: where the server last had the character (a move of its own), and the other players on the map; come from
		/// another map (moved), they are told of it instead of its place there.</summary>
		private static List<byte[]> FieldPlayers(string account, World.Character c, int mapId, bool moved = false)
		{
			var events = new List<byte[]>();
			if (c.position != null && !moved)
			{
				events.Add(Move(c, MoveTeleportation));
			}
			lock (_joined)
			{
				foreach (KeyValuePair<NetworkStream, string> other in _joined)
				{
					World.Character o = World.FindCharacter(other.Value);
					if (other.Value != account && o != null && o.mapId == mapId && !Apart(c, o))
					{
						events.Add(Entrant(o));
						foreach (NetworkStream own in _joined.Keys)
						{
							if (_joined[own] == account)
							{
								_introduced.Add((own, other.Value));
							}
						}
						if (moved)
						{
							_introduced.Add((other.Key, account));
							Push(other.Key, Entrant(c));
						}
					}
				}
			}
			return events;
		}

		/// <summary>The account's move, to the other players on its map (each first told of the character once).</summary>
		private static void BroadcastMove(string account, byte mode)
		{
			World.Character c = World.FindCharacter(account);
			if (c != null)
			{
				Broadcast(account, c.mapId, Move(c, mode));
			}
		}

		private static void Broadcast(string account, int mapId, byte[] ev)
		{
			World.Character c = World.FindCharacter(account);
			lock (_joined)
			{
				foreach (KeyValuePair<NetworkStream, string> other in _joined)
				{
					World.Character o = World.FindCharacter(other.Value);
					if (other.Value == account || o == null || o.mapId != mapId || Apart(c, o))
					{
						continue;
					}
					if (_introduced.Add((other.Key, account)))
					{
						Push(other.Key, Entrant(c));
					}
					Push(other.Key, ev);
				}
			}
		}

		private static byte[] Move(World.Character c, byte mode)
		{
			var position = new EventBuilder(0).Add(158, c.position[0]).Add(159, c.position[1]).Add(160, c.position[2]);
			return new EventBuilder(EvMove).Add(30, c.objectId).Add(31, (byte)ObjUser).Add(112, position).Add(113, c.rotationY).Add(164, mode).ToArray();
		}

		private static byte[] Entrant(World.Character c)
		{
			float[] p = c.position ?? new float[3];
			var position = new EventBuilder(0).Add(158, p[0]).Add(159, p[1]).Add(160, p[2]);
			return new EventBuilder(EvFieldEntrant).Add(30, c.objectId).Add(31, (byte)ObjUser).Add(91, c.name).Add(111, position).Add(113, c.rotationY).Add(102, 1).ToArray();
		}

		private static void Join(NetworkStream stream, string account)
		{
			if (account != null)
			{
				lock (_joined)
				{
					_joined[stream] = account;
				}
			}
		}

		// A connection closed: its character leaves the others' fields when no other connection of the account is left
		private static void Leave(NetworkStream stream)
		{
			string account;
			lock (_joined)
			{
				if (!_joined.TryGetValue(stream, out account))
				{
					return;
				}
				_joined.Remove(stream);
				_introduced.RemoveWhere(x => x.Item1 == stream);
				if (_joined.ContainsValue(account))
				{
					return;
				}
				_partyInvites.Remove(account);
				_bondInvites.Remove(account);
				_bondOffers.Remove(account);
				World.Character c = World.FindCharacter(account);
				if (c != null)
				{
					TellLeaving(c, account);
				}
			}
		}

		/// <summary>The connections told of the account's character (on mapId, or anywhere when 0) are told it left their field, but for the account
		/// following it (a duel's other player, who goes to the same map).</summary>
		private static void TellLeaving(World.Character c, string account, int mapId = 0, string following = null)
		{
			lock (_joined)
			{
				foreach (KeyValuePair<NetworkStream, string> other in _joined)
				{
					if ((mapId == 0 || World.FindCharacter(other.Value)?.mapId == mapId) && other.Value != following && _introduced.Remove((other.Key, account)))
					{
						Push(other.Key, new EventBuilder(EvFieldLeaving).Add(30, c.objectId).Add(31, (byte)ObjUser).ToArray());
					}
				}
			}
		}

		private static void Push(NetworkStream stream, byte[] ev)
		{
			var ms = new MemoryStream();
			ms.WriteByte(PhotonPeer.FrameEvent);
			ms.WriteByte(ev[0]);
			ms.Write(Protocol.Serialize(new Dictionary<byte, object> { { 0, ev } }));
			try
			{
				WriteFrame(stream, ms.ToArray());
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}
