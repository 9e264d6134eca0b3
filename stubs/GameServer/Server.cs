// Stand-in for the game's server: listens on the configured address (this machine), speaks the network library's frame
// format (see stubs/Photon/PhotonPeer.cs) and answers each request with the events the client waits for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using ExitGames.Client.Photon;

namespace GameServer
{
	public static partial class Server
	{
		// Request and event codes, as the client numbers them
		private const byte ReqLogin = 91, ReqLogin2 = 94, ReqLoginPlus = 131, ReqCharacterList = 120, ReqPing = 121, ReqCreateCharacter = 128, ReqEnterField = 205, ReqMove = 111;
		private const byte EvCharacterList = 120, EvPing = 121, EvCreateCharacter = 128, EvEnterField = 129, EvLogin = 191, EvFieldEntrant = 92, EvInventoryAllGet = 50, EvStatus = 133;
		private const byte ReqStoryProgressUpdate = 202, ReqContactBlock = 100;
		private const byte EvStoryProgress = 138, EvFriendCollection = 239, EvBondGetActive = 189, EvContactBlock = 100;
		private const byte BlockOp = 1, BlockCancelOp = 2, BlockListInfoOp = 3, BlockSuccess = 0, FriendSuccess = 1, FriendStateFriend = 1;
		private const int LoginSuccess = 1, LoginFailure = 0;

		private static TcpListener _listener;
		private static Thread _thread;
		public static World World { get; private set; }
		/// <summary>"host:port" the server listens on (the port chosen by the system when 0 was asked).</summary>
		public static string Address { get; private set; }

		/// <summary>Starts listening on "host:port" with the world file beside this assembly (or the one given).</summary>
		public static void Start(string address, string worldPath = null)
		{
			Stop();
			World = World.Load(worldPath ?? Path.Combine(AppContext.BaseDirectory, "world.json"));
			// A new world: what the parts kept of the last one's players (tables by account) goes with it.
			foreach (var table in typeof(Server).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
			{
				(table.GetValue(null) as System.Collections.IDictionary)?.Clear();
			}
			int colon = address.LastIndexOf(':');
			IPAddress host = Dns.GetHostAddresses(address.Substring(0, colon))[0];
			_listener = new TcpListener(host, int.Parse(address.Substring(colon + 1)));
			_listener.Start();
			Address = address.Substring(0, colon) + ":" + ((IPEndPoint)_listener.LocalEndpoint).Port;
			TcpListener listener = _listener;
			_thread = new Thread(() => Accept(listener)) { IsBackground = true, Name = "GameServer" };
			_thread.Start();
		}

		public static void Stop()
		{
			if (_listener != null)
			{
				_listener.Stop();
				_listener = null;
			}
		}

		private static void Accept(TcpListener listener)
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => Serve(client, listener)) { IsBackground = true, Name = "GameServerClient" }.Start();
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private static void Serve(TcpClient client, TcpListener listener)
		{
			string account = null;
			using (client)
			{
				NetworkStream stream = client.GetStream();
				try
				{
					byte[] body;
					while ((body = ReadFrame(stream)) != null)
					{
						switch (body[0])
						{
						case PhotonPeer.FrameConnect:
							WriteFrame(stream, new byte[] { PhotonPeer.FrameConnect });
							break;
						case PhotonPeer.FrameOperation:
							var parameters = (Dictionary<byte, object>)Protocol.Deserialize(body[2..]);
							byte[] request = parameters.ContainsKey(0) ? parameters[0] as byte[] : null;
							if (listener != _listener)
							{
								return;	// stopped (or started anew): what is left of the old connection is not the new world's
							}
							if (request != null)
							{
								List<byte[]> answer = Answer(Packet.Read(request), ref account);
								Join(stream, account);
								foreach (byte[] ev in answer)
								{
									var ms = new MemoryStream();
									ms.WriteByte(PhotonPeer.FrameEvent);
									ms.WriteByte(ev[0]);
									ms.Write(Protocol.Serialize(new Dictionary<byte, object> { { 0, ev } }));
									WriteFrame(stream, ms.ToArray());
								}
							}
							break;
						case PhotonPeer.FrameDisconnect:
							return;
						}
					}
				}
				catch (IOException)
				{
				}
				finally
				{
					Leave(stream);
				}
			}
		}

