using Briletro;
using Xunit;

namespace Briletro.Tests
{
	[Collection("GameServer")]
	public class WorldMenuTests
	{
		// Job 17: a warp the map does not offer is refused, one it offers is paid for and enters the new map, which then
		// counts among the maps travelled
		[Fact]
		public void WarpIsPaidMovesToTheMapAndCountsAsTravelled()
		{
			PeerConnection peer = NetworkTests.Connect();
			NetworkTests.Check(peer, "norvelinpf_13800000001");
			var queue = new EventPacketQueue();
			peer.Send(new EnterFieldReq(1001));
			NetworkTests.Pump(peer, queue, () => queue.PopEventPacket<EnterFieldEvent>(EventCode.EnterField) != null);
			queue.EventList.Clear();

			peer.Send(new NewReplaceFieldReq(1));
			ReplaceFieldEvent refused = null;
			NetworkTests.Pump(peer, queue, () => (refused = queue.PopEventPacket<ReplaceFieldEvent>(EventCode.ReplaceField)) != null);
			peer.Send(new NewReplaceFieldReq(2));
			ReplaceFieldEvent paid = null;
			EnterFieldEvent entered = null;
			NetworkTests.Pump(peer, queue, () => (paid = paid ?? queue.PopEventPacket<ReplaceFieldEvent>(EventCode.ReplaceField)) != null
				&& (entered = queue.PopEventPacket<EnterFieldEvent>(EventCode.EnterField)) != null);
			peer.Send(new TraveledWorldMapListReq());
			TraveledWorldMapListEvent traveled = null;
			NetworkTests.Pump(peer, queue, () => (traveled = queue.PopEventPacket<TraveledWorldMapListEvent>(EventCode.TraveledWorldMapList)) != null);
			peer.DisconnectNow();
			GameServer.Server.Stop();

			Assert.False(refused.success);
			Assert.Equal(1000, refused.AfterGold);
			Assert.True(paid.success);
			Assert.Equal(900, paid.AfterGold);
			Assert.Equal(1002, entered.mapId);
			Assert.Equal(new[] { 1001, 1002 }, traveled.TraveledMapIds);
		}
	}
}
