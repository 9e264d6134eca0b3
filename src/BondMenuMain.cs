/*
 * Runs the side-panel menu for a player's bonds: choosing the active bond, viewing and managing
 * members, leaving, reviewing join applications, the notice board, the auto-invite setting and the
 * contribution menu. Update runs a lifecycle state machine (Load, Init, WaitInitAnimation, Update,
 * Release, then Null), and PostUpdate animates the windows that Init builds. User actions go
 * through SelectMenu, which either opens a window at once or sends a request, disables input and
 * sets a wait state. The matching OnRecv handler then fills a window or shows an alert. Alerts and
 * Yes/No popups are polled each frame in StateUpdate rather than called back, while _subState,
 * menuType and the selected bond, player and applicant carry context from a tap to its reply.
 */
using UnityEngine;
using System;
using Briletro;

namespace Briletro {
public class BondMenuMain : ISidePanelMenu, UIControllableObserverListner, IPostUpdateable, IScene {
	/// <summary>
	/// Lifecycle states. Null is both the starting value and the finished state that IsFinished
	/// reports.
	/// </summary>
	private enum StateId {
		Null,
		Load,
		Init,
		WaitInitAnimation,
		Update,
		Release,
	}
	
	private StateId _state;

	/// <summary>
	/// Records which action the open list or pending confirmation belongs to. It picks the
	/// member-list layout in OnRecvBondDetailEvent and decides which request StateUpdate sends when
	/// the Yes/No popup is answered.
	/// </summary>
	private enum SubStateId {
		MainMenu,
		AppointLeader,
		DismissalLeader,
		RemoveMember,
		ChangeBond,
		LeaveBond,
		WaitCreateMainMenu,
		MemberList,
		Message,
		MemberListToFriend,
	}
	
	/// <summary>
	/// Any value other than None makes StateUpdate skip all menu logic. Only AlertOKPopup is acted
	/// on there, so the other values just record which reply is pending.
	/// </summary>
	private enum WaitConnectStateId {
		None,
		CreateGuild,
		MyList,
		Leave,
		ChangeBond,
		BondDetail,
		ModifyRole,
		RemoveMember,
		AlertOKPopup,
		BondApplicant,
	}

	/// <summary>
	/// The values double as the integer tags of menu buttons, because OnPointerUpMenu casts the tag
	/// straight to this type. Back is handled as a command and is never stored in menuType.
	/// </summary>
	public enum MenuType {
		None,
		AppointLeader,
		DismissalLeader,
		RemoveMember,
		ChangeBond,
		LeaveBond,
		MemberList,
		MessageMenu,
		BondNoteMessage,
		MemberListToFriend,
		BondApplicant,
		BondJoinSetting,
		BondExtend,
		Back,
	}

	/// <summary>
	/// The menu currently shown. SelectMenu and the list updaters set it, and OutMenuList and
	/// SelectMenu read the previous value to decide which windows to close.
	/// </summary>
	private MenuType menuType;
	private FieldMessageResource message;
	private LegacyUIBondMemberList _uiBondMemberList;
	private LegacyUIBondList _uiBondList;
	private LegacyUIBondNoticeBoard _uiBondMessage;
	private FieldContext _fieldContext;
	private FieldMain _field;
	private MasterDatas _masterDatas;
	private SaveData _saveData;
	private UserData _userData;
	private GameConfigData _gameConfigData;
	private LegacyUICreator _uiCreator;
	private UIControllableObserver _uiObserver;
	private UICanvas _uiCanvas;
	private bool _bootSystemMenu;
	/// <summary>
	/// When set, dismissing the alert leads to BackRootMenu. Failed requests set it, and so does
	/// picking the already-active bond before its confirmation.
	/// </summary>
	private bool CloseBondMenuFlag;
	/// <summary>
	/// Set after a successful applicant approval or rejection. Dismissing the alert then re-runs
	/// SelectMenu for the same menu, which fetches the list again.
	/// </summary>
	private bool ReOpenBondMenuFlag;
	private bool JumpBondMessage;
	/// <summary>
	/// Cached from the last successful my-list reply. TryGetMyList reuses it in community mode
	/// unless _updateBondList forces a new request.
	/// </summary>
	private BondParameter[] MyBondList;
	/// <summary>
	/// Either the MyBondList entry flagged active, or a placeholder holding only the ID when the
	/// menu opens straight into the message menu. Most requests read its BondID, so it must be
	/// non-null before they are sent.
	/// </summary>
	private BondParameter activeBond;
	private BondParameter selectedBond;
	private BondMemberParameter selectedPlayer;
	/// <summary>
	/// The latest bond-detail reply. Member taps are resolved against its MemberList, and the
	/// removal filter reads MyMemberID from it.
	/// </summary>
	private BondDetailEvent MyBondDetail;
	private int maxBondList;
	/// <summary>
	/// These two flags are only set while the user's channel is the Bond mode, and GetResult
	/// reports either one as a map change.
	/// </summary>
	private bool LeaveBondModeFlag;
	private bool bondChangedFlag;
	private SubStateId _subState;
	private WaitConnectStateId _waitState;
	private LegacyUISortFilterBondRecruit sortPopup;
	private UIPopupWindow _alert;
	private UIPopupWindow confirmWindow;
	/// <summary>
	/// Handler for the applicant popup's answer. BondApplicantUpdate clears it before calling it,
	/// so one answer triggers it only once.
	/// </summary>
	private delegate void OnConfirmWindowEventDelegate(int _eventCode);
	private OnConfirmWindowEventDelegate onConfirmWindowEvent;

	/// <summary>
	/// The applicant list from the last reference reply. SortBondApplicationParameter re-sorts it
	/// in place.
	/// </summary>
	private BondApplicationParameter[] bondApplicationParameter;
	private int SelectApplicantCharacterID;
	private string SelectApplicantCharacterName;
	/// <summary>
	/// True for approval, false for rejection. The approval reply uses it to pick the message and
	/// to decide whether to count a new member.
	/// </summary>
	private bool SelectApplicantFlag;
	
	private BondMenuExplanation explanation;
	/// <summary>
	/// The player whose mood message the explanation popup shows. CloseExplanation resets it so the
	/// same player can be shown again.
	/// </summary>
	private int selectExplanationPlayerId;

	/// <summary>
	/// _isClose comes from the back button. _stopFlag is set by a back press that is not a close,
	/// or by BackRootMenu while CloseBondMenuFlag is on. The BondExtend branch of StateUpdate
	/// checks both before closing the whole menu.
	/// </summary>
	private bool _isClose;
	/// <summary>
	/// Set after a leave reply, so the next TryGetMyList sends a new request instead of using the
	/// cache.
	/// </summary>
	private bool _updateBondList;
	/// <summary>
	/// When true, Init does not push its own panel, BackRootMenu never enters Release, and the menu
	/// named by _nextMenuType opens once the list is loaded.
	/// </summary>
	private bool _isBootCommunityMenu;
	private bool _stopFlag;
	private MenuType _nextMenuType;

	private LegacyUIConfigWindow _uiConfigWindow;
	private LegacyUIConfigExplanation _uiConfigExplanation;
	private BondContributionMenu _bondContributionMenu;
	private StateBondJoinSetting _stateBondJoinSetting;

	public BondMenuMain() {
	}
	
	
	/// <summary>
	/// Stores the shared contexts and enters Load. No window exists until Update has advanced
	/// through Init, and PostUpdate is only registered there.
	/// </summary>
	public void Start(bool bootSystemMenu, bool isJumpBondMessage, FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator) {
		message = fieldContext.messageResource;
		_fieldContext = fieldContext;
		_field = field;
		_bootSystemMenu = bootSystemMenu;
		_masterDatas = masterDatas;
		_saveData = saveData;
		_userData = userData;
		_gameConfigData = gameConfigData;
		_uiCreator = uiCreator;

		// SetState(Load) calls Load, which is empty. The real setup happens once Update reaches
		// the Init state.
		SetState(StateId.Load);
		SetWaitState(WaitConnectStateId.None);

		JumpBondMessage = isJumpBondMessage;
		CloseBondMenuFlag = false;
	}
	
	public void Destroy() {
		Release();
	}

	/// <summary>
	/// Takes one step per frame. Load only moves to Init, and Init builds the windows and leaves
	/// Init straight away, so each phase starts on a separate frame.
	/// </summary>
	public void Update() {
		switch(_state) {
		case StateId.Load:				StateLoad();					break;
		case StateId.Init:				StateInit();					break;
		case StateId.WaitInitAnimation:	StateWaitInitAnimation();		break;
		case StateId.Update:			StateUpdate();					break;
		case StateId.Release:			StateRelease();					break;
		}
	}
	public void PostUpdate() {
		UpdateAnimation();
	}
	/// <summary>
	/// The two lists and the config explanation are called without null checks. They exist from
	/// Init until Release, the same span in which this object is registered for post-update.
	/// </summary>
	public void UpdateAnimation() {
		_uiBondList.UpdateAnimation();
		_uiBondMemberList.UpdateAnimation();
		if (explanation != null) {
			explanation.UpdateAnimation();
		}
		_uiConfigExplanation.UpdateAnimation();
		if (_bondContributionMenu != null) {
			_bondContributionMenu.PostUpdate();
		}
	}

	/// <summary>このシーンを終了するならtrue</summary>
	public bool IsFinished() {
		return _state == StateId.Null;
	}
	/// <summary>
	/// The windows exist once Init has run, so this is true from the frame after Init onwards.
	/// </summary>
	public bool IsReady() {
		return _state != StateId.Load && _state != StateId.Init;
	}
	
	public bool IsBootSystemMenu() {
		return _bootSystemMenu;
	}
	