		/// <summary>The events that answer one request; the account signed in on this connection is kept in account.</summary>
		private static List<byte[]> Answer(Packet request, ref string account)
		{
			var events = new List<byte[]>();
			switch (request.Code)
			{
			case ReqCharacterList:
				{
					account = AccountOf(request);
					World.Character c = World.FindCharacter(account);
					events.Add(new EventBuilder(EvCharacterList).Add(201, c != null).Add(17, c != null ? c.mapId : 0)
						.Add(1, c != null ? c.originalId : string.Empty).Add(2, World.minimumNetworkVersion).ToArray());
					break;
				}
			case ReqCreateCharacter:
				account = AccountOf(request);
				bool created = World.CreateCharacter(account, request.Get<string>(91, null));
				if (created)
				{
					World.FindCharacter(account).look = request.Get<Packet>(154, null);
				}
				events.Add(new EventBuilder(EvCreateCharacter).Add(1, created).ToArray());
				break;
			case ReqLogin:
			case ReqLogin2:
			case ReqLoginPlus:
				account = AccountOf(request);
				int day = World.SignIn(account);
				events.Add(new EventBuilder(EvLogin).Add(1, World.FindCharacter(account) != null ? LoginSuccess : LoginFailure).Add(2, World.minimumNetworkVersion).Add(52, LoginBonuses(account, day)).ToArray());
				break;
			case ReqEnterField:
				{
					World.Character c = World.FindCharacter(account);
					int mapId = request.GetInt(17) != 0 ? request.GetInt(17) : c != null ? c.mapId : World.startMapId;
					int channel = World.ChannelOf(mapId);
					bool entered = c != null && channel != 0;
					events.Add(new EventBuilder(EvEnterField).Add(221, entered).Add(17, mapId).Add(0, channel).Add(4, World.EnterFlagsOf(mapId)).ToArray());
					if (entered)
					{
						events.Add(InventoryAllGet(c));
						events.Add(Status(c));
						events.AddRange(FieldEntrants(mapId, c));
						events.AddRange(FieldPlayers(account, c, mapId));
						events.AddRange(HomePointInfo(c));
						events.Add(new EventBuilder(EvStoryProgress).Add(205, new EventBuilder(0).Add(203, c.flags).Add(204, c.offerQuests)).ToArray());
						events.Add(FriendCollection(c));
						events.Add(BondGetActive(c));
						events.Add(BlockList(c, BlockListInfoOp, c.blocked));
						events.Add(Rides(c, RideList));
					}
					break;
				}
			case ReqStoryProgressUpdate:
				{
					World.Character c = World.FindCharacter(account);
					Packet progress = request.Get<Packet>(205, null);
					if (c != null && progress != null)
					{
						c.flags = Bytes(progress.Get<object[]>(203, null));
						c.offerQuests = Bytes(progress.Get<object[]>(204, null));
					}
					break;
				}
			case ReqContactBlock:
				{
					World.Character c = World.FindCharacter(account);
					int op = request.GetInt(0);
					var targets = new List<int>();
					foreach (object id in request.Get<object[]>(1, new object[0]))
					{
						targets.Add(Convert.ToInt32(id));
					}
					if (c != null && op == BlockOp)
					{
						targets.RemoveAll(id => c.blocked.Contains(id));
						c.blocked.AddRange(targets);
					}
					else if (c != null && op == BlockCancelOp)
					{
						c.blocked.RemoveAll(id => targets.Contains(id));
					}
					if (c != null)
					{
						events.Add(BlockList(c, (byte)op, op == BlockOp || op == BlockCancelOp ? targets : c.blocked));
					}
					break;
				}
			case ReqMove:
				{
					Packet position = request.Get<Packet>(112, null);
					if (position != null)
					{
						World.MoveCharacter(account, new[] { position.Get(158, 0f), position.Get(159, 0f), position.Get(160, 0f) }, request.Get(113, 0f));
						BroadcastMove(account, (byte)request.GetInt(164));
						byte[] harvest = RideHarvestNear(World.FindCharacter(account));
						if (harvest != null)
						{
							events.Add(harvest);
						}
					}
					break;
				}
			case ReqPing:
				events.Add(new EventBuilder(EvPing).ToArray());
				break;
			default:
				// The field menus' requests, each part in its own file (Server.<part>.cs)
				AnswerCharacterMenus(request, account, events);
				AnswerItemMenus(request, account, events);
				AnswerSocialMenus(request, account, events);
				AnswerWorldMenus(request, account, events);
				AnswerMiniGames(request, account, events);
				AnswerFieldPlay(request, account, events);
				AnswerDresser(request, account, events);
				break;
			}
			return events;
		}

