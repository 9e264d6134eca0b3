// Stand-in for the game's server: the world and system menus' requests (world map, warps, play mode, logout).
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqTraveledWorldMapList = 87, ReqLogout = 93, ReqReplaceField = 95, ReqNewReplaceField = 96, ReqSoloMode = 204;
		private const byte EvTraveledWorldMapList = 74, EvSoloMode = 134, EvLogout = 193, EvReplaceField = 195;

		// the maps each character has been on while the server runs (the map it started on counts)
		private static readonly Dictionary<string, List<int>> _traveled = new Dictionary<string, List<int>>();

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
					lock (World)
					{
						if (warp.ValueKind == JsonValueKind.Object && World.gold >= warp.GetProperty("fare").GetInt32())
						{
							World.gold -= warp.GetProperty("fare").GetInt32();
							paid = true;
						}
					}
					events.Add(new EventBuilder(EvReplaceField).Add(1, paid).Add(41, World.gold).ToArray());
					if (paid)
					{
						EnterMap(c, warp.GetProperty("mapId").GetInt32(), events);
					}
					break;
				}
			case ReqReplaceField:
				// a warp to a map (WarpPlayer, a quest event's way out): to a map the world has
				if (World.ChannelOf(request.GetInt(17)) != 0)
				{
					events.Add(new EventBuilder(EvReplaceField).Add(1, true).Add(41, World.gold).ToArray());
					EnterMap(c, request.GetInt(17), events);
				}
				break;
			case ReqLogout:
				events.Add(new EventBuilder(EvLogout).ToArray());
				break;
			case ReqSoloMode:
				events.Add(new EventBuilder(EvSoloMode).Add(210, request.Get<byte>(210, 0)).ToArray());
				break;
			}
		}

		private static List<int> Traveled(World.Character c)
		{
			lock (_traveled)
			{
				List<int> maps;
				if (!_traveled.TryGetValue(c.originalId, out maps))
				{
					_traveled[c.originalId] = maps = new List<int>();
				}
				if (!maps.Contains(c.mapId))
				{
					maps.Add(c.mapId);
				}
				return maps;
			}
		}

		/// <summary>Moves the character to the map and answers as a field entry does: the entry and the map's characters.</summary>
		private static void EnterMap(World.Character c, int mapId, List<byte[]> events)
		{
			Traveled(c);
			c.mapId = mapId;
			Traveled(c);
			events.Add(new EventBuilder(EvEnterField).Add(221, true).Add(17, mapId).Add(0, World.ChannelOf(mapId)).ToArray());
			events.AddRange(FieldEntrants(mapId));
		}
	}
}
