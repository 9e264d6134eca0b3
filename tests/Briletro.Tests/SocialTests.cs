using System;
using Xunit;

namespace Briletro.Tests
{
	// Jobs 26, 33: the rules the community and bond screens rest on.
	public class SocialTests
	{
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
