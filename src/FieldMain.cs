using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// フィールドシーン: 状態 (FieldState) の積み重ねで進行し、各状態は FieldSceneDirector が回す
	/// </summary>
	public class FieldMain : IScene
	{
		private LegacyUICanvasAutorotation _canvasOrientation;
		private NetworkClient _networkClient;
		private ServerTime _serverTime;
		private MessageResource _messageResource;
		private BattleResource _battleResource;

		public Authenticate authenticate { get; private set; }
		public Purchaser purchaser { get; private set; }
		public TrackingTool trackingTool { get; private set; }
		public PushTool pushTool { get; private set; }
		public MasterDatas masterDatas { get; private set; }
		public SaveData saveData { get; private set; }
		public UserData userData { get; private set; }
		public GameConfigData gameConfigData { get; private set; }
		public LegacyUICreator uiCreator { get; private set; }
		public FieldResource fieldResource { get; private set; }

		public FieldSceneList sceneList = new FieldSceneList();
		public FieldSceneDirector sceneDirector;
		public FieldContext fieldContext = new FieldContext();
		public FieldTutorialContext tutorialContext;
		public UICommonField uiCommon;
		public UIFade fade;
		public LegacyUIFieldTouchPanel uiTouchPanel;
		public ServerMessenger serverMessenger;
		public CharacterInput leaderInput;
		public PartnerAction partnerAction;
		public EmotionController emotionController;
		public UpdateAvatar updateAvatar = new UpdateAvatar();
		public QuestManager questManager;
		public NavigateInfo navigateInfo;
		public GroupFinderInfoList groupFinderInfoList;
		public MatchingInfo matchingInfo;
		public EncountInfo encountInfo = new EncountInfo();
		public MapScriptPlayer mapScriptPlayer;
		public FieldScriptResult scriptResult = new FieldScriptResult();
		public AssistantRequestState requestAssistantState;
		public QuestAutoRunTutorialMain questAutoRunTutorial;
		public QuestEventPanel questEventPanel;
		public UIFieldQuestTitle questEventClearTitle;
		public UIPopupWindow questEventTimeOutAlert;
		public SurpriseItemPresentList surpriseItemPresentList;
		public ItemMenuResult itemMenuResult;
		public AdvertisingResult comebackResult;
		public AdvertisingResult advertisingResult;

		// アイテム使用リクエスト中のアイテム ID
		public List<int> inventoryRequests = new List<int>();
		public LikeTargetList likeTargetList = new LikeTargetList();
		public LikeTargetList tradeTargetList = new LikeTargetList();
		public LikeTargetList duelTargetList = new LikeTargetList();
		public LikeTargetList followTargetList = new LikeTargetList();
		public LikeTargetList roomLikeTargetList = new LikeTargetList();

		// 通信
		public NetworkControllerForField netField;
		public FieldNetworkWalkUpdater netWalkUpdater;
		public FieldNetworkDuelUpdater netPvPDuelUpdater;
		public FieldNetworkDealingUpdater netDealingUpdater;
		private FieldNetworkReceiver _netReceiver;
		private FieldNetworkBattleUpdater _netBattleUpdater;
		private FieldNetworkChatUpdater _netChatUpdater;
		private FieldNetworkPartyUpdater _netPartyUpdater;
		private FieldNetworkGroupFinderUpdater _netGroupFinderUpdater;

		// 開始するマップ (-1 なら未指定)
		public int startFieldId = -1;
		public bool uiFieldControlEnabled = true;
		public bool waitFishDrop;
		public float waitFishDropTimer;

		// 状態: 現在の状態と、PushState で退避した状態
		private FieldState _state = FieldState.None;
		private Stack<FieldState> _stateStack = new Stack<FieldState>();
		private FieldState _mapChangeReturnState = FieldState.WalkStart;
		private bool _mapChangeRequest;
		private int _requestMapId;
		private Vector3 _requestPosition;
		private float _requestRotationY;
		private int _battleEnemyPartyId;
		private int _battleTutorialId;
		private float _neglectTime;
		private float _partnerTalkInterval;
		private bool _finished;
		private bool _paused;

		public void Start(LegacyUICanvasAutorotation canvasOrientation, NetworkClient networkClient, ServerTime serverTime, Authenticate authenticate, Purchaser purchaser,
			TrackingTool trackingTool, PushTool pushTool, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData,
			LegacyUICreator uiCreator, MessageResource messageResource, FieldResource fieldResource, BattleResource battleResource)
		{
			_canvasOrientation = canvasOrientation;
			_networkClient = networkClient;
			_serverTime = serverTime;
			this.authenticate = authenticate;
			this.purchaser = purchaser;
			this.trackingTool = trackingTool;
			this.pushTool = pushTool;
			this.masterDatas = masterDatas;
			this.saveData = saveData;
			this.userData = userData;
			this.gameConfigData = gameConfigData;
			this.uiCreator = uiCreator;
			_messageResource = messageResource;
			this.fieldResource = fieldResource;
			_battleResource = battleResource;
			_finished = false;

			sceneDirector = new FieldSceneDirector(this);
			fieldContext.canvasOrientation = canvasOrientation;
			fieldContext.serverDateTime = serverTime.GetServerDateTime();

			netField = new NetworkControllerForField(networkClient.peer, new EventPacketQueue());
			fieldContext.sendBuffer = netField.sendBuffer;
			_netReceiver = new FieldNetworkReceiver(this);
			netWalkUpdater = new FieldNetworkWalkUpdater(this, _netReceiver);
			netPvPDuelUpdater = new FieldNetworkDuelUpdater(this, _netReceiver);
			netDealingUpdater = new FieldNetworkDealingUpdater(this, _netReceiver);
			_netBattleUpdater = new FieldNetworkBattleUpdater(this, _netReceiver);
			_netChatUpdater = new FieldNetworkChatUpdater(this, _netReceiver);
			_netPartyUpdater = new FieldNetworkPartyUpdater(this, _netReceiver);
			_netGroupFinderUpdater = new FieldNetworkGroupFinderUpdater(this, _netReceiver);

			SetState(FieldState.Load);
		}

		// 開始するマップを指定する (マップ内の位置はランダム)
		public void SetStartFieldParameterRandom(int mapId)
		{
			startFieldId = mapId;
		}

		public void Destroy()
		{
			sceneList.Destroy();
			_stateStack.Clear();
		}

		public void Update()
		{
			fieldContext.serverDateTime = _serverTime.GetServerDateTime();
			UpdateNetwork();
			switch (_state)
			{
				case FieldState.Load: StateLoad(); break;
				case FieldState.WalkStart: StateWalkStart(); break;
				case FieldState.WalkNormal: StateWalkNormal(); break;
				case FieldState.MapChangeRequest: StateMapChangeRequest(); break;
				case FieldState.Encount: SetState(FieldState.EnterBattle); break;
				case FieldState.EnterBattle: StateEnterBattle(); break;
				case FieldState.Battle: StateBattle(); break;
				case FieldState.AfterBattleScript: StateAfterBattleScript(); break;
				case FieldState.CharacterCreateMode: sceneDirector.StateCharacterCreateMode(); break;
				case FieldState.CharacterCreateRestoreMapMode: sceneDirector.StateCharacterCreateRestoreMapMode(); break;
				case FieldState.CharacterCreateAfterWarpMode: sceneDirector.StateCharacterCreateAfterWarpMode(); break;
				case FieldState.StatusMenuMode: sceneDirector.StateStatusMenuMode(); break;
				case FieldState.AvatarTutorialMode: sceneDirector.StateAvatarTutorialMode(); break;
				case FieldState.GachaTutorialMode: sceneDirector.StateGachaTutorialMode(); break;
				case FieldState.MovementTutorialMode: sceneDirector.StateMovementTutorialMode(); break;
				case FieldState.HarvestTutorialMode: sceneDirector.StateHarvestTutorialMode(); break;
				case FieldState.ItemSynthesisTutorialMode: sceneDirector.StateItemSynthesisTutorialMode(); break;
				case FieldState.QuestMenuTutorialMode: sceneDirector.StateQuestMenuTutorialMode(); break;
				case FieldState.PresentTutorialMode: sceneDirector.StatePresentTutorialMode(); break;
				case FieldState.FriendTutorialMode: sceneDirector.StateFriendTutorialMode(); break;
				case FieldState.LikeTutorialMode: sceneDirector.StateLikeTutorialMode(); break;
				case FieldState.ItemMenuMode: sceneDirector.StateItemMenuMode(); break;
				case FieldState.SkillMenuMode: sceneDirector.StateSkillMenuMode(); break;
				case FieldState.MarketMode: sceneDirector.StateMarketMode(); break;
				case FieldState.Warehouse: sceneDirector.StateWarehouseMode(); break;
				case FieldState.NpcShopMode: sceneDirector.StateNpcShopMenuMode(); break;
				case FieldState.BlacksmithMode: sceneDirector.StateBlacksmithMode(); break;
				case FieldState.ItemSynthesisMenuMode: sceneDirector.StateItemSynthesisMenuMode(); break;
				case FieldState.QuestRewardMode: sceneDirector.StateQuestRewardMode(); break;
				case FieldState.QuestMenuMode: sceneDirector.StateQuestMenuMode(); break;
				case FieldState.PresentBoxMenuMode: sceneDirector.StatePresentBoxMenuMode(); break;
				case FieldState.WarpMenuMode: sceneDirector.StateWarpMenuMode(); break;
				case FieldState.WorldMapMenuMode: sceneDirector.StateWorldMapMenuMode(); break;
				case FieldState.HelpMenuMode: sceneDirector.StateHelpMenuMode(); break;
				case FieldState.TradeMenuMode: sceneDirector.StateTradeMenuMode(); break;
				case FieldState.DuelMenuMode: sceneDirector.StateDuelMenuMode(); break;
				case FieldState.PvPExitMenu: sceneDirector.StatePvPExitMenuMode(); break;
				case FieldState.FriendListMode: sceneDirector.StateFriendListMode(); break;
				case FieldState.FriendRegist: sceneDirector.StateFriendRegist(); break;
				case FieldState.JobChangeMenuMode: sceneDirector.StateJobChangeMenuMode(); break;
				case FieldState.BondCreateMenuMode: sceneDirector.StateBondCreateMenuMode(); break;
				case FieldState.BondMenuMode: sceneDirector.StateBondMenuMode(); break;
				case FieldState.BondInviteMode: sceneDirector.StateBondInviteMode(); break;
				case FieldState.BondAcceptInviteMode: sceneDirector.StateBondAcceptInviteMode(); break;
				case FieldState.NoticeBoard: sceneDirector.StateNoticeBoard(); break;
				case FieldState.LoginBonus: sceneDirector.StateLoginBonus(); break;
				case FieldState.Comeback: sceneDirector.StateComebackCampain(); break;
				case FieldState.Advertising: sceneDirector.StateAdvertising(); break;
				case FieldState.WebShopMode: sceneDirector.StateWebShopMode(); break;
				case FieldState.TargetOPCMenuMode: sceneDirector.StateTargetOPCMenuMode(); break;
				case FieldState.PartnerBuildup: sceneDirector.StatePartnerBuildupMode(); break;
				case FieldState.PartnerPresent: sceneDirector.StatePartnerPresentMenuMode(); break;
				case FieldState.ChannelChange: sceneDirector.StateChannelChangeMenuMode(); break;
				case FieldState.ConfigMenuMode: sceneDirector.StateConfigMenuMode(); break;
				case FieldState.DungeonExitMenu: sceneDirector.StateDungeonExitMenuMode(); break;
				case FieldState.DepertureQuestEvent: sceneDirector.StateDepertureQuestEvent(); break;
				case FieldState.EndQuestEvent: sceneDirector.StateEndQuestEvent(); break;
				case FieldState.QuestEventTimeOutMenu: sceneDirector.StateQuestEventTimeOutMenu(); break;
				case FieldState.QuestEventClearMenu: sceneDirector.StateQuestEventClearMenu(); break;
				case FieldState.SetHomePoint: sceneDirector.StateSetHomePointMenuMode(); break;
				case FieldState.ReceiveAssistant: sceneDirector.StateReceiveAssistantMenuMode(); break;
				case FieldState.AssistantTargetFinished: sceneDirector.StateAssistantTargetFinishedMode(); break;
				case FieldState.VRSelect: sceneDirector.StateVRSelectMode(); break;
				case FieldState.Fishing: sceneDirector.StateFishingMode(); break;
				case FieldState.Mining: sceneDirector.StateMiningMode(); break;
				case FieldState.DictionarySelect: sceneDirector.StateDictionarySelectMode(); break;
				case FieldState.AlbumMode: sceneDirector.StateAlbumMode(); break;
				case FieldState.SelectChoiceMode: sceneDirector.StateSelectChoiceMode(); break;
				case FieldState.SelectListMode: sceneDirector.StateSelectListMode(); break;
				case FieldState.HousingMenuMode: sceneDirector.StateHousingMenuMode(); break;
				case FieldState.HousingEditMode: sceneDirector.StateHousingEditMode(); break;
				case FieldState.HousingRoomMenu: sceneDirector.StateHousingRoomMenu(); break;
				case FieldState.HousingScript: sceneDirector.StateHousingScript(); break;
				case FieldState.RaidRewardMenuMode: sceneDirector.StateRaidRewardMenuMode(); break;
				case FieldState.LogoutMenuMode: sceneDirector.StateLogoutMenuMode(); break;
				case FieldState.ChangePlayModeMenuMode: sceneDirector.StateChangePlayModeMenuMode(); break;
				case FieldState.LiveStreamingMenuMode: sceneDirector.StateLiveStreamingMenuMode(); break;
				case FieldState.SurpriseItemPresentMenuMode: sceneDirector.StateSurpriseItemPresentMenuMode(); break;
				case FieldState.BondAutoRecruitmentMenuMode: sceneDirector.StateBondAutoRecruitmentMenuMode(); break;
				case FieldState.BoxGachaMenuMode: sceneDirector.StateBoxGachaMenuMode(); break;
				case FieldState.LotteryShopMenuMode: sceneDirector.StateLotteryShopMenuMode(); break;
				case FieldState.PartyMenuMode: sceneDirector.StatePartyMenuMode(); break;
				case FieldState.PartyInviteMenuMode: sceneDirector.StatePartyInviteMenuMode(); break;
				case FieldState.PartyJoinMenuMode: sceneDirector.StatePartyJoinMenuMode(); break;
				case FieldState.SystemMenuMode: sceneDirector.StateSystemMenuMode(); break;
				case FieldState.CommunityMenuMode: sceneDirector.StateCommunityMenuMode(); break;
				case FieldState.CommunityConfirmMode: sceneDirector.StateCommunityComfirmMode(); break;
				case FieldState.DresserMenuMode: sceneDirector.StateDresserMenuMode(); break;
				case FieldState.GroupAttendConfirmMode: sceneDirector.StateContentAttendConfirmMode(); break;
				case FieldState.GroupBattleRankingMode: sceneDirector.StateGroupBattleRankingMode(); break;
				case FieldState.BlackjackMode: sceneDirector.StateBlackjackMode(); break;
				case FieldState.RouletteMode: sceneDirector.StateRouletteMode(); break;
				case FieldState.NumbersMode: sceneDirector.StateNumbersShopMenuMode(); break;
				case FieldState.AlstCardBattleInviteMode: sceneDirector.StateAlstCardBattleInviteMode(); break;
				case FieldState.AlstCardBattleAcceptInviteMode: sceneDirector.StateAlstCardBattleAcceptInviteMode(); break;
				case FieldState.AlstCardBattleMode: sceneDirector.StateAlstCardBattleMode(); break;
				case FieldState.AlstCardMenuMode: sceneDirector.StateAlstCardMenuMode(); break;
				case FieldState.RideStartMode: sceneDirector.StateRideStartMode(); break;
				case FieldState.RideHarvestMode: sceneDirector.StateRideHarvestMode(); break;
			}
		}

		// フィールドはログアウトするまで続く
		public bool IsFinished()
		{
			return _finished;
		}

		// ログアウト: フィールドを終えてタイトルへ戻る (GameMain が IsFinished を見る)
		public void Logout()
		{
			_finished = true;
		}

		public void OnApplicationPause(bool pauseStatus)
		{
			_paused = pauseStatus;
		}

		// ---- 状態 ----
		public FieldState GetState()
		{
			return _state;
		}

		public void SetState(FieldState state)
		{
			_state = state;
		}

		// 今の状態を退避して新しい状態へ (PopState で戻る)
		public void PushState(FieldState state)
		{
			_stateStack.Push(_state);
			_state = state;
		}

		public void PopState()
		{
			_state = _stateStack.Count > 0 ? _stateStack.Pop() : FieldState.WalkNormal;
		}

		// 通信エラーがあればエラー表示の状態にする
		public bool ChangeStateError()
		{
			if (fieldContext.networkErrorCheckDisabled || !netField.ErrorHasOccurred)
			{
				return false;
			}
			SetState(FieldState.ErrorAlertMode);
			return true;
		}

		private void StateLoad()
		{
			if (startFieldId < 0)
			{
				startFieldId = saveData.fieldData.mapId;
			}
			netField.StartEnterField();
			netField.SendEnterField(startFieldId);
			TransitionWalkStart();
		}

		public void TransitionWalkStart()
		{
			WalkStart();
			SetState(FieldState.WalkStart);
		}

		// 歩行の開始: 操作と表示を戻す
		public void WalkStart()
		{
			uiFieldControlEnabled = true;
			SetCharactersVisible(true);
			ResetNeglectTime();
		}

		private void StateWalkStart()
		{
			ReceivePacketNoStateChange();
			TransitionWalkNormal();
		}

		public void TransitionWalkNormal()
		{
			SetState(FieldState.WalkNormal);
		}

		private void StateWalkNormal()
		{
			ReceivePacketNoStateChange();
			if (ReceivePacketStateChange())
			{
				return;
			}
			if (MapScriptUpdate())
			{
				return;
			}
			_neglectTime += Time.deltaTime;
			UpdatePartnerTalkInterval(Time.deltaTime);
			Character leader = GetLeaderCharacter();
			if (leader != null)
			{
				netWalkUpdater.SendMoveRegularInterval(leader);
			}
		}

		// ---- 通信 ----
		public void UpdateNetwork()
		{
			if (netField != null)
			{
				netField.Service(_netReceiver);
			}
		}

		// 状態を変えないイベント (歩行、チャット、パーティ) を反映する
		public void ReceivePacketNoStateChange()
		{
			netWalkUpdater.Update();
			_netChatUpdater.Update();
			_netPartyUpdater.Update();
		}

		// 状態を変えるイベント (エラー、グループ探し) があれば true
		public bool ReceivePacketStateChange()
		{
			if (ChangeStateError())
			{
				return true;
			}
			return _netGroupFinderUpdater.Update();
		}

		public void SendSoloMode(SoloMode soloMode)
		{
			netField.SendSoloMode(soloMode);
		}

		public void SendStoryProgressUpdate()
		{
			fieldContext.sendBuffer.SendStoryProgressUpdate(saveData.flags, saveData.offerQuests);
		}

		public void SendLike(int characterId)
		{
			likeTargetList.AddTarget(characterId);
			fieldContext.sendBuffer.SendLike(characterId);
		}

		// ---- キャラクター ----
		public Character GetLeaderCharacter()
		{
			return fieldContext.characterManager == null ? null : fieldContext.characterManager.GetLeaderCharacter();
		}

		public void SetCharactersVisible(bool visible)
		{
			if (fieldContext.characterManager == null)
			{
				return;
			}
			for (int i = 0; i < fieldContext.characterManager.GetCharacterCount(); i++)
			{
				fieldContext.characterManager.GetCharacterByIndex(i).SetVisible(visible);
			}
		}

		public void StartLeaderIdle()
		{
			Character leader = GetLeaderCharacter();
			if (leader != null)
			{
				leader.SetIdle();
			}
		}

		public bool IsUIFieldControlEnabled()
		{
			return uiFieldControlEnabled;
		}

		public void ResetNeglectTime()
		{
			_neglectTime = 0.0f;
		}

		public void UpdatePartnerTalkInterval(float deltaTime)
		{
			_partnerTalkInterval += deltaTime;
		}

		// ---- マップ切り替え ----
		public bool IsMapChangeRequest()
		{
			return _mapChangeRequest;
		}

		public void MapChangeForEvent(int mapId, Vector3 position, float rotationY)
		{
			RequestMapChange(mapId, position, rotationY);
		}

		public void MapChangeForQuestEvent(int mapId, Vector3 position, float rotationY)
		{
			RequestMapChange(mapId, position, rotationY);
		}

		// ワープ先はマップ位置 ID で送る
		public void MapChangeForWarp(WarpData warpData)
		{
			_mapChangeRequest = true;
			netField.SendNewReplaceField(warpData.warpMapPosId);
			SetState(FieldState.MapChangeRequest);
		}

		public void WarpPlayer(int mapId, Vector3 position, float rotationY)
		{
			RequestMapChange(mapId, position, rotationY);
		}

		private void RequestMapChange(int mapId, Vector3 position, float rotationY)
		{
			_mapChangeRequest = true;
			_requestMapId = mapId;
			_requestPosition = position;
			_requestRotationY = rotationY;
			SetState(FieldState.MapChangeRequest);
		}

		private void StateMapChangeRequest()
		{
			if (_requestMapId > 0)
			{
				netField.SendReplaceField(_requestMapId, _requestPosition, _requestRotationY);
				startFieldId = _requestMapId;
				_requestMapId = 0;
			}
			_mapChangeRequest = false;
			TransitionWalkStart();
		}

		// クエストイベントを抜けて出発地点へ戻る (出発時に QuestEventManager が保存した位置)
		public void ExitQuestEvent()
		{
			QuestEventManager.PlayData eventData = fieldContext.questEventManager.EventData;
			eventData.isQuestEvent = false;
			fieldContext.questEventManager.Save(saveData);
			fieldContext.uiField.IsQuestEvent = false;
			MapChangeForQuestEvent(eventData.mapId, eventData.position, eventData.rotationY);
		}

		// クエストイベントのダンジョンから出る (終了・放棄とも出発地点へ)
		public void exitDungeonFromQuestEvent()
		{
			ExitQuestEvent();
		}

		// フレンドの未読数 (トークを開いて読んだら 0)
		public void UpdateFriendUnreadMsg(int friendId, int num)
		{
			userData.friendListData.SetUnreadNum(friendId, num);
		}

		// ---- バトル ----
		public void StartBattle(int enemyPartyId)
		{
			_battleEnemyPartyId = enemyPartyId;
			_battleTutorialId = 0;
			SetState(FieldState.Encount);
		}

		public void StartBattleTutorial(int enemyPartyId, int tutorialId)
		{
			_battleEnemyPartyId = enemyPartyId;
			_battleTutorialId = tutorialId;
			SetState(FieldState.Encount);
		}

		private void StateEnterBattle()
		{
			uiFieldControlEnabled = false;
			netField.InvisibleSymbolForStartBattle();
			sceneList.battle = new BattleMain();
			sceneList.battle.Start(this, _battleEnemyPartyId, _battleTutorialId, encountInfo, _battleResource);
			SetState(FieldState.Battle);
		}

		private void StateBattle()
		{
			_netBattleUpdater.Update();
			sceneList.battle.Update();
			if (sceneList.battle.IsFinished())
			{
				SetState(FieldState.AfterBattleScript);
			}
		}

		private void StateAfterBattleScript()
		{
			sceneList.battle.Destroy();
			sceneList.battle = null;
			netField.VisibleForEndBattle();
			TransitionWalkStart();
		}

		// マップスクリプトが動いている間 true
		public bool MapScriptUpdate()
		{
			if (mapScriptPlayer == null)
			{
				return false;
			}
			mapScriptPlayer.Update();
			return mapScriptPlayer.IsRun();
		}

		public bool QuestScriptUpdate()
		{
			return questManager != null && questManager.ScriptUpdate();
		}

		public void ScriptUpdate()
		{
			MapScriptUpdate();
			QuestScriptUpdate();
		}

		public void AddChatData(int networkId, string name, string text, ChatType chatType, bool isGm, long msgId, float time)
		{
			fieldContext.uiLogWindowController.AddMessage(networkId, text, chatType, ChatCategory.None, isGm, msgId, time);
		}

		public void OnPointerClick(Vector2 position)
		{
			ResetNeglectTime();
			uiCommon.uiPopupMessageManager.OnPointerClick(position, Camera.main);
		}
	}
}
