/*
 * Runs the field scene as one per-frame state machine. Start builds the shared FieldContext, the
 * managers and the network updaters and reconnects to the game server; Update then refreshes the
 * server time, services the network and dispatches on _state, either to a private State method
 * here or to a sceneDirector method for menus and tutorials. Temporary modes enter with PushState
 * and leave with PopState, so the state they interrupted resumes. Every map change goes through
 * MapChangeRequest, which sends the request and falls back to Load, where the enter-field reply
 * reloads the map and ends in WalkStart. Logout only sets _finished; the Update that sees it tears
 * the scene down.
 */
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

		/// <summary>
		/// Holds the sub-scenes and script players (battle, cutscene, screenshot, actor and housing
		/// scripts) that the states create and free.
		/// </summary>
		public FieldSceneList sceneList = new FieldSceneList();
		public FieldSceneDirector sceneDirector;
		/// <summary>
		/// Built once and shared with the menus; Start fills the managers, while uiField,
		/// connectingIcon and uiLogWindowController stay null until StateLoad creates the UI.
		/// </summary>
		public FieldContext fieldContext = new FieldContext();
		public FieldTutorialContext tutorialContext;
		public UICommonField uiCommon;
		public UIFade fade;
		public LegacyUIFieldTouchPanel uiTouchPanel;
		public ServerMessenger serverMessenger;
		public CharacterInput leaderInput;
		public PartnerAction partnerAction;
		public EmotionController emotionController;
		public UpdateAvatar updateAvatar;
		public QuestManager questManager;
		public NavigateInfo navigateInfo;
		public GroupFinderInfoList groupFinderInfoList = new GroupFinderInfoList();
		public MatchingInfo matchingInfo;
		/// <summary>
		/// CheckSymbolEncount writes the enemy position here and StateEnterBattle passes the object
		/// to BattleMain.
		/// </summary>
		public EncountInfo encountInfo = new EncountInfo();
		public MapScriptPlayer mapScriptPlayer;
		public FieldScriptResult scriptResult = new FieldScriptResult();
		/// <summary>
		/// MapChangeForAssistant writes isMove on it, so it must be assigned before that call.
		/// </summary>
		public AssistantRequestState requestAssistantState;
		public QuestAutoRunTutorialMain questAutoRunTutorial;
		public QuestEventPanel questEventPanel;
		public UIFieldQuestTitle questEventClearTitle;
		public UIPopupWindow questEventTimeOutAlert;
		public SurpriseItemPresentList surpriseItemPresentList = new SurpriseItemPresentList();
		public ItemMenuResult itemMenuResult = new ItemMenuResult();
		public AdvertisingResult comebackResult;
		public AdvertisingResult advertisingResult;
		public VRUIManager vrUIManager;

		// アイテム使用リクエスト中のアイテム ID
		public List<int> inventoryRequests = new List<int>();
		/// <summary>
		/// SendLike records each liked character here before sending the like.
		/// </summary>
		public LikeTargetList likeTargetList = new LikeTargetList();
		public LikeTargetList tradeTargetList = new LikeTargetList();
		public LikeTargetList duelTargetList = new LikeTargetList();
		public LikeTargetList followTargetList = new LikeTargetList();
		/// <summary>
		/// Handed to the housing room buttons each frame while on an active housing map.
		/// </summary>
		public LikeTargetList roomLikeTargetList = new LikeTargetList();
		// ハウジングの部屋にいる間のボタン (お気に入り・部屋の切り替え・退出)
		private LegacyUIHousingRoomMenuButtons _housingRoomButtons;
		private UIRideHarvestIcon _rideHarvestIcon;
		// 騎乗中の採取の内容 (サーバーの RideCharacterHarvestInfo、採取へ渡したら空に戻す)
		public RideHarvestInfo rideHarvestInfo = new RideHarvestInfo();

		// 通信
		public NetworkControllerForField netField;
		public FieldNetworkWalkUpdater netWalkUpdater;
		public FieldNetworkDuelUpdater netPvPDuelUpdater;
		public FieldNetworkDealingUpdater netDealingUpdater;
		/// <summary>
		/// Every network updater is built around this one receiver, which netField.Service fills at
		/// the start of each Update.
		/// </summary>
		private FieldNetworkReceiver _netReceiver;
		private FieldNetworkBattleUpdater _netBattleUpdater;
		private FieldNetworkChatUpdater _netChatUpdater;
		private FieldNetworkPartyUpdater _netPartyUpdater;
		private FieldNetworkGroupFinderUpdater _netGroupFinderUpdater;

		// 開始するマップ (-1 なら未指定)
		public int startFieldId = -1;
		/// <summary>
		/// Cleared when a battle starts and set again by WalkStart; OpenTargetMenu ignores taps
		/// while it is false.
		/// </summary>
		public bool uiFieldControlEnabled = true;
		public bool waitFishDrop;
		public float waitFishDropTimer;

		// 状態: 現在の状態と、PushState で退避した状態
		private FieldState _state = FieldState.None;
		private Stack<FieldState> _stateStack = new Stack<FieldState>();
		private FieldState _mapChangeReturnState = FieldState.WalkStart;
		/// <summary>
		/// Set by every map change request and cleared in StateMapChangeRequest; IsMapChangeRequest
		/// reports it to other code.
		/// </summary>
		private bool _mapChangeRequest;
		/// <summary>
		/// 0 means there is no map to send: StateMapChangeRequest sends ReplaceField only when it
		/// is positive and then resets it, while warp, duel, housing, group and assistant moves
		/// leave it 0 because they queue their own request.
		/// </summary>
		private int _requestMapId;
		private Vector3 _requestPosition;
		private float _requestRotationY;
		/// <summary>
		/// Kept after the battle so the after-battle script request can name the enemy party.
		/// </summary>
		private int _battleEnemyPartyId;
		/// <summary>
		/// The symbol battle reply, held from WalkNormal until StateEnterBattle copies its skills
		/// and regulation into the battle; null for battles started by StartBattle from elsewhere.
		/// </summary>
		private EnterBattleEvent _enterBattle;
		/// <summary>
		/// Network id of the enemy already asked for a battle; CheckSymbolEncount skips it so the
		/// request is not resent every frame while the leader stays in range, and it is cleared
		/// after the battle.
		/// </summary>
		private int _symbolBattleRequestId;
		private int _battleTutorialId;
		/// <summary>
		/// Seconds spent walking without input; reset by input moves, taps and WalkStart.
		/// </summary>
		private float _neglectTime;
		private float _partnerTalkInterval;
		private bool _finished;
		private bool _paused;
		/// <summary>
		/// Set once after Login and EnterField go out and never cleared here, so later Load passes
		/// after map changes skip straight to waiting for the enter reply.
		/// </summary>
		private bool _enterFieldSent;
		/// <summary>
		/// The login reply's bonus list, held until the first map has finished loading and then
		/// handed over once.
		/// </summary>
		private List<LoginBonusParameter> _loginBonuses;
		// Web の答え: 見せる復帰キャンペーンのトピック ID (-1: なし) と離れていた日数、見せる広告 (トピック) があるか
		private int _comebackTopicId = -1;
		private int _comebackElapsedDays;
		/// <summary>
		/// Set only by the topic list reply and consumed once by UpdateAdvertising.
		/// </summary>
		private bool _advertisingDue;
		// 釣り場・採掘場に手の届く距離 (m)
		private const float ActionPointReach = 2.0f;
		// 入場したマップのオブジェクト表とマップスクリプトを読み込み中
		private bool _mapObjectLoading;
		// ハウジングの部屋・グループコンテンツへ入る前の位置 (出るときに戻る)
		private int _returnMapId;
		/// <summary>
		/// The return point (map id above, this position and rotation) is written by
		/// SaveReturnPoint and read when leaving a housing room or group content; before it is
		/// written the map id is 0, so the map change request sends nothing.
		/// </summary>
		private Vector3 _returnPosition;
		private float _returnRotationY;
		/// <summary>
		/// Reset to true on each map entry and cleared only by HideDungeonExitButton, so hiding
		/// lasts for the current map.
		/// </summary>
		private bool _dungeonExitButtonVisible = true;
		/// <summary>
		/// Created in Start and kept across scene loads; Destroy frees it together with the VR UI
		/// object.
		/// </summary>
		private GameObject _navigateArrowObject;

		/// <summary>
		/// Stores the services and builds the managers in an order where later ones take earlier
		/// ones (the warehouse takes fieldContext, the character loader takes the shadow and map
		/// managers, the navigator takes the trigger manager, map objects and characters), so these
		/// lines cannot be reordered freely. No UI is built here; that waits in StateLoad for the
		/// resources started below.
		/// </summary>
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
			// The field camera keeps a reference back to this scene.
			CameraManager.CameraField.field = this;
			fieldContext.canvasOrientation = canvasOrientation;
			// Gives fieldContext a server time before the first Update refreshes it each frame.
			fieldContext.serverDateTime = serverTime.GetServerDateTime();
			fieldContext.characterManager = new CharacterManager();
			fieldContext.shadowManager = new CharacterShadowManager();
			fieldContext.mapManager = MapManager.GetInstance();
			fieldContext.mapObjectResource = new MapObjectResource();
			fieldContext.actionPointManager = new MapActionPointManager();
			fieldContext.triggerManager = new TriggerManager();
			fieldContext.routeTableManager = new RouteTableManager();
			fieldContext.routeTableManager.LoadFile("route");
			fieldContext.warehouseManager = new WarehouseManager(fieldContext, userData);
			fieldContext.housingManager = new HousingManager();
			fieldContext.groupBattleInfo = new GroupBattleInfo();
			fieldContext.pvpManager = new PvPManager();
			fieldContext.raidRewardAnnounceList = new RaidRewardAnnounceList();
			fieldContext.achievementInfoList = new AchievementInfoList();
			fieldContext.characterLoader = new CharacterLoader(fieldContext.shadowManager, fieldContext.mapManager, masterDatas, saveData);
			leaderInput = new CharacterInput(saveData.configData);
			navigateInfo = new NavigateInfo(this);
			// ナビの矢印と VR の UI はマップの場面を読み替えても残る (フィールドを出るときに放す)
			_navigateArrowObject = new GameObject("NavigateArrow");
			Object.DontDestroyOnLoad(_navigateArrowObject);
			// The navigator draws its arrow on the object kept above and reads triggers, map
			// objects and characters from the managers created earlier.
			fieldContext.navigateManager = new NavigateManager(new NavigateArrow(_navigateArrowObject), new WayPointManager(), fieldContext.triggerManager, fieldContext.mapObjectResource, this, fieldContext.characterManager);
			updateAvatar = new UpdateAvatar(fieldContext.characterLoader);

			// キャラクター確認の接続は切れているので、フィールド用につなぎ直す
			networkClient.Connect(gameConfigData.GetGameServerHost(), NetworkProtocol.Tcp);
			// netField gets its own event queue, and its send buffer becomes
			// fieldContext.sendBuffer, the one menus queue requests through.
			netField = new NetworkControllerForField(networkClient.peer, new EventPacketQueue());
			fieldContext.sendBuffer = netField.sendBuffer;
			// The receiver is created before the updaters because each of them takes it.
			_netReceiver = new FieldNetworkReceiver(this);
			netWalkUpdater = new FieldNetworkWalkUpdater(this, _netReceiver);
			netPvPDuelUpdater = new FieldNetworkDuelUpdater(this, _netReceiver);
			netDealingUpdater = new FieldNetworkDealingUpdater(this, _netReceiver);
			_netBattleUpdater = new FieldNetworkBattleUpdater(this, _netReceiver);
			_netChatUpdater = new FieldNetworkChatUpdater(this, _netReceiver);
			_netPartyUpdater = new FieldNetworkPartyUpdater(this, _netReceiver);
			_netGroupFinderUpdater = new FieldNetworkGroupFinderUpdater(this, _netReceiver);

			// The VR UI starts inactive and is kept across scene loads.
			vrUIManager = new GameObject("VRUIManager").AddComponent<VRUIManager>();
			Object.DontDestroyOnLoad(vrUIManager.gameObject);
			vrUIManager.SetActive(false);

			fieldContext.messageResource = new FieldMessageResource();
			fieldContext.messageResource.commonMessage = _messageResource.commonMessage;
			fieldContext.messageResource.Load(saveData);
			// Starts the shared and field UI loads that StateLoad checks before it builds the UI.
			UIResource.commonInit(saveData);
			UIResource.fieldInit(saveData);
			// Both checks are armed here and cleared when their Web request starts, so each runs
			// once per field start.
			saveData.waitComebackCheck = true;
			saveData.waitAdvertisingCheck = true;
			SetState(FieldState.Load);
		}

		// 開始するマップを指定する (マップ内の位置はランダム)
		public void SetStartFieldParameterRandom(int mapId)
		{
			startFieldId = mapId;
		}

		// フィールドを出る (ログアウト): メニュー、フィールドの画面とタッチパネル、キャラクター、アクションポイントを放す
		public void Destroy()
		{
			// Sub-scenes go first, then the state stack, the lazily created housing and ride UI,
			// characters and action points.
			sceneList.Destroy();
			_stateStack.Clear();
			_housingRoomButtons?.Destroy();
			_rideHarvestIcon?.Destroy();
			fieldContext.characterManager.Destroy();
			fieldContext.actionPointManager.Destroy();
			// The UI pieces exist only after StateLoad created uiCommon, so a scene left before
			// then frees only the parts made in Start.
			if (uiCommon != null)
			{
				// Removing the Resize handler added in CreateTouchPanel keeps the orientation
				// event from calling a destroyed panel.
				_canvasOrientation.didChangeNotification -= uiTouchPanel.Resize;
				uiTouchPanel.uiFieldTargetMenu.setDestroyImmediately();
				leaderInput.uiControlStick.setDestroyImmediately();
				Object.Destroy(uiTouchPanel.gameObject);
				fieldContext.uiField.setDestroyImmediately();
				fieldContext.connectingIcon.Destroy();
				fade.setDestroyImmediately();
				uiCommon.setDestroyImmediately();
			}
			Object.Destroy(_navigateArrowObject);
			Object.Destroy(vrUIManager.gameObject);
		}

		public void Update()
		{
			// Server time is refreshed and received packets are handed to the updaters before the
			// state handler runs, so handlers see this frame's events.
			fieldContext.serverDateTime = _serverTime.GetServerDateTime();
			UpdateNetwork();
			groupFinderInfoList.Update(Time.deltaTime);
			// The auto-run tutorial runs every frame whatever the state, which lets it sit on top
			// of running scripts.
			if (questAutoRunTutorial != null)
			{
				questAutoRunTutorial.Update();
			}
			// States not listed here do nothing in this switch.
			switch (_state)
			{
				case FieldState.CutsceneMode: StateCutsceneMode(); break;
				case FieldState.ScreenshotMode: StateScreenshotMode(); break;
				case FieldState.ActionEvent: StateActionEvent(); break;
				case FieldState.Load: StateLoad(); break;
				case FieldState.WalkStart: StateWalkStart(); break;
				case FieldState.WalkNormal: StateWalkNormal(); break;
				case FieldState.MapChangeRequest: StateMapChangeRequest(); break;
				case FieldState.Encount: StateEncount(); break;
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
				case FieldState.TradeWithOtherPlayer: sceneDirector.StateTradeWithOtherPlayer(); break;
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
				case FieldState.SelectNumberMode: sceneDirector.StateSelectNumberMode(); break;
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
			// Teardown runs at the end of the frame in which _finished became true, after the
			// current state handler has run.
			if (_finished)
			{
				Destroy();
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
			// The current state is saved so PopState can return to it; nested pushes unwind in
			// reverse order.
			_stateStack.Push(_state);
			_state = state;
		}

		public void PopState()
		{
			// Popping an empty stack falls back to WalkNormal instead of throwing.
			_state = _stateStack.Count > 0 ? _stateStack.Pop() : FieldState.WalkNormal;
		}

		// 通信エラーがあればエラー表示の状態にする
		public bool ChangeStateError()
		{
			// Returns false while checks are disabled or no error has occurred; otherwise switches
			// to the error alert state and returns true so callers stop their frame.
			if (fieldContext.networkErrorCheckDisabled || !netField.ErrorHasOccurred)
			{
				return false;
			}
			SetState(FieldState.ErrorAlertMode);
			return true;
		}

		// つながったらログインとフィールド入場を送り、入場の応答で歩行へ
		private void StateLoad()
		{
			// First phase, once per scene: wait for the TCP connection, then send Login and
			// EnterField in the same frame and end the frame.
			if (!_enterFieldSent)
			{
				if (!_networkClient.peer.Connected)
				{
					return;
				}
				// -1 means no start map was given, so the saved map is used.
				if (startFieldId < 0)
				{
					startFieldId = saveData.fieldData.mapId;
				}
				// Login goes straight onto the peer with the same auth parameters as character
				// creation; EnterField goes through netField.
				_networkClient.peer.Send(new LoginReq(new AuthReqParameter(authenticate.GetAuthMethod(), authenticate.GetAuthId(), authenticate.GetPlatform(), authenticate.GetGarnorexAuthOrigin())));
				netField.SendEnterField(startFieldId);
				_enterFieldSent = true;
				return;
			}
			// Second phase, once: a null uiCommon means the UI is not built yet, and it is built
			// only after messages and UI resources have finished loading.
			if (uiCommon == null)
			{
				if (!fieldContext.messageResource.IsReady() || !UIResource.commonCheckLoadingFinished() || !UIResource.fieldCheckLoadingFinished())
				{
					return;
				}
				fieldContext.messageResource.Apply();
				CreateFieldUI();
				// questManager must exist before the script players, because
				// CreateScriptEventPlayer passes it to each one.
				questManager = new QuestManager(this, fieldContext.messageResource.fieldMessage);
				partnerAction = new PartnerAction(questManager, this, masterDatas, saveData, userData);
				serverMessenger = new ServerMessenger(uiCommon.uiInformationMessage);
				// マップ・アクター・ハウジングのスクリプトはクエストと同じく、それぞれのスクリプトイベントプレイヤーで動く
				mapScriptPlayer = new MapScriptPlayer(CreateScriptEventPlayer());
				sceneList.actorScriptPlayer = new ActorScriptPlayer(CreateScriptEventPlayer());
				sceneList.housingScriptPlayer = new HousingScriptPlayer(CreateScriptEventPlayer());
			}
			// 進行データ (フラグ) が届くまで入場を待つ
			if (saveData.flags == null)
			{
				return;
			}
			// ログインの応答: その日のログインボーナスは歩き始めたら見せる
			LoginEvent login = netField.PopLoginEvent();
			// Only a non-empty bonus list is kept; an empty reply leaves nothing to show.
			if (login != null && login.BonusItems != null && login.BonusItems.Length > 0)
			{
				_loginBonuses = new List<LoginBonusParameter>(login.BonusItems);
			}
			// Every map change returns to Load, so this block runs once per map entry.
			EnterFieldEvent entered = netField.PopEnterFieldEvent();
			if (entered != null)
			{
				// 入場した後はフィールド用の送信バッファ (歩行など) を送る
				netField.StartEnterField();
				// The saved map id and channel follow the server's answer, not the map that was
				// requested.
				saveData.fieldData.mapId = entered.mapId;
				userData.channelId = entered.channelId;
				groupFinderInfoList.OnRecvEnterFieldEvent(entered);
				fieldContext.mapManager.ChangeMap(entered.mapId, fieldContext.GetCurrentDayNightTime(), masterDatas);
				// クエストイベントとミッションの記録は進行データのフラグにある
				fieldContext.questEventManager = new QuestEventManager(masterDatas, saveData);
				fieldContext.missionManager = new MissionAchievementManager(masterDatas, saveData, fieldContext.serverDateTime);
				// マップのオブジェクト表 (NPC、トリガーなど) とマップスクリプトを読み込む
				MapData mapData = fieldContext.mapManager.mapData;
				// ダンジョンの階層か (ミニマップ) はこのマップで決まり、脱出ボタンを隠すスクリプトはこのマップにだけ効く
				fieldContext.uiField.uiMiniMap.SetMapData(mapData);
				// Each entry shows the dungeon exit button again until a script of this map hides
				// it.
				_dungeonExitButtonVisible = true;
				fieldContext.mapObjectResource.LoadRequest(mapData.npcName, mapData.gimmickName, mapData.actionEventName, mapData.triggerName, mapData.dynamicsName, mapData.ambientName);
				mapScriptPlayer.LoadRequest(entered.mapId, mapData.scriptId);
				_mapObjectLoading = true;
			}
			// 読み込めたらトリガーを作り、マップに入ったときのスクリプトを始めて歩行へ (スクリプトは歩行中に回る)
			if (_mapObjectLoading && fieldContext.mapObjectResource.IsReady() && mapScriptPlayer.IsReady())
			{
				// Cleared first so the loaded map is applied only once per entry.
				_mapObjectLoading = false;
				fieldContext.mapObjectResource.Apply();
				fieldContext.triggerManager.Create(fieldContext.mapObjectResource.masterTriggerData);
				// Uses the map id saved from the enter reply above.
				CreateActionPoints(saveData.fieldData.mapId);
				if (fieldContext.housingManager.IsActiveHousingMap(saveData.fieldData.mapId))
				{
					fieldContext.housingManager.CreateRoomCharacters(fieldContext.characterManager, fieldContext.mapObjectResource.masterGimmickData, fieldContext.messageResource);
				}
				// The map script is applied and entered only after triggers, action points and
				// housing characters exist.
				mapScriptPlayer.Apply();
				mapScriptPlayer.Enter();
				// カメラはマップが揃ってから動く (メニューを閉じたときと同じく active で)
				CameraManager.active = true;
				fieldContext.uiLogWindowController.Show(true);
				TransitionWalkStart();
				// The bonus list is handed over once and cleared, so later map entries show no
				// bonus.
				if (_loginBonuses != null)
				{
					sceneDirector.TransitionLoginBonusMode(_loginBonuses);
					_loginBonuses = null;
				}
			}
		}

		/// <summary>
		/// Needs uiCommon, the field messages and questManager, so it can only be called after
		/// CreateFieldUI and QuestManager creation.
		/// </summary>
		private ScriptEventPlayer CreateScriptEventPlayer()
		{
			return new ScriptEventPlayer(uiCommon.uiPopupMessageManager, fieldContext.messageResource.fieldMessage, fieldContext.characterManager, fieldContext.mapManager,
				questManager, sceneList, this, uiCreator, masterDatas, saveData, userData);
		}

		public void TransitionWalkStart()
		{
			// Controls and visibility are restored before the state switch, so the next frame
			// starts walking with input enabled.
			WalkStart();
			SetState(FieldState.WalkStart);
		}

		// 歩行の開始: 操作と表示を戻す
		public void WalkStart()
		{
			uiFieldControlEnabled = true;
			leaderInput.SetEnabled(true);
			SetCharactersVisible(true);
			ResetNeglectTime();
		}

		private void StateWalkStart()
		{
			// プレイヤーキャラクター (ステータスで届いた ID と名前) がリーダー。サーバーにある位置は自分の移動イベントで届く
			_netPartyUpdater.Update();
			// An id of 0 means the player's status has not arrived, and the state waits here.
			CharacterData player = saveData.GetPlayer();
			if (player.id == 0)
			{
				// ステータスがまだ届いていない
				return;
			}
			// Leader and partner are added only the first time; later passes through WalkStart
			// after battles or map changes keep them.
			if (GetLeaderCharacter() == null)
			{
				// The leader starts at the origin facing angle 0 and without avatar data when none
				// has arrived.
				Character added = fieldContext.characterManager.AddLeaderCharacter(Vector3.zero, 0.0f, player.id, player.humanAvatar != null ? new CharacterHumanAvatarData(player.humanAvatar) : null, player.name);
				// 見た目の届かないリーダーには読み込むモデルがない
				added.useModelObject = player.humanAvatar != null;
				// フィールドのカメラはリーダーを追う (Init と SetCharacter の後に切り替える)
				CameraManager.CameraField.Init();
				CameraManager.CameraField.SetCharacter(added);
				CameraManager.SetFieldCamera(false);
				// パートナーはリーダーについて歩く
				CharacterData partner = saveData.GetFollowingCharacter();
				// The partner is placed at the origin as well and loads a model only when its
				// avatar is known.
				fieldContext.characterManager.AddFollowingCharacter(Vector3.zero, 0.0f, partner.id, partner.humanAvatar != null ? new CharacterHumanAvatarData(partner.humanAvatar) : null, partner.name).useModelObject = partner.humanAvatar != null;
			}
			// One frame of walk, chat and party events is applied before normal walking starts.
			ReceivePacketNoStateChange();
			TransitionWalkNormal();
		}

		public void TransitionWalkNormal()
		{
			SetState(FieldState.WalkNormal);
		}

		private void StateWalkNormal()
		{
			// Checks run in priority order, and any step that takes over the frame returns early:
			// network state changes, housing, scripts, buttons, NPC scripts, the target menu,
			// presents, advertising, the battle reply, and only then walking input, movement
			// sending, encounters and triggers.
			ReceivePacketNoStateChange();
			if (ReceivePacketStateChange())
			{
				return;
			}
			// Housing updates run only on an active housing map; the room buttons are built on
			// first use there.
			if (fieldContext.housingManager.IsActiveHousingMap(fieldContext.mapManager.mapId))
			{
				fieldContext.housingManager.Update();
				// An edit request from the housing manager switches to edit mode before anything
				// else on the map.
				if (fieldContext.housingManager.TakeEditEntry())
				{
					sceneDirector.TransitionHousingEditMode();
					return;
				}
				if (_housingRoomButtons == null)
				{
					_housingRoomButtons = new LegacyUIHousingRoomMenuButtons(UICanvasManager.getInstance().getCanvas(UICanvasManager.ELayerType.HOUSING_STATE), uiCreator, fieldContext.messageResource);
				}
				if (_housingRoomButtons.Update(this, roomLikeTargetList))
				{
					return;
				}
			}
			// 見た目 (アバター) の届いたキャラクターはモデルを読みながら動かす (スクリプトの間も: NPC のメッセージはここで読み終わる)
			fieldContext.characterManager.Update(fieldContext.characterLoader, true);
			// マップスクリプトが始めた受注クエストのイベントも歩行を止めて回る
			if (MapScriptUpdate() || QuestScriptUpdate())
			{
				return;
			}
			// Each button check returns true only after it has started its own transition.
			if (UpdateScreenShot() || UpdateRideStart() || UpdateRideHarvest() || UpdateExitButtons() || UpdateShopBanner())
			{
				return;
			}
			UpdateVRButton();
			// 話しかけた NPC (アクター) のスクリプトもマップスクリプトと同じく歩行を止めて回る (開いた画面から戻るとその続き)
			if (sceneList.actorScriptPlayer != null && sceneList.actorScriptPlayer.IsRun())
			{
				sceneList.actorScriptPlayer.Update();
				// スクリプトが変えたクエストの状態をサーバーへ (選択肢の画面の間と同じく)
				SendStoryProgressUpdate();
				return;
			}
			// A tapped player opens the target menu and stops walking for this frame.
			if (OpenTargetMenu())
			{
				return;
			}
			// 届いたサプライズアイテムプレゼント (SurpriseItemPresent イベント) を歩行中に順に見せる
			if (surpriseItemPresentList.GetCount() > 0)
			{
				sceneDirector.TransitionSurpriseItemPresentMenuMode();
				return;
			}
			if (UpdateAdvertising())
			{
				return;
			}
			// シンボルとの戦闘が決まった (TrySymbolBattle の応答)
			EnterBattleEvent enterBattle = netField.PopEnterBattleEvent();
			// A reply to an earlier TrySymbolBattle starts the encounter, and the reply is kept
			// for StateEnterBattle.
			if (enterBattle != null)
			{
				_enterBattle = enterBattle;
				StartBattle(enterBattle.enemyPartyId);
				return;
			}
			// Idle time and partner talk time advance only on frames that reach plain walking.
			_neglectTime += Time.deltaTime;
			UpdatePartnerTalkInterval(Time.deltaTime);
			Character leader = GetLeaderCharacter();
			if (leader != null)
			{
				UpdateLeaderInput(leader);
			}
			if (leader != null)
			{
				// Movement is sent on the updater's own interval, while the encounter and trigger
				// checks run every frame.
				netWalkUpdater.SendMoveRegularInterval(leader);
				CheckSymbolEncount(leader);
				// マップのトリガーに歩いて入った: マップスクリプトのそのトリガーのイベント (MapTriggerEvent) を始める
				MapTrigger entered = fieldContext.triggerManager.Enter(leader.Position);
				// Only Map-type triggers start a map script event; other trigger types are entered
				// without an action here.
				if (entered != null && entered.data.triggerType == MapTriggerType.Map)
				{
					mapScriptPlayer.TriggerInEvent(entered.id);
				}
			}
		}

		// 入場後に復帰キャンペーン、次に広告 (トピック) を Web に一度ずつ尋ね、あれば歩行中に見せる (断ったものは見せない)。
		// その結果 (comebackResult, advertisingResult) のページを先に開く
		private bool UpdateAdvertising()
		{
			// Cleared before the request starts, so the comeback query runs once per field start.
			if (saveData.waitComebackCheck)
			{
				saveData.waitComebackCheck = false;
				UrlConnection connection = UrlConnectionFactory.Create(eWebAPIName.CheckComeback, authenticate, gameConfigData);
				// Example: a reply with is_comeback true, topic_id 7 and elapsed_days 30 stores 7
				// and 30, unless comebacks were declined; the topic list query runs afterwards
				// either way.
				connection.connectionDidFinishLoading = (c) => {
					var data = JsonDecoder.Decode(c.GetText()) as Dictionary<string, object>;
					if (data != null && data.GetBool("is_comeback") && !saveData.declineComeback)
					{
						_comebackTopicId = data.GetInt("topic_id");
						_comebackElapsedDays = data.GetInt("elapsed_days");
					}
					CheckAdvertising();
				};
				// A failed comeback query still goes on to the topic list query.
				connection.didFailWithError = (c) => { CheckAdvertising(); };
				connection.Start();
			}
			// A page chosen on an earlier screen opens before any new campaign or topic is shown.
			if (OpenAdvertisingPage(ref comebackResult) || OpenAdvertisingPage(ref advertisingResult))
			{
				return true;
			}
			// The comeback campaign comes before topics; with 7 stored it opens the comeback
			// screen once and resets to -1.
			if (_comebackTopicId >= 0)
			{
				sceneDirector.TransitionComeback(authenticate, _comebackTopicId, _comebackElapsedDays);
				_comebackTopicId = -1;
				return true;
			}
			if (_advertisingDue)
			{
				_advertisingDue = false;
				sceneDirector.TransitionAdvertising(authenticate);
				return true;
			}
			return false;
		}

		private void CheckAdvertising()
		{
			// Skipped when already checked or when topics were declined.
			if (!saveData.waitAdvertisingCheck || saveData.declineAdvertising)
			{
				return;
			}
			saveData.waitAdvertisingCheck = false;
			UrlConnection connection = UrlConnectionFactory.Create(eWebAPIName.TopicList, authenticate, gameConfigData);
			connection.connectionDidFinishLoading = (c) => {
				List<object> topics = JsonDecoder.Decode(c.GetText()) as List<object>;
				// Only a non-empty JSON list marks topics as due; a failed request sets no handler
				// and leaves the flag false.
				_advertisingDue = topics != null && topics.Count > 0;
			};
			connection.Start();
		}

		// 広告・復帰キャンペーンで選ばれたページ: Web ショップのその分類、またはプレゼントボックス
		private bool OpenAdvertisingPage(ref AdvertisingResult result)
		{
			AdvertisingResult page = result;
			// The result is reset before the switch, so each chosen page opens once; unknown
			// values return false.
			result = AdvertisingResult.NONE;
			switch (page)
			{
				case AdvertisingResult.GACHA: sceneDirector.TransitionWebShopMode(false, WebShopBootType.Gacha, 0); return true;
				case AdvertisingResult.GEM: sceneDirector.TransitionWebShopMode(false, WebShopBootType.GemShop, 0); return true;
				case AdvertisingResult.CHANGE: sceneDirector.TransitionWebShopMode(false, WebShopBootType.Change, 0); return true;
				case AdvertisingResult.GOODS: sceneDirector.TransitionWebShopMode(false, WebShopBootType.Shop, 0); return true;
				case AdvertisingResult.PRESENT: sceneDirector.TransitionPresentBoxMenuMode(false); return true;
			}
			return false;
		}

		// タップで選ばれた他のプレイヤーへのメニュー (歩行中と、それを教えるチュートリアルの間)
		public bool OpenTargetMenu()
		{
			Character target = uiTouchPanel.uiFieldTargetMenu.target;
			// The tap is consumed on every call, so a target that is not a person, or a tap while
			// controls are off, is dropped rather than kept.
			uiTouchPanel.uiFieldTargetMenu.target = null;
			if (target != null && target.IsPerson && uiFieldControlEnabled)
			{
				sceneDirector.TransitionTargetOPCMenuMode(target.NetworkId, target.GetDisplayName(), target.level);
				return true;
			}
			return false;
		}

		// リーダーの操作: 入力 (タッチのドラッグ、キー) の向きへ歩かせる
		public void UpdateLeaderInput(Character leader)
		{
			// チャットのキーボードが出ている間、キーはチャットの入力 (リーダーは動かさない)
			bool typing = fieldContext.uiLogWindowController.getChatStatus() == UILogWindowController.ChangingChatStatus.ShowingKeyboard;
			if (!typing)
			{
				leaderInput.Execute(leader);
			}
			// While typing, the move is zero but CalcInputMove still runs, so auto-run and the
			// motion state are still worked out.
			Vector2 move = typing ? Vector2.zero : leaderInput.moveVector;
			Vector3 position;
			Quaternion rotation;
			CharacterMotionStateType motionState = leader.GetMotionState();
			// The 2D input maps to the ground plane: its x goes to x and its y to z.
			bool changeStatus = CharacterMoveCalculator.CalcInputMove(out position, out rotation, ref motionState, new Vector3(move.x, 0.0f, move.y), leader.isAutoRun, leader, CameraManager.Camera, saveData.configData);
			if (motionState != CharacterMotionStateType.None)
			{
				leader.SetNextMotion(motionState);
			}
			// Only a real status change moves the leader and resets the idle time.
			if (changeStatus)
			{
				leader.InputNextStatus(position, rotation);
				ResetNeglectTime();
			}
			// The camera stick is reset after each frame's move.
			leaderInput.ResetCameraStick();
		}

		// シンボル (フィールドの敵) の会敵距離に入ったら戦闘を申し込む (応答の EnterBattle を待つ)
		private void CheckSymbolEncount(Character leader)
		{
			// Only the first enemy in range gets a request each frame, and an enemy already asked
			// is skipped.
			for (int i = 0; i < fieldContext.characterManager.GetCharacterCount(); i++)
			{
				Character enemy = fieldContext.characterManager.GetCharacterByIndex(i);
				if (!enemy.IsEnemy || enemy.NetworkId == _symbolBattleRequestId || !enemy.IsValidSymbolEncounter(userData))
				{
					continue;
				}
				// Squared distances avoid a square root: with encountDistance 3, an enemy 2.5 away
				// gives 6.25, which is within 9.
				if ((enemy.Position - leader.Position).sqrMagnitude <= enemy.encountDistance * enemy.encountDistance)
				{
					_symbolBattleRequestId = enemy.NetworkId;
					encountInfo.encountEnemyPosition = enemy.Position;
					fieldContext.sendBuffer.SendTrySymbolBattle(enemy.NetworkId, userData.IsSoloMode());
					return;
				}
			}
		}

		// ---- 通信 ----
		public void UpdateNetwork()
		{
			if (netField != null)
			{
				// netField is created in Start, so before that this does nothing.
				netField.Service(_netReceiver);
			}
		}

		// 状態を変えないイベント (歩行、チャット、パーティ) を反映する
		public void ReceivePacketNoStateChange()
		{
			// Applies walk, chat and party events, which never change the state.
			netWalkUpdater.Update();
			_netChatUpdater.Update();
			_netPartyUpdater.Update();
		}

		// 状態を変えるイベント (エラー、グループ探し、他のプレイヤーからの取引・決闘の申し込み、対抗戦の終わり) があれば true
		public bool ReceivePacketStateChange()
		{
			if (ChangeStateError())
			{
				return true;
			}
			// The state is captured before the dealing and duel updaters run; if either changed
			// it, the method returns true.
			FieldState state = GetState();
			netDealingUpdater.Update();
			netPvPDuelUpdater.Update();
			// The checks short-circuit: ranking and group finder run only when the earlier ones
			// did not take over.
			return GetState() != state || _netReceiver.OpenGroupBattleRanking() || _netGroupFinderUpdater.Update();
		}

		// モードは入り直したチャンネルで効く: フィールド外の送信バッファに積み、今のマップの今の位置へ入り直す (その要求と一緒に送られる)
		public void SendSoloMode(SoloMode soloMode)
		{
			// Needs a leader, since the re-entry uses its position and rotation.
			netField.SendSoloMode(soloMode);
			Character leader = GetLeaderCharacter();
			MapChangeForEvent(saveData.fieldData.mapId, leader.Position, leader.GetRotationY());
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
			// Null before Start creates the character manager.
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

		// マップを移った: 前のマップのキャラクターを放す (リーダーとパートナーは残る)
		public void RemoveMapCharacters()
		{
			CharacterManager characters = fieldContext.characterManager;
			// Only characters of the listed kinds are removed; leader, partner and housing
			// gimmicks stay.
			characters.RemoveAllPerson();
			characters.RemoveAllEnemy();
			characters.RemoveAllNonPlayer();
			characters.RemoveAllPet();
			characters.RemoveAllGimmick();
			characters.RemoveAllUnknown();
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
			// Warps leave _requestMapId untouched, so only the warp request already queued is
			// sent.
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
			// Stores the target and switches state; the request itself is sent on the next Update
			// by StateMapChangeRequest.
			_mapChangeRequest = true;
			_requestMapId = mapId;
			_requestPosition = position;
			_requestRotationY = rotationY;
			SetState(FieldState.MapChangeRequest);
		}

		private void StateMapChangeRequest()
		{
			// 移動の要求はフィールド外の送信バッファで送る (入場の応答で StateLoad がフィールド用に戻す)
			netField.StartExitField();
			// Example: WarpPlayer(12, p, 90) sends ReplaceField for map 12, makes 12 the start map
			// and resets the id to 0.
			if (_requestMapId > 0)
			{
				netField.SendReplaceField(_requestMapId, _requestPosition, _requestRotationY);
				startFieldId = _requestMapId;
				_requestMapId = 0;
			}
			_mapChangeRequest = false;
			// 移動先への入場の応答を待つ (StateLoad がマップを読み替える)
			SetState(FieldState.Load);
		}

		// クエストイベントを抜けて出発地点へ戻る (出発時に QuestEventManager が保存した位置)
		public void ExitQuestEvent()
		{
			QuestEventManager.PlayData eventData = fieldContext.questEventManager.EventData;
			// The event flag is cleared and saved before the map change so the saved data no
			// longer marks a quest event.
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
			// Tutorial id 0 marks a normal battle.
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

		// エンカウント: 戦闘開始演出を出し、開ききったら戦闘へ (演出は閉じながら戦闘が始まる)
		private void StateEncount()
		{
			// The start effect is resumed on its first frame; once it reaches NORMAL it is
			// suspended again and the battle is entered.
			if (uiCommon.uiBattleStartEffect.getSuspendFlag())
			{
				uiCommon.uiBattleStartEffect.resume();
			}
			else if (uiCommon.uiBattleStartEffect.getMode() == UIBase.MODE.NORMAL)
			{
				uiCommon.uiBattleStartEffect.setSuspend();
				SetState(FieldState.EnterBattle);
			}
		}

		private void StateEnterBattle()
		{
			// Field controls, the side panel and symbol enemies are turned off before the battle
			// scene starts.
			uiFieldControlEnabled = false;
			fieldContext.uiField.uiImproveSidePanel.SetActive(false);
			netField.InvisibleSymbolForStartBattle();
			sceneList.battle = new BattleMain();
			sceneList.battle.Start(this, _battleEnemyPartyId, _battleTutorialId, encountInfo, _battleResource);
			// Only symbol battles carry a reply; its skills and regulation are copied in once and
			// then dropped.
			if (_enterBattle != null)
			{
				sceneList.battle.SetSkills(_enterBattle.skillIds);
				sceneList.battle.regulation = _enterBattle.battleRegulation;
				_enterBattle = null;
			}
			SetState(FieldState.Battle);
		}

		private void StateBattle()
		{
			// Battle packets are applied before the battle's own update each frame.
			_netBattleUpdater.Update();
			sceneList.battle.Update();
			if (sceneList.battle.IsFinished())
			{
				SetState(FieldState.AfterBattleScript);
			}
		}

		private void StateAfterBattleScript()
		{
			BattleResult result;
			// The result and regulation are read before the battle is destroyed and its slot
			// nulled.
			sceneList.battle.GetResult(out result);
			bool duel = (sceneList.battle.regulation & BattleRegulationFlag.PvPBattle) != 0;
			// 戦闘後リザルト要求: 敵パーティと結果をマップスクリプトへ渡す
			mapScriptPlayer.CallBattleAfterResultRequest(_battleEnemyPartyId, result.resultType);
			// The map script gets the enemy party and result type before the battle scene is
			// freed.
			sceneList.battle.Destroy();
			sceneList.battle = null;
			netField.VisibleForEndBattle();
			fieldContext.uiField.uiImproveSidePanel.SetActive(true);
			// Clearing the request id lets the same symbol enemy start another encounter.
			_symbolBattleRequestId = 0;
			TransitionWalkStart();
			// 決闘の後: 勝敗を知らせ、決闘場を出るか聞く
			if (duel && fieldContext.pvpManager.GetWarpInfo().GetPvPFlag() != PvPFlag.None)
			{
				// After a duel in a PvP area a server-style message is added, one message id for a
				// loss and another otherwise, before the exit menu opens.
				uiCommon.uiInformationMessage.AddServerMessage(fieldContext.messageResource.fieldMessage.GetMessage(result.resultType == BattleResultType.Lose ? 6333 : 6332), ServerMessageType.ClientSystem, 0);
				sceneDirector.TransitionPvPExitMenuMode();
			}
		}

		// マップスクリプトが動いている間 true
		public bool MapScriptUpdate()
		{
			if (mapScriptPlayer == null)
			{
				return false;
			}
			mapScriptPlayer.Update();
			// Runs one step and reports whether the map script is still running.
			return mapScriptPlayer.IsRun();
		}

		public bool QuestScriptUpdate()
		{
			return questManager != null && questManager.ScriptUpdate();
		}

		public void ScriptUpdate()
		{
			// Both run every call; in StateWalkNormal the quest script is skipped on frames where
			// the map script runs.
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
			// Action points react to taps while walking when no NPC took the tap, and always
			// during the harvest tutorial.
			if ((_state == FieldState.WalkNormal && !ActivateActor()) || _state == FieldState.HarvestTutorialMode)
			{
				ActivateActionPoint();
			}
		}

		// マップ表の釣り場と採掘場をアクションポイントとして置く
		private void CreateActionPoints(int mapId)
		{
			MapActionPointManager points = fieldContext.actionPointManager;
			// Points are cleared and set up again on each map entry, then created from the master
			// tables for this map.
			points.Clear();
			points.Init(fieldResource);
			List<FishingData> fishings = masterDatas.masterFishingData.GetListByMapId(mapId);
			// A null list from the master data creates no points.
			for (int i = 0; fishings != null && i < fishings.Count; i++)
			{
				MapActionPoint point = points.CreateFishing(fishings[i].fishingId, CharacterType.Fishing, ref fishings[i].position, fishings[i].rotationY, string.Empty, fishings[i].IsIconVisible());
				point.SetIconVisible(fishings[i].IsIconVisible());
				point.SetFishingData(fishings[i]);
				point.SetField(this);
			}
			List<MiningData> minings = masterDatas.masterMiningData.GetListByMapId(mapId);
			for (int i = 0; minings != null && i < minings.Count; i++)
			{
				// Mining points are created with the object visibility, while their icon follows
				// the separate icon flag.
				MapActionPoint point = points.CreateMiningEvent(minings[i].miningId, CharacterType.Mining, ref minings[i].position, minings[i].rotationY, string.Empty, minings[i].IsObjectVisible());
				point.SetIconVisible(minings[i].IsIconVisible());
				point.SetMiningData(minings[i]);
				point.SetField(this);
			}
		}

		// 歩行中のタップ: リーダーの手の届く一番近い、話しかけられる (スクリプトの起動タイミングが動く) NPC のスクリプトを始める。
		// 始めたとき、また NPC のスクリプトが動いている間 (タップはそれが取る) true
		private bool ActivateActor()
		{
			Character leader = GetLeaderCharacter();
			if (leader == null || sceneList.actorScriptPlayer == null)
			{
				return false;
			}
			// While an NPC script runs every tap belongs to it.
			if (sceneList.actorScriptPlayer.IsRun())
			{
				return true;
			}
			Character nearest = null;
			// Search starts at the reach squared, 4.0; an actor 1.5 away gives 2.25 and is taken,
			// and an equal or closer one later in the list replaces it.
			float nearestLength = ActionPointReach * ActionPointReach;
			for (int i = 0; i < fieldContext.characterManager.GetCharacterCount(); i++)
			{
				Character actor = fieldContext.characterManager.GetCharacterByIndex(i);
				float length = (actor.Position - leader.Position).sqrMagnitude;
				// Housing gimmicks qualify without the script check; other actors need IsActivate
				// for their id and script.
				if (actor != leader && actor.CanActivate() && length <= nearestLength && (actor.IsHousingGimmick || sceneList.actorScriptPlayer.IsActivate(actor.NetworkId, actor.scriptId)))
				{
					nearestLength = length;
					nearest = actor;
				}
			}
			if (nearest == null)
			{
				return false;
			}
			// 部屋の置物のキャラクターはハウジングのスクリプト
			if (nearest.IsHousingGimmick)
			{
				sceneDirector.TransitionHousingScript(nearest);
				return true;
			}
			sceneList.actorScriptPlayer.Start(nearest);
			return true;
		}

		// 歩行中 (と採集の説明中) のタップ: リーダーの手の届く (ActionPointReach 以内の) 一番近い釣り場・採掘場・採集ポイントを始める
		private void ActivateActionPoint()
		{
			Character leader = GetLeaderCharacter();
			if (leader == null)
			{
				return;
			}
			MapActionPoint nearest = null;
			float nearestLength = ActionPointReach * ActionPointReach;
			// Fishing, mining and harvest points are searched in that order; with equal distances
			// the later one wins.
			foreach (MapActionPointList list in new[] { fieldContext.actionPointManager.fishings, fieldContext.actionPointManager.miningEvents, fieldContext.actionPointManager.harvests })
			{
				for (int i = 0; i < list.GetCount(); i++)
				{
					MapActionPoint point = list.GetByIndex(i);
					// 手の届く距離は地面の上で測る (チュートリアルの採集ポイントは地面より上、高さ 2.76 に置かれる)
					Vector3 toPoint = point.GetPosition() - leader.Position;
					toPoint.y = 0f;
					// Example: a point at (1, 2.76, 1) from a leader at the origin gives 2 on the
					// ground, within reach, though its full distance is about 3.1.
					float length = toPoint.sqrMagnitude;
					if (point.CanActivate() && length <= nearestLength)
					{
						nearestLength = length;
						nearest = point;
					}
				}
			}
			if (nearest != null)
			{
				nearest.OnActivate();
			}
		}

		// ---- キャラクターの読み込みと表示 ----
		public void UpdateCharacterAndLoad()
		{
			// The loader runs first, then the characters use it, and shadows follow their updated
			// positions.
			fieldContext.characterLoader.Update();
			fieldContext.characterManager.Update(fieldContext.characterLoader, true);
			fieldContext.shadowManager.Update();
		}

		// フルスクリーンメニューの間は他のプレイヤーのモデルを消す (キャラクターは残り、閉じたあと UpdateCharacterAndLoad で読み直す)
		public void RemoveCharacterForFullScreenMenu()
		{
			for (int i = 0; i < fieldContext.characterManager.GetCharacterCount(); i++)
			{
				Character chara = fieldContext.characterManager.GetCharacterByIndex(i);
				// Only other players lose their models; NPCs, enemies and the party keep theirs.
				if (chara.IsPerson)
				{
					chara.DestroyModel();
				}
			}
		}

		// フィールドのレイヤー (14) を描く
		public void SetCullingMask()
		{
			CameraManager.SetCullingNum(14);
		}

		// サイドパネルと出るショップのバナー: 押されたらそのカテゴリ・表示の Web ショップへ (true)。ガチャの説明はバナーを
		// 待っていれば次へ進み (クリアの演出)、そのショップが閉じるのを待つ (ショップの間は説明の状態に戻らない)
		public bool UpdateShopBanner()
		{
			GachaTutorialFieldMain gacha = sceneList.IsGachaTutorialRun() ? sceneList.gachaTutorial : null;
			// Checked before the push flag, so a tutorial waiting for the shop to close advances
			// on any call.
			if (gacha != null && gacha.GetSequence() == GachaTutorialFieldMain.WaitCloseShop)
			{
				gacha.SetSequence(GachaTutorialFieldMain.ShopClosed);
			}
			LegacyUIShopBanner banner = fieldContext.uiField.uiShopBanner;
			// An unpushed banner leaves the frame to the later checks.
			if (!banner.GetPushedFlag())
			{
				return false;
			}
			if (gacha != null && gacha.GetSequence() == GachaTutorialFieldMain.SequenceSideMenu)
			{
				gacha.SetSequence(50);
			}
			// The banner's category number is cast straight to WebShopBootType, with its selected
			// view id.
			sceneDirector.TransitionWebShopMode(false, (WebShopBootType)banner.GetSelectedBannerCategory(), banner.GetSelectedViewId());
			return true;
		}

		// VR ボタン (VR 選択で種類を選ぶと出る): 押すたびに選んだ種類の表示と通常の表示を切り替える
		private void UpdateVRButton()
		{
			LegacyUIRawImageButton button = uiCommon.uiVRButton;
			if (button.IsActive() && button.GetPushedFlag())
			{
				// Each push toggles: VR on goes to None, otherwise the saved button type is used.
				ChangeVRMode(CameraManager.VRModeEnabled ? FieldStereoCameraType.None : (FieldStereoCameraType)saveData.vrButtonType);
			}
		}

		// VR2D/VR3D はVR表示、VR3D とアナグリフは立体表示
		public void ChangeVRMode(FieldStereoCameraType type)
		{
			// Any type but None turns VR on, and VR3D or Anaglyph also turn on stereo: VR2D gives
			// (true, false), Anaglyph (true, true), None (false, false).
			CameraManager.ChangeVRMode(type != FieldStereoCameraType.None, type == FieldStereoCameraType.VR3D || type == FieldStereoCameraType.Anaglyph);
		}

		// ---- UI ----
		// 共通 UI (ログウィンドウ、ポップアップ、システムボタン) とフィールド画面の UI を作る
		private void CreateFieldUI()
		{
			UICanvasManager canvases = UICanvasManager.getInstance();
			// uiCommon is built first because the touch panel and script players use its popup
			// message manager.
			uiCommon = new UICommonField(canvases.getCanvas((int)UICanvasManager.CANVAS.SYSTEM_BUTTON));
			UIGlobal.uiManager.instantiateAndAdd(uiCommon);
			fade = new UIFade(canvases.getCanvas(UICanvasManager.CanvasType.Common));
			UIGlobal.uiManager.instantiateAndAdd(fade);
			// The fade starts fully faded in.
			fade.ForceFadeIn();
			uiCommon.createLoading(_messageResource.commonMessage, masterDatas, saveData, uiCreator);
			uiCommon.createField(fieldContext, fieldContext.messageResource, saveData.chatLogMessages, masterDatas, saveData, userData, gameConfigData, uiCreator);
			uiCommon.uiVRButton.SetText(fieldContext.messageResource.vrMenuMessage.GetMessage(VRMenuMessage.Text.VRMenuTitle));
			// StateLoad shows the log window after loading, so this must be set before the map
			// finishes.
			fieldContext.uiLogWindowController = uiCommon.uiLogWindowController;
			fieldContext.uiLogWindowController.SetField(this);
			fieldContext.uiLogWindowController.SetSendBuffer(fieldContext.sendBuffer);
			fieldContext.connectingIcon = new LegacyUIConnectingIcon();
			fieldContext.connectingIcon.Create(canvases.getCanvas((int)UICanvasCamera.FixedNormal).canvasTransform, uiCreator);
			UICanvas fieldCanvas = canvases.getCanvas(UICanvasManager.UICanvasType.Field);
			// The touch panel is built on the field canvas before the field UI.
			CreateTouchPanel(fieldCanvas);
			fieldContext.uiField = new UIField(fieldCanvas);
			UIGlobal.uiManager.instantiateAndAdd(fieldContext.uiField);
			fieldContext.uiField.createField(this, fieldContext.messageResource, uiCreator);
		}

		// 画面全体のタッチ (リーダーの移動とカメラ) を受けるパネルと、ドラッグ中の操作スティック
		private void CreateTouchPanel(UICanvas canvas)
		{
			// The RectTransform is added at creation so the cast below finds it.
			var panelObject = new GameObject("FieldTouchPanel", typeof(RectTransform));
			RectTransform rt = panelObject.transform as RectTransform;
			rt.SetParent(canvas.canvasTransform, false);
			// Stretched anchors with zero size delta make the panel fill the field canvas.
			rt.SetAnchor(RectTransformAnchor.StretchAll);
			rt.sizeDelta = Vector2.zero;
			uiTouchPanel = panelObject.AddComponent<LegacyUIFieldTouchPanel>();
			uiTouchPanel.inputController = leaderInput;
			uiTouchPanel.field = this;
			uiTouchPanel.uiPopupMessageManager = uiCommon.uiPopupMessageManager;
			uiTouchPanel.uiFieldTargetMenu = new UIFieldTargetMenu(canvas, fieldContext.characterManager);
			UIGlobal.uiManager.instantiateAndAdd(uiTouchPanel.uiFieldTargetMenu);
			// Sized once now and again on every orientation change; Destroy removes this handler.
			uiTouchPanel.Resize(_canvasOrientation);
			_canvasOrientation.didChangeNotification += uiTouchPanel.Resize;
			leaderInput.uiControlStick = new UIFieldControlStick(canvas);
			UIGlobal.uiManager.instantiateAndAdd(leaderInput.uiControlStick);
			// The stick starts in its not-dragging state before the input is initialised with it.
			leaderInput.uiControlStick.endDrag();
			leaderInput.Init();
		}

		public void ShowFieldUI(bool withCommon)
		{
			// ShowFieldUI and HideFieldUI are a pair; withCommon also shows or hides the shared
			// UI.
			fieldContext.uiField.resume();
			if (withCommon)
			{
				uiCommon.resume();
			}
			fieldContext.uiLogWindowController.Show(true);
		}

		public void HideFieldUI(bool withCommon)
		{
			fieldContext.uiField.setSuspendImmediately();
			if (withCommon)
			{
				uiCommon.setSuspendImmediately();
			}
			fieldContext.uiLogWindowController.Show(false);
		}

		// ナビ中のクエストがあるときだけオートランのボタンを出す
		public void CheckAutoButtonView()
		{
			if (navigateInfo != null && navigateInfo.IsNavigate())
			{
				fieldContext.uiField.ShowAutoRunButton();
			}
			else
			{
				fieldContext.uiField.HideAutoRunButton();
			}
		}

		public void HideDungeonExitButton()
		{
			_dungeonExitButtonVisible = false;
		}

		public void UpdateWalletUI()
		{
			fieldContext.uiField.uiShopBanner.SetGemCount(userData.inventory.gem.money);
		}

		// 無料ガチャの残り回数を Web で聞き、アイコンに出す
		public void StartGetFreeGachaNum()
		{
			UrlConnection connection = UrlConnectionFactory.Create(eWebAPIName.getFreeGachaNumber, authenticate, gameConfigData);
			// The same count goes to the menu icon and the shop icon; a reply that is not a JSON
			// object is ignored.
			connection.connectionDidFinishLoading = (c) => {
				var data = JsonDecoder.Decode(c.GetText()) as Dictionary<string, object>;
				if (data != null)
				{
					int num = data.GetInt("num");
					fieldContext.uiField.uiIconMenu.SetFreeGachaCount(num, fieldContext.messageResource);
					fieldContext.uiField.uiShopIcon.SetFreeGachaCount(num, fieldContext.messageResource);
				}
			};
			connection.Start();
		}

		// 絆の未読数 (掲示板を開いて読んだら 0)
		public void UpdateBondUnreadMsg(int bondId, int num)
		{
			// Counts for any bond other than the active one are ignored.
			if (userData.activeBondData.activeBondID == bondId)
			{
				userData.activeBondData.unreadNum = num;
			}
		}

		// トレードの結果が届いた: 送信中のアイテム使用リクエストを古い順に一つ外す
		public void PopTrade()
		{
			// Removes the oldest entry; an empty list is left alone.
			if (inventoryRequests.Count > 0)
			{
				inventoryRequests.RemoveAt(0);
			}
		}

		// パートナーの吹き出し ({0} {1} を置き換え、data がなければ value1 をそのまま)
		public void PlayTalk(Character partner, PartnerSpeakData data, string value1, string value2, PartnerActionTalkData.ChoiceData[] choiceDatas, UIPopupMessage.TalkCallback callback, UIPopupMessage.CloseCallback closeCallback)
		{
			string message = value1;
			if (data != null)
			{
				// Example: femaleMsg "{0} got {1}" with "A" and "B" gives "A got B"; Female
				// selects femaleMsg, every other gender maleMsg.
				message = (partner.GetGender() == GenderType.Female ? data.femaleMsg : data.maleMsg).Replace("{0}", value1).Replace("{1}", value2);
			}
			uiCommon.uiPopupMessageManager.setReservedTalk(partner, message, choiceDatas, callback, closeCallback);
		}

		// ---- チュートリアル ----
		// チュートリアルの間はナビとオートランのボタンを止め、サイドメニューのボタンは案内する段で各チュートリアルが使えるようにする
		public void StartTutorial()
		{
			if (navigateInfo != null)
			{
				navigateInfo.SuspendNavigate();
			}
			fieldContext.uiField.HideAutoRunButton();
			// RestoreTutorial undoes these three steps, showing the auto-run button again only if
			// a quest is still navigated.
			fieldContext.uiField.uiImproveSidePanel.SetEnableControlMenuButton(false);
		}

		public void RestoreTutorial()
		{
			if (navigateInfo != null)
			{
				navigateInfo.ResumeNavigate();
			}
			CheckAutoButtonView();
			fieldContext.uiField.uiImproveSidePanel.SetEnableControlMenuButton(true);
		}

		// 状態は変えない (スクリプトはそのまま進む)。説明は毎フレーム Update で回す
		public void TransitionQuestAutoRunTutorialMode(int questId)
		{
			questAutoRunTutorial = new QuestAutoRunTutorialMain();
			// The tutorial is given the current navigation quest id together with the quest to
			// explain.
			questAutoRunTutorial.Start(new QuestAutoRunTutorialContext(fieldContext.uiField, this, fieldResource, questId, navigateInfo.GetNavigateQuestId()));
		}

		public void EndQuestAutoRunTutorialMode()
		{
			if (questAutoRunTutorial != null)
			{
				questAutoRunTutorial.Destroy();
				questAutoRunTutorial = null;
			}
		}

		// ログインボーナスの説明: 指定のカードだけのログインボーナスを開く
		public void TransitionLoginBonusTutorialMode(int cardId)
		{
			LoginBonusParameter loginBonus = new LoginBonusParameter();
			// Only CardID is set on the one bonus entry.
			loginBonus.CardID = cardId;
			sceneDirector.TransitionLoginBonusMode(new List<LoginBonusParameter> { loginBonus });
		}

		// ---- カットシーン・スクリーンショット・アクションイベント ----
		public void TransitionCutsceneMode(int cutsceneId)
		{
			CutsceneData data = masterDatas.masterCutsceneData.GetById(cutsceneId);
			// An unknown id does nothing and the state stays as it was.
			if (data == null)
			{
				return;
			}
			// Pushing keeps the interrupted state for PopState when the cutscene ends.
			PushState(FieldState.CutsceneMode);
			// Character loading stops while the cutscene plays; StateCutsceneMode keeps updating
			// the characters.
			fieldContext.characterLoader.StopAll();
			sceneList.cutscenePlayer = new CutscenePlayer(data);
			sceneList.cutscenePlayer.LoadCutsceneScript(data.scriptName, "CutsceneOnStart", data.flags);
			sceneList.cutscenePlayer.Start();
		}

		private void StateCutsceneMode()
		{
			UpdateCharacterAndLoad();
			sceneList.cutscenePlayer.Update();
			// The cutscene is freed and the saved state restored on the first frame it stops
			// running.
			if (!sceneList.cutscenePlayer.IsRun())
			{
				sceneList.cutscenePlayer.Destroy();
				sceneList.cutscenePlayer = null;
				PopState();
			}
		}

		public void TransitionScreenshotMode(ScreenshotType type)
		{
			PushState(FieldState.ScreenshotMode);
			sceneList.screenshot = new ScreenshotMain();
			sceneList.screenshot.Start(type);
		}

		private void StateScreenshotMode()
		{
			sceneList.screenshot.Update();
			// Once finished the screenshot scene is dropped and the pushed state restored.
			if (sceneList.screenshot.IsFinished())
			{
				sceneList.screenshot = null;
				PopState();
			}
		}

		// スクリーンショットのボタンが押されたら撮影へ (true)
		public bool UpdateScreenShot()
		{
			// Without the button nothing happens and the frame goes on.
			if (uiCommon.screenShotButton == null || !uiCommon.screenShotButton.button.GetPushedFlag())
			{
				return false;
			}
			TransitionScreenshotMode(ScreenshotType.Default);
			return true;
		}

		// 騎乗に登録した騎獣があれば騎乗開始ボタン (騎乗中は降りる): 押されたら騎乗開始へ (true)
		public bool UpdateRideStart()
		{
			LegacyUIRawImageButton button = uiCommon.uiRideStartButton;
			if (button == null)
			{
				return false;
			}
			// SetActive clears a push, so only a change is set
			if (button.IsActive() != userData.rideList.IsRideActive())
			{
				button.SetActive(userData.rideList.IsRideActive());
			}
			// The text follows the riding state each frame: end while riding, start otherwise.
			button.SetText(fieldContext.messageResource.rideMessage.GetMessage(userData.rideList.IsRiding() ? RideMsgNo.RIDE_BUTTON_END : RideMsgNo.RIDE_BUTTON_START));
			if (!button.GetPushedFlag())
			{
				return false;
			}
			sceneDirector.TransitionRideStartMode();
			return true;
		}

		// グループ探しのコンテンツの中ではその退出ボタン、ほかのダンジョンの階層では (スクリプトが隠していなければ) 脱出ボタン:
		// 押されたらそれぞれの退出のメニューへ (true)
		private bool UpdateExitButtons()
		{
			UIField uiField = fieldContext.uiField;
			LegacyUIRawImageButton contentExit = uiField.uiGroupFinderExitButton.button;
			bool inContent = groupFinderInfoList.IsExitFieldState();
			// Group content takes precedence over the dungeon button, so at most one of the two
			// exits is active.
			bool inDungeon = !inContent && _dungeonExitButtonVisible && uiField.uiMiniMap.CheckInDungeon();
			// SetActive clears a push, so only a change is set
			if (contentExit.IsActive() != inContent)
			{
				contentExit.SetActive(inContent);
			}
			if (uiField.uiDungeonExitButton.IsActive() != inDungeon)
			{
				uiField.uiDungeonExitButton.SetActive(inDungeon);
			}
			// A push counts only while its button is supposed to be active.
			if (inContent && contentExit.GetPushedFlag())
			{
				sceneDirector.TransitionGroupFinderPopupForContentExit(groupFinderInfoList);
				return true;
			}
			if (inDungeon && uiField.uiDungeonExitButton.GetPushedFlag())
			{
				sceneDirector.TransitionDungeonExitMenuMode();
				return true;
			}
			return false;
		}

		// 騎乗中に採取の内容 (RideCharacterHarvestInfo) が期限内なら乗り手の頭の上に採取ボタン: 押されたら採取へ (true、内容はその画面へ渡す)
		public bool UpdateRideHarvest()
		{
			if (_rideHarvestIcon == null)
			{
				_rideHarvestIcon = new UIRideHarvestIcon(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.CENTER_ON_FIELD), uiCreator);
				_rideHarvestIcon.SetActive(false);
			}
			// The icon is wanted only while riding and while the stored harvest info is within its
			// time limit.
			bool harvest = userData.rideList.IsRiding() && rideHarvestInfo.IsInTimeLimit(fieldContext);
			// 乗り手の頭の上に置き直すのは出している間だけ
			if (harvest)
			{
				_rideHarvestIcon.SetCharacter(GetLeaderCharacter());
				_rideHarvestIcon.Update();
			}
			// SetActive clears a push, so only a change is set
			if (_rideHarvestIcon.IsActive() != harvest)
			{
				_rideHarvestIcon.SetActive(harvest);
			}
			if (!_rideHarvestIcon.GetPushedFlag())
			{
				return false;
			}
			sceneDirector.TransitionRideHarvestMode(rideHarvestInfo);
			// The harvest screen keeps the old object, and the field gets an empty one for the
			// next info.
			rideHarvestInfo = new RideHarvestInfo();
			return true;
		}

		// アクションイベント: リーダーのアクションのモーションが終わるまで操作を止める
		public void TransitionActionEvent(int objectId, MapActionEventData data)
		{
			PushState(FieldState.ActionEvent);
			// Input is turned off until StateActionEvent sees the motion end.
			leaderInput.SetEnabled(false);
		}

		private void StateActionEvent()
		{
			UpdateCharacterAndLoad();
			Character leader = GetLeaderCharacter();
			// Ends when there is no leader or its action motion has finished, then input returns
			// and the pushed state resumes.
			if (leader == null || !leader.IsActionEventMotion())
			{
				leaderInput.SetEnabled(true);
				PopState();
			}
		}

		// ---- 出入り ----
		// 決闘の前にいた場所へ戻る
		public void ExitPvPField()
		{
			// The warp info is fetched before the flag is reset and saved, and the map change uses
			// it.
			PvPWarpInfo warpInfo = fieldContext.pvpManager.GetWarpInfo();
			fieldContext.pvpManager.InitPvPFlag();
			fieldContext.pvpManager.Save();
			MapChangeForEvent(warpInfo.GetMapId(), warpInfo.GetPosition(), warpInfo.GetRotation());
		}

		// 決闘の承諾でサーバーがフィールドから出した: 決闘場への入場 (EnterField) を待つ
		public void MapChangeForPvP()
		{
			// No request is sent here: _requestMapId stays 0, so the request state only switches
			// buffers and goes to Load to wait for the entry.
			_mapChangeRequest = true;
			SetState(FieldState.MapChangeRequest);
		}

		public void MapChangeForHousingRoom(int houseInfoId, int roomId, int portalId)
		{
			// The return point must be saved before leaving, because leaving the room goes back to
			// it.
			SaveReturnPoint();
			_mapChangeRequest = true;
			netField.SendTryEnterHouseRoom(houseInfoId, roomId, portalId);
			SetState(FieldState.MapChangeRequest);
		}

		public void ExitHousingRoom()
		{
			_housingRoomButtons?.Destroy();
			_housingRoomButtons = null;
			// Room state and gimmick characters go before the move back to the saved point.
			fieldContext.housingManager.Clear();
			fieldContext.characterManager.RemoveAllHousingGimmick();
			RequestMapChange(_returnMapId, _returnPosition, _returnRotationY);
		}

		public void MapChangeForGroupFinderContentEnter()
		{
			// The content's save data is stored before leaving the current map.
			groupFinderInfoList.SetContentSaveData(groupFinderInfoList.GetContentId(), masterDatas, saveData);
			SaveReturnPoint();
			_mapChangeRequest = true;
			netField.SendEnterRoom();
			SetState(FieldState.MapChangeRequest);
		}

		public void MapChangeForGroupFinderContentExit()
		{
			// the content is over: its entry (the exit button, the group finder read it) and the matching started at the entry end
			groupFinderInfoList.Clear();
			// A matching still running at exit is aborted before the move back.
			if (matchingInfo.IsMatching())
			{
				matchingInfo.MatchingAbort();
			}
			RequestMapChange(_returnMapId, _returnPosition, _returnRotationY);
		}

		// 助っ人の受け入れが決まった: 呼んだプレイヤーの部屋へ移る
		public void MapChangeForAssistant()
		{
			// requestAssistantState must already be set; the move is marked on it before the entry
			// request.
			requestAssistantState.isMove = true;
			SaveReturnPoint();
			_mapChangeRequest = true;
			netField.SendEnterRoom();
			SetState(FieldState.MapChangeRequest);
		}

		private void SaveReturnPoint()
		{
			// Needs a leader; the map id comes from the map manager and the pose from the leader.
			Character leader = GetLeaderCharacter();
			_returnMapId = fieldContext.mapManager.mapId;
			_returnPosition = leader.Position;
			_returnRotationY = leader.GetRotationY();
		}
	}
}
