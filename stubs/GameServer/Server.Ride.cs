// Stand-in for the game's server: the ridden mount in the field, the harvest on its back, and the ride menu's limit break and looks.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		private const byte RideLimitBreakOp = 4, RidingInfo = 6, RideOpenLook = 7, RideSetLook = 8, RideHarvestInfo = 9, RideGetHarvest = 10;
		private const byte RideNotFoundItem = 3, RideLimitBreakCountOver = 4, RideNotFoundLook = 7, RideHarvestTimeLimit = 9;
		private const int ObjPet = 13, TradeCharacterRide = 1, MountObjectIds = 1000000;
		private const float RideHarvestReach = 1.5f;

		/// <summary>
		/// The ridden mount as the field shows it: riding, a Pet entrant at the rider (parent: the rider, look: the mount's) and
		/// the rider's RidingInfo naming it; off, RidingInfo 0 and the mount leaving.
		/// </summary>
		private static List<byte[]> Mount(World.Character c)
		{
			var events = new List<byte[]>();
			int[] ride = c.rides.Find(r => r[0] == c.activeRide);
			int mount = c.riding && ride != null ? MountObjectIds + c.objectId : 0;
			if (mount != 0)
			{
				float[] p = c.position ?? new float[3];
				var position = new EventBuilder(0).Add(158, p[0]).Add(159, p[1]).Add(160, p[2]);
				events.Add(new EventBuilder(EvFieldEntrant).Add(30, mount).Add(31, (byte)ObjPet).Add(111, position).Add(113, c.rotationY)
					.Add(3, c.objectId).Add(4, new EventBuilder(0).Add(0, mount).Add(1, ride[3])).ToArray());
			}
			events.Add(new EventBuilder(EvCharacterRide).Add(1, RidingInfo).Add(2, RideSuccess).Add(7, mount).ToArray());
			if (mount == 0)
			{
				events.Add(new EventBuilder(EvFieldLeaving).Add(30, MountObjectIds + c.objectId).Add(31, (byte)ObjPet).ToArray());
			}
			return events;
		}

		/// <summary>
		/// A riding character's move within reach of one of its map's ride harvest points (world.json maps rideHarvests: position,
		/// items, minutes) offers that harvest once a ride: its items and the time limit it may be taken until. Null: none.
		/// </summary>
		public static byte[] RideHarvestNear(World.Character c)
		{
			// each move asks: the map is looked up only for a rider who may still harvest
			if (c == null || !c.riding || c.rideHarvest != 0 || c.position == null)
			{
				return null;
			}
			JsonElement map = World.MapOf(c.mapId), points;
			if (map.ValueKind != JsonValueKind.Object || !map.TryGetProperty("rideHarvests", out points))
			{
				return null;
			}
			foreach (JsonElement point in points.EnumerateArray())
			{
				float dx = point.GetProperty("position")[0].GetSingle() - c.position[0], dz = point.GetProperty("position")[2].GetSingle() - c.position[2];
				if (dx * dx + dz * dz <= RideHarvestReach * RideHarvestReach)
				{
					c.rideHarvest = System.DateTime.UtcNow.AddMinutes(Int(point, "minutes")).Ticks;
					c.rideHarvestItems = Pairs(point, "items");
					var items = c.rideHarvestItems.ConvertAll(x => ItemParameter(new BagItem { id = x[0] }, x[1]));
					return new EventBuilder(EvCharacterRide).Add(1, RideHarvestInfo).Add(2, RideSuccess).Add(4, items.ToArray()).Add(6, new EventBuilder(0).Add(230, c.rideHarvest)).ToArray();
				}
			}
			return null;
		}

		/// <summary>
		/// The ride menu's requests and the harvest: a limit break takes the next step's gold and items (world.json rideLimitBreaks,
		/// as the client's master/ride_limit_break); opening a look takes its item (world.json rideLooks) and adds it to the mount's
		/// opened looks (world.json rides: after the look in use); setting a look takes an opened one; the harvest offered gives its
		/// items until its time limit, once. Each answers with the mounts and, when the bag changed, its update. Opening a mount
		/// (no mount of master/ride_character is to be opened) has no answer.
		/// </summary>
		private static void RideMenu(World.Character c, byte op, Packet request, List<byte[]> events)
		{
			if (op != RideLimitBreakOp && op != RideOpenLook && op != RideSetLook && op != RideGetHarvest)
			{
				return;
			}
			int[] ride = c.rides.Find(r => r[0] == request.GetInt(1));
			int lookId = request.GetInt(3);
			long[] uniqueIds = System.Array.ConvertAll(request.Get<object[]>(2, new object[0]), v => System.Convert.ToInt64(v));
			var ev = new EventBuilder(EvCharacterRide).Add(1, op);
			Bag bag = BagOf(c);
			lock (bag)
			{
				if (op == RideGetHarvest)
				{
					if (c.rideHarvest < System.DateTime.UtcNow.Ticks)
					{
						events.Add(ev.Add(2, RideHarvestTimeLimit).ToArray());
						return;
					}
					c.rideHarvest = -1;
					var get = new List<EventBuilder>();
					var change = new List<EventBuilder>();
					foreach (int[] x in c.rideHarvestItems)
					{
						PutItem(bag, x[0], x[1], change, get);
					}
					events.Add(ev.Add(2, RideSuccess).ToArray());
					events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, TradeCharacterRide).Add(70, 0)
						.Add(72, new EventBuilder(0).Add(44, get.ToArray())).Add(74, new EventBuilder(0).Add(44, change.ToArray())).ToArray());
					return;
				}
				if (ride == null)
				{
					events.Add(ev.Add(2, RideNotFoundCharacter).ToArray());
					return;
				}
				if (op == RideSetLook)
				{
					if (lookId != ride[3] && !ride.Skip(4).Contains(lookId))
					{
						events.Add(ev.Add(2, RideNotFoundLook).ToArray());
						return;
					}
					ride[3] = lookId;
					events.Add(Rides(c, op));
					return;
				}
				JsonElement cost = op == RideLimitBreakOp ? World.Table("rideLimitBreaks").FirstOrDefault(r => Int(r, "step") == ride[2] + 1)
					: World.Table("rideLooks").FirstOrDefault(r => Int(r, "mountId") == ride[0] && Int(r, "lookId") == lookId && !ride.Skip(4).Contains(lookId));
				if (cost.ValueKind != JsonValueKind.Object)
				{
					events.Add(ev.Add(2, op == RideLimitBreakOp ? RideLimitBreakCountOver : RideNotFoundLook).ToArray());
					return;
				}
				BagItem item = bag.items.Find(i => uniqueIds.Contains(i.uniqueId) && i.id == Int(cost, "itemId"));
				if (item == null || item.count < Int(cost, "count") || bag.gold < Int(cost, "gold"))
				{
					events.Add(ev.Add(2, RideNotFoundItem).ToArray());
					return;
				}
				bag.gold -= Int(cost, "gold");
				item.count -= Int(cost, "count");
				if (item.count <= 0)
				{
					bag.items.Remove(item);
				}
				if (op == RideLimitBreakOp)
				{
					ride[2]++;
				}
				else
				{
					c.rides[c.rides.IndexOf(ride)] = ride.Append(lookId).ToArray();
				}
				events.Add(Rides(c, op));
				events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, TradeCharacterRide).Add(70, 0)
					.Add(73, new EventBuilder(0).Add(41, Int(cost, "gold")).Add(44, new[] { ItemParameter(item, Int(cost, "count")) })).ToArray());
			}
		}
	}
}
