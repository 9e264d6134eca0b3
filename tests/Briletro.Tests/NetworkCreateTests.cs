/*
 * Creates a character online for an account that has none, then checks that a second
 * character-list request finds it on map 1001.
 */
using Briletro;
using Xunit;

namespace Briletro.Tests
{
	/// <summary>
	/// xUnit runs tests in the same collection one at a time, which these need because they share
	/// the static GameServer.Server.
	/// </summary>
	[Collection("GameServer")]
	public class NetworkCreateTests
	{
		[Fact]
		public void OnlineCreationRegistersCharacterAndSecondCheckFindsIt()
		{
			PeerConnection peer = NetworkTests.Connect();
			// The account must start without a character, or the later check proves nothing.
			Assert.False(NetworkTests.Check(peer, "maker").result);

			var queue = new EventPacketQueue();
			var auth = new AuthReqParameter(AuthMethod.GarnorexAuthAndroid, "maker", PlatformType.Android, GarnorexAuthOrigin.Android);
			Assert.True(peer.Send(new CreateCharacterReq("Mio", new HumanAvatarPacket(), auth)));
			CreateCharacterEvent created = null;
			NetworkTests.Pump(peer, queue, () => (created = queue.PopEventPacket<CreateCharacterEvent>(EventCode.CreateCharacter)) != null);
			CharacterListEvent again = NetworkTests.Check(peer, "maker");
			// Disconnect and stop come before the asserts, so a failing assert does not leave the
			// server running for the next test.
			peer.DisconnectNow();
			GameServer.Server.Stop();

			Assert.True(created.result);
			Assert.True(again.result);
			Assert.Equal(1001, again.mapId);
		}
	}
}
