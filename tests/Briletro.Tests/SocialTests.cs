using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Briletro.Tests
{
	// Jobs 26, 33, 37: the community menu (friends, bond, party) from the side panel, and the rules its screens rest on.
	[Collection("GameMain")]
	public class SocialTests
	{
		static Transform _panel;

		// The field's canvas (the side panel's, 14) and its children by number, as the player's tree prints them.
		static GameObject Panel(params int[] path)
		{
			Transform t = _panel;
			foreach (int i in path) t = t.GetChild(i);
			return t.gameObject;
		}

		// A screen of the side panel canvas by name, else the newest one; a list's first item (scroll area, table view, content, item).
		static GameObject Screen(string name = null)
		{
			Transform t = Panel().transform;
			return (name != null ? t.Find(name) : t.GetChild(t.childCount - 1)).gameObject;
		}

		static GameObject FirstItem(GameObject list) { return list.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject; }

		// The current side panel's button n (its collider, the third child).
		static GameObject Side(int n) { return Screen("SidePanelController").transform.GetChild(1).GetChild(n).GetChild(2).gameObject; }

		// A click as the player program delivers it: the hit of the root canvas's camera at the object's screen point (table views check it).
		static void Click(GameObject go)
		{
			Canvas canvas = Panel().transform.parent.GetComponent<Canvas>();
			BaseRaycaster module = Array.Find(UnityEngine.Object.FindObjectsOfType<BaseRaycaster>(), r => r.eventCamera == canvas.worldCamera);
			Vector2 at = module.eventCamera.WorldToScreenPoint(go.transform.position);
			var hit = new RaycastResult { gameObject = go, module = module, screenPosition = at };
			var data = new PointerEventData(EventSystem.current) { position = at, pressPosition = at, pointerCurrentRaycast = hit, pointerPressRaycast = hit, clickCount = 1 };
			data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? go;
			ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
			Play.Frames(30);
		}

		static void Yes(object menu, string popup)
		{
			Click(((UIPopupWindow)Play.Get(menu, popup)).getButton((int)PopupWindowWithNoYes.StateId.Yes).getObjButton().gameObject);
		}

		static string Texts(GameObject go)
		{
			return string.Join("|", Array.ConvertAll(go.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text));
		}

		// The side panel's menu button, then its Friend button: the community menu (friend, bond and party buttons).
		static CommunityMenuMain OpenCommunity(GameMain main, FieldMain field)
		{
			_panel = field.fieldContext.uiField.getCanvasManager().canvasTransform;
			Play.Until(main, () => _panel.Find("RawImageButton(Clone)") != null);
			Transform menu = Panel().transform.Find("RawImageButton(Clone)");	// the field's first button: the side panel's
			Click(menu.GetChild(2).gameObject);
			Click(Side(5));
			return field.sceneList.communityMenu;
		}

		[Fact]
		public void FriendTalkShowsTheFriendsUnreadLineAndClosesBackToTheField()
		{
			FieldMain field = Play.ToField(out GameMain main);
			CommunityMenuMain community = OpenCommunity(main, field);
			Click(FirstItem(Screen("SimpleButtonListMenu")));
			string list = Texts(Screen("FriendList"));
			Click(FirstItem(Screen("FriendList").transform.Find("SimpleButtonListMenu").gameObject));
			string talk = Texts(Screen("FriendTalk"));
			Click(Screen("FriendTalk").transform.GetChild(0).GetChild(5).GetChild(2).gameObject);
			Click(Screen("FriendList").transform.GetChild(0).GetChild(5).GetChild(2).gameObject);
			Click(Side(8));
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.NotNull(community);
			Assert.Contains("Beno", list);
			Assert.Contains("Beno|", talk);
			Assert.Contains("你好！今晚一起打副本吗？", talk);
			Assert.Equal(FieldState.WalkNormal, state);
		}

		[Fact]
		public void PartyMemberLeavesAndBondActivityStopsThroughTheServer()
		{
			FieldMain field = Play.ToField(out GameMain main);
			CommunityMenuMain community = OpenCommunity(main, field);
			Click(Side(3));
			Console.WriteLine("DBG1 " + Texts(Screen("SidePanelController")) + " / " + Texts(Screen("SimpleButtonListMenu")));
			Click(FirstItem(Screen("SimpleButtonListMenu")));
			Console.WriteLine("DBG2 " + Texts(Screen()) + " " + field.GetState());
			object party = Play.Get(community, "_partyMenuMain");
			GameObject partyList = Screen();
			string members = Texts(partyList);
			// Rika's own row offers leaving; Yes sends it and the alert tells the result.
			Click(partyList.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(2).gameObject);
			Yes(party, "_confirm");
			string left = Texts(Panel().transform.parent.GetChild(11).gameObject);

			Click(Side(2));
			Click(FirstItem(Screen("SimpleButtonListMenu")));
			object bond = Play.Get(community, "_bondMenuMain");
			string bonds = Texts(Screen("BondList"));
			Click(Screen("BondList").transform.GetChild(1).GetChild(0).GetChild(0).GetChild(9).gameObject);
			Yes(bond, "confirmWindow");
			string stopped = Texts(Panel().transform.parent.GetChild(11).gameObject);
			Play.Stop(main);

			Assert.Contains("Aira|ID：101", members);
			Assert.Contains("Rika|ID：102|战士 Lv1　|退出", members);
			Assert.Contains("已退出队伍。", left);
			Assert.Contains("Dawn|Lv|停止活动", bonds);
			Assert.Contains("已停止在羁绊“Dawn”中的活动。", stopped);
			Assert.False(field.userData.activeBondData.IsActiveBond());
		}
		static FriendParameter Friend(int friendId, int partnerId, FriendState state, int day, int unread = 0)
		{
			var p = new FriendParameter();
			p.BaseParam = new FriendBaseParameter { FriendId = friendId, PartnerId = partnerId, State = state, Name = "f" + friendId };
			p.InOutTime = new DateTimePacket(new DateTime(2026, 1, day).Ticks);
			p.ServerIndex = 0;
			p.UnreadNumber = unread;
			return p;
		}

		[Fact]
		public void FriendListSortsByLastPlayNewestFirstAndTracksMutualFriends()
		{
			var list = new FriendListData();
			list.SetList(new[] { Friend(1, 101, FriendState.Friend, 3), Friend(2, 102, FriendState.Follow, 9), Friend(3, 103, FriendState.Friend, 6, 4) });

			var ui = list.CreateUIList(0, FriendListSortType.InOutDateDesc);
			Assert.Equal(new[] { 2, 3, 1 }, ui.ConvertAll(d => d.FriendID).ToArray());
			Assert.Equal(4, ui[1].UnReadMsgNum);
			Assert.Equal(UIFriendListData.LoginStatus.Logout, ui[0].LoginState);

			// Only mutual friends count, by character id.
			Assert.True(list.IsFriend(101));
			Assert.False(list.IsFriend(102));
			Assert.False(list.IsFriend(999));

			// A relation turned to Refused leaves the list; a new one is added; unread is reset.
			list.UpdateFriend(Friend(1, 101, FriendState.Refused, 3));
			list.UpdateFriend(Friend(4, 104, FriendState.Friend, 1));
			list.SetUnreadNum(3, 0);
			Assert.Null(list.GetByFriendId(1));
			Assert.True(list.IsFriend(104));
			Assert.Equal(0, list.GetByFriendId(3).UnReadNum);
		}

		[Fact]
		public void BlockListAndTalkQueues()
		{
			var block = new UserBlockListData();
			block.SetList(new[] { new CommunityContactBlockParameter { characterId = 7, characterName = "a" } }, 5);
			block.Add(8, "b");
			block.Add(8, "b");
			Assert.True(block.IsContains(7));
			Assert.Equal(2, block.blockList.Count);
			Assert.Equal(5, block.BlockUpperLimit);
			block.Remove(7);
			Assert.False(block.IsContains(7));

			// Talk lines queue per friend and come out in arrival order.
			var talk = new FriendTalkParamData();
			talk.PushData(1, new FriendTalkParam { TalkId = 10 });
			talk.PushData(2, new FriendTalkParam { TalkId = 20 });
			talk.PushData(1, new FriendTalkParam { TalkId = 11 });
			Assert.Equal(10, talk.PopData(1).TalkId);
			Assert.Equal(11, talk.PopData(1).TalkId);
			Assert.Null(talk.PopData(1));
			Assert.Equal(20, talk.PopData(2).TalkId);

			var bondTalk = new BondTalkParamData();
			bondTalk.PushData(new BondTalkParam { BTalkId = 5 });
			bondTalk.ClearParamList();
			Assert.Null(bondTalk.PopData());
		}

		[Fact]
		public void ActiveBondLeaderAndContributionState()
		{
			var active = new ActiveBondData();
			Assert.False(active.IsActiveBond());
			active.Set(12, BondRoleCategory.BOND_LEADER);
			Assert.True(active.IsLeader());
			active.Leave();
			Assert.False(active.IsActiveBond());
			Assert.False(active.IsLeader());

			var packet = new BondContributionInfoEvent { Result = true, needNextZell = 300, needNextPoint = 40 };
			packet.bond = new BondParameter { BondID = 12, Name = "b", BondLevel = 2, MaxBondLevel = 5, MemberCount = 3, MemberMax = 10, TotalContribution = 900, TotalPoint = 60 };
			var bond = new BondData();
			bond.FromPacket(packet);
			Assert.Equal(2, bond.bondLevel);
			Assert.Equal(900, bond.totalContribution);
			Assert.Equal(300, bond.needNextZell);
			Assert.Equal(40, bond.needNextPoint);
		}
	}
}