	/// <summary>
	/// Passes one enable flag to the side panel and to each window. sortPopup and the contribution
	/// menu are created lazily, which is why they are null-checked.
	/// </summary>
	public void TotalizedEnableStatedChanged(bool enable) {
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
		_uiBondMemberList.SetEnabled(enable);
		_uiBondList.SetEnabled(enable);
		_uiConfigWindow.SetEnableControl(enable);
		if (sortPopup != null) {
			sortPopup.SetEnableControl(enable);
		}
		if (_bondContributionMenu != null) {
			_bondContributionMenu.TotalizedEnableStatedChanged(enable);
		}
	}
	/// <summary>
	/// Repositions only after Init has created the windows and before Release destroys them.
	/// </summary>
	public void CalledChangedScreenSize() {
		switch (_state) {
		case StateId.Load:
		case StateId.Init:
		case StateId.Release:
			break;
		default:
			LocateObjects();
			break;
		}
	}
	
	/// <summary>
	/// True if the user left a bond or changed the active one while in the Bond channel mode.
	/// </summary>
	public void GetResult(out bool bondMapChange) {
		bondMapChange = LeaveBondModeFlag || bondChangedFlag;
	}
	
	/// <summary>
	/// Returns the tapped member's display ID only when the member list was opened for friend talk;
	/// 0 means no transition. Release does not clear selectedPlayer or menuType, so this still
	/// works after the scene finishes.
	/// </summary>
	public int GetTransitionFriendId() {
		if (selectedPlayer == null) {
			return 0;
		}
		if (menuType != MenuType.MemberListToFriend) {
			return 0;
		}
		return selectedPlayer.DisplayId;
	}
	
	/// <summary>
	/// Reply to SendBondMyList from TryGetMyList. Input is re-enabled first. On success the list
	/// and its maximum are cached and the active bond is found.
	/// </summary>
	public void OnRecvBondMyListEvent(BondMyListEvent _packet) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		switch (_packet.result) {
		case BondMyListResult.SUCCESS: // 成功
			MyBondList = _packet.BondList;
			maxBondList = _packet.MaxBondAffiliation;
			{
				// Reset first, so a list with no ActiveBond entry leaves no stale active bond. The
				// first flagged entry wins, and only its name is written to the local data.
				activeBond = null;
				for (int i = 0; i < MyBondList.Length; ++i) {
					if (MyBondList[i].ActiveBond == true) {
						activeBond = MyBondList[i];
						// バイスローカル情報を更新
						_userData.activeBondData.activeBondName = activeBond.Name;
						_userData.receivedActiveBondName = true;
						break;
					}
				}
			}
			// The fresh list satisfies any forced refresh, so later TryGetMyList calls in
			// community mode can reuse it.
			_updateBondList = false;
			SetWaitState(WaitConnectStateId.None);
			// Community mode opens the menu requested through SetNextMenuType. A standalone
			// opening lands on the bond list.
			if (_isBootCommunityMenu) {
				SelectMenu(_nextMenuType);
			} else {
					SelectMenu(MenuType.ChangeBond);
			}
			break;
		// Failures set CloseBondMenuFlag, so dismissing the alert runs BackRootMenu.
		case BondMyListResult.ERROR_NOT_AFFILIATION: // 所属していない
			ShowAlert(message.bondMenuMessage.GetMessage(316), message.bondMenuMessage.GetMessage(305));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		default: // エラー
			ShowAlert(message.bondMenuMessage.GetMessage(312), message.bondMenuMessage.GetMessage(301));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		}
	}
	
