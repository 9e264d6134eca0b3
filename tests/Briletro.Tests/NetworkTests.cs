/*
 * These helpers start the game server on a loopback port, connect a TCP peer and pump sends and
 * receives until a condition holds or five seconds pass. Check asks for an account's character
 * list and returns the reply. OtherOnMap opens a second player on map 1001. The tests stop the
 * server and then assert what came back from the list check and from entering a field.
 */
using System.Diagnostics;
using Briletro;
using Xunit;

namespace Briletro.Tests
{
	[Collection("GameServer")]
	public class NetworkTests
	{
		internal static PeerConnection Connect()
		{
			// Port 0 lets the operating system choose a free port, so the address is read back
			// from the server after start.
			GameServer.Server.Start("127.0.0.1:0");
			var peer = new PeerConnection(GameServer.Server.Address, "Likoi.Server", NetworkProtocol.Tcp);
			var queue = new EventPacketQueue();
			// The wait also ends on an error, so the assert that follows fails at once rather than
			// after the timeout.
			Pump(peer, queue, () => peer.Connected || peer.ErrorHasOccurred);
			Assert.True(peer.Connected);
			return peer;
		}

		// Another player (player1's character, or the account's) entering map 1001 on another connection; pump sends what it
		// queued and takes what came into queue.
		internal static PeerConnection OtherOnMap(EventPacketQueue queue, out System.Func<bool> pump, string account = "player1")
		{
			var other = new PeerConnection(GameServer.Server.Address, "Likoi.Server", NetworkProtocol.Tcp);
			Pump(other, queue, () => other.Connected);
			Check(other, account);
			other.Send(new EnterFieldReq(1001));
			// This always returns false, so when given to Pump as the done test it keeps pumping
			// until the five-second limit.
			pump = () => { other.FlushSendBuffer(); other.ReceiveBuffer(queue); return false; };
			return other;
		}

		internal static void Pump(PeerConnection peer, EventPacketQueue queue, System.Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			// Timing out does not fail here; callers assert on what arrived, such as a null event.
			while (!done() && watch.ElapsedMilliseconds < 5000)
			{
				peer.FlushSendBuffer();
				peer.ReceiveBuffer(queue);
				System.Threading.Thread.Sleep(5);
			}
		}

		internal static CharacterListEvent Check(PeerConnection peer, string account)
		{
			var queue = new EventPacketQueue();
			Assert.True(peer.Send(new CharacterListReq(new AuthReqParameter(AuthMethod.GarnorexAuthAndroid, account, PlatformType.Android, GarnorexAuthOrigin.Android))));
			CharacterListEvent ev = null;
			// PopEventPacket gives null until the reply has arrived, and the assignment inside the
			// lambda keeps the event once it has.
			Pump(peer, queue, () => (ev = queue.PopEventPacket<CharacterListEvent>(EventCode.CharacterList)) != null);
			Assert.NotNull(ev);
			return ev;
		}

		[Fact]
		public void CheckTellsAccountWithAndWithoutCharacterApart()
		{
			PeerConnection peer = Connect();
			CharacterListEvent with = Check(peer, "player1");
			CharacterListEvent without = Check(peer, "newcomer");
			peer.DisconnectNow();
			GameServer.Server.Stop();

			Assert.True(with.result);
			Assert.Equal("c-0001", with.originalId);
			Assert.Equal(1001, with.mapId);
			Assert.False(without.result);
			// An account with no character comes back with an empty id, not null.
			Assert.Equal(string.Empty, without.originalId);
		}

		[Fact]
		public void FieldEntryBringsTheMapsEntrantsAndTheBag()
		{
			PeerConnection peer = Connect();
			Check(peer, "player1");
			var queue = new EventPacketQueue();
			Assert.True(peer.Send(new EnterFieldReq(1001)));
			// Four events are awaited before the needed ones are popped by code, so their order of
			// arrival does not matter.
			Pump(peer, queue, () => queue.EventList.Count >= 4);
			peer.DisconnectNow();
			GameServer.Server.Stop();

			EnterFieldEvent entered = queue.PopEventPacket<EnterFieldEvent>(EventCode.EnterField);
			InventoryAllGetEvent inventory = queue.PopEventPacket<InventoryAllGetEvent>(EventCode.InventoryAllGet);
			FieldEntrantEvent entrant = queue.PopEventPacket<FieldEntrantEvent>(EventCode.FieldEntrant);
			Assert.True(entered.entered);
			Assert.Equal(1001, entered.mapId);
			Assert.Equal(18, inventory.itemBag.itemDatas.Length);	// the world file's bag
			Assert.Equal(100001, inventory.itemBag.itemDatas[0].itemId);
			Assert.Equal(1000, inventory.gold);
			Assert.Equal("Beno", entrant.name);
			Assert.Equal(ObjectType.User, entrant.objectType);
			Assert.Equal(3.0f, entrant.position.x);
		}
	}
}
