// Stand-in for the game's server: the social menus' requests (friends and friend talk, party, bond, trade and duel with
// another player), answered from world.json and what the player changes while the server runs. The other player of a
// trade or duel (a map's entrant) is played by the server: he accepts, offers the first item of his bag and confirms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqPartyList = 3, ReqPartyLeave = 4, ReqFriendRelation = 235, ReqFriendTalk = 236, ReqFriendPastLog = 239, ReqFriendUnreadLog = 240, ReqFriendMakeAlreadyRead = 242;
		private const byte EvPartyList = 3, EvPartyLeave = 4, EvFriendTalkList = 240, EvFriendDifference = 241, EvFriendTalkPushNotice = 243;
		// FriendAttract (its partner id 2) is answered as FriendDifference or FriendRefusal (request 1 Attract; 3 no such partner, 9 already a friend)
		private const byte ReqFriendAttract = 234, EvFriendRefusal = 242, FriendRequestAttract = 1, FriendPartnerMissing = 3, FriendAlreadyRegistered = 9;
		private const byte FriendRequestRelation = 2, FriendRequestTalk = 3, FriendStateRefused = 0, FriendFailure = 5, TalkSpeaker = 0, TalkUnread = 1, TalkRead = 2;
		private const byte FriendStateFollower = 2, FriendStateFollow = 3;
		private const byte PartySuccess = 1, PartyNotFound = 2, PartyNotFoundPlayer = 3, PartyFull = 4, PartyAlreadyJoined = 5, PartyIsBusy = 6;
		// the party invite of another player on the map (target 0), answered with its result (0); a connected player is told of it
		// (PartyInfo: party 0, inviter 1 and 2, PartyNotifyType 3) and answers it (PartyJoin: answer 0, party 1; its result 0, inviter's name 1)
		private const byte ReqPartyInvite = 5, EvPartyInvite = 5, ReqPartyJoin = 6, EvPartyJoin = 6, EvPartyInfo = 72, PartyCancel = 7;
		private const int PartyNotifyJoin = 1, PartyNotifyExpulsion = 2, PartyNotifyLeave = 3, PartyNotifyInvite = 5, WorldPartyId = 1;
		private const byte ReqBondLeave = 182, ReqBondMyList = 183, ReqBondDetail = 184, ReqBondChangeActive = 185;
		private const byte EvBondLeave = 182, EvBondMyList = 183, EvBondDetail = 184, EvBondChangeActive = 185;
		// results of the bond answers (0 success; 2 no such bond, 3 not a member; the list's 2: in no bond); the max number of bonds one belongs to
		private const int BondSuccess = 0, BondNotFound = 2, BondNotMember = 3, BondAffiliationMax = 1, MyListNotAffiliation = 2;
		// the bond invite (target 0, bond 1) and its answer's results (BondInviteResponseResult); a connected player is told (BondInvite: bond
		// 1, name 2) and answers (BondConfirm: bond 0, join 1; its result 0); a bond created (name 1; its result 1)
		private const byte ReqBondInvite = 186, EvBondInviteResponse = 190, EvBondInvite = 186, ReqBondConfirm = 187, EvBondConfirm = 187, ReqBondCreate = 180, EvBondCreate = 180;
		private const int ConfirmSuccess = 0, ConfirmMyLimit = 1, ConfirmCancel = 2, ConfirmBondLimit = 4, ConfirmServerBusy = 5, CreateSuccess = 0, CreateExists = 1, CreateLimit = 2;
		private const int InviteSuccess = 0, InviteNotFound = 1, InviteNotAffiliation = 2, InviteTargetAffiliate = 3, InviteNotLeader = 5, InviteBondLimit = 6;
		// the bond's notes (list: bond 1; post: bond 1, text 2), its auto invite mode (bond 1, AutoBondModeChangeType 2: 0 off, 1 on,
		// 2 ask), its applicants, its contribution (info: bond 0; gold given: 0) and the answers' results
		private const byte ReqBondNotePost = 71, ReqBondNoteList = 72, ReqAutoBondMode = 74, ReqBondApplicants = 171, ReqBondContribution = 175, ReqBondContributionInfo = 176;
		private const byte EvBondNoteList = 86, EvBondNoteInfo = 87, EvBondRecruitment = 170, EvBondApplicants = 171, EvBondContribution = 175, EvBondContributionInfo = 176;
		private const byte AutoBondAsk = 2, RecruitmentSuccess = 0, BondRecruitmentNoRight = 3, BondRecruitmentNotRecruited = 4;
		// a player's ask for a bond (AutoBondInvite: BondApplicationResult 1, the bond offered 2), a leader's answer to an applicant (bond 1,
		// character 2, taken in 3; its result 1)
		private const byte ReqAutoBondApplication = 73, EvAutoBondInvite = 73, ReqBondApplicationApproval = 172, EvBondApplicationApproval = 172;
		private const byte ApplicationSuccess = 0, ApplicationAlreadyBelong = 1, ApplicationBondLimit = 2, ApplicationMembersLimit = 4, ApplicationNotRecruited = 10, ApplicationNotApplied = 11;
		private const int LevelUpSuccess = 0, LevelUpMax = 1, LevelUpNotFound = 2;
		// the items given to a bond for its points (the items and stacks 0) and the answer's results
		private const byte ReqBondDonationPoint = 167, EvBondDonationPoint = 167;
		private const int DonationSuccess = 0, DonationNotFound = 2, DonationBusy = 3;
		// a leader's role change of a member (bond 0, target 1) and removal (target 0, bond 1), and their results
		private const byte ReqBondModifyRole = 181, ReqBondExpulsion = 188, EvBondModifyRole = 181, EvBondExpulsion = 188;
		private const int RoleAppointed = 0, RoleDismissed = 1, RoleNotAffiliation = 4, RoleTargetNotAffiliate = 5, RoleNotLeader = 6;
		private const int ExpelSuccess = 0, ExpelNotFound = 2, ExpelNotAffiliation = 3, ExpelTargetNotAffiliation = 4, ExpelNotLeader = 5;
		private const byte ReqTryPvPBattle = 142, ReqDealingStart = 225, ReqDealingProgress = 226, ReqDealingItemChoice = 227;
		private const byte EvApplyPvPBattleInfo = 145, EvExitField = 130, EvDealingState = 225, EvDealingRefusal = 226;
		// a connected player asked for a duel (ApplyPvPBattle: the challenger 0) answers it (ApplyPvPBattleReason 0)
		private const byte ReqApplyPvPBattle = 143, EvApplyPvPBattle = 144;
		// deal states and answers as the client numbers them; the inventory trade type of a deal; duel answers
		private const int DealCancel = -1, DealItemChoice = 3, DealExecute = 5, DealCompletion = 7, DealingTradeType = 100;
		private const int DealClaimant = 1, DealDifferentTrade = 8, DealPartnerMissing = 9;
		private const byte DealCancelRequest = 1, DealCancelDontHaveItem = 6, PvPCancel = 0, PvPSuccess = 1, ObjOtherPlayer = 1;
		private const int DealApproval = 1;
		// the battle regulation of a duel (BattleRegulationFlag.PvPBattle, EscapeDisabled: a duel is not escaped)
		private const int PvPRegulation = 1 << 15 | 1 << 7;
		// the assistant application (its code 1: AssistantReqCode 0 apply, 1 cancel) and its answers (AssistanEventCode); a call for help
		// (the same codes) matches a waiting assistant (AssistantMatching: map 1, position 2, rotation 3, boss 4, who calls 5), told when the
		// battle he came for is over
		private const byte ReqAssistantApplication = 140, AssistantApply = 0, AssistantAccepted = 0, AssistantCancel = 1;
		private const byte ReqAssistantRecruitment = 141, EvAssistantMatching = 142, EvAssistantTargetBattleFinished = 143;
		private const byte ReqRaidRanking = 22, ReqRaidReward = 23, ReqRaidListCount = 24;
		// raid answers (RaidRewardEvent.RequestSuccess) and a reward's receive states (RaidRewardParameter.ReceivesStatus)
		private const byte RaidSuccess = 0, RaidNotFound = 1, RaidInvalidStatus = 2, RaidStayReceive = 1, RaidDone = 5;
		// the group finder's request and answer (its operation 0 as GroupFinderOperationCode, the results and states as the client numbers
		// them); entering the content is asked with EnterRoom; the seconds a formed group's members have to fix their entry
		private const byte ReqGroupFinder = 13, EvGroupFinder = 13, ReqEnterRoom = 157, GfEntry = 1, GfEntryCancel = 2, GfFix = 3, GfFixCancel = 4, GfStateInfo = 5, GfContentExit = 6;
		private const byte GfFailure = 0, GfChangeWaitMatching = 1, GfChangeEnterField = 2, GfCancelOwn = 3, GfCancelOther = 4, GfNone = 0, GfSelectionFix = 1, GfWaitingOther = 2, GfExitField = 3;
		private const int GfFixSeconds = 40;
		// the group battle's request and event (GroupBattleOperationCode 0: 1 points, 2 ranking) and its reward's trade type
		private const byte ReqGroupBattle = 2, EvGroupBattle = 2, GbPoint = 1, GbGetRanking = 2;
		private const int GroupBattleRewardType = 51;

		private class Dealing
		{
			public int id, state;
			public World.Character partner;
			public Packet offer;
			// a connected partner's account and his side of the deal (null: the server plays him); whether this side chose and confirmed
			public string partnerAccount;
			public Dealing other;
			public bool chosen, confirmed;
		}

		// per character (original id): the running deal; the map's other players as characters with bags (by object id)
		private static readonly Dictionary<string, Dealing> _deals = new Dictionary<string, Dealing>();
		private static readonly Dictionary<int, World.Character> _others = new Dictionary<int, World.Character>();
		private static int _nextDealId = 1;

		private class Duel
		{
			public World.Character other;
			public int hitPoint, otherHitPoint, otherLevel;
			// a connected other player's account: his own duel shares the hit points and ends with this one
			public string otherAccount;
			// the current deck's skills not on the panels (as a symbol battle's)
			public List<int> deck;
		}

		// per character (original id): the duel being fought on the PvP field
		private static readonly Dictionary<string, Duel> _duels = new Dictionary<string, Duel>();
		// the duels asked of connected players not answered yet (by account: the asker's account)
		private static readonly Dictionary<string, string> _duelAsks = new Dictionary<string, string>();

		private class Talk
		{
			public long id;
			public string message;
			public byte state;
			public long ticks;
		}

		// per character (original id): talk lines by friend id, friend ids the player removed
		private static readonly Dictionary<string, Dictionary<int, List<Talk>>> _talks = new Dictionary<string, Dictionary<int, List<Talk>>>();
		private static readonly Dictionary<string, HashSet<int>> _unfriended = new Dictionary<string, HashSet<int>>();
		// characters (original ids) waiting as assistants for another player's battle; the assistants matched (by account: who called them)
		private static readonly HashSet<string> _assistants = new HashSet<string>();
		private static readonly Dictionary<string, string> _assisting = new Dictionary<string, string>();
		// per character (original id): the raids whose rewards were taken
		private static readonly Dictionary<string, HashSet<long>> _raidsTaken = new Dictionary<string, HashSet<long>>();
		// a bond as the players change it, the world's (world.json bond) or one they created: its members (original ids; the first leads;
		// another player on a map: entrant-id), the members a leader appointed leaders too, its level, the gold and points given to it,
		// the notes posted (after world.json's), its auto invite mode and the players who asked for it while it did not recruit on its own
		private class BondRecord
		{
			public int id;
			public string name;
			public List<string> members = new List<string>();
			public HashSet<string> leaders = new HashSet<string>();
			public int level;
			public long zell, points;
			public List<EventBuilder> notes = new List<EventBuilder>();
			public bool autoInvite;
			public List<string> applicants = new List<string>();
		}
		// the bonds (the world's first, then those the players created, ids after it), the bonds a connected player was invited to
		// (by account), and the bond the Recruiter offered him (a 否 to it sends nothing, so it stays apart from the invites)
		private static List<BondRecord> _bonds;
		private static readonly Dictionary<string, int> _bondInvites = new Dictionary<string, int>();
		private static readonly Dictionary<string, int> _bondOffers = new Dictionary<string, int>();
		// the party invites a connected player has not answered yet (by account: the inviter's account; gone when he answers or leaves)
		private static readonly Dictionary<string, string> _partyInvites = new Dictionary<string, string>();
		// the parties (original ids; the world's first, each led by its first member) as the players change them
		private static List<List<string>> _parties;
		// members who stopped their activity in their bond
		private static readonly HashSet<string> _bondResting = new HashSet<string>();
		private static long _nextTalkId = 1;
		// friend requests between connected players (asker, asked; original ids), and the pairs in the order they met (a pair's friend
		// id follows the world's friends)
		private static readonly HashSet<(string, string)> _follows = new HashSet<(string, string)>();
		private static readonly List<(string, string)> _friendPairs = new List<(string, string)>();

		private class GroupEntry
		{
			public JsonElement content;
			public byte state;
			public int members;
			public long fixBy;
			// the connected players the entry was counted with (original ids, its own included): when formed, the group that goes in
			public List<string> group;
			public bool inContent, rewarded;
			public int points;
		}

		// per character (original id): the group finder content applied for, its group's state, whether the character is in it
		private static readonly Dictionary<string, GroupEntry> _groupEntries = new Dictionary<string, GroupEntry>();
		// the world these are kept for (a new start of the server begins them again)
		private static World _stateOf;

		static partial void AnswerSocialMenus(Packet request, string account, List<byte[]> events)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null)
			{
				return;
			}
			// the connected players on the map (taken before the world is locked: the connections' table is locked first, also for a move
			// to another map, whose players are told), and what goes to them
			Dictionary<int, string> online = OnlineOn(c.mapId);
			var pushes = new List<(string, byte[])>();
			lock (_joined)
			lock (World)
			{
				ResetIfNewWorld();
				switch (request.Code)
				{
				case ReqFriendUnreadLog:
				case ReqFriendPastLog:
					{
						// unread lines, or the read ones before the upper limit (newest last), at most the number asked
						int friendId = request.GetInt(1);
						bool unread = request.Code == ReqFriendUnreadLog;
						Packet upper = request.Get<Packet>(16, null);
						long limit = upper != null ? upper.Get(230, long.MaxValue) : long.MaxValue;
						var lines = new List<EventBuilder>();
						foreach (Talk t in TalksOf(c, friendId))
						{
							if (unread ? t.state == TalkUnread : t.state != TalkUnread && t.ticks <= limit)
							{
								lines.Add(TalkParam(t));
							}
						}
						int max = request.GetInt(unread ? 18 : 17);
						if (lines.Count > max)
						{
							lines.RemoveRange(0, lines.Count - max);
						}
						events.Add(new EventBuilder(EvFriendTalkList).Add(1, FriendSuccess).Add(2, friendId).Add(4, lines.ToArray()).ToArray());
						break;
					}
				case ReqFriendMakeAlreadyRead:
					foreach (Talk t in TalksOf(c, request.GetInt(1)))
					{
						if (t.state == TalkUnread)
						{
							t.state = TalkRead;
						}
					}
					break;
				case ReqFriendTalk:
					{
						// the line comes back to the speaker as a pushed talk line; a player friend gets it unread, pushed to him when connected;
						// to one no longer a friend it is refused
						World.Character friend = PlayerOfFriendId(c, request.GetInt(1));
						if (friend == null && FriendOf(c, request.GetInt(1)).ValueKind != JsonValueKind.Object)
						{
							events.Add(new EventBuilder(EvFriendRefusal).Add(0, FriendRequestTalk).Add(1, FriendFailure).Add(2, request.GetInt(1)).ToArray());
							break;
						}
						var t = new Talk { id = _nextTalkId++, message = request.Get<string>(10, string.Empty), state = TalkSpeaker, ticks = DateTime.UtcNow.Ticks };
						TalksOf(c, request.GetInt(1)).Add(t);
						events.Add(new EventBuilder(EvFriendTalkPushNotice).Add(2, request.GetInt(1)).Add(4, TalkParam(t)).ToArray());
						if (friend != null)
						{
							var heard = new Talk { id = t.id, message = t.message, state = TalkUnread, ticks = t.ticks };
							TalksOf(friend, request.GetInt(1)).Add(heard);
							pushes.Add((AccountOfCharacter(friend.originalId), new EventBuilder(EvFriendTalkPushNotice).Add(2, request.GetInt(1)).Add(4, TalkParam(heard)).ToArray()));
						}
						break;
					}
				case ReqFriendRelation:
					{
						// only a removal (refused) is asked by the menus; an unknown friend is refused; a player friend is no longer followed nor
						// following, their pair is ended (its friend id names no one) and he is told
						int friendId = request.GetInt(1);
						JsonElement f = FriendOf(c, friendId);
						World.Character o = PlayerOfFriendId(c, friendId);
						bool ok = request.Get<byte>(3, 1) == FriendStateRefused && (f.ValueKind == JsonValueKind.Object || o != null && _follows.Remove((c.originalId, o.originalId)));
						var answer = new EventBuilder(EvFriendDifference).Add(0, FriendRequestRelation).Add(1, ok ? FriendSuccess : FriendFailure);
						if (ok)
						{
							UnfriendedOf(c).Add(friendId);
							answer.Add(3, new EventBuilder(0).Add(5, new EventBuilder(0).Add(1, friendId).Add(2, o != null ? o.objectId : f.GetProperty("id").GetInt32()).Add(3, FriendStateRefused)
								.Add(4, o != null ? o.name : f.GetProperty("name").GetString())));
							if (o != null)
							{
								_follows.Remove((o.originalId, c.originalId));
								_friendPairs[friendId - World.friends.GetArrayLength() - 1] = (null, null);
								pushes.Add((AccountOfCharacter(o.originalId), new EventBuilder(EvFriendDifference).Add(0, FriendRequestRelation).Add(1, FriendSuccess)
									.Add(3, new EventBuilder(0).Add(5, new EventBuilder(0).Add(1, friendId).Add(2, c.objectId).Add(3, FriendStateRefused).Add(4, c.name))).ToArray()));
							}
						}
						events.Add(answer.ToArray());
						break;
					}
				case ReqFriendAttract:
					{
						// the other player on the map (a friend of the world's list), played by the server, accepts at once: one the player
						// removed is a friend again
						int partnerId = request.GetInt(2), friendId = 0, place = 0;
						World.Character asked = online.ContainsKey(partnerId) ? World.FindCharacter(online[partnerId]) : null;
						if (asked != null)
						{
							// a connected player is asked: he follows back as a friend, else he has a follower
							if (!_follows.Add((c.originalId, asked.originalId)))
							{
								events.Add(new EventBuilder(EvFriendRefusal).Add(0, FriendRequestAttract).Add(1, FriendAlreadyRegistered).Add(2, PlayerFriendId(c, asked)).ToArray());
								break;
							}
							events.Add(new EventBuilder(EvFriendDifference).Add(0, FriendRequestAttract).Add(1, FriendSuccess).Add(3, PlayerFriend(c, asked)).ToArray());
							pushes.Add((online[partnerId], new EventBuilder(EvFriendDifference).Add(0, FriendRequestAttract).Add(1, FriendSuccess).Add(3, PlayerFriend(asked, c)).ToArray()));
							break;
						}
						foreach (JsonElement f in World.friends.EnumerateArray())
						{
							++place;
							if (f.GetProperty("id").GetInt32() == partnerId)
							{
								friendId = place;
							}
						}
						byte refusal = OtherPlayer(c, partnerId) == null || friendId == 0 ? FriendPartnerMissing : !Unfriended(c, friendId) ? FriendAlreadyRegistered : (byte)0;
						if (refusal != 0)
						{
							events.Add(new EventBuilder(EvFriendRefusal).Add(0, FriendRequestAttract).Add(1, refusal).Add(2, friendId).ToArray());
							break;
						}
						UnfriendedOf(c).Remove(friendId);
						var friend = new EventBuilder(0).Add(1, friendId).Add(2, partnerId).Add(3, FriendStateFriend).Add(4, World.friends[friendId - 1].GetProperty("name").GetString());
						events.Add(new EventBuilder(EvFriendDifference).Add(0, FriendRequestAttract).Add(1, FriendSuccess)
							.Add(3, new EventBuilder(0).Add(5, friend).Add(6, 1).Add(7, new EventBuilder(0).Add(230, DateTime.UtcNow.Ticks)).Add(14, 0)).ToArray());
						break;
					}
				case ReqBondInvite:
					{
						// the bond's leader invites another player on the map; the server, as him, accepts and he joins; a connected player
						// is told of it (BondInvite) and answers himself (BondConfirm) the first invite he was asked, which his screen shows
						string invited;
						World.Character target = AskedOnMap(c, online, request.GetInt(0), out invited);
						BondRecord bond = BondOf(request.GetInt(1));
						List<string> members = bond?.members;
						int result = target == null ? InviteNotFound : members == null || !members.Contains(c.originalId) ? InviteNotAffiliation
							: !BondLeads(c.originalId, bond) ? InviteNotLeader : BondIdOf(target.originalId) != 0 ? InviteTargetAffiliate
							: members.Count >= World.bond.GetProperty("memberMax").GetInt32() ? InviteBondLimit : InviteSuccess;
						if (result == InviteSuccess && invited != null)
						{
							_bondInvites.TryAdd(invited, request.GetInt(1));
							pushes.Add((invited, new EventBuilder(EvBondInvite).Add(1, request.GetInt(1)).Add(2, BondNameOf(request.GetInt(1))).ToArray()));
						}
						else if (result == InviteSuccess)
						{
							members.Add(target.originalId);
						}
						events.Add(new EventBuilder(EvBondInviteResponse).Add(0, result).Add(1, request.GetInt(1)).ToArray());
						break;
					}
				case ReqBondConfirm:
					{
						// the invited player's answer (or one offered a bond that recruits on its own): joined, he is active in it
						int bondId = request.GetInt(0), invitedTo;
						bool asked = _bondInvites.TryGetValue(account, out invitedTo) && invitedTo == bondId ? _bondInvites.Remove(account) : _bondOffers.Remove(account, out invitedTo) && invitedTo == bondId;
						List<string> members = asked ? MembersOf(bondId) : null;
						int result = members == null ? ConfirmServerBusy : !request.Get(1, false) ? ConfirmCancel : BondIdOf(c.originalId) != 0 ? ConfirmMyLimit
							: members.Count >= World.bond.GetProperty("memberMax").GetInt32() ? ConfirmBondLimit : ConfirmSuccess;
						events.Add(new EventBuilder(EvBondConfirm).Add(0, result).ToArray());
						if (result == ConfirmSuccess)
						{
							members.Add(c.originalId);
							events.Add(BondGetActive(c));
						}
						break;
					}
				case ReqBondCreate:
					{
						// a player in no bond creates one (a name, not taken) and leads it
						string name = request.Get(1, string.Empty);
						int result = BondIdOf(c.originalId) != 0 ? CreateLimit : name == string.Empty || Bonds().Exists(b => b.name == name) ? CreateExists : CreateSuccess;
						events.Add(new EventBuilder(EvBondCreate).Add(1, result).ToArray());
						if (result == CreateSuccess)
						{
							Bonds().Add(new BondRecord { id = World.bond.GetProperty("id").GetInt32() + Bonds().Count, name = name, members = { c.originalId }, level = 1 });
							events.Add(BondGetActive(c));
						}
						break;
					}
				case ReqAssistantApplication:
					{
						// applying waits for a call for help (ReqAssistantRecruitment); cancelling leaves the wait
						bool apply = request.Get<byte>(1, AssistantCancel) == AssistantApply;
						if (apply)
						{
							_assistants.Add(c.originalId);
						}
						else
						{
							_assistants.Remove(c.originalId);
						}
						events.Add(new EventBuilder(ReqAssistantApplication).Add(1, apply ? AssistantAccepted : AssistantCancel).ToArray());
						break;
					}
				case ReqAssistantRecruitment:
					{
						// a player calls for help: a waiting assistant is matched and told; withdrawn, the assistants who came are told it is over
						if (request.Get<byte>(1, AssistantCancel) != AssistantApply)
						{
							AssistantTargetFinished(account, pushes);
							break;
						}
						World.Account helper = World.accounts.Find(a => a.id != account && a.characters.Exists(x => _assistants.Contains(x.originalId)));
						if (helper != null)
						{
							_assistants.Remove(helper.characters.Find(x => _assistants.Contains(x.originalId)).originalId);
							_assisting[helper.id] = account;
							Battle battle;
							lock (_battles)
							{
								_battles.TryGetValue(account, out battle);
							}
							float[] p = c.position ?? new float[3];
							pushes.Add((helper.id, new EventBuilder(EvAssistantMatching).Add(1, c.mapId).Add(2, new EventBuilder(0).Add(158, p[0]).Add(159, p[1]).Add(160, p[2])).Add(3, c.rotationY)
								.Add(4, battle != null ? EntrantOf(c.mapId, battle.enemyId).GetProperty("name").GetString() : string.Empty).Add(5, c.name).ToArray()));
						}
						break;
					}
				case ReqRaidListCount:
					events.Add(new EventBuilder(ReqRaidListCount).Add(0, World.Table("raids").Count()).ToArray());
					break;
				case ReqRaidRanking:
					{
						// the page asked for (start index, count); newest first is the world file's order
						var raids = new List<EventBuilder>();
						foreach (JsonElement r in World.Table("raids").Skip(request.GetInt(0)).Take(request.GetInt(1)))
						{
							byte status = RaidTakenOf(c).Contains(r.GetProperty("raidId").GetInt64()) ? RaidDone : RaidStayReceive;
							var rewards = new List<EventBuilder>();
							foreach (JsonElement w in r.GetProperty("rewards").EnumerateArray())
							{
								var items = new EventBuilder[] { new EventBuilder(0).Add(5, Int(w, "itemId")).Add(6, Int(w, "count")) };
								rewards.Add(new EventBuilder(0).Add(0, new EventBuilder(0).Add(44, items).Add(41, Int(w, "gold"))).Add(1, (byte)Int(w, "type")).Add(2, status));
							}
							raids.Add(new EventBuilder(0).Add(27, r.GetProperty("raidId").GetInt64()).Add(211, Int(r, "monster")).Add(28, rewards.ToArray())
								.Add(29, new EventBuilder(0).Add(230, DateTime.UtcNow.Ticks)).Add(30, Int(r, "joinCount")).Add(31, (byte)Int(r, "destroyed")).Add(32, r.GetProperty("firstName").GetString()));
						}
						events.Add(new EventBuilder(ReqRaidRanking).Add(1, RaidSuccess).Add(26, raids.ToArray()).ToArray());
						break;
					}
				case ReqRaidReward:
					{
						// the raid's rewards go to the present box once
						long raidId = request.Get<long>(27, 0L);
						JsonElement raid = World.Table("raids").FirstOrDefault(r => r.GetProperty("raidId").GetInt64() == raidId);
						byte result = raid.ValueKind != JsonValueKind.Object ? RaidNotFound : !RaidTakenOf(c).Add(raidId) ? RaidInvalidStatus : RaidSuccess;
						if (result == RaidSuccess)
						{
							Bag bag = BagOf(c);
							foreach (JsonElement w in raid.GetProperty("rewards").EnumerateArray())
							{
								bag.presents.Add(new Present { boxId = NextBoxId(bag), type = PresentCompensation, itemId = Int(w, "itemId"), count = Int(w, "count"), gold = Int(w, "gold") });
							}
						}
						events.Add(new EventBuilder(ReqRaidReward).Add(1, result).ToArray());
						break;
					}
				case ReqPartyList:
					{
						var members = new List<EventBuilder>();
						List<string> party = PartyOf(c);
						foreach (string id in party.Count > 1 ? party : new List<string>())
						{
							World.Character m = CharacterOf(id);
							members.Add(new EventBuilder(0).Add(101, m.objectId).Add(103, m.name).Add(52, m.jobId).Add(105, m.jobLevel).Add(104, m.mapId).Add(106, 0));
						}
						events.Add(new EventBuilder(EvPartyList).Add(0, members.ToArray()).Add(1, (byte)World.party.GetProperty("max").GetInt32()).ToArray());
						break;
					}
				case ReqPartyInvite:
					{
						// the server, as the other player, accepts and joins the inviter's party (one in none starts his own); one in a party is refused,
						// a connected one asked by another invite he has not answered is busy
						List<string> party = PartyOf(c);
						string invited;
						World.Character target = AskedOnMap(c, online, request.GetInt(0), out invited);
						byte result = target == null ? PartyNotFoundPlayer : PartyOf(target).Count > 1 ? PartyAlreadyJoined
							: invited != null && _partyInvites.ContainsKey(invited) ? PartyIsBusy : party.Count >= World.party.GetProperty("max").GetInt32() ? PartyFull : PartySuccess;
						if (result == PartySuccess && invited != null)
						{
							// a connected player answers the invite himself
							_partyInvites[invited] = account;
							pushes.Add((invited, new EventBuilder(EvPartyInfo).Add(0, WorldPartyId).Add(1, c.objectId).Add(2, c.name).Add(3, PartyNotifyInvite).ToArray()));
						}
						else if (result == PartySuccess)
						{
							JoinParty(party, target.originalId);
						}
						events.Add(new EventBuilder(EvPartyInvite).Add(0, result).ToArray());
						break;
					}
				case ReqPartyJoin:
					{
						// the invited player's answer: accepted, he joins the inviter's party and both are told
						string inviter;
						World.Character by = _partyInvites.Remove(account, out inviter) ? World.FindCharacter(inviter) : null;
						List<string> party = by != null ? PartyOf(by) : null;
						byte result = by == null ? PartyNotFound : !request.Get(0, false) ? PartyCancel : PartyOf(c).Count > 1 ? PartyAlreadyJoined
							: party.Count >= World.party.GetProperty("max").GetInt32() ? PartyFull : PartySuccess;
						events.Add(new EventBuilder(EvPartyJoin).Add(0, result).Add(1, by != null ? by.name : string.Empty).ToArray());
						if (result == PartySuccess)
						{
							JoinParty(party, c.originalId);
							byte[] joined = new EventBuilder(EvPartyInfo).Add(0, WorldPartyId).Add(1, c.objectId).Add(2, c.name).Add(3, PartyNotifyJoin).ToArray();
							events.Add(joined);
							pushes.Add((inviter, joined));
						}
						break;
					}
				case ReqPartyLeave:
					{
						// a member leaves, or the leader removes one (each member told: the one gone is out of the party); a party of one is no party
						List<string> party = PartyOf(c);
						World.Character target = null;
						foreach (string id in party)
						{
							if (CharacterOf(id).objectId == request.GetInt(0))
							{
								target = CharacterOf(id);
							}
						}
						byte result = party.Count < 2 ? PartyNotFound : target == null || (target != c && party[0] != c.originalId) ? PartyNotFoundPlayer : PartySuccess;
						if (result == PartySuccess)
						{
							byte[] told = new EventBuilder(EvPartyInfo).Add(0, WorldPartyId).Add(1, target.objectId).Add(2, target.name).Add(3, target == c ? PartyNotifyLeave : PartyNotifyExpulsion).ToArray();
							events.Add(told);
							party.FindAll(id => id != c.originalId).ForEach(id => pushes.Add((AccountOfCharacter(id), told)));
						}
						if (result == PartySuccess && party.Remove(target.originalId) && party.Count < 2)
						{
							_parties.Remove(party);
						}
						events.Add(new EventBuilder(EvPartyLeave).Add(0, result).ToArray());
						break;
					}
				case ReqBondMyList:
					{
						var bonds = new List<EventBuilder>();
						foreach (BondRecord b in Bonds().FindAll(x => x.members.Contains(c.originalId)))
						{
							bonds.Add(BondParam(b, !_bondResting.Contains(c.originalId)));
						}
						events.Add(new EventBuilder(EvBondMyList).Add(0, bonds.Count > 0 ? BondSuccess : MyListNotAffiliation).Add(1, BondAffiliationMax).Add(2, bonds.ToArray()).ToArray());
						break;
					}
				case ReqBondDetail:
					{
						BondRecord record = BondOf(request.GetInt(0));
						List<string> bond = record?.members;
						int result = bond == null ? BondNotFound : !bond.Contains(c.originalId) ? BondNotMember : BondSuccess;
						var answer = new EventBuilder(EvBondDetail).Add(0, result);
						if (result == BondSuccess)
						{
							var members = new List<EventBuilder>();
							foreach (string id in bond)
							{
								World.Character m = CharacterOf(id);
								members.Add(new EventBuilder(0).Add(0, m.objectId).Add(1, m.name).Add(2, 0).Add(3, BondLeads(id, record) ? 0 : 1).Add(4, string.Empty).Add(5, m.objectId));
							}
							answer.Add(1, members.ToArray()).Add(2, c.objectId);
						}
						events.Add(answer.ToArray());
						break;
					}
				case ReqBondModifyRole:
					{
						// a leader makes another member a leader, or a leader (not the first) a member again
						BondRecord bond = BondOf(request.GetInt(0));
						string target = bond != null ? BondMemberOf(bond, request.GetInt(1)) : null;
						int result = BondResult(c, request.GetInt(0)) != BondSuccess ? RoleNotAffiliation : !BondLeads(c.originalId, bond) ? RoleNotLeader
							: target == null || target == bond.members[0] ? RoleTargetNotAffiliate : bond.leaders.Remove(target) ? RoleDismissed : RoleAppointed;
						if (result == RoleAppointed)
						{
							bond.leaders.Add(target);
						}
						string told;
						if ((result == RoleAppointed || result == RoleDismissed) && online.TryGetValue(request.GetInt(1), out told))
						{
							// a connected member learns his new role
							pushes.Add((told, BondGetActive(CharacterOf(target))));
						}
						events.Add(new EventBuilder(EvBondModifyRole).Add(0, result).ToArray());
						break;
					}
				case ReqBondExpulsion:
					{
						// a leader removes another member (not the first)
						BondRecord bond = BondOf(request.GetInt(1));
						string target = bond != null ? BondMemberOf(bond, request.GetInt(0)) : null;
						int result = bond == null ? ExpelNotFound : !bond.members.Contains(c.originalId) ? ExpelNotAffiliation
							: !BondLeads(c.originalId, bond) ? ExpelNotLeader : target == null || target == c.originalId || target == bond.members[0] ? ExpelTargetNotAffiliation : ExpelSuccess;
						if (result == ExpelSuccess)
						{
							bond.members.Remove(target);
							bond.leaders.Remove(target);
							string told;
							if (online.TryGetValue(request.GetInt(0), out told))
							{
								// a connected member learns he is out of the bond
								pushes.Add((told, BondGetActive(CharacterOf(target))));
							}
						}
						events.Add(new EventBuilder(EvBondExpulsion).Add(0, result).ToArray());
						break;
					}
				case ReqBondNoteList:
					{
						// the bond's notes, to a member
						int bondId = request.GetInt(1), result = BondResult(c, bondId);
						var notes = result == BondSuccess ? BondOf(bondId).notes : new List<EventBuilder>();
						events.Add(new EventBuilder(EvBondNoteList).Add(1, bondId).Add(13, notes.ToArray()).ToArray());
						break;
					}
				case ReqBondNotePost:
					{
						int bondId = request.GetInt(1);
						if (BondResult(c, bondId) == BondSuccess)
						{
							List<EventBuilder> notes = BondOf(bondId).notes;
							EventBuilder note = BondNote(notes.Count + 1, c, request.Get(2, string.Empty));
							notes.Add(note);
							events.Add(new EventBuilder(EvBondNoteInfo).Add(1, bondId).Add(12, note).ToArray());
						}
						break;
					}
				case ReqAutoBondMode:
					{
						// a leader turns the bond's auto invite on or off; any member may ask it
						int result = BondResult(c, request.GetInt(1));
						BondRecord bond = BondOf(request.GetInt(1));
						byte change = request.Get<byte>(2, AutoBondAsk);
						if (result == BondSuccess && change != AutoBondAsk && !BondLeads(c.originalId, bond))
						{
							result = BondRecruitmentNoRight;
						}
						else if (result == BondSuccess && change != AutoBondAsk)
						{
							bond.autoInvite = change == 1;
						}
						events.Add(new EventBuilder(EvBondRecruitment).Add(1, result == BondSuccess ? RecruitmentSuccess : result == BondRecruitmentNoRight ? BondRecruitmentNoRight : BondRecruitmentNotRecruited)
							.Add(2, new EventBuilder[0]).Add(3, bond != null && bond.autoInvite).ToArray());
						break;
					}
				case ReqAutoBondApplication:
					{
						// a player in no bond asks for one: a bond that recruits on its own and has room invites him, else he waits as the world's bond's applicant
						BondRecord bond = Bonds().Find(b => b.autoInvite && b.members.Count < World.bond.GetProperty("memberMax").GetInt32());
						var answer = new EventBuilder(EvAutoBondInvite);
						if (BondIdOf(c.originalId) != 0)
						{
							answer.Add(1, ApplicationBondLimit);
						}
						else if (bond != null)
						{
							_bondOffers[account] = bond.id;
							answer.Add(1, ApplicationSuccess).Add(2, new[] { new EventBuilder(0).Add(1, bond.id).Add(2, 0).Add(3, new EventBuilder(0).Add(230, DateTime.UtcNow.Ticks))
								.Add(4, bond.name).Add(5, string.Empty) });
						}
						else
						{
							if (!WorldBond().applicants.Contains(c.originalId))
							{
								WorldBond().applicants.Add(c.originalId);
							}
							answer.Add(1, ApplicationNotRecruited);
						}
						events.Add(answer.ToArray());
						break;
					}
				case ReqBondApplicants:
					{
						// the players who asked for a bond while it did not recruit on its own, to a member
						var applicants = new List<EventBuilder>();
						foreach (string id in BondResult(c, request.GetInt(1)) == BondSuccess ? BondOf(request.GetInt(1)).applicants : new List<string>())
						{
							World.Character a = CharacterOf(id);
							applicants.Add(new EventBuilder(0).Add(1, request.GetInt(1)).Add(2, 0).Add(3, new EventBuilder(0).Add(230, DateTime.UtcNow.Ticks)).Add(4, a.objectId).Add(5, a.name).Add(6, string.Empty));
						}
						events.Add(new EventBuilder(EvBondApplicants).Add(1, applicants.ToArray()).ToArray());
						break;
					}
				case ReqBondApplicationApproval:
					{
						// a leader takes an applicant in (he then is active in the bond) or turns him away
						BondRecord bond = BondOf(request.GetInt(1));
						string applicant = bond?.applicants.Find(id => CharacterOf(id)?.objectId == request.GetInt(2));
						byte result = BondResult(c, request.GetInt(1)) != BondSuccess || !BondLeads(c.originalId, bond) || applicant == null ? ApplicationNotApplied
							: !request.Get(3, false) ? ApplicationSuccess : BondIdOf(applicant) != 0 ? ApplicationAlreadyBelong
							: bond.members.Count >= World.bond.GetProperty("memberMax").GetInt32() ? ApplicationMembersLimit : ApplicationSuccess;
						if (result == ApplicationSuccess || result == ApplicationAlreadyBelong)
						{
							bond.applicants.Remove(applicant);
						}
						if (result == ApplicationSuccess && request.Get(3, false))
						{
							bond.members.Add(applicant);
							string joined;
							if (online.TryGetValue(request.GetInt(2), out joined))
							{
								pushes.Add((joined, BondGetActive(CharacterOf(applicant))));
							}
						}
						events.Add(new EventBuilder(EvBondApplicationApproval).Add(1, result).ToArray());
						break;
					}
				case ReqBondContributionInfo:
					{
						int result = BondResult(c, request.GetInt(0));
						var answer = new EventBuilder(EvBondContributionInfo).Add(0, result == BondSuccess);
						if (result == BondSuccess)
						{
							BondRecord bond = BondOf(request.GetInt(0));
							answer.Add(1, BondParam(bond, !_bondResting.Contains(c.originalId))).Add(2, (int)BondNeedZell(bond)).Add(3, BondNeedPoint(bond));
						}
						events.Add(answer.ToArray());
						break;
					}
				case ReqBondContribution:
					{
						// a member gives gold (up to what he has) to the bond he is active in; enough raises its level (world.json bond levelZell)
						Bag bag = BagOf(c);
						int zell = Math.Min(request.GetInt(0), bag.gold);
						BondRecord bond = ActiveBondOf(c);
						int result = bond == null ? LevelUpNotFound : bond.level >= World.bond.GetProperty("maxLevel").GetInt32() ? LevelUpMax : LevelUpSuccess;
						var answer = new EventBuilder(EvBondContribution).Add(0, result);
						if (result == LevelUpSuccess)
						{
							answer.Add(1, BondParam(bond, true));
							bag.gold -= zell;
							bond.zell += zell;
							while (bond.level < World.bond.GetProperty("maxLevel").GetInt32() && BondNeedZell(bond) <= 0)
							{
								bond.level++;
							}
							answer.Add(2, BondParam(bond, true));
						}
						events.Add(answer.ToArray());
						break;
					}
				case ReqBondDonationPoint:
					{
						// a member gives items of his bag to the bond he is active in: their points (world.json bondPointItems, the points of one)
						// are added to it; an item the bag lacks is refused
						BondRecord bond = ActiveBondOf(c);
						var answer = new EventBuilder(EvBondDonationPoint);
						if (bond == null)
						{
							events.Add(answer.Add(0, DonationBusy).ToArray());
							break;
						}
						var change = new List<EventBuilder>();
						var lose = new List<EventBuilder>();
						EventBuilder before = BondParam(bond, true);
						bool given = PartnerUse(c, request, "bondPointItems", (row, stack) =>
						{
							bond.points += Int(row, "points") * stack;
							return true;
						}, change, lose);
						events.Add(ItemUpdate(new List<EventBuilder>(), lose, change));
						events.Add(answer.Add(0, given ? DonationSuccess : DonationNotFound).Add(1, before).Add(2, BondParam(bond, true)).Add(4, new EventBuilder[0]).ToArray());
						break;
					}
				case ReqBondChangeActive:
					{
						// asked for the bond the member is active in, the activity stops; else it starts
						int result = BondResult(c, request.GetInt(0));
						if (result == BondSuccess && !_bondResting.Add(c.originalId))
						{
							_bondResting.Remove(c.originalId);
						}
						events.Add(new EventBuilder(EvBondChangeActive).Add(0, result).ToArray());
						break;
					}
				case ReqDealingStart:
					{
						Dealing deal;
						string asked;
						World.Character partner = AskedOnMap(c, online, request.GetInt(2), out asked);
						int refusal = _deals.ContainsKey(c.originalId) || partner != null && _deals.ContainsKey(partner.originalId) ? DealDifferentTrade : partner == null ? DealPartnerMissing : 0;
						if (refusal != 0)
						{
							events.Add(new EventBuilder(EvDealingRefusal).Add(1, 0).Add(6, DealClaimant).Add(7, refusal).ToArray());
							break;
						}
						if (asked != null)
						{
							// a connected player is asked: he approves, then each chooses in turn and both confirm
							deal = new Dealing { id = _nextDealId++, state = DealApproval, partner = partner, partnerAccount = asked };
							deal.other = new Dealing { id = deal.id, state = DealApproval, partner = c, partnerAccount = account, other = deal };
							_deals[c.originalId] = deal;
							_deals[partner.originalId] = deal.other;
							pushes.Add((asked, new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, c.objectId).Add(3, DealApproval).ToArray()));
							break;
						}
						// the other player accepts: both choose items
						_deals[c.originalId] = deal = new Dealing { id = _nextDealId++, state = DealItemChoice, partner = partner };
						events.Add(new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, partner.objectId).Add(3, deal.state).ToArray());
						break;
					}
				case ReqDealingItemChoice:
					{
						Dealing deal;
						if (_deals.TryGetValue(c.originalId, out deal) && deal.id == request.GetInt(1))
						{
							deal.offer = request.Get<Packet>(4, null);
						}
						break;
					}
				case ReqDealingProgress:
					{
						Dealing deal;
						if (!_deals.TryGetValue(c.originalId, out deal) || deal.id != request.GetInt(1))
						{
							break;
						}
						int state = request.GetInt(3);
						if (state == DealCancel)
						{
							_deals.Remove(c.originalId);
							if (deal.other != null && _deals.Remove(deal.partner.originalId))
							{
								pushes.Add((deal.partnerAccount, new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, c.objectId).Add(3, DealCancel).Add(6, DealCancelRequest).ToArray()));
							}
						}
						else if (deal.other != null)
						{
							ProgressDeal(c, deal, events, pushes);
						}
						else if (state == DealItemChoice && deal.state == DealItemChoice)
						{
							// the other player offers one of his bag's first item, then both confirm
							deal.state = DealExecute;
							events.Add(new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, deal.partner.objectId).Add(3, deal.state)
								.Add(5, TradeParameter(PartnerOffer(deal), 0)).ToArray());
						}
						else if (state == DealExecute && deal.state == DealExecute)
						{
							_deals.Remove(c.originalId);
							events.AddRange(ExecuteDeal(c, deal));
						}
						break;
					}
				case ReqTryPvPBattle:
					{
						// the other player accepts and both leave the field for the duel; asked with one's own id, it is withdrawn
						int target = request.GetInt(0);
						string asked = _duelAsks.FirstOrDefault(a => a.Value == account).Key;
						if (target == c.objectId && asked != null)
						{
							_duelAsks.Remove(asked);
							pushes.Add((asked, new EventBuilder(EvApplyPvPBattleInfo).Add(0, PvPCancel).ToArray()));
						}
						else if (online.TryGetValue(target, out asked))
						{
							// a connected player is asked and answers himself (ApplyPvPBattle)
							_duelAsks[asked] = account;
							pushes.Add((asked, new EventBuilder(EvApplyPvPBattle).Add(0, c.objectId).ToArray()));
						}
						else if (target != c.objectId)
						{
							World.Character other = OtherPlayer(c, target);
							JsonElement pvpMap = PvPMap();
							bool accepted = other != null && pvpMap.ValueKind == JsonValueKind.Object;
							events.Add(new EventBuilder(EvApplyPvPBattleInfo).Add(0, accepted ? PvPSuccess : PvPCancel).ToArray());
							if (accepted)
							{
								StartDuel(c, other, pvpMap.GetProperty("id").GetInt32(), events);
							}
						}
						break;
					}
				case ReqApplyPvPBattle:
					{
						// the asked player's answer goes to the asker; accepted, both leave the field for the duel
						string asker;
						World.Character other = _duelAsks.Remove(account, out asker) ? World.FindCharacter(asker) : null;
						JsonElement pvpMap = PvPMap();
						byte reason = request.Get<byte>(0, 0);
						if (other == null)
						{
							break;
						}
						if (reason != PvPSuccess || pvpMap.ValueKind != JsonValueKind.Object)
						{
							pushes.Add((asker, new EventBuilder(EvApplyPvPBattleInfo).Add(0, reason == PvPSuccess ? PvPCancel : reason).ToArray()));
							break;
						}
						var asks = new List<byte[]> { new EventBuilder(EvApplyPvPBattleInfo).Add(0, PvPSuccess).ToArray() };
						events.Add(asks[0]);
						StartDuel(c, other, pvpMap.GetProperty("id").GetInt32(), events, asker);
						StartDuel(other, c, pvpMap.GetProperty("id").GetInt32(), asks, account);
						asks.ForEach(ev => pushes.Add((asker, ev)));
						break;
					}
				case ReqBattleSelect:
					{
						// the duel's blow: the skill's power on the other player, who strikes back with his level's worth, or, connected, is hit in
						// his own duel (he sees the blow) and strikes himself; the first at 0 loses
						Duel duel, theirs = null;
						int power = SkillPower(c, request.GetInt(84));
						if (!_duels.TryGetValue(c.originalId, out duel) || request.GetInt(30) != c.objectId || request.GetInt(32) != duel.other.objectId || power == 0)
						{
							break;
						}
						int damage = request.Get(82, false) ? power * 2 : power;
						duel.otherHitPoint = Math.Max(0, duel.otherHitPoint - damage);
						byte[] blow = Action(c.objectId, request.GetInt(84), duel.other.objectId, damage, Next(duel.deck, request.GetInt(84)));
						events.Add(blow);
						if (duel.otherAccount != null && _duels.TryGetValue(duel.other.originalId, out theirs))
						{
							theirs.hitPoint = duel.otherHitPoint;
							pushes.Add((duel.otherAccount, blow));
						}
						else if (duel.otherHitPoint > 0)
						{
							duel.hitPoint = Math.Max(0, duel.hitPoint - duel.otherLevel * 3);
							events.Add(Action(duel.other.objectId, 0, c.objectId, duel.otherLevel * 3));
						}
						if (duel.otherHitPoint == 0 || duel.hitPoint == 0)
						{
							_duels.Remove(c.originalId);
							if (duel.otherHitPoint == 0)
							{
								events.Add(new EventBuilder(EvBattleLeaving).Add(30, duel.other.objectId).Add(31, (byte)ObjUser).ToArray());
							}
							events.Add(new EventBuilder(EvExitBattle).ToArray());
							// a connected other player's duel ends too: lost, his hit points all taken
							if (theirs != null)
							{
								_duels.Remove(duel.other.originalId);
								pushes.Add((duel.otherAccount, new EventBuilder(EvExitBattle).ToArray()));
							}
						}
						break;
					}
				case ReqGroupFinder:
					AnswerGroupFinder(c, request.Get<byte>(0, 0), request.GetInt(1), events, pushes);
					break;
				case ReqGroupBattle:
					{
						// the group battle's ranking, asked from its screen; once the battle is over each member takes its reward with it, and
						// when all have the group is gone
						GroupEntry entry;
						if (request.Get<byte>(0, 0) == GbGetRanking && _groupEntries.TryGetValue(c.originalId, out entry) && entry.inContent && Int(entry.content, "goal") > 0)
						{
							List<string> group = GroupIn(entry);
							bool over = GroupBattlePoints(group) >= Int(entry.content, "goal");
							events.Add(GroupBattleRanking(entry, over && !entry.rewarded));
							if (over && !entry.rewarded)
							{
								entry.rewarded = true;
								events.Add(GroupBattleReward(c, entry.content));
							}
							if (group.TrueForAll(id => _groupEntries[id].rewarded))
							{
								group.ForEach(id => _groupEntries.Remove(id));
							}
						}
						break;
					}
				case ReqEnterRoom:
					{
						// the fixed group's members enter the content's map
						GroupEntry entry;
						string recruiter;
						if (_groupEntries.TryGetValue(c.originalId, out entry) && entry.state == GfExitField && !entry.inContent)
						{
							entry.inContent = true;
							EnterMap(c, Int(entry.content, "mapId"), events);
						}
						else if (_assisting.TryGetValue(account, out recruiter) && World.FindCharacter(recruiter) != null)
						{
							// a matched assistant comes to the map of the player who called him
							EnterMap(c, World.FindCharacter(recruiter).mapId, events);
						}
						break;
					}
				case ReqBondLeave:
					{
						List<string> bond = MembersOf(request.GetInt(0));
						int result = bond == null ? BondNotFound : !bond.Remove(c.originalId) ? BondNotMember : BondSuccess;
						events.Add(new EventBuilder(EvBondLeave).Add(0, result).ToArray());
						break;
					}
				}
			}
			foreach ((string to, byte[] ev) in pushes)
			{
				PushTo(to, account, ev);
			}
		}

		/// <summary>A player's battle is over (or his call for help withdrawn): the assistants who came for it are told.</summary>
		private static void AssistantTargetFinished(string recruiter, List<(string, byte[])> pushes)
		{
			foreach (string helper in _assisting.Where(x => x.Value == recruiter).Select(x => x.Key).ToList())
			{
				_assisting.Remove(helper);
				pushes.Add((helper, new EventBuilder(EvAssistantTargetBattleFinished).ToArray()));
			}
		}

		public static void AssistantTargetFinished(string recruiter)
		{
			var pushes = new List<(string, byte[])>();
			lock (World)
			{
				ResetIfNewWorld();
				AssistantTargetFinished(recruiter, pushes);
			}
			foreach ((string to, byte[] ev) in pushes)
			{
				PushTo(to, recruiter, ev);
			}
		}

		/// <summary>The accounts of the connected players on the map, by their characters' ids.</summary>
		private static Dictionary<int, string> OnlineOn(int mapId)
		{
			var online = new Dictionary<int, string>();
			lock (_joined)
			{
				foreach (string other in _joined.Values)
				{
					World.Character o = World.FindCharacter(other);
					if (o != null && o.mapId == mapId)
					{
						online[o.objectId] = other;
					}
				}
			}
			return online;
		}

		/// <summary>The friend id of two players (after the world's friends, in the order they met).</summary>
		private static int PlayerFriendId(World.Character c, World.Character o)
		{
			var pair = string.CompareOrdinal(c.originalId, o.originalId) < 0 ? (c.originalId, o.originalId) : (o.originalId, c.originalId);
			if (!_friendPairs.Contains(pair))
			{
				_friendPairs.Add(pair);
			}
			return World.friends.GetArrayLength() + _friendPairs.IndexOf(pair) + 1;
		}

		/// <summary>The other player of a friend id after the world's friends (null: none of c's).</summary>
		private static World.Character PlayerOfFriendId(World.Character c, int friendId)
		{
			int i = friendId - World.friends.GetArrayLength() - 1;
			(string a, string b) = i >= 0 && i < _friendPairs.Count ? _friendPairs[i] : (null, null);
			return a == c.originalId ? CharacterOf(b) : b == c.originalId ? CharacterOf(a) : null;
		}

		/// <summary>Another player as c's friend: a friend when both asked, else followed (c asked) or following (he asked).</summary>
		private static EventBuilder PlayerFriend(World.Character c, World.Character o)
		{
			bool asked = _follows.Contains((c.originalId, o.originalId)), askedBy = _follows.Contains((o.originalId, c.originalId));
			byte state = asked && askedBy ? FriendStateFriend : asked ? FriendStateFollow : FriendStateFollower;
			var friend = new EventBuilder(0).Add(1, PlayerFriendId(c, o)).Add(2, o.objectId).Add(3, state).Add(4, o.name);
			return new EventBuilder(0).Add(5, friend).Add(6, 1).Add(7, new EventBuilder(0).Add(230, DateTime.UtcNow.Ticks)).Add(14, 0);
		}

		/// <summary>The players c asked or was asked by, as friends in the friend list.</summary>
		private static List<EventBuilder> PlayerFriends(World.Character c)
		{
			lock (World)
			{
				ResetIfNewWorld();
				var friends = new List<EventBuilder>();
				foreach ((string a, string b) in _friendPairs)
				{
					World.Character o = a == c.originalId ? CharacterOf(b) : b == c.originalId ? CharacterOf(a) : null;
					if (o != null)
					{
						friends.Add(PlayerFriend(c, o));
					}
				}
				return friends;
			}
		}

		/// <summary>The group finder's operations: an entry joins the world's players waiting for the content (the group is formed when they
		/// are as many as it needs); the server plays the other members, who fix their entry at once.</summary>
		private static void AnswerGroupFinder(World.Character c, byte op, int contentId, List<byte[]> events, List<(string, byte[])> pushes)
		{
			GroupEntry entry;
			_groupEntries.TryGetValue(c.originalId, out entry);
			bool ours = entry != null && Int(entry.content, "id") == contentId;
			byte result = GfFailure;
			if (op == GfEntry && entry == null)
			{
				JsonElement content = World.Table("groupFinders").FirstOrDefault(g => Int(g, "id") == contentId);
				if (content.ValueKind == JsonValueKind.Object)
				{
					// the connected players still waiting (not in a formed group; the first ones, as many as it needs) count with the world's:
					// when the group is formed they are told too
					List<string> group = GroupOf(contentId).FindAll(id => _groupEntries[id].state == GfNone).Take(Int(content, "players") - Int(content, "waiting") - 1).ToList();
					int members = Int(content, "waiting") + group.Count + 1;
					_groupEntries[c.originalId] = entry = new GroupEntry { content = content, members = members, state = members >= Int(content, "players") ? GfSelectionFix : GfNone,
						fixBy = DateTime.UtcNow.AddSeconds(GfFixSeconds).Ticks, group = new List<string>(group) { c.originalId } };
					result = GfChangeWaitMatching;
					foreach (string id in entry.state == GfSelectionFix ? group : new List<string>())
					{
						GroupEntry other = _groupEntries[id];
						(other.state, other.members, other.fixBy, other.group) = (GfSelectionFix, members, entry.fixBy, entry.group);
						pushes.Add((AccountOfCharacter(id), GroupFinderEvent(GfEntry, contentId, GfChangeWaitMatching, other)));
					}
				}
			}
			else if ((op == GfEntryCancel && ours && !entry.inContent) || (op == GfFixCancel && ours && entry.state == GfSelectionFix))
			{
				_groupEntries.Remove(c.originalId);
				// a formed group's others are told (one fewer, waiting again)
				foreach (string id in entry.state != GfNone ? entry.group.FindAll(id => id != c.originalId) : new List<string>())
				{
					GroupEntry other = _groupEntries[id];
					(other.state, other.members) = (GfNone, entry.members - 1);
					pushes.Add((AccountOfCharacter(id), GroupFinderEvent(GfStateInfo, contentId, GfCancelOther, other)));
				}
				entry.state = GfNone;
				result = GfCancelOwn;
			}
			else if (op == GfFix && ours && entry.state == GfSelectionFix && DateTime.UtcNow.Ticks <= entry.fixBy)
			{
				entry.state = GfWaitingOther;
				result = GfChangeEnterField;
			}
			else if (op == GfContentExit && ours && entry.inContent)
			{
				_groupEntries.Remove(c.originalId);
				result = GfChangeEnterField;
			}
			events.Add(GroupFinderEvent(op, contentId, result, entry));
			if (op == GfFix && result == GfChangeEnterField && entry.group.TrueForAll(id => _groupEntries[id].state == GfWaitingOther))
			{
				// the others in its group have fixed theirs (the world's players at once): the group leaves the field for the content
				foreach (string id in entry.group)
				{
					_groupEntries[id].state = GfExitField;
					if (id != c.originalId)
					{
						pushes.Add((AccountOfCharacter(id), GroupFinderEvent(GfStateInfo, contentId, GfChangeEnterField, _groupEntries[id])));
					}
				}
				events.Add(GroupFinderEvent(GfStateInfo, contentId, GfChangeEnterField, entry));
			}
		}

		/// <summary>The connected players applying for a content (original ids), not yet gone in.</summary>
		private static List<string> GroupOf(int contentId)
		{
			return _groupEntries.Where(x => Int(x.Value.content, "id") == contentId && !x.Value.inContent && x.Value.state != GfExitField).Select(x => x.Key).ToList();
		}

		private static string AccountOfCharacter(string originalId)
		{
			return World.accounts.Find(a => a.characters.Exists(x => x.originalId == originalId))?.id;
		}

		/// <summary>A symbol beaten in a group battle's content (world.json groupFinders with a goal): its points go to the beater and his
		/// group, who are told; at the goal the battle is over and each is told with the ranking and his reward.</summary>
		public static void GroupBattleWon(string account, int points, List<byte[]> events)
		{
			var pushes = new List<(string, byte[])>();
			lock (World)
			{
				ResetIfNewWorld();
				World.Character c = World.FindCharacter(account);
				GroupEntry entry;
				if (c == null || !_groupEntries.TryGetValue(c.originalId, out entry) || !entry.inContent || Int(entry.content, "goal") == 0)
				{
					return;
				}
				entry.points += points;
				List<string> group = GroupIn(entry);
				int total = GroupBattlePoints(group);
				foreach (string id in group)
				{
					byte[] ev = total >= Int(entry.content, "goal") ? GroupBattleRanking(_groupEntries[id], true)
						: new EventBuilder(EvGroupBattle).Add(0, GbPoint).Add(1, total).Add(2, Int(entry.content, "enemyPoints")).Add(3, _groupEntries[id].points).ToArray();
					if (id == c.originalId)
					{
						events.Add(ev);
					}
					else
					{
						pushes.Add((AccountOfCharacter(id), ev));
					}
				}
			}
			foreach ((string to, byte[] ev) in pushes)
			{
				PushTo(to, account, ev);
			}
		}

		/// <summary>The group gone in to the entry's content (original ids).</summary>
		private static List<string> GroupIn(GroupEntry entry)
		{
			return _groupEntries.Where(x => x.Value.inContent && x.Value.group == entry.group).Select(x => x.Key).ToList();
		}

		/// <summary>The group's points.</summary>
		private static int GroupBattlePoints(List<string> group)
		{
			return group.Sum(id => _groupEntries[id].points);
		}

		/// <summary>The group battle's ranking (the group's members by points; the enemy group's points from world.json), with the reward once
		/// the battle is over.</summary>
		private static byte[] GroupBattleRanking(GroupEntry entry, bool over)
		{
			var ranking = new List<EventBuilder>();
			List<string> group = GroupIn(entry);
			foreach (string id in group.OrderByDescending(x => _groupEntries[x].points))
			{
				World.Character mc = CharacterOf(id);
				ranking.Add(new EventBuilder(0).Add(0, mc.objectId).Add(1, mc.name).Add(2, _groupEntries[id].points).Add(3, true));
			}
			var ev = new EventBuilder(EvGroupBattle).Add(0, GbGetRanking).Add(1, GroupBattlePoints(group)).Add(2, Int(entry.content, "enemyPoints")).Add(3, entry.points).Add(4, ranking.ToArray());
			JsonElement reward = entry.content.GetProperty("reward");
			return (over ? ev.Add(5, TradeParameter(new List<BagItem> { new BagItem { id = Int(reward, "itemId"), count = Int(reward, "count") } }, Int(reward, "gold"))) : ev).ToArray();
		}

		/// <summary>The group battle's reward put in the bag.</summary>
		private static byte[] GroupBattleReward(World.Character c, JsonElement content)
		{
			JsonElement reward = content.GetProperty("reward");
			Bag bag = BagOf(c);
			var got = new BagItem { uniqueId = bag.nextUniqueId++, id = Int(reward, "itemId"), count = Int(reward, "count") };
			bag.items.Add(got);
			bag.gold += Int(reward, "gold");
			return new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, GroupBattleRewardType).Add(70, Int(content, "id"))
				.Add(72, TradeParameter(new List<BagItem> { got }, Int(reward, "gold"))).Add(73, TradeParameter(new List<BagItem>(), 0)).Add(74, TradeParameter(new List<BagItem>(), 0)).ToArray();
		}

		private static byte[] GroupFinderEvent(byte op, int contentId, byte result, GroupEntry entry)
		{
			var answer = new EventBuilder(EvGroupFinder).Add(0, op).Add(1, contentId).Add(2, result).Add(3, entry != null ? entry.state : GfNone).Add(4, entry != null ? entry.members : 0);
			return (entry != null ? answer.Add(6, new EventBuilder(0).Add(230, entry.fixBy)) : answer).ToArray();
		}

		/// <summary>The accepted duel: both leave the field for the PvP field (the other player beside the character) and fight there with the character's
		/// current deck (as a symbol battle); the other player has ten hit points a level, a connected one (his account given) the character's.</summary>
		private static void StartDuel(World.Character c, World.Character other, int pvpMapId, List<byte[]> events, string otherAccount = null)
		{
			int level = 1;
			foreach (JsonElement e in World.MapOf(c.mapId).GetProperty("entrants").EnumerateArray())
			{
				if (e.GetProperty("objectId").GetInt32() == other.objectId)
				{
					level = e.GetProperty("level").GetInt32();
				}
			}
			int hitPoint = World.battle.GetProperty("hitPoint").GetInt32();
			var duel = new Duel { other = other, hitPoint = hitPoint, otherHitPoint = otherAccount != null ? hitPoint : level * 10, otherLevel = level, otherAccount = otherAccount };
			_duels[c.originalId] = duel;
			EnterMap(c, pvpMapId, events, otherAccount);
			var position = new EventBuilder(0).Add(158, 0f).Add(159, 0f).Add(160, 3f);
			events.Add(new EventBuilder(EvFieldEntrant).Add(30, other.objectId).Add(31, (byte)ObjUser).Add(91, other.name).Add(111, position).Add(113, 180f).Add(102, level).ToArray());
			events.Add(new EventBuilder(EvEnterBattle).Add(33, new[] { c.objectId, other.objectId }).Add(120, PvPRegulation).Add(37, Deal(c, out duel.deck)).Add(61, 0).ToArray());
			events.Add(new EventBuilder(EvBattleEntrant).Add(30, c.objectId).Add(31, (byte)ObjUser).Add(91, c.name).Add(118, duel.hitPoint).Add(119, duel.hitPoint).ToArray());
			events.Add(new EventBuilder(EvBattleEntrant).Add(30, other.objectId).Add(31, (byte)ObjUser).Add(91, other.name).Add(118, duel.otherHitPoint).Add(119, duel.otherHitPoint).ToArray());
		}

		/// <summary>The world's PvP field (the map marked pvp), else default.</summary>
		private static JsonElement PvPMap()
		{
			JsonElement pvp;
			foreach (JsonElement m in World.maps.EnumerateArray())
			{
				if (m.TryGetProperty("pvp", out pvp) && pvp.GetBoolean())
				{
					return m;
				}
			}
			return default(JsonElement);
		}

		/// <summary>The deal's exchange: the offered items and gold (all still in the bags) go to the other's bag, else it is cancelled; a connected
		/// partner's events go to partnerEvents.</summary>
		private static List<byte[]> ExecuteDeal(World.Character c, Dealing deal, List<byte[]> partnerEvents = null)
		{
			var events = new List<byte[]>();
			Bag bag = BagOf(c), other = BagOf(deal.partner);
			int gold, otherGold = 0;
			List<BagItem> given = Offered(bag, deal.offer, out gold), received = deal.other != null ? Offered(other, deal.other.offer, out otherGold) : PartnerOffer(deal);
			if (given == null || received == null)
			{
				events.Add(new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, deal.partner.objectId).Add(3, DealCancel).Add(6, DealCancelDontHaveItem).ToArray());
				partnerEvents?.Add(new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, c.objectId).Add(3, DealCancel).Add(6, DealCancelDontHaveItem).ToArray());
				return events;
			}
			List<EventBuilder> sent = new List<EventBuilder>(), sentStacks = new List<EventBuilder>(), got = new List<EventBuilder>(), gotStacks = new List<EventBuilder>();
			given.ForEach(g => Move(bag, other, g, sentStacks, sent));
			received.ForEach(r => Move(other, bag, r, gotStacks, got));
			bag.gold += otherGold - gold;
			other.gold += gold - otherGold;
			events.Add(new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, deal.partner.objectId).Add(3, DealCompletion)
				.Add(4, TradeParameter(given, gold)).Add(5, TradeParameter(received, otherGold)).ToArray());
			events.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, DealingTradeType).Add(70, deal.id)
				.Add(72, new EventBuilder(0).Add(44, got.ToArray()).Add(41, otherGold)).Add(73, TradeParameter(given, gold)).Add(74, new EventBuilder(0).Add(44, gotStacks.ToArray())).ToArray());
			partnerEvents?.Add(new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, c.objectId).Add(3, DealCompletion)
				.Add(4, TradeParameter(received, otherGold)).Add(5, TradeParameter(given, gold)).ToArray());
			partnerEvents?.Add(new EventBuilder(EvInventoryUpdate).Add(229, InventorySuccess).Add(71, DealingTradeType).Add(70, deal.id)
				.Add(72, new EventBuilder(0).Add(44, sent.ToArray()).Add(41, gold)).Add(73, TradeParameter(received, otherGold)).Add(74, new EventBuilder(0).Add(44, sentStacks.ToArray())).ToArray());
			return events;
		}

		/// <summary>The items of an offer as they are in the bag, its gold into gold (null: one is not there, or not as many, or more gold than held).</summary>
		private static List<BagItem> Offered(Bag bag, Packet offer, out int gold)
		{
			var items = new List<BagItem>();
			if ((gold = offer != null ? offer.GetInt(41) : 0) > bag.gold)
			{
				return null;
			}
			foreach (object o in offer != null ? offer.Get<object[]>(44, new object[0]) : new object[0])
			{
				var p = (Packet)o;
				BagItem item = bag.items.Find(x => x.uniqueId == p.Get<long>(4, 0L));
				if (item == null || item.count < p.GetInt(6))
				{
					return null;
				}
				items.Add(new BagItem { uniqueId = item.uniqueId, id = item.id, count = p.GetInt(6) });
			}
			return items;
		}

		/// <summary>A step of a deal with a connected player: the asked one's approval lets the asker choose; the first to choose shows
		/// his items and gold to the other, who chooses next; the second's choice goes to the first and both confirm; when both have, they change bags.</summary>
		private static void ProgressDeal(World.Character c, Dealing deal, List<byte[]> events, List<(string, byte[])> pushes)
		{
			if (deal.state == DealApproval)
			{
				deal.state = deal.other.state = DealItemChoice;
				pushes.Add((deal.partnerAccount, new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, c.objectId).Add(3, DealItemChoice).ToArray()));
			}
			else if (deal.state == DealItemChoice && !deal.chosen)
			{
				deal.chosen = true;
				bool last = deal.other.chosen;
				deal.state = deal.other.state = last ? DealExecute : DealItemChoice;
				int gold;
				pushes.Add((deal.partnerAccount, new EventBuilder(EvDealingState).Add(1, deal.id).Add(2, c.objectId).Add(3, deal.state)
					.Add(5, TradeParameter(Offered(BagOf(c), deal.offer, out gold) ?? new List<BagItem>(), gold)).ToArray()));
			}
			else if (deal.state == DealExecute && !deal.confirmed)
			{
				deal.confirmed = true;
				if (!deal.other.confirmed)
				{
					return;
				}
				_deals.Remove(c.originalId);
				_deals.Remove(deal.partner.originalId);
				var partnerEvents = new List<byte[]>();
				events.AddRange(ExecuteDeal(c, deal, partnerEvents));
				partnerEvents.ForEach(ev => pushes.Add((deal.partnerAccount, ev)));
			}
		}

		/// <summary>Moves a stack of an item from one bag to the other (put in as PutItem puts it: the stacks grown in change, a new item in get).</summary>
		private static void Move(Bag from, Bag to, BagItem moved, List<EventBuilder> change, List<EventBuilder> get)
		{
			BagItem item = from.items.Find(x => x.uniqueId == moved.uniqueId);
			if ((item.count -= moved.count) <= 0)
			{
				from.items.Remove(item);
			}
			PutItem(to, moved.id, moved.count, change, get);
		}

		/// <summary>What the other player offers: one of the first item of his bag.</summary>
		private static List<BagItem> PartnerOffer(Dealing deal)
		{
			Bag bag = BagOf(deal.partner);
			return bag.items.Count == 0 ? new List<BagItem>() : new List<BagItem> { new BagItem { uniqueId = bag.items[0].uniqueId, id = bag.items[0].id, count = 1 } };
		}

		private static EventBuilder TradeParameter(List<BagItem> items, int gold)
		{
			return new EventBuilder(0).Add(44, items.ConvertAll(i => ItemParameter(i, i.count)).ToArray()).Add(41, gold);
		}

		/// <summary>The player asked on c's map: a connected one (his account into account), else another as the server plays him (null: none).</summary>
		private static World.Character AskedOnMap(World.Character c, Dictionary<int, string> online, int objectId, out string account)
		{
			return online.TryGetValue(objectId, out account) ? World.FindCharacter(account) : OtherPlayer(c, objectId);
		}

		/// <summary>Another player on the character's map (a map entrant of that type), as a character with a bag; else null.</summary>
		private static World.Character OtherPlayer(World.Character c, int objectId)
		{
			foreach (JsonElement e in World.MapOf(c.mapId).GetProperty("entrants").EnumerateArray())
			{
				if (e.GetProperty("objectId").GetInt32() == objectId && e.GetProperty("objectType").GetInt32() == ObjOtherPlayer)
				{
					World.Character other;
					if (!_others.TryGetValue(objectId, out other))
					{
						_others[objectId] = other = new World.Character { originalId = "entrant-" + objectId, objectId = objectId, name = e.GetProperty("name").GetString(), mapId = c.mapId,
							jobLevel = e.GetProperty("level").GetInt32() };
					}
					return other;
				}
			}
			return null;
		}

		private static void ResetIfNewWorld()
		{
			if (_stateOf != World)
			{
				_stateOf = World;
				_deals.Clear();
				_duels.Clear();
				_others.Clear();
				_talks.Clear();
				_unfriended.Clear();
				_follows.Clear();
				_friendPairs.Clear();
				_raidsTaken.Clear();
				_assistants.Clear();
				_assisting.Clear();
				_groupEntries.Clear();
				_partyInvites.Clear();
				_duelAsks.Clear();
				_bondInvites.Clear();
				_bondOffers.Clear();
				_parties = null;
				_bonds = null;
				_bondResting.Clear();
			}
		}

		/// <summary>A bond (its level, gold and points; member limit and top level from world.json), active or not for the one asking.</summary>
		private static EventBuilder BondParam(BondRecord b, bool active)
		{
			JsonElement w = World.bond;
			return new EventBuilder(0).Add(0, b.id).Add(1, b.name).Add(2, b.members.Count)
				.Add(3, w.GetProperty("memberMax").GetInt32()).Add(4, active).Add(5, b.level).Add(6, w.GetProperty("maxLevel").GetInt32())
				.Add(7, b.zell).Add(8, b.points);
		}

		/// <summary>Whether the character leads the bond (the world's when none is given): its first member, or one appointed.</summary>
		private static bool BondLeads(string originalId, BondRecord b = null)
		{
			b = b ?? WorldBond();
			return b.members.IndexOf(originalId) == 0 || b.leaders.Contains(originalId);
		}

		/// <summary>The bond's member with this object id (original id), else null.</summary>
		private static string BondMemberOf(BondRecord b, int objectId)
		{
			return b.members.Find(id => CharacterOf(id)?.objectId == objectId);
		}

		/// <summary>The gold the bond still needs to reach its next level (world.json bond levelZell: the gold of each level, from 1).</summary>
		private static long BondNeedZell(BondRecord b)
		{
			long need = 0;
			JsonElement levels = World.bond.GetProperty("levelZell");
			for (int i = 0; i < b.level && i < levels.GetArrayLength(); ++i)
			{
				need += levels[i].GetInt32();
			}
			return need - b.zell;
		}

		/// <summary>The points the bond still needs to its next threshold (world.json bond levelPoint: the points of each, as
		/// master bond_point), 0 past the last.</summary>
		private static int BondNeedPoint(BondRecord b)
		{
			long need = 0;
			foreach (JsonElement p in World.bond.GetProperty("levelPoint").EnumerateArray())
			{
				need += p.GetInt32();
				if (b.points < need)
				{
					return (int)(need - b.points);
				}
			}
			return 0;
		}

		private static EventBuilder BondNote(long id, World.Character by, string text)
		{
			return new EventBuilder(0).Add(20, id).Add(1, by.objectId).Add(13, by.name).Add(14, 0).Add(10, text).Add(11, new EventBuilder(0).Add(230, DateTime.UtcNow.Ticks)).Add(12, false);
		}

		/// <summary>A character by id, a player's or another on c's map as the server plays him (null: none), with his bond's name.</summary>
		private static World.Character AskedCharacter(World.Character c, int objectId, out string bondName)
		{
			lock (World)
			{
				ResetIfNewWorld();
				World.Character asked = World.accounts.SelectMany(a => a.characters).FirstOrDefault(x => x.objectId == objectId) ?? OtherPlayer(c, objectId);
				bondName = asked != null ? BondNameOf(BondIdOf(asked.originalId)) ?? string.Empty : string.Empty;
				return asked;
			}
		}

		/// <summary>A bond, the world's or one the players created (null: no such bond).</summary>
		private static BondRecord BondOf(int bondId)
		{
			return Bonds().Find(b => b.id == bondId);
		}

		/// <summary>The members of a bond, the world's or one the players created (null: no such bond).</summary>
		private static List<string> MembersOf(int bondId)
		{
			return BondOf(bondId)?.members;
		}

		private static string BondNameOf(int bondId)
		{
			return BondOf(bondId)?.name;
		}

		/// <summary>The bond the character is a member of (0: none).</summary>
		private static int BondIdOf(string originalId)
		{
			return Bonds().Find(b => b.members.Contains(originalId))?.id ?? 0;
		}

		/// <summary>The bond the character is active in (null: in none, or his activity stopped).</summary>
		private static BondRecord ActiveBondOf(World.Character c)
		{
			return _bondResting.Contains(c.originalId) ? null : BondOf(BondIdOf(c.originalId));
		}

		/// <summary>A bond the character created or joined (not the world's), as BondGetActive tells it: its id and the role (0 leads).</summary>
		private static void CreatedBondOf(World.Character c, ref int bondId, ref int role)
		{
			lock (World)
			{
				BondRecord b = BondOf(BondIdOf(c.originalId));
				if (b != null && b != WorldBond())
				{
					bondId = b.id;
					role = BondLeads(c.originalId, b) ? 0 : 1;
				}
			}
		}

		private static int BondResult(World.Character c, int bondId)
		{
			BondRecord b = BondOf(bondId);
			return b == null ? BondNotFound : !b.members.Contains(c.originalId) ? BondNotMember : BondSuccess;
		}

		/// <summary>The world's bond as the players changed it, its notes from world.json by its leader.</summary>
		private static BondRecord WorldBond()
		{
			lock (World)
			{
				ResetIfNewWorld();
				if (_bonds == null)
				{
					JsonElement w = World.bond;
					var b = new BondRecord { id = w.GetProperty("id").GetInt32(), name = w.GetProperty("name").GetString(), level = w.GetProperty("level").GetInt32() };
					foreach (JsonElement id in w.GetProperty("members").EnumerateArray())
					{
						b.members.Add(id.GetString());
					}
					foreach (JsonElement text in w.GetProperty("notes").EnumerateArray())
					{
						b.notes.Add(BondNote(b.notes.Count + 1, CharacterOf(b.members[0]), text.GetString()));
					}
					_bonds = new List<BondRecord> { b };
				}
				return _bonds[0];
			}
		}

		/// <summary>The bonds, the world's first.</summary>
		private static List<BondRecord> Bonds()
		{
			WorldBond();
			return _bonds;
		}

		/// <summary>The world's bond members as the players changed them.</summary>
		public static List<string> BondMembers()
		{
			return WorldBond().members;
		}

		private static EventBuilder TalkParam(Talk t)
		{
			return new EventBuilder(0).Add(20, t.id).Add(10, t.message).Add(19, t.state).Add(11, new EventBuilder(0).Add(230, t.ticks));
		}

		/// <summary>The talk with a friend (friend id: place in the world's list, from 1), the friend's world lines first, unread.</summary>
		private static List<Talk> TalksOf(World.Character c, int friendId)
		{
			Dictionary<int, List<Talk>> talks;
			if (!_talks.TryGetValue(c.originalId, out talks))
			{
				_talks[c.originalId] = talks = new Dictionary<int, List<Talk>>();
			}
			List<Talk> lines;
			if (!talks.TryGetValue(friendId, out lines))
			{
				talks[friendId] = lines = new List<Talk>();
				JsonElement f = FriendOf(c, friendId), said;
				if (f.ValueKind == JsonValueKind.Object && f.TryGetProperty("talk", out said))
				{
					foreach (JsonElement line in said.EnumerateArray())
					{
						lines.Add(new Talk { id = _nextTalkId++, message = line.GetString(), state = TalkUnread, ticks = DateTime.UtcNow.Ticks });
					}
				}
			}
			return lines;
		}

		private static JsonElement FriendOf(World.Character c, int friendId)
		{
			return friendId >= 1 && friendId <= World.friends.GetArrayLength() && !Unfriended(c, friendId) ? World.friends[friendId - 1] : default(JsonElement);
		}

		private static HashSet<int> UnfriendedOf(World.Character c)
		{
			HashSet<int> ids;
			if (!_unfriended.TryGetValue(c.originalId, out ids))
			{
				_unfriended[c.originalId] = ids = new HashSet<int>();
			}
			return ids;
		}

		private static HashSet<long> RaidTakenOf(World.Character c)
		{
			HashSet<long> ids;
			if (!_raidsTaken.TryGetValue(c.originalId, out ids))
			{
				_raidsTaken[c.originalId] = ids = new HashSet<long>();
			}
			return ids;
		}

		private static bool Unfriended(World.Character c, int friendId)
		{
			lock (World)
			{
				ResetIfNewWorld();
				return UnfriendedOf(c).Contains(friendId);
			}
		}

		/// <summary>The party of the world's party leader as the players changed it (original ids).</summary>
		public static List<string> PartyMembers()
		{
			lock (World)
			{
				ResetIfNewWorld();
				return new List<string>(_parties?.Find(p => p.Contains(World.party.GetProperty("leader").GetString())) ?? new List<string>());
			}
		}

		/// <summary>The party the character is in, else a new one of the character alone.</summary>
		private static List<string> PartyOf(World.Character c)
		{
			if (_parties == null)
			{
				_parties = new List<List<string>> { new List<string>() };
				foreach (JsonElement id in World.party.GetProperty("members").EnumerateArray())
				{
					_parties[0].Add(id.GetString());
				}
			}
			return _parties.Find(p => p.Contains(c.originalId)) ?? new List<string> { c.originalId };
		}

		/// <summary>A member more in a party (a new one is kept from then on).</summary>
		private static void JoinParty(List<string> party, string originalId)
		{
			party.Add(originalId);
			if (!_parties.Contains(party))
			{
				_parties.Add(party);
			}
		}

		/// <summary>A world character, or another player on a map as the server plays him (by original id); else null.</summary>
		private static World.Character CharacterOf(string originalId)
		{
			foreach (World.Character other in _others.Values)
			{
				if (other.originalId == originalId)
				{
					return other;
				}
			}
			foreach (World.Account a in World.accounts)
			{
				World.Character m = a.characters.Find(x => x.originalId == originalId);
				if (m != null)
				{
					return m;
				}
			}
			return null;
		}
	}
}
