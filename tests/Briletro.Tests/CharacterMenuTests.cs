using Briletro;
using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Jobs 13, 21: what the status menu asks the server stand-in at its start (status, job list, mood), read by the client's own packets.
	[Collection("GameServer")]
	public class CharacterMenuTests
	{
		class SoundHost : MonoBehaviour { }

		static T Ask<T>(PeerConnection peer, RequestPacketBase req, EventCode code) where T : EventPacketBase, new()
		{
			var queue = new EventPacketQueue();
			Assert.True(peer.Send(req));
			T ev = null;
			NetworkTests.Pump(peer, queue, () => (ev = queue.PopEventPacket<T>(code)) != null);
			Assert.NotNull(ev);
			return ev;
		}

		[Fact]
		public void StatusMenuStartDataComesFromTheWorldAndTheMoodIsKept()
		{
			PeerConnection peer = NetworkTests.Connect();
			NetworkTests.Check(peer, "player1");
			StatusEvent status = Ask<StatusEvent>(peer, new EnterFieldReq(1001), EventCode.Status);
			JobListEvent jobs = Ask<JobListEvent>(peer, new JobListReq(), EventCode.JobList);
			MyMoodEvent changed = Ask<MyMoodEvent>(peer, new FriendMoodChangeReq("你好"), EventCode.MyMood);
			OtherMoodEvent mood = Ask<OtherMoodEvent>(peer, new OtherMoodReq(101), EventCode.OtherMood);
			peer.DisconnectNow();
			GameServer.Server.Stop();

			// the party's status as the field keeps it: a current skill deck and equip slots, so the parameters can be calculated
			Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "briletro-charmenu-" + System.Guid.NewGuid().ToString("N"));
			Hardware.Initialize(new HardwareInitParam { entryPoint = new GameObject("GameMain").AddComponent<SoundHost>() });
			GlobalData.Initialize(new LegacyUICreatorResources());
			SaveData saveData = GlobalData.saveData;
			CharacterData player = saveData.GetPlayer();
			player.id = status.playerStatuses[0].characterId;
			player.status = new CharacterStatus();
			player.status.FromPacket(status.playerStatuses[0]);
			player.status.CalculateParameterAll(GlobalData.masterDatas, saveData, new ItemBag());
			Assert.Equal(101, player.id);
			Assert.Equal("战士", GlobalData.masterDatas.masterJobData.GetById(player.status.growth.jobId).jobName);
			Assert.Equal(6, player.status.statusSkill.GetCurrentSkillDeck().skillIds.Length);
			Assert.NotNull(status.playerStatuses[0].avatarLook.humanAvatar);

			// the job list ends the status menu's first request: every world job, the current one at its level
			player.status.jobData.FromPacket(jobs);
			Assert.False(player.status.jobData.updateJobList);
			Assert.Equal(new[] { 1, 2, 3 }, System.Array.ConvertAll(player.status.jobData.jobList, j => j.jobId));

			Assert.Equal("你好", changed.Message);
			Assert.Equal("你好", mood.Mood);
			Assert.Equal(1, mood.JobId);
			GlobalData.Terminate();
		}
	}
}
