using Briletro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Briletro.Tests
{
	// Jobs 13, 21: what the status menu asks the server stand-in at its start (status, job list, mood), read by the client's own packets.
	[Collection("GameServer")]
	public class CharacterMenuTests
	{
		static Text Showing(string text)
		{
			foreach (var t in Object.FindObjectsOfType<Text>()) if (t.text == text && t.gameObject.activeInHierarchy) return t;
			return null;
		}

		// Job 13 from the side panel: the status page (profile, money), the equip page's weapon slot lists the bag's sword,
		// a touch previews on the model and 装备 equips (the server keeps it); Back closes the menu to the field.
		[Fact]
		public void StatusMenuShowsTheProfileAndTheEquipPageListsTheBag()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.SideMenu(field, "状态");
			Play.Until(main, () => field.sceneList.statusMenu != null && Play.Get(field.sceneList.statusMenu, "_state").ToString() == "Update");
			Play.Frames(10);
			bool profile = Showing("Rika") != null && Showing("1,000") != null;
			Play.ClickText("装备");
			Play.Frames(10);
			Play.Click(GameObject.Find("UIEquipPartsMenu").transform.GetChild(0).GetChild(2).gameObject);	// the weapon slot
			Play.Frames(10);
			Text sword = Showing("铁剑");
			Play.Click(GameObject.Find("EquipTabWindow").transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject);	// its row
			Play.Frames(10);
			Play.Click(GameObject.Find("EquipTabWindow").transform.GetChild(3).GetChild(2).gameObject);	// 装备
			Play.Frames(20);
			long weapon = field.saveData.GetCharacterStatus(field.saveData.GetPlayer().id).equipData.itemUniqueIds[0];
			string slot = GameObject.Find("UIEquipPartsMenu").transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
			long serverWeapon = GameServer.Server.World.FindCharacter("norvelinpf_13800000001").equips[0];
			Play.ClickText("返回");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.True(profile);
			Assert.NotNull(sword);
			Assert.Equal(3, weapon);	// the sword's unique id: its place in the world's bag
			Assert.Equal("铁剑", slot);
			Assert.Equal(3, serverWeapon);
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// Job 21 as the job NPC's script starts it (ScriptEventPlayer.CallJobChange): the first-time guide, the job list
		// of rank 1 (no change button on the current job), 魔法师 confirmed with Yes; the server keeps the new job.
		[Fact]
		public void JobChangeFromTheNpcScriptChangesTheJob()
		{
			FieldMain field = Play.ToField(out GameMain main);
			field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			field.sceneDirector.TransitionJobChangeMenuMode();
			Play.Until(main, () => Showing("×") != null);
			Play.ClickText("×");
			Play.Frames(10);
			Play.ClickText("转职列表");
			Play.Until(main, () => Showing("魔法师") != null);
			Play.Frames(10);
			bool currentJobButton = Showing("战士").transform.parent.GetChild(2).gameObject.activeSelf;
			Play.Click(Showing("魔法师").transform.parent.GetChild(2).gameObject);	// the row's change button
			Play.Until(main, () => Showing("要转职为魔法师吗？") != null);
			Play.Frames(10);
			Text yes = Showing("是");
			Play.Click(yes.transform.parent.GetChild(yes.transform.GetSiblingIndex() - 2).gameObject);	// the label's button
			System.Func<int> job = () => field.saveData.GetCharacterStatus(field.saveData.GetPlayer().id).growth.jobId;
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && job() != 1, 120);
			FieldState state = field.GetState();
			int serverJob = GameServer.Server.World.FindCharacter("norvelinpf_13800000001").jobId;
			Play.Stop(main);

			Assert.False(currentJobButton);
			Assert.Equal(2, job());
			Assert.Equal(2, serverJob);
			Assert.Equal(FieldState.WalkNormal, state);
		}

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