		static partial void AnswerCharacterMenus(Packet request, string account, List<byte[]> events);
		static partial void AnswerItemMenus(Packet request, string account, List<byte[]> events);
		static partial void AnswerSocialMenus(Packet request, string account, List<byte[]> events);
		static partial void AnswerWorldMenus(Packet request, string account, List<byte[]> events);
		static partial void AnswerMiniGames(Packet request, string account, List<byte[]> events);
		static partial void AnswerFieldPlay(Packet request, string account, List<byte[]> events);
		static partial void AnswerDresser(Packet request, string account, List<byte[]> events);

		private static byte[] Bytes(object[] values)
		{
			return values == null ? new byte[0] : Array.ConvertAll(values, v => Convert.ToByte(v));
		}

		/// <summary>The world file's friends, each a mutual friend logged in (server 1) since now (friend ids are their place in the list, from 1),
		/// then the players asked or asking (Server.SocialMenus.cs).</summary>
		private static byte[] FriendCollection(World.Character c)
		{
			var friends = new List<EventBuilder>();
			int place = 0;
			foreach (JsonElement f in World.friends.EnumerateArray())
			{
				if (Unfriended(c, ++place))
				{
					continue;
				}
				var baseParam = new EventBuilder(0).Add(1, place).Add(2, f.GetProperty("id").GetInt32()).Add(3, FriendStateFriend).Add(4, f.GetProperty("name").GetString());
				friends.Add(new EventBuilder(0).Add(5, baseParam).Add(6, 1).Add(7, new EventBuilder(0).Add(230, DateTime.UtcNow.Ticks)).Add(14, 0));
			}
			friends.AddRange(PlayerFriends(c));
			return new EventBuilder(EvFriendCollection).Add(1, FriendSuccess).Add(2, friends.ToArray()).ToArray();
		}

		/// <summary>The world file's bond when the character is a member (its first member and those appointed lead; members as they leave), else one the players
		/// created (Server.SocialMenus.cs), else no bond (0).</summary>
		private static byte[] BondGetActive(World.Character c)
		{
			int bondId = 0, role = 1;
			if (World.bond.ValueKind == JsonValueKind.Object)
			{
				List<string> members = BondMembers();
				for (int i = 0; i < members.Count; i++)
				{
					if (members[i] == c.originalId)
					{
						bondId = World.bond.GetProperty("id").GetInt32();
						role = BondLeads(c.originalId) ? 0 : 1;
					}
				}
			}
			CreatedBondOf(c, ref bondId, ref role);
			return new EventBuilder(EvBondGetActive).Add(1, bondId).Add(2, role).Add(3, 0).ToArray();
		}

		/// <summary>A block answer naming the given characters, with the world's block limit.</summary>
		private static byte[] BlockList(World.Character c, byte op, List<int> ids)
		{
			var list = new List<EventBuilder>();
			foreach (int id in ids)
			{
				list.Add(new EventBuilder(0).Add(0, id).Add(1, World.NameOf(id)));
			}
			return new EventBuilder(EvContactBlock).Add(0, op).Add(1, BlockSuccess).Add(2, list.ToArray()).Add(3, (short)World.blockUpperLimit).ToArray();
		}

		/// <summary>The bag and money of the world file (item unique ids are their place in the list, from 1).</summary>
		/// <summary>The account's character, leader of the party, and its partner: id, name, job (level, exp, the level's next exp), skills, skill decks and equipment.</summary>
		private static byte[] Status(World.Character c)
		{
			var status = new EventBuilder(0).Add(30, c.objectId).Add(91, c.name).Add(52, c.jobId).Add(53, c.jobLevel).Add(54, c.exp).Add(68, World.jobNextExp[c.jobLevel - 1]).Add(225, new EventBuilder(0))
				.Add(37, c.skills.ConvertAll(k => new EventBuilder(0).Add(37, k[0]).Add(36, k[1])).ToArray()).Add(64, c.currentDeck)
				.Add(63, Array.ConvertAll(c.decks, d => new EventBuilder(0).Add(61, 0).Add(62, string.Empty).Add(37, d))).Add(0, c.decks[0].Length).Add(1, c.decks.Length)
				.Add(44, c.equips).Add(243, c.subEquips).Add(252, c.avatarEquips).Add(2, new EventBuilder[0])
				.Add(212, new EventBuilder(0).Add(92, (byte)1).Add(154, c.look != null ? c.look : new EventBuilder(0).Add(AvatarBodyParts, c.bodyParts ?? new int[0])));
			if (World.partnerName == null)
			{
				return new EventBuilder(EvStatus).Add(1, 0).Add(224, new[] { status }).ToArray();
			}
			// the partner's id: the character's own plus 100000
			var partner = new EventBuilder(0).Add(30, c.objectId + 100000).Add(91, World.partnerName).Add(52, World.partnerJobId).Add(53, 1).Add(68, World.jobNextExp[0]).Add(225, new EventBuilder(0))
				.Add(37, c.skills.ConvertAll(k => new EventBuilder(0).Add(37, k[0]).Add(36, k[1])).ToArray()).Add(64, 0)
				.Add(63, new[] { new EventBuilder(0).Add(61, 0).Add(62, string.Empty).Add(37, c.partnerDeck) }).Add(0, c.partnerDeck.Length).Add(1, 1)
				.Add(44, new long[c.equips.Length]).Add(243, new long[0]).Add(252, new long[c.avatarEquips.Length]).Add(2, new EventBuilder[0])
				.Add(212, new EventBuilder(0).Add(92, (byte)1).Add(154, new EventBuilder(0)));
			return new EventBuilder(EvStatus).Add(1, 0).Add(224, new[] { status, partner }).ToArray();
		}