	/// <summary>
	/// Reply to SendBondDetail, which SelectMenu sends for the leader, removal and member-list
	/// menus. The _subState set before sending picks the list layout.
	/// </summary>
	public void OnRecvBondDetailEvent(BondDetailEvent _packet) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		switch (_packet.Result) {
		case BondDetailEvent.BondDetailResult.SUCCESS: // 成功
			MyBondDetail = _packet;
			// The local member count is replaced by the length of the returned list, while the
			// maximum comes from the cached bond. For example, 18 returned members of a 30 maximum
			// shows 18 of 30 even if the cache held 17. activeBond must be non-null here.
			int nowMember = MyBondDetail.MemberList.Length;
			int maxMember = activeBond.MemberMax;
			activeBond.MemberCount = nowMember;
			SetWaitState(WaitConnectStateId.None);

			// For any other sub-state the wait is cleared and no list opens.
			switch(_subState) {
			case SubStateId.AppointLeader:
				UpdateBondMemberList(
					MenuType.AppointLeader,
					LegacyUIBondMemberList.ListType.AppointLeader,
					MyBondDetail,
					nowMember,
					maxMember,
					IsExclusionListItemAppointLeader,
					null
				);
				break;
			case SubStateId.DismissalLeader:
				UpdateBondMemberList(
					MenuType.DismissalLeader,
					LegacyUIBondMemberList.ListType.DismissalLeader,
					MyBondDetail,
					nowMember,
					maxMember,
					IsExclusionListItemDismissalLeader,
					null
				);
				break;
			case SubStateId.RemoveMember:
				UpdateBondMemberList(
					MenuType.RemoveMember,
					LegacyUIBondMemberList.ListType.RemoveMember,
					MyBondDetail,
					nowMember,
					maxMember,
					IsExclusionListItemRemoveMember,
					null
				);
				break;
			case SubStateId.MemberList:
				UpdateBondMemberList(
					MenuType.MemberList,
					LegacyUIBondMemberList.ListType.ListMember,
					MyBondDetail,
					nowMember,
					maxMember,
					null,
					null
				);
				break;
			case SubStateId.MemberListToFriend:
				UpdateBondMemberList(
					MenuType.MemberListToFriend,
					LegacyUIBondMemberList.ListType.ListFriendMember,
					MyBondDetail,
					nowMember,
					maxMember,
					null,
					_userData.friendListData
				);
				break;
			}
			break;
		case BondDetailEvent.BondDetailResult.ERROR_NOT_AVARIABLE: // 未使用ブンボンを要求した
			ShowAlert(message.bondMenuMessage.GetMessage(313), message.bondMenuMessage.GetMessage(302));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondDetailEvent.BondDetailResult.ERROR_NOT_FOUND: // 指定いたブンボンがいない
			ShowAlert(message.bondMenuMessage.GetMessage(314), message.bondMenuMessage.GetMessage(303));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondDetailEvent.BondDetailResult.ERROR_NOT_AFFILIATION: // 自分が所属していないブンボンだった
			ShowAlert(message.bondMenuMessage.GetMessage(315), message.bondMenuMessage.GetMessage(304));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		default: // エラー
			ShowAlert(message.bondMenuMessage.GetMessage(312), message.bondMenuMessage.GetMessage(301));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		}
	}
	
	/// <summary>
	/// Reply to SendBondChangeActive, sent after the user confirmed a bond in the ChangeBond list.
	/// </summary>
	public void OnRecvBondChangeActiveEvent(BondChangeActiveEvent packet) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		switch (packet.result) {
		case BondChangeActiveEvent.BondChangeActiveResult.SUCCESS: // 成功
			int activeBondID;
			// Toggle rule: with bond A active, confirming A clears the active bond and stores ID
			// 0, while confirming B makes B active. With no active bond, the selection becomes
			// active. The previous entry's flag is cleared first so the cache does not keep two
			// flagged entries.
			if (activeBond != null) {
				activeBond.ActiveBond = false;
				// 再決定なら解除
				if (selectedBond.BondID == activeBond.BondID) {
					activeBond = null;
					activeBondID = 0;
				} else {
					activeBond = selectedBond;
					activeBondID = selectedBond.BondID;
					activeBond.ActiveBond = true;
				}
			} else {
				activeBond = selectedBond;
				activeBondID = selectedBond.BondID;
				activeBond.ActiveBond = true;
			}

			// ローカルユーザデータを更新
			_userData.activeBondData.activeBondID = activeBondID;

			// バウンドモードで変更したらゴールマップへ強制移動させるフラグを立てる
			if (_userData.channelType == SoloMode.Bond) {
				bondChangedFlag = true;
			}

			// activeBond is null here only in the clearing case. That case picks the released-bond
			// messages instead of the joined-bond ones.
			if (activeBond != null) {
				ShowAlert(message.bondMenuMessage.GetMessage(208), TextUtil.Replace(message.bondMenuMessage.GetMessage(202), selectedBond.Name));
			} else {
				ShowAlert(message.bondMenuMessage.GetMessage(212), TextUtil.Replace(message.bondMenuMessage.GetMessage(206), selectedBond.Name));
			}
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			// In standalone mode, the menu returns to the main menu once the alert is dismissed,
			// via WaitCreateMainMenu in StateUpdate. If reselecting the active bond set
			// CloseBondMenuFlag, BackRootMenu runs instead.
			if (_isBootCommunityMenu) {
				CloseBondMenuFlag = true;
			} else {
				SetSubState(SubStateId.WaitCreateMainMenu);
			}
			break;
		case BondChangeActiveEvent.BondChangeActiveResult.ERROR_NOT_AFFILIATION: // 所属していない
			ShowAlert(message.bondMenuMessage.GetMessage(315), message.bondMenuMessage.GetMessage(304));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondChangeActiveEvent.BondChangeActiveResult.ERROR_NOT_AVARIABLE: // 未使用ブンボンを要求した
			ShowAlert(message.bondMenuMessage.GetMessage(313), message.bondMenuMessage.GetMessage(302));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondChangeActiveEvent.BondChangeActiveResult.ERROR_NOT_FOUND: // 指定いたブンボンがいない
			ShowAlert(message.bondMenuMessage.GetMessage(314), message.bondMenuMessage.GetMessage(303));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		default: // エラー
			ShowAlert(message.bondMenuMessage.GetMessage(312), message.bondMenuMessage.GetMessage(301));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		}
	}
	
	/// <summary>
	/// Reply to SendBondLeave from the LeaveBond confirmation. Every branch of the switch sets
	/// CloseBondMenuFlag, so dismissing the alert leads to BackRootMenu.
	/// </summary>
	public void OnRecvBondLeaveEvent(BondLeaveEvent packet) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		switch (packet.result) {
		case BondLeaveEvent.BondLeaveResult.SUCCESS: // 成功
			// ローカルユーザデータを初期化
			_userData.activeBondData.Leave();

			// バウンドモードで脱退したらゴールマップへ強制移動させるフラグを立てる
			if (_userData.channelType == SoloMode.Bond) {
				LeaveBondModeFlag = true;
			}

			ShowAlert(message.bondMenuMessage.GetMessage(207), message.bondMenuMessage.GetMessage(201));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondLeaveEvent.BondLeaveResult.ERROR_NOT_AVARIABLE: // 未使用ブンボンを要求した
			ShowAlert(message.bondMenuMessage.GetMessage(313), message.bondMenuMessage.GetMessage(302));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondLeaveEvent.BondLeaveResult.ERROR_NOT_FOUND: // 指定いたブンボンがいない
			ShowAlert(message.bondMenuMessage.GetMessage(314), message.bondMenuMessage.GetMessage(303));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondLeaveEvent.BondLeaveResult.ERROR_NOT_AFFILIATION: // 所属していない
			ShowAlert(message.bondMenuMessage.GetMessage(315), message.bondMenuMessage.GetMessage(304));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondLeaveEvent.BondLeaveResult.SERVER_BUSY: // サーバから拒否られた
			ShowAlert(message.bondMenuMessage.GetMessage(317), message.bondMenuMessage.GetMessage(306));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		default: // エラー
			ShowAlert(message.bondMenuMessage.GetMessage(312), message.bondMenuMessage.GetMessage(301));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		}
		// Membership may have changed, so TryGetMyList must not reuse the cached list.
		_updateBondList = true;

		// In standalone mode, TransitionMainMenu closes the current list and resets the sub-state.
		// Its back-button step returns at once because the wait state is already AlertOKPopup, so
		// the panel is popped only when the alert is dismissed.
		if (_isBootCommunityMenu) {
			CloseBondMenuFlag = true;
		} else {
			TransitionMainMenu();
		}
	}
	
	/// <summary>
	/// Reply to SendBondModifyRole, which serves both appointing and dismissing; the result says
	/// which happened. Apart from the default case, every result returns to the main menu after the
	/// alert instead of closing it.
	/// </summary>
	public void OnRecvBondModifyRoleEvent(BondModifyRoleEvent roleEvent) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		switch (roleEvent.result) {
		case BondModifyRoleEvent.BondModifyRoleResult.LEADER_APPOINTED: // 成功
			ShowAlert(
				message.bondMenuMessage.GetMessage(210),
				TextUtil.Replace(message.bondMenuMessage.GetMessage(204), selectedPlayer.Name)
			);
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.LEADER_DISMISSED: // 成功
			ShowAlert(
				message.bondMenuMessage.GetMessage(211),
				TextUtil.Replace(message.bondMenuMessage.GetMessage(205), selectedPlayer.Name)
			);
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.ERROR_NOT_AVARIABLE: // エラー：未利用
			ShowAlert(message.bondMenuMessage.GetMessage(313), message.bondMenuMessage.GetMessage(302));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.ERROR_ROLE: // エラー：権限なし
			ShowAlert(message.bondMenuMessage.GetMessage(318), message.bondMenuMessage.GetMessage(307));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.ERROR_NOT_AFFILIATION: // エラー：所属していない
			ShowAlert(message.bondMenuMessage.GetMessage(315), message.bondMenuMessage.GetMessage(304));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.ERROR_TARGET_NOT_AFFILIATE: // エラー：対象所属外
			ShowAlert(message.bondMenuMessage.GetMessage(319), message.bondMenuMessage.GetMessage(308));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.ERROR_NOT_LEADER: // エラー：リーダーではない
			ShowAlert(message.bondMenuMessage.GetMessage(320), message.bondMenuMessage.GetMessage(309));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.ERROE_LEADER_OVER: // 自分以外をブンボンリーダーに昇進させようとしたが最大人数に達している
			ShowAlert(message.bondMenuMessage.GetMessage(321), message.bondMenuMessage.GetMessage(310));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondModifyRoleEvent.BondModifyRoleResult.SERVER_BUSY: // サーバから拒否られた
			ShowAlert(message.bondMenuMessage.GetMessage(317), message.bondMenuMessage.GetMessage(306));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		default: // エラー
			ShowAlert(message.bondMenuMessage.GetMessage(312), message.bondMenuMessage.GetMessage(301));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		}
	}
	
	/// <summary>
	/// Reply to SendBondExpulsion. Only success goes back to the main menu. Each named error and
	/// the default close the menu after the alert.
	/// </summary>
	public void OnRecvBondExplusionEvent(BondExplusionEvent explusionEvent) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		switch (explusionEvent.result) {
		case BondExplusionEvent.BondExpulsionResult.SUCCESS: // 成功
			ShowAlert(
				message.bondMenuMessage.GetMessage(209),
				TextUtil.Replace(message.bondMenuMessage.GetMessage(203), selectedPlayer.Name)
			);
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			SetSubState(SubStateId.WaitCreateMainMenu);
			break;
		case BondExplusionEvent.BondExpulsionResult.ERROR_NOT_AVARIABLE: // エラー：未利用
			ShowAlert(message.bondMenuMessage.GetMessage(313), message.bondMenuMessage.GetMessage(302));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondExplusionEvent.BondExpulsionResult.ERROR_NOT_FOUND: // エラー：ブンボン不明
			ShowAlert(message.bondMenuMessage.GetMessage(314), message.bondMenuMessage.GetMessage(303));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondExplusionEvent.BondExpulsionResult.ERROR_NOT_AFFILIATION: // エラー：所属していない
			ShowAlert(message.bondMenuMessage.GetMessage(315), message.bondMenuMessage.GetMessage(304));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondExplusionEvent.BondExpulsionResult.ERROR_NOT_TARGET_AFFILIATION: // エラー：対象所属外
			ShowAlert(message.bondMenuMessage.GetMessage(319), message.bondMenuMessage.GetMessage(308));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondExplusionEvent.BondExpulsionResult.ERROR_NOT_LEADER: // エラー：リーダーではない
			ShowAlert(message.bondMenuMessage.GetMessage(320), message.bondMenuMessage.GetMessage(309));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondExplusionEvent.BondExpulsionResult.SERVER_BUSY: // サーバから拒否られた
			ShowAlert(message.bondMenuMessage.GetMessage(317), message.bondMenuMessage.GetMessage(306));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		case BondExplusionEvent.BondExpulsionResult.ERROR_UNKNOWN: // エラー：現在のブンボンから削除しようとしたが処理できない
			ShowAlert(message.bondMenuMessage.GetMessage(322), message.bondMenuMessage.GetMessage(311));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		default: // エラー
			ShowAlert(message.bondMenuMessage.GetMessage(312), message.bondMenuMessage.GetMessage(301));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			CloseBondMenuFlag = true;
			break;
		}
	}

	/// <summary>
	/// Reply to SendBondNoteMessageListReq. The board starts opening before the messages are handed
	/// to it, and menuType is set here as well as in SelectMenu.
	/// </summary>
	public void OnRecvBondNoteMessageListEvent(BondNoteMessageListEvent packet) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);
		
		_uiBondMessage.StartOpenAnimation();
		_uiBondMessage.OnRecvBondNoteMessageListEvent(packet);
		menuType = MenuType.BondNoteMessage;
		SetWaitState(WaitConnectStateId.None);
	}
	
	/// <summary>
	/// Reply to SendBondApplicationReference. It stores the applicants and builds the applicant
	/// list in the member-list window, using extra button 0 from Init as the sort button.
	/// </summary>
	public void OnRecvBondApplicationReferenceEvent(BondApplicationReferenceEvent packet) {
		bondApplicationParameter = packet.Params;

		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		SetWaitState(WaitConnectStateId.None);
		
		// タイトル
		string title = message.bondMenuMessage.GetMessage(3009);
		_uiBondMemberList.SetTitle(title);
		
		// メンバー数更新
		_uiBondMemberList.SetApplicantMemberCount(
			bondApplicationParameter.Length,
			50
		);
		
		// 並び替えボタン
		_uiBondMemberList.SetExButton(
			0,
			LegacyUIMenuWindow.ButtonType.Normal,
			message.fieldMessage.GetMessage(602),
			152, 120
		);
		// Shows the sort button, which UpdateBondMemberList hides for every other list.
		_uiBondMemberList.SetActiveExButton(0, true);
		
		// リスト更新
		SortBondApplicationParameter(GetSortType());
		
		// 開く
		_uiBondMemberList.StartOpenAnimation();
		// Only one of the two list windows stays open, so the bond list closes if it is showing.
		if (_uiBondList.IsActive()) {
			_uiBondList.StartCloseAnimation();
		}
	}

	/// <summary>
	/// Reply to SendBondApplicationApproval, for both approval and rejection. Every branch shows an
	/// alert, so the wait state ends as AlertOKPopup.
	/// </summary>
	public void OnRecvBondApplicationApprovalEvent(BondApplicationApprovalEvent _packet) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		SetWaitState(WaitConnectStateId.None);
		
		switch (_packet.Result) {
		case BondApplicationResult.Success:		// 選択したメンバーからの申請を承認しました
			// Only an approval adds to the cached member count, for example 17 becomes 18. A
			// rejection leaves the count as it is.
			if(SelectApplicantFlag){
				ShowAlert(string.Empty,TextUtil.Replace(message.bondMenuMessage.GetMessage(3004),SelectApplicantCharacterName));
				SetWaitState(WaitConnectStateId.AlertOKPopup);
				++ activeBond.MemberCount;
			}else{
				ShowAlert(string.Empty,TextUtil.Replace(message.bondMenuMessage.GetMessage(3017),SelectApplicantCharacterName));
				SetWaitState(WaitConnectStateId.AlertOKPopup);
			}
			// After the alert is dismissed, StateUpdate calls SelectMenu(menuType). With menuType
			// BondApplicant, that requests the applicant list again.
			ReOpenBondMenuFlag = true;
			break;
		// The failure cases leave ReOpenBondMenuFlag unset, so the applicant list is not fetched
		// again.
		case BondApplicationResult.AlreadyBelong:			// 選択したメンバーがすでに所属しています
			ShowAlert(string.Empty,message.bondMenuMessage.GetMessage(3018));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		case BondApplicationResult.UpperLimitOfBonds:				// メンバーが最大ブンボン所属数に達しています
			ShowAlert(string.Empty,TextUtil.Replace(message.bondMenuMessage.GetMessage(3005),SelectApplicantCharacterName));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		case BondApplicationResult.AlreadyResult:				// すでに審査結果が出ています
			ShowAlert(string.Empty,message.bondMenuMessage.GetMessage(3019));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		case BondApplicationResult.UpperLimitOfMembers:				// 現在のブンボンが最大人数に達しています
			ShowAlert(string.Empty,message.bondMenuMessage.GetMessage(3007));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		case BondApplicationResult.Busy:						// システムエラー
			ShowAlert(message.bondMenuMessage.GetMessage(322), message.bondMenuMessage.GetMessage(311));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		case BondApplicationResult.NotRecruited:							// 現在のブンボンが募集を行っていない
			ShowAlert(message.bondMenuMessage.GetMessage(322), message.bondMenuMessage.GetMessage(311));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		case BondApplicationResult.NotApplicated:				// 選択した相手から申請が来ていない
			ShowAlert(string.Empty,message.bondMenuMessage.GetMessage(3020));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		default:
			ShowAlert(message.bondMenuMessage.GetMessage(322), message.bondMenuMessage.GetMessage(311));
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			break;
		}
	}
	
	/// <summary>
	/// These pass replies to helpers. The contribution replies need _bondContributionMenu, which
	/// the BondExtend menu creates, and the recruitment reply goes to the join-setting state
	/// machine built in Init.
	/// </summary>
	public void OnRecvBondRecruitmentEvent(BondRecruitmentEvent packet) {
		_stateBondJoinSetting.OnRecvBondRecruitmentEvent(packet);
	}

	public void OnRecvBondContributionEvent(BondContributionInfoEvent packet) {
		_bondContributionMenu.OnRecvBondContributionInfoEvent(packet);
	}

	public void OnRecvBondLevelUpEvent(BondContributionEvent packet) {
		_bondContributionMenu.OnRecvBondLevelUpEvent(packet);
	}

	public void OnRecvBondDonationPointEvent(BondDonationPointEvent packet) {
		_bondContributionMenu.OnRecvBondDonationPointEvent(packet);
	}







	/// <summary>
	/// Only Load has an entry action. The other states do their work in the per-frame State
	/// methods.
	/// </summary>
	private void SetState(StateId state) {
		_state = state;
		switch (_state) {
		case StateId.Load: { Load(); } break;
		}
	}
	
	private void SetSubState(SubStateId state) {
		_subState = state;
	}

	private void SetWaitState(WaitConnectStateId state) {
		_waitState = state;
	}
	
	private void Load() {
	}
	
	/// <summary>
	/// Runs once, on the first frame in the Init state. It creates the observer, the bond list, the
	/// notice board, the member list and the config windows on one canvas, each hidden until it is
	/// opened.
	/// </summary>
	private void Init() {
		// Registering here starts UpdateAnimation. The windows it needs are all built before this
		// method returns.
		GameMain.Instance.AddPostUpdatable(this);

		_uiCanvas = UICanvasManager.getInstance().getCanvas(14);
		_uiObserver = new UIControllableObserver(_uiCanvas, this);
		UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

		// ブンボンリスト
		_uiBondList = new LegacyUIBondList(_uiCanvas, message, _uiCreator);
		_uiBondList.SetOnPointerUpCallBack(OnPointerUpBondList);
		_uiBondList.SetSize(488f, 636f);
		_uiBondList.SetActive(false);

		// ブンボンメッセージ
		_uiBondMessage = new LegacyUIBondNoticeBoard(_uiCanvas, message, _fieldContext, _field, _masterDatas, _saveData, _userData, _gameConfigData, _saveData.GetPlayer().id, _uiCreator);
		_uiBondMessage.SetSize(488f, 636f);
		// Text typed into the board's chat bar is checked and posted by OnPlayerInputText.
		_uiBondMessage._uiChatInputBar.OnAddTextAct = OnPlayerInputText;

		// メンバーリスト
		_uiBondMemberList = new LegacyUIBondMemberList(_uiCanvas, message, _uiCreator);
		_uiBondMemberList.SetOnPointerUpCallBack(OnPointerUpBondMemberList);
		_uiBondMemberList.SetSize(488f, 636f);
		_uiBondMemberList.SetActive(false);
		// Creates one extra button, index 0, which the applicant list later uses as its sort
		// button.
		_uiBondMemberList.CreateExButton(1);

		// 設定ウィンドウ
		_uiConfigWindow = new LegacyUIConfigWindow(_uiCanvas, message, _uiCreator);
		_uiConfigWindow.SetActive(false);
		_uiConfigExplanation = new LegacyUIConfigExplanation(_uiCanvas, message, _uiCreator);
		_uiConfigExplanation.SetAnchor(RectTransformAnchor.LowerLeft);
		_uiConfigExplanation.SetActive(false);
		
		// The join-setting helper keeps a back reference so it can reach this menu's windows and
		// data.
		_stateBondJoinSetting = new StateBondJoinSetting(this);

		// Opened from the community menu, Init moves straight to Update, not WaitInitAnimation, and
		// the group list is first fetched when TransitionBondChange is called.
		SetState(StateId.Update);
		// サイドパネルから単独で開いたときは、自分のルートメニューを積んで一覧を取りに行く
		if (!_isBootCommunityMenu) {
			CreateRootMenu();
			SetState(StateId.WaitInitAnimation);
		}


		// ブンボンメッセージから始まるなら
		if (JumpBondMessage) {
			// 必要な情報の暫定的設定
			if (activeBond == null) {
				// A placeholder bond holding only the ID from local data. It lets requests that
				// read activeBond.BondID be sent before any list reply arrives.
				activeBond = new BondParameter();
				activeBond.BondID = _userData.activeBondData.activeBondID;
			}
			TransitionMessageMenu();
			// Cleared so the jump happens only on this first Init.
			JumpBondMessage = false;
		}
	}
	
	/// <summary>
	/// Removing this from post-update comes first. That stops UpdateAnimation, which uses the
	/// windows without null checks, before those fields are nulled. Each window is destroyed only
	/// if it exists, so a second call through Destroy finds the fields null and skips them.
	/// </summary>
	private void Release() {
		GameMain.Instance.RemovePostUpdatable(this);

		if(_uiObserver != null) {
			_uiObserver.setDestroyImmediately();
			_uiObserver = null;
		}
		if (_uiBondList != null) {
			_uiBondList.Destroy();
			_uiBondList = null;
		}
		if (_uiBondMemberList != null) {
			_uiBondMemberList.Destroy();
			_uiBondMemberList = null;
		}
		if (_uiBondMessage != null) {
			_uiBondMessage.Destroy();
			_uiBondMessage = null;
		}
		if (sortPopup != null) {
			sortPopup.Destroy();
			sortPopup = null;
		}
		if (_alert != null) {
			_alert.setDestroyImmediately();
			_alert = null;
		}
		if (confirmWindow != null) {
			confirmWindow.setDestroyImmediately();
			confirmWindow = null;
		}
		if (_uiConfigWindow != null) {
			_uiConfigWindow.Destroy();
			_uiConfigWindow = null;
		}
		if (_uiConfigExplanation != null) {
			_uiConfigExplanation.Destroy();
			_uiConfigExplanation = null;
		}
		if (explanation != null) {
			explanation.Destroy();
			explanation = null;
		}

		onConfirmWindowEvent = null;
		bondApplicationParameter = null;
		if (_bondContributionMenu != null) {
			_bondContributionMenu.Destroy();
			_bondContributionMenu = null;
		}
	}

	private void StateLoad() {
		SetState(StateId.Init);
	}
	
	private void StateInit() {
		Init();
	}
	
	/// <summary>
	/// Waits until the side panel's push animation ends, then enters Update and requests or reuses
	/// the bond list. Both Init and TransitionBondChange take this path.
	/// </summary>
	private void StateWaitInitAnimation() {
		if (_fieldContext.uiField.uiImproveSidePanel.IsAnimation()) return;
		SetState(StateId.Update);
		TryGetMyList();
	}
	
	/// <summary>
	/// The main per-frame logic. While a reply or an alert is pending nothing else runs, not even
	/// the windows' Update calls at the end.
	/// </summary>
	private void StateUpdate() {
		// 待ち
		if (_waitState != WaitConnectStateId.None) {
			if (_waitState == WaitConnectStateId.AlertOKPopup) {
				if (_alert != null) {
					// Dismissing the alert picks the next step: close the menu, reopen the current
					// menu, or leave the current menu as it is.
					int eventResult = _alert.getResult();
					if (eventResult != UIPopupWindow.NO_RESULT) {
						_alert.setSuspendImmediately();
						_waitState = WaitConnectStateId.None;
						if (CloseBondMenuFlag) {
							BackRootMenu();
						} else if (ReOpenBondMenuFlag) { //承認処理が成功したら再度開きなおす。
							ReOpenBondMenuFlag = false;
							SelectMenu(menuType);
						}
					}
				}
			}
			return;
		}

		// メニュータイプごとの更新
		switch(menuType) {
		case MenuType.BondApplicant:	BondApplicantUpdate(); break;
		case MenuType.BondJoinSetting:	_stateBondJoinSetting.Update(); break;
		case MenuType.BondExtend:
			_bondContributionMenu.Update();
			// When the contribution menu finishes, it is reset to None. The whole bond menu closes
			// only if neither a back press (_isClose) nor _stopFlag has already ended it.
			if (_bondContributionMenu.IsFinished()) {
				SelectMenu(MenuType.None);
				SetSubState(SubStateId.MainMenu);
				if (!_isClose && !_stopFlag) {
					CloseBondMenuFlag = true;
					BackRootMenu();
				}
			}
			break;
		default: {
			// サブステートごとの更新
			switch(_subState) {
			// Set by the role, expulsion and change replies. StateUpdate returns early while the
			// alert waits, so this runs on the first frame after the alert is dismissed.
			case SubStateId.WaitCreateMainMenu:
				TransitionMainMenu();
				break;

			// Appointing and dismissing send the same request. Yes (1) sends it for the selected
			// member, and No (0) returns to the main menu on the next frame through
			// WaitCreateMainMenu.
			case SubStateId.AppointLeader:
			case SubStateId.DismissalLeader:
				if (confirmWindow != null) {
					int eventResult = confirmWindow.getResult();
					if (eventResult != UIPopupWindow.NO_RESULT) {
						confirmWindow.setSuspendImmediately();
						if (eventResult == 1) {
							_uiObserver.setEnableControl(false);
							_fieldContext.connectingIcon.Show();
							_fieldContext.sendBuffer.SendBondModifyRole(selectedPlayer.PlayerID, activeBond.BondID);
							SetWaitState(WaitConnectStateId.ModifyRole);
							return;
						}
						else if (eventResult == 0) {
							SetSubState(SubStateId.WaitCreateMainMenu);
							return;
						}
					}
				}
				break;
			case SubStateId.RemoveMember:
				if (confirmWindow != null) {
					int eventResult = confirmWindow.getResult();
					if (eventResult != UIPopupWindow.NO_RESULT) {
						confirmWindow.setSuspendImmediately();
						if (eventResult == 1) {
							_uiObserver.setEnableControl(false);
							_fieldContext.connectingIcon.Show();
							_fieldContext.sendBuffer.SendBondExpulsion(selectedPlayer.PlayerID, activeBond.BondID);
							SetWaitState(WaitConnectStateId.RemoveMember);
							return;
						}
						else if (eventResult == 0) {
							SetSubState(SubStateId.WaitCreateMainMenu);
							return;
						}
					}
				}
				break;
			// No (0) only drops the close request that was set when the active bond was picked.
			// The bond list stays open for another choice.
			case SubStateId.ChangeBond:
				if (confirmWindow != null) {
					int eventResult = confirmWindow.getResult();
					if (eventResult != UIPopupWindow.NO_RESULT) {
						confirmWindow.setSuspendImmediately();
						if (eventResult == 1) {
							_uiObserver.setEnableControl(false);
							_fieldContext.connectingIcon.Show();
							_fieldContext.sendBuffer.SendBondChangeActive(selectedBond.BondID);
							SetWaitState(WaitConnectStateId.ChangeBond);
							return;
						}
						else if (eventResult == 0) {
							CloseBondMenuFlag = false;
							return;
						}
					}
				}
				break;
			// Yes sends the leave request for the active bond, and No goes straight back to the
			// main menu.
			case SubStateId.LeaveBond:
				if (confirmWindow != null) {
					int eventResult = confirmWindow.getResult();
					if (eventResult != UIPopupWindow.NO_RESULT) {
						confirmWindow.setSuspendImmediately();
						if (eventResult == 1) {
							_uiObserver.setEnableControl(false);
							_fieldContext.connectingIcon.Show();
							_fieldContext.sendBuffer.SendBondLeave(activeBond.BondID);
							SetWaitState(WaitConnectStateId.Leave);
							return;
						}
						else if (eventResult == 0) {
							TransitionMainMenu();
							return;
						}
					}
				}
				break;
			}
			break;
		} // default
		}

		// The windows update only on frames with no pending reply, no alert and no early return
		// above.
		_uiBondMemberList.Update();
		_uiBondList.Update();
		_uiBondMessage.Update();
	}
	
	/// <summary>
	/// Release waits until the list and config windows finish closing, so they are not destroyed in
	/// the middle of an animation. Null then makes IsFinished true.
	/// </summary>
	private void StateRelease() {
		if (_uiBondList.IsAnimation() || _uiBondMemberList.IsAnimation() || _uiConfigWindow.IsAnimation()) return;
		Release();
		SetState(StateId.Null);
	}

	/// <summary>
	/// Pushes this object as a side panel and places the windows. The panel's animation is what
	/// StateWaitInitAnimation waits for.
	/// </summary>
	private void CreateRootMenu() {
		var _menu = new SidePanelData(this);
		_fieldContext.uiField.uiImproveSidePanel.PushPanel(_menu);
		LocateObjects();
	}
	
	/// <summary>
	/// Places the windows relative to the canvas edges; max_x and max_y are the negated right and
	/// top coordinates. For example, with min_x at -640 the list windows are centred at x -252 and
	/// shadowWidth is -496.
	/// </summary>
	private void LocateObjects() {
		float min_x = _uiCanvas.getCoords().getLeftX();
		float max_x  = -_uiCanvas.getCoords().getRightX();
		float max_y = -_uiCanvas.getCoords().getTopY();
		float min_y = _uiCanvas.getCoords().getBottomY();
		float shadowWidth = min_x + 160f - 16f;
		
		_uiBondList.SetPosition(
			min_x + 388f,
			max_y - 404f
		);
		_uiBondMemberList.SetPosition(
			min_x + 388f,
			max_y - 404f
		);
		_uiConfigWindow.SetPosition(
			shadowWidth + _uiConfigWindow.GetSize().x * 0.5f,
			min_y + _uiConfigWindow.GetSize().y * 0.5f - 2f
		);
		// Landscape places the notice board from min_y and offsets the explanation by the canvas
		// height. Portrait places both from max_y.
		if (Hardware.IsLandscape()) {
			float height = _uiCanvas.getCoords().getHeight();
			_uiBondMessage.SetPosition(
				min_x + 388f,
				-404f + min_y
			);
			_uiConfigExplanation.SetPosition(
				max_x - _uiConfigExplanation.GetSize().x * 0.5f,
				max_y + _uiConfigExplanation.GetSize().y * 0.5f + 88f - height
			);
		} else {
			_uiBondMessage.SetPosition(
				min_x + 388f,
				max_y - 404f
			);
			_uiConfigExplanation.SetPosition(
				max_x - _uiConfigExplanation.GetSize().x * 0.5f,
				max_y - _uiConfigExplanation.GetSize().y * 0.5f - 88f
			);
		}
		if (_bondContributionMenu != null) {
			_bondContributionMenu.CalledChangedScreenSize();
		}
	}
		
	// リストを戻すか外部から呼ばれる
	public void TransitionBondChange() {
		// Re-entry point. It clears the close flag and, in community mode, pushes the panel again,
		// then goes through WaitInitAnimation, which calls TryGetMyList.
		CloseBondMenuFlag = false;
		if (_isBootCommunityMenu) {
			CreateRootMenu();
		}
		SetState(StateId.WaitInitAnimation);
	}
	
	/// <summary>
	/// Closes whatever belongs to the current menu, then opens the requested one. Menus that need
	/// server data disable input, show the connecting icon, send a request and set a wait state;
	/// the matching OnRecv handler opens the window. None only closes the previous menu.
	/// </summary>
	public void SelectMenu(MenuType tag) {
		// Reads the previous menuType, so it must run before menuType is overwritten at the end.
		switch(menuType) {
		case MenuType.BondJoinSetting:
			if (_uiConfigWindow.IsActive()) {
				_uiConfigWindow.StartCloseAnimation();
			}
			if (_uiConfigExplanation.IsActive()) {
				_uiConfigExplanation.StartCloseAnimation();
			}
			break;
		case MenuType.BondExtend:
			_bondContributionMenu.CloseMenu();
			break;
		}

		switch (tag) {
		// The leader and removal menus fetch fresh detail first. The sub-state set here tells
		// OnRecvBondDetailEvent which list to build.
		case MenuType.AppointLeader:
			_uiObserver.setEnableControl(false);
			SetSubState(SubStateId.AppointLeader);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondDetail(activeBond.BondID);
			SetWaitState(WaitConnectStateId.BondDetail);
			break;
		case MenuType.DismissalLeader:
			_uiObserver.setEnableControl(false);
			SetSubState(SubStateId.DismissalLeader);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondDetail(activeBond.BondID);
			SetWaitState(WaitConnectStateId.BondDetail);
			break;
		case MenuType.RemoveMember:
			_uiObserver.setEnableControl(false);
			SetSubState(SubStateId.RemoveMember);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondDetail(activeBond.BondID);
			SetWaitState(WaitConnectStateId.BondDetail);
			break;
		// ChangeBond uses the list cached from the my-list reply, so it opens without a request.
		case MenuType.ChangeBond:
			SetSubState(SubStateId.ChangeBond);
			UpdateBondList(
				MenuType.ChangeBond,
				LegacyUIBondList.ListType.All,
				MyBondList,
				maxBondList
			);
			break;
		// Leaving asks for confirmation straight away. StateUpdate sends the request when the user
		// answers Yes.
		case MenuType.LeaveBond:
			OutMenuList();
			SetSubState(SubStateId.LeaveBond);
			ShowConfirmWindow(
				message.bondMenuMessage.GetMessage(107),
				TextUtil.Replace(message.bondMenuMessage.GetMessage(101), activeBond.Name)
			);
			break;
		case MenuType.MemberList:
			_uiObserver.setEnableControl(false);
			SetSubState(SubStateId.MemberList);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondDetail(activeBond.BondID);
			SetWaitState(WaitConnectStateId.BondDetail);
			break;
		case MenuType.MessageMenu:
			TransitionMessageMenu();
			break;
		case MenuType.BondNoteMessage:
			OutMenuList();
			_uiObserver.setEnableControl(false);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondNoteMessageListReq(activeBond.BondID);
			// The wait value only has to be something other than None, because StateUpdate acts on
			// AlertOKPopup alone.
			SetWaitState(WaitConnectStateId.BondDetail);
			break;
		case MenuType.MemberListToFriend:
			_uiObserver.setEnableControl(false);
			OutMenuList();
			SetSubState(SubStateId.MemberListToFriend);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondDetail(activeBond.BondID);
			SetWaitState(WaitConnectStateId.BondDetail);
			break;
		case MenuType.BondApplicant:
			_uiObserver.setEnableControl(false);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondApplicationReference(activeBond.BondID);
			SetWaitState(WaitConnectStateId.BondApplicant);
			break;
		// Join setting and contribution run their own state machines, which StateUpdate drives
		// according to menuType.
		case MenuType.BondJoinSetting:
			OutMenuList();
			_stateBondJoinSetting.Start();
			break;
		case MenuType.BondExtend:
			OutMenuList();
			// Created on first use and kept for reuse. Release destroys it.
			if (_bondContributionMenu == null) {
				_bondContributionMenu = new BondContributionMenu();
			}
			_bondContributionMenu.Start(_userData.activeBondData.activeBondID, _fieldContext, _masterDatas, _saveData, _userData, _gameConfigData, _uiCanvas, _uiObserver, _uiCreator);
			break;
		case MenuType.Back:
			BackRootMenu();
			break;
		}
		// Back is a command, so the menu it leaves stays recorded. Any other choice also closes
		// the explanation popup.
		if (tag != MenuType.Back) {
			CloseExplanation();
			
			menuType = tag;
		}
	}
	
	/// <summary>
	/// Fills and opens the member list for one action. _isExclusion filters out members who cannot
	/// be the target, and _friendListData is passed only for the friend-talk list.
	/// </summary>
	private void UpdateBondMemberList(
		MenuType _menuType,
		LegacyUIBondMemberList.ListType _listType,
		BondDetailEvent _bondDetail,
		int _nowMember,
		int _maxMember,
		LegacyUIBondMemberList.IsExclusionListItem _isExclusion,
		FriendListData _friendListData
	) {
		// タイトル
		string title = message.bondMenuMessage.GetMessage(1001);
		_uiBondMemberList.SetTitle(title);
		
		// メンバー数更新
		_uiBondMemberList.SetBondMemberCount(
			_nowMember,
			_maxMember
		);
		// Hides the sort button, which only the applicant list uses.
		_uiBondMemberList.SetActiveExButton(0, false);

		// リスト更新
		_uiBondMemberList.UpdateList(_listType, _bondDetail, _isExclusion, _friendListData);
		
		// 開く
		_uiBondMemberList.StartOpenAnimation();
		menuType = _menuType;
		if (_uiBondList.IsActive()) {
			_uiBondList.StartCloseAnimation();
		}
	}
	
	/// <summary>
	/// OnRecvBondDetailEvent passes these to UpdateBondMemberList as the exclusion test for their
	/// menus. They read Role or MyBondDetail, so they apply only while a detail reply is cached.
	/// </summary>
	private bool IsExclusionListItemAppointLeader(BondMemberParameter _param) {
		// 選択対象がすでにリーダーの場合
		return _param.Role == BondRoleCategory.BOND_LEADER;
	}
	
	private bool IsExclusionListItemDismissalLeader(BondMemberParameter _param) {
		// 選択対象がすでにリーダーでない場合
		return _param.Role == BondRoleCategory.BOND_MEMBER;
	}
	
	private bool IsExclusionListItemRemoveMember(BondMemberParameter _param) {
		// 指名対象が自分の場合
		return (_param.PlayerID == MyBondDetail.MyMemberID);
	}
	
	/// <summary>
	/// Opens the bond list with a count shown as a fraction of the maximum, such as 2 bonds of a
	/// maximum of 5. It also closes the member list, so only one list window shows.
	/// </summary>
	private void UpdateBondList(
		MenuType _menuType,
		LegacyUIBondList.ListType listType,
		BondParameter[] bondDatas,
		int maxBondList
	) {
		// タイトル
		string title = message.bondMenuMessage.GetMessage(2001);
		_uiBondList.SetTitle(title);
		_uiBondList.SetCount(TextUtil.CommonFraction(bondDatas.Length, maxBondList));

		// リスト更新
		_uiBondList.UpdateList(listType, bondDatas);
		
		// 開く
		_uiBondList.StartOpenAnimation();
		menuType = _menuType;
		if (_uiBondMemberList.IsActive()) {
			_uiBondMemberList.StartCloseAnimation();
		}
	}
	
	/// <summary>
	/// There are two ways back. From the message or friend-talk sub-states it goes through
	/// TransitionMainMenu, which sets the MainMenu sub-state and then calls back here, so the
	/// nested call takes the full branch. The full branch pops the panel, closes every window and,
	/// in standalone mode, starts Release.
	/// </summary>
	private void BackRootMenu() {

		if(_subState == SubStateId.Message || 
			_subState == SubStateId.MemberListToFriend) {
			// 一つ戻る
			TransitionMainMenu();
		} else {
			// 全部戻る
			_uiObserver.setEnableControl(false);
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			// A close requested by a failure or by the reselected bond sets _stopFlag, so the
			// contribution-menu branch of StateUpdate does not close the menu a second time.
			if (CloseBondMenuFlag) {
				_stopFlag = true;
			}
			if (_uiBondMemberList.IsActive()) {
				_uiBondMemberList.StartCloseAnimation();
			}
			if (_uiBondList.IsActive()) {
				_uiBondList.StartCloseAnimation();
			}
			if (_uiBondMessage.IsActive()) {
				_uiBondMessage.StartCloseAnimation();
			}
			_uiConfigWindow.StartCloseAnimation();
			_uiConfigExplanation.StartCloseAnimation();
			CloseExplanation();
			if (_bondContributionMenu != null) {
				_bondContributionMenu.CloseMenu();
			}
			// Community mode keeps the object alive so TransitionBondChange can reopen it.
			if (!_isBootCommunityMenu) {
				SetState(StateId.Release);
			}
		}
	}

	/// <summary>
	/// Rejects the text if it names a stamp the user has not unlocked or fails the NG word check;
	/// the alert then shows the text with NG words removed. Accepted text is posted without a wait
	/// state or the connecting icon.
	/// </summary>
	private void OnPlayerInputText(string text) {
		text = CharCode.TrimEnd(text);
		bool enableInput = true;
		StampData stampData = TextUtil.TextCommandAnalysisForStamp(text, _masterDatas.masterStampData);
		if (stampData != null) {
			enableInput = _userData.usableStampData.IsStampUnlock(stampData);
		}
		if (!enableInput || !NgWord.CheckNgWord(text)) {
			var alertMessage = TextUtil.Replace(message.fieldMessage.GetMessage(1), message.commonMessage.GetMessage(151), NgWord.DeleteNGWord(text));
			ShowAlert(string.Empty, alertMessage);
			SetWaitState(WaitConnectStateId.AlertOKPopup);
			return;
		}
		_fieldContext.sendBuffer.SendBondNoteMessagePostReq(activeBond.BondID, text);
	}
	
	/// <summary>
	/// Tags are MenuType values. Tapping the menu that is already shown does nothing, except for
	/// Back.
	/// </summary>
	private void OnPointerUpMenu(int tag) {
		MenuType mode = (MenuType)tag;

		// 選択中はアニメーションさせない
		if (	mode != MenuType.Back &&
				menuType == mode) {
			return;
		}
		
		// TOUCH SE
		SoundManager.PlaySE(1004);
		
		SelectMenu((MenuType)tag);
	}
	
	public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag) {
	}
	/// <summary>
	/// Ignored while a reply or alert is pending. A back press that is not a close sets _stopFlag
	/// before calling BackRootMenu.
	/// </summary>
	public void OnPointerUpMenuBackButton(bool close) {
		if (_waitState != WaitConnectStateId.None) {
			return;
		}
		_isClose = close;
		if (!_isClose) {
			_stopFlag = true;
		}
		BackRootMenu();
	}
	public bool IsClose() {
		return _isClose;
	}
	/// <summary>
	/// Must be set before Init runs, because Init reads it to decide whether to push its own panel.
	/// </summary>
	public void SetBootCommunityMenu(bool b) {
		_isBootCommunityMenu = b;
	}
	
	public void SetStopFlag(bool b)
	{
		_stopFlag = b;
	}
	public bool IsStopFlag()
	{
		return _stopFlag;
	}
	public void SetNextMenuType(MenuType nextMenuType)
	{
		_nextMenuType = nextMenuType;
	}
	
	/// <summary>
	/// Finds the cached entry for the tapped row by ID. If none matches, index 0 is used, so
	/// MyBondList must hold at least one entry.
	/// </summary>
	private void OnPointerUpBondList(UIBondListData bondData) {
		int _index = 0;
		for (int i = 0; i < MyBondList.Length; ++i) {
			if (MyBondList[i].BondID == bondData.bondId) {
				_index = i;
				break;
			}
		}
		
		selectedBond = MyBondList[_index];
		switch (menuType) {
		case MenuType.ChangeBond:
			// 選択対象が既に決定済みならどうするかと聞く
			if (activeBond != null &&
				selectedBond.BondID == activeBond.BondID) {
				// Reselecting the active bond asks whether to release it, and marks the menu to
				// close after the resulting alert. Answering No clears that mark in StateUpdate.
				CloseBondMenuFlag = true;
				ShowConfirmWindow(
					message.bondMenuMessage.GetMessage(112),
					TextUtil.Replace(message.bondMenuMessage.GetMessage(106), selectedBond.Name)
				);
			} else {
				// 本当に所属して良いですか？と聞く
				ShowConfirmWindow(
					message.bondMenuMessage.GetMessage(108),
					TextUtil.Replace(message.bondMenuMessage.GetMessage(102), selectedBond.Name)
				);
			}
			break;
		}
		
		// SE
		SoundManager.PlaySE(1004);
	}
	
	/// <summary>
	/// In applicant mode every button kind goes to the applicant handler. Elsewhere, only buttons
	/// other than Base select a member.
	/// </summary>
	private void OnPointerUpBondMemberList(
		UIBondMemberListData	bondMemberData,
		LegacyUIBondMemberButton.PushedButtonFlagType	_flag
	) {
		// SE
		SoundManager.PlaySE(1004);
		
		switch (menuType) {
		case MenuType.BondApplicant:
			OnPointerUpBondApplicantMemberList(bondMemberData, _flag);
			return;
		default:
			if (_flag == LegacyUIBondMemberButton.PushedButtonFlagType.Base) {
				// ベースは生存確認だけ
				return;
			}
			break;
		}

		// インデックスを取得
		int memberIndex = 0;
		// Matches by PlayerID against the cached detail. An ID that is not found falls back to the
		// first member.
		for (int i = 0; i < MyBondDetail.MemberList.Length; ++i) {
			if (MyBondDetail.MemberList[i].PlayerID == bondMemberData.playerId) {
				memberIndex = i;
				break;
			}
		}
		
		// 選択対象を設定する
		selectedPlayer = MyBondDetail.MemberList[memberIndex];

		switch (menuType) {
		case MenuType.AppointLeader:
			ShowConfirmWindow(
				message.bondMenuMessage.GetMessage(109),
				TextUtil.Replace(message.bondMenuMessage.GetMessage(103), selectedPlayer.Name)
			);
			break;
		case MenuType.DismissalLeader:
			ShowConfirmWindow(
				message.bondMenuMessage.GetMessage(110),
				TextUtil.Replace(message.bondMenuMessage.GetMessage(104), selectedPlayer.Name)
			);
			break;
		case MenuType.RemoveMember:
			ShowConfirmWindow(
				message.bondMenuMessage.GetMessage(111),
				TextUtil.Replace(message.bondMenuMessage.GetMessage(105), selectedPlayer.Name)
			);
			break;
		case MenuType.MemberList:
			// なにもしない（生存確認だけ）
			break;
		// Friend talk ends the whole menu, and the target is then available from
		// GetTransitionFriendId.
		case MenuType.MemberListToFriend:
			TransitonFriendTalk();
			break;
		}
	}
	
	/// <summary>
	/// Action asks to approve and Cancel asks to reject. Each stores its handler and the
	/// applicant's ID and name for use when the reply comes. Base shows the applicant's mood
	/// message and highlights the row.
	/// </summary>
	private void OnPointerUpBondApplicantMemberList(
		UIBondMemberListData	bondMemberData,
		LegacyUIBondMemberButton.PushedButtonFlagType	_flag
	) {
		switch (_flag) {
		case LegacyUIBondMemberButton.PushedButtonFlagType.Action:
			ShowConfirmWindow(
				message.bondMenuMessage.GetMessage(3003),		// 所属承認の確認
				TextUtil.Replace(message.bondMenuMessage.GetMessage(3002), bondMemberData.name)
			);
			onConfirmWindowEvent = OnApplicantApprovalConfirmation;
			SelectApplicantCharacterID = bondMemberData.playerId;
			SelectApplicantCharacterName = bondMemberData.name;
			SelectApplicantFlag = true;
			break;
		case LegacyUIBondMemberButton.PushedButtonFlagType.Cancel:
			ShowConfirmWindow(
				message.bondMenuMessage.GetMessage(3016),			// 所属非承認
				TextUtil.Replace(message.bondMenuMessage.GetMessage(3015), bondMemberData.name)
			);
			onConfirmWindowEvent = OnApplicantRejectionConfirmation;
			SelectApplicantCharacterID = bondMemberData.playerId;
			SelectApplicantCharacterName = bondMemberData.name;
			SelectApplicantFlag = false;
			break;
		case LegacyUIBondMemberButton.PushedButtonFlagType.Base:
			// 説明表示
			ShowExplanation(bondMemberData);
			_uiBondMemberList.SetActiveSelectImage(bondMemberData.playerId);
			break;
		case LegacyUIBondMemberButton.PushedButtonFlagType.None:
			// なにもしない
			break;
		}
	}
	
	/// <summary>
	/// Closes the windows that belong to the current menuType. It must run before menuType changes,
	/// and it does nothing for menus not listed here.
	/// </summary>
	private void OutMenuList() {
		switch (menuType) {
		case MenuType.AppointLeader:
		case MenuType.DismissalLeader:
		case MenuType.RemoveMember:
		case MenuType.MemberList:
		case MenuType.BondApplicant:
			if (_uiBondMemberList.IsActive()) {
				_uiBondMemberList.StartCloseAnimation();
			}
			break;
		case MenuType.ChangeBond:
			if (_uiBondList.IsActive()) {
				_uiBondList.StartCloseAnimation();
			}
			break;
		case MenuType.MessageMenu:
		case MenuType.BondNoteMessage:
		case MenuType.MemberListToFriend:
			if (_uiBondMessage.IsActive()) {
				_uiBondMessage.StartCloseAnimation();
			}
			if (_uiBondMemberList.IsActive()) {
				_uiBondMemberList.StartCloseAnimation();
			}
			break;
		}
	}
	
	/// <summary>
	/// Disables input and goes straight to Release, which waits for the close animation before
	/// destroying anything.
	/// </summary>
	private void TransitonFriendTalk() {
		_uiObserver.setEnableControl(false);
		if (_uiBondMemberList.IsActive()) {
			_uiBondMemberList.StartCloseAnimation();
		}
		SetState(StateId.Release);
	}
	
	/// <summary>
	/// Closes the current list, resets menuType to None and the sub-state to MainMenu, then acts as
	/// a back press. While a reply or alert is pending, that back press returns at once.
	/// </summary>
	private void TransitionMainMenu() {
		OutMenuList();
		SelectMenu(MenuType.None);
		SetSubState(SubStateId.MainMenu);
		OnPointerUpMenuBackButton(/*close*/false);
	}
	
	/// <summary>
	/// Only closes the current list window. The board itself is opened by
	/// OnRecvBondNoteMessageListEvent.
	/// </summary>
	private void TransitionMessageMenu() {
		OutMenuList();
	}
	
	/// <summary>
	/// In community mode, a cached list that needs no refresh is reused and the requested menu
	/// opens at once. Otherwise the list is requested and OnRecvBondMyListEvent continues from
	/// there.
	/// </summary>
	private void TryGetMyList() {
		if(_isBootCommunityMenu && MyBondList != null && !_updateBondList) {
			_uiObserver.setEnableControl(true);
			SelectMenu(_nextMenuType);
		} else {
			_uiObserver.setEnableControl(false);
			SetWaitState(WaitConnectStateId.MyList);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondMyList();
		}
	}

	/// <summary>
	/// The popup is built once, on its own canvas with selection tag 1, and reused afterwards. The
	/// main observer stays disabled until BondApplicantUpdate handles a button in the popup.
	/// </summary>
	private void ShowSortPopup(LegacyUICreator _uiCreator) {
		_uiObserver.setEnableControl(false);
		if (sortPopup == null) {
			var _canvas = UICanvasManager.getInstance().getCanvas(26);
			
			sortPopup = new LegacyUISortFilterBondRecruit(
				SortFilterTypeCategory.Sort,
				_canvas,
				message,
				_uiCreator
			);
			
			sortPopup.SetSelectedIndexByTag(1);
		}
		
		sortPopup.CreateBondRecruitSortText();
		sortPopup.Open();

	}

	/// <summary>
	/// One alert window is created on first use and resumed after that. StateUpdate polls it and
	/// suspends it rather than destroying it.
	/// </summary>
	private void ShowAlert(string title, string msg) {
		if (_alert == null) {
			_alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, message.commonMessage.GetMessage(101));
			_alert.setEnableAlertBack(true);	// 警告画面ではalertBackはノーマル
			UIGlobal.uiManager.instantiateAndAdd(_alert);
		} else {
			_alert.resume();
		}
		_alert.setTitle(title);
		_alert.setText(msg);
		_alert.setDefaultPosition();
	}
	/// <summary>
	/// Reused the same way as ShowAlert, but with No and Yes buttons. StateUpdate and
	/// BondApplicantUpdate read 1 as Yes and 0 as No.
	/// </summary>
	private void ShowConfirmWindow(string _title,string _message) {
		if (confirmWindow == null) {
			confirmWindow = UIPopupWindow.createNewPopupWindowWithNoYes(_title, _message, message.commonMessage.GetMessage(103), message.commonMessage.GetMessage(102));
			confirmWindow.setEnableAlertBack(true);	// 確認ポップアップではalertBackはノーマル
			UIGlobal.uiManager.instantiateAndAdd(confirmWindow);
		} else {
			confirmWindow.resume();
		}
		confirmWindow.setTitle(_title);
		confirmWindow.setText(_message);
		confirmWindow.setDefaultPosition();
	}

	/// <summary>
	/// Creates the explanation popup on first use, then refills and reopens the same instance.
	/// </summary>
	private void ShowExplanation(string _title, string _message) {
		if (explanation == null) {
			explanation = new BondMenuExplanation(
				_uiCanvas,
				_uiCreator
			);
		}
		explanation.SetTitle(_title);
		explanation.SetExplanation(_message);

		explanation.Open();
	}
	
	/// <summary>
	/// Reopens only when a different player is tapped, so repeated taps on one row do not reset the
	/// popup.
	/// </summary>
	private void ShowExplanation(UIBondMemberListData _data) {
		if (selectExplanationPlayerId != _data.playerId) {
			selectExplanationPlayerId = _data.playerId;
			ShowExplanation(_data.name, _data.moodMsg);
		}
	}
	private void CloseExplanation() {
		if (explanation != null) {
			explanation.Close();
		}
		selectExplanationPlayerId = 0;
	}
		
		/// <summary>
		/// Puts the oldest application first by comparing tick counts and returning only the sign,
		/// so the long difference is never cut down to an int. For example, 100 against 250 gives
		/// -150 and returns -1.
		/// </summary>
		private int BondRecruitSortOldRegister(BondApplicationParameter _lhs, BondApplicationParameter _rhs){
		long diff = _lhs.ApplicatedTime.ticksOfUniversalTime - _rhs.ApplicatedTime.ticksOfUniversalTime;
		if (diff < 0){
			return -1;
		}else if (diff > 0){
			return 1;
		}else{
			return 0;
		}
	}
		
		/// <summary>
		/// The same comparison with the sign flipped, so the newest comes first: 100 against 250
		/// returns 1.
		/// </summary>
		private int BondRecruitSortNewRegister(BondApplicationParameter _lhs, BondApplicationParameter _rhs){
		long diff = _lhs.ApplicatedTime.ticksOfUniversalTime - _rhs.ApplicatedTime.ticksOfUniversalTime;
		if (diff < 0){
			return 1;
		}else if (diff > 0){
			return -1;
		}else{
			return 0;
		}
	}
	
		/// <summary>
		/// Priority order: an open confirmation, then an open sort popup, then the sort button. The
		/// handler is cleared before it runs, so one answer triggers it only once.
		/// </summary>
		private void BondApplicantUpdate() {


			if (confirmWindow != null && !confirmWindow.getSuspendFlag()) {
				int eventResult = confirmWindow.getResult();
				if (onConfirmWindowEvent != null && eventResult != UIPopupWindow.NO_RESULT) {
					OnConfirmWindowEventDelegate _callBack = onConfirmWindowEvent;
					onConfirmWindowEvent = null;
					_callBack(eventResult);
				}
			} else {
				if (sortPopup != null && sortPopup.IsActive()) {
					LegacyUIPopupWindow.PushedButtonType pushedButtonType = sortPopup.GetPushedButtonType();
					if (pushedButtonType != LegacyUIPopupWindow.PushedButtonType.None) {
						// Decision re-sorts with the new selection, and any other button restores
						// the previous selection. In both cases input comes back and the popup
						// closes.
						if (pushedButtonType == LegacyUIPopupWindow.PushedButtonType.Decision) {
							SortBondApplicationParameter(GetSortType());
						} else {
							sortPopup.RestoreSelectedIndex();
						}
						_uiObserver.setEnableControl(true);
						sortPopup.Close();
					}
					sortPopup.Update();
				} else {
					bool buttonFlag = _uiBondMemberList.GetPushedExButton(0);
					if (buttonFlag) {
						// SE
						SoundManager.PlaySE(1004);
						
						ShowSortPopup(_uiCreator);
					}
				}
			}
		}

		/// <summary>
		/// Until the popup exists, the list sorts newest first.
		/// </summary>
		private BondRecruitSortType GetSortType() {
			if (sortPopup != null) {
				return (BondRecruitSortType)sortPopup.GetSelectedType();
			}
			return BondRecruitSortType.NewRegister;
		}

	/// <summary>
	/// Returns early if no reference reply has stored applicants yet. Sort types other than these
	/// two leave the list unchanged.
	/// </summary>
	private void SortBondApplicationParameter(BondRecruitSortType _sortType) {
		if (bondApplicationParameter == null) return;
		switch(_sortType) {
		case BondRecruitSortType.OldRegister:		// 登録が古い順
			SortHelper.Sort(
				bondApplicationParameter,
				0,
				bondApplicationParameter.Length,
				BondRecruitSortOldRegister
			);
			_uiBondMemberList.UpdateList(LegacyUIBondMemberList.ListType.ListApplicant, bondApplicationParameter);
			break;
		case BondRecruitSortType.NewRegister:		// 登録が新しい順
			SortHelper.Sort(
				bondApplicationParameter,
				0,
				bondApplicationParameter.Length,
				BondRecruitSortNewRegister
			);
			_uiBondMemberList.UpdateList(LegacyUIBondMemberList.ListType.ListApplicant, bondApplicationParameter);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Yes (1) sends the approval with true; any other answer only hides the window. The reply
	/// arrives in OnRecvBondApplicationApprovalEvent.
	/// </summary>
	private void OnApplicantApprovalConfirmation(int _eventCode) {
		confirmWindow.setSuspendImmediately();
		switch (_eventCode) {
		case 1:		// 承認
			_uiObserver.setEnableControl(false);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondApplicationApproval(activeBond.BondID, SelectApplicantCharacterID, true);
			SetWaitState(WaitConnectStateId.BondApplicant);
			break;
		case 0:		// 閉じる
		default:
			break;
		}
	}
	
	/// <summary>
	/// Works like the approval handler but sends false, which rejects the applicant.
	/// </summary>
	private void OnApplicantRejectionConfirmation(int _eventCode) {
		confirmWindow.setSuspendImmediately();
		switch (_eventCode) {
		case 1:		// 却下
			_uiObserver.setEnableControl(false);
			_fieldContext.connectingIcon.Show();
			_fieldContext.sendBuffer.SendBondApplicationApproval(activeBond.BondID, SelectApplicantCharacterID, false);
			SetWaitState(WaitConnectStateId.BondApplicant);
			break;
		case 0:		// 閉じる
		default:
			break;
		}
	}
	
		/// <summary>
		/// Sub-state machine for the bond's auto-invite setting, run from StateUpdate while
		/// menuType is BondJoinSetting. Start asks the server for the current mode, each reply
		/// rebuilds and opens the config windows, and a toggle sends the new mode and waits for the
		/// next reply.
		/// </summary>
		private class StateBondJoinSetting {
			private enum StateId {
				Null,
				WaitAutoBondModeReference,
				Update,
				WaitAutoBondModeChange,
			}

			private StateId _state;

			private BondMenuMain _context;

			public StateBondJoinSetting(BondMenuMain context) {
				_context = context;
				DebugGCWatcher.Register(this);
			}

			/// <summary>
			/// Hooks the toggle callback and hides the close button, then keeps input disabled
			/// until the reference reply arrives.
			/// </summary>
			public void Start() {
				_context._uiConfigWindow.pointerUpSelectedCallBack = OnChangeConfig;
				_context._uiConfigWindow.SetActiveCloseButton(false);

				// ブンボン内自動勧誘モード取得
				SendAutoBondModeChange(_context._userData.activeBondData.activeBondID, AutoBondModeChangeType.ReferenceMode);
				
				_context._uiObserver.setEnableControl(false);
				SetState(StateId.WaitAutoBondModeReference);
			}

			/// <summary>
			/// The two wait states do nothing per frame. Only OnRecvBondRecruitmentEvent moves them
			/// on to Update.
			/// </summary>
			public void Update() {
				switch (_state) {
				case StateId.WaitAutoBondModeReference:	StateWaitAutoBondModeReference();	break;
				case StateId.Update:					StateUpdate();						break;
				case StateId.WaitAutoBondModeChange:	StateWaitAutoBondModeChange();		break;
				}
			}
			/// <summary>ブンボン内自動勧誘モードの回収</summary>
			public void OnRecvBondRecruitmentEvent (BondRecruitmentEvent packet) {
				// Handles both the reference reply and the change replies. The windows are
				// refilled from AutoInviteOn each time, and only the first reply, received in
				// WaitAutoBondModeReference, plays the open animation.
				_context._fieldContext.connectingIcon.Hide();
				_context._uiObserver.setEnableControl(true);

				var configData = new UIConfigData();
				configData.title = _context.message.bondMenuMessage.GetMessage(4001);
				configData.explanation = _context.message.bondMenuMessage.GetMessage(4002);
				configData.detailExplanation = _context.message.bondMenuMessage.GetMessage(4003);
				configData.SetBool(packet.AutoInviteOn);
				configData.SetConfigTypeButton(
					new string[] {_context.message.bondMenuMessage.GetMessage(4004), _context.message.bondMenuMessage.GetMessage(4005)}
				);
				_context._uiConfigWindow.Open(configData);
				_context._uiConfigExplanation.Open(configData);
				if (_state == StateId.WaitAutoBondModeReference) {
					_context._uiConfigWindow.StartOpenAnimation();
					_context._uiConfigExplanation.StartOpenAnimation();
				}

				// Every result, success or not, returns to Update so the user can toggle again.
				switch (packet.Result) {
				case BondRecruitmentResult.Success:			// 成功
					SetState(StateId.Update);
					break;
				case BondRecruitmentResult.AlreadyRecruited:	// すでに募集状態になっている
				case BondRecruitmentResult.UpperLimitOfMembers:	// 最大人数に達している
				case BondRecruitmentResult.NoRight:				// 権限がない
				case BondRecruitmentResult.NotRecruited:		// 現在のブンボンが存在しない
				case BondRecruitmentResult.Busy:				// システムエラー
				default:
					SetState(StateId.Update);
					break;
				}
			}



			private void SetState(StateId state) {
				_state = state;
			}

			private void StateWaitAutoBondModeReference() {
			}

			/// <summary>
			/// The config windows update only here, so they take no input while a request is
			/// waiting.
			/// </summary>
			private void StateUpdate() {
				_context._uiConfigWindow.Update();
				_context._uiConfigExplanation.Update();
			}

			private void StateWaitAutoBondModeChange() {
			}





			/// <summary>
			/// Sends the request, then shows the connecting icon. Callers disable input themselves.
			/// </summary>
			private void SendAutoBondModeChange(int bondId, AutoBondModeChangeType changeType) {
				_context._fieldContext.sendBuffer.SendAutoBondModeChange(bondId, changeType);
				_context._fieldContext.connectingIcon.Show();
			}

			/// <summary>ブンボン内自動勧誘モードの送信</summary>
			private void OnChangeConfig(UIConfigData data) {
				// SE
				SoundManager.PlaySE(1004);

				// The explanation text changes at once, before the server confirms. The next reply
				// refills both windows from its result.
				bool b = data.GetBool();
				_context._uiConfigExplanation.SetExplanation(data);
				if (b) {
					SendAutoBondModeChange(_context._userData.activeBondData.activeBondID, AutoBondModeChangeType.AutoInviteOn);
				} else {
					SendAutoBondModeChange(_context._userData.activeBondData.activeBondID, AutoBondModeChangeType.AutoInviteOff);
				}

				_context._uiObserver.setEnableControl(false);
				SetState(StateId.WaitAutoBondModeChange);
			}
		}
}
}