		private static byte[] InventoryAllGet(World.Character c)
		{
			var items = new List<EventBuilder>();
			Bag bag = BagOf(c);
			foreach (BagItem item in bag.items)
			{
				items.Add(ItemParameter(item, item.count));
			}
			var bagParam = new EventBuilder(0).Add(35, World.bagMax).Add(16, items.ToArray());
			return new EventBuilder(EvInventoryAllGet).Add(0, bagParam).Add(1, bag.gold).Add(2, bag.gem).Add(3, bag.kariGold).Add(4, bag.casinoMedal).ToArray();
		}

		/// <summary>One FieldEntrant event for each character the world file places on the map (no other player kept apart by the viewer's play mode).</summary>
		private static List<byte[]> FieldEntrants(int mapId, World.Character viewer)
		{
			var events = new List<byte[]>();
			JsonElement map = World.MapOf(mapId);
			JsonElement entrants;
			if (map.ValueKind != JsonValueKind.Object || !map.TryGetProperty("entrants", out entrants))
			{
				return events;
			}
			foreach (JsonElement e in entrants.EnumerateArray())
			{
				if (e.GetProperty("objectType").GetInt32() == ObjUser && Apart(viewer, "entrant-" + e.GetProperty("objectId").GetInt32()))
				{
					continue;
				}
				JsonElement p = e.GetProperty("position");
				var position = new EventBuilder(0).Add(158, p[0].GetSingle()).Add(159, p[1].GetSingle()).Add(160, p[2].GetSingle());
				events.Add(new EventBuilder(EvFieldEntrant).Add(30, e.GetProperty("objectId").GetInt32()).Add(31, e.GetProperty("objectType").GetInt32())
					.Add(91, e.GetProperty("name").GetString()).Add(111, position).Add(113, e.GetProperty("rotationY").GetSingle())
					.Add(102, e.GetProperty("level").GetInt32()).Add(212, new EventBuilder(0).Add(92, (byte)1).Add(154, new EventBuilder(0))).Add(165, e.GetProperty("objectType").GetInt32() == ObjFieldEnemy).ToArray());
			}
			return events;
		}

		/// <summary>The account id of a request's auth parameter (code 200, its identifier under 200).</summary>
		private static string AccountOf(Packet request)
		{
			Packet auth = request.Get<Packet>(200, null);
			return auth == null ? null : auth.Get<string>(200, null);
		}

		private static void WriteFrame(NetworkStream stream, byte[] body)
		{
			lock (stream)
			{
				WriteFrameLocked(stream, body);
			}
		}

		private static void WriteFrameLocked(NetworkStream stream, byte[] body)
		{
			var frame = new byte[4 + body.Length];
			int p = 0;
			Protocol.Serialize(body.Length, frame, ref p);
			Buffer.BlockCopy(body, 0, frame, 4, body.Length);
			stream.Write(frame, 0, frame.Length);
		}

		private static byte[] ReadFrame(NetworkStream stream)
		{
			var head = new byte[4];
			if (!ReadExactly(stream, head))
			{
				return null;
			}
			int p = 0, len;
			Protocol.Deserialize(out len, head, ref p);
			var body = new byte[len];
			return ReadExactly(stream, body) ? body : null;
		}

		private static bool ReadExactly(NetworkStream stream, byte[] b)
		{
			int got = 0;
			while (got < b.Length)
			{
				int n = stream.Read(b, got, b.Length - got);
				if (n <= 0)
				{
					return false;
				}
				got += n;
			}
			return true;
		}
	}
}
