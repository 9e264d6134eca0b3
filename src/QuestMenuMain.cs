/*
 * Runs the quest menu that opens over the field as a state machine polled once per frame. Start
 * stores the managers and enters Load, and Update then dispatches on _state. Each sub-menu (quest
 * list, event list, missions, achievements, world map, group finder) has its own sub-state enum:
 * Set*State methods change it, and State* handlers poll popups and lists. Side-panel taps go
 * through SelectMenu into Transition* methods, which open one list and close the others. Server
 * replies come in through the public OnRecv* methods, and "receive all" flows send one request per
 * reply until nothing receivable is left. StateRelease restores the partner, camera and
 * navigation, frees the UI and sets Null, after which callers read the outcome through the
 * GetResult* methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// The owner calls Start (or a Start* entry method), then Update once per frame until
    /// IsFinished reports true; the side panel calls back through the listener methods, and the
    /// OnRecv* methods must be fed the matching server events.
    /// </summary>
    public class QuestMenuMain : ISidePanelMenu, IOverSidePanelListener, UIControllableObserverListner, IScene
    {
        /// <summary>
        /// Top-level states read by Update. Load and Init run once when the menu opens, each menu
        /// state chooses which sub-state enum is consulted, and Release tears everything down and
        /// ends in Null.
        /// </summary>
        private enum StateId
        {
            Null,
            Load,
            Init,
            QuestMenu,
            EventMenu,
            MissionMenu,
            GroupFinder,
            AchieveMenu,
            WorldMapMenu,
            TakeAllConfirm,
            AlertToReturn,
            Release,
        }

        /// <summary>
        /// Sub-states of the quest list, consulted only while _state is QuestMenu; SetQuestState
        /// sets both values together.
        /// </summary>
        private enum QuestState
        {
            DispQuest,
            PayConfirm,
            PayAlert,
            Tutorial,
            AutoRunTutorial,
            QuestEventAlert,
        }

        /// <summary>
        /// Sub-states of the event list, consulted only while _state is EventMenu; the confirmation
        /// and alert states wait on the shared _confirm or _alert popup.
        /// </summary>
        private enum EventState
        {
            DispEvent,
            DispConfirmation,
            DispTimeOverConfirmation,
            DispNotAllowedChangeConfirmation,
            DispDungeonExitConfirmation,
            DispAlertInQuestEvent,
            DispPayConfirm,
            DispPayAlert,
            DispSort,
        }

        /// <summary>
        /// Sub-states of the mission list. States that have no handler in StateMissionMenu just
        /// wait until a server callback moves the state on.
        /// </summary>
        private enum MissionState
        {
            DispMission,
            WaitDispReward,
            DispReward,
            WaitRecieveReward,
            ReceiveReward,
            ReceiveAllConfirm,
            DispPopup,
        }

        /// <summary>
        /// Sub-states of the achievement list. SetAchieveState sends the request for the Load,
        /// ReceiveReward and StoreReviewReward states on entry, and the OnRecv* methods leave those
        /// states.
        /// </summary>
        private enum AchieveState
        {
            ActiveAchieveLoad,
            DispActiveAchieve,
            CompAchieveLoad,
            DispCompAchieve,
            DispReward,
            ReceiveReward,
            DispPopup,
            TakeAllConfirm,
            StoreReviewConfirm,
            StoreReviewReward,
        }

        /// <summary>
        /// The values are cast to int and used as side-panel button tags, so the tags pushed in
        /// CreateRootMenu, searched for by the badge methods and read back in OnPointerUpMenuButton
        /// must all come from this enum.
        /// </summary>
        private enum MenuType
        {
            Quest,
            Event,
            Mission,
            GroupFinder,
            ActiveAchieve,
            WorldMap,
            Back,
        }

        /// <summary>
        /// Menu shown most recently through SetMenuType. It filters out repeated taps on the same
        /// button and is reopened when the world map or group finder returns.
        /// </summary>
        private MenuType _menuType;
        private StateId _state;
        private QuestState _questState;
        private EventState _eventState;
        private MissionState _missionState;
        private AchieveState _achieveState;

        private UICanvas _uiCanvas;
        /// <summary>
        /// Icon cache shared by the mission and achievement lists; Release frees every icon in it
        /// at once through deleteAll.
        /// </summary>
        private UIResourceManager _iconResourceManager
            = new UIResourceManager(10);
        private FieldMessageResource _message;
        //
        private QuestManager _questManager;
        private CharacterManager _characterManager;
        private MapManager _mapManager;
        private AchievementInfoList _achievementInfoList;
        private FieldContext _fieldContext;
        private FieldMain _field;
        private SaveData _saveData;
        private MasterDatas _masterDatas;
        private UserData _userData;
        private GameConfigData _gameConfigData;
        private LegacyUICreator _uiCreator;
        /// <summary>
        /// Null outside the quest-menu tutorial. When set it forces the quest list open, blocks
        /// side-panel menu switching and keeps the side panel disabled at release.
        /// </summary>
        private QuestMenuTutorialContext _tutorialContext;
        /// <summary>
        /// Null outside the auto-run tutorial. When set it changes the startup sub-state and stops
        /// SetEnabled from disabling the side panel.
        /// </summary>
        private QuestAutoRunTutorialContext _autorunTutorialContext;
        //
        private UIControllableObserver _uiObserver;
        /// <summary>
        /// Registered with GameMain in Init and removed in Release, so the money window is animated
        /// after the main update.
        /// </summary>
        private AnimationPostUpdateable _animation;
        private LegacyUIQuestList _uiQuestList;
        private LegacyUIQuestEventList _uiQuestEventList;
        private LegacyUIMissionList _uiMissionList;
        private LegacyUIAchieveList _uiAchieveList;
        private WorldMapMenuMain _worldMapMenu;
        private GroupFinderMenuMain _groupFinderMenu;
        private LegacyUISortFilterQuest _uiQuestFilterPopup;
        private LegacyUISortFilterQuest _uiQuestSortPopup;
        private LegacyUISortFilterQuest _uiEventFilterPopup;
        private LegacyUISortFilterQuest _uiEventSortPopup;
        /// <summary>
        /// Yes/No popup created on first use by CreatePopupYesNo and resumed later. Handlers poll
        /// getResult, where -1 means no answer yet, 1 means yes and 0 means no.
        /// </summary>
        private UIPopupWindow _confirm;
        /// <summary>
        /// OK-only popup created on first use by CreatePopupOk and resumed afterwards, except
        /// StateAlertToReturn, which destroys it so the next alert builds a new one.
        /// </summary>
        private UIPopupWindow _alert;
        /// <summary>
        /// Reward preview window, created on first use by ShowTradeWindow. Its OK or cancel result
        /// is polled by the DispReward handlers.
        /// </summary>
        private UIFieldTrade _uiTrade;
        //
        private bool _receivingAllFlag;
        private Character _partner;
        /// <summary>
        /// Partner pose saved in Init and put back in StateRelease, because Init turns the partner
        /// to face the camera.
        /// </summary>
        private Vector3 _storePartnerPosition;
        private Quaternion _storePartnerRotation;
        /// <summary>
        /// Quest selected for navigation, where 0 means none. It is read from navigateInfo in Init,
        /// changed by taps in the lists, and compared with navigateInfo again in StateRelease.
        /// </summary>
        private int _questNavigateId;
        private bool _bootSystemMenu;
        //
        private bool _isAchieveStart;
        private bool _isMissionStart;
        private bool _isEventStart;
        private bool _isGroupFinderStart;
        /// <summary>
        /// Achievement whose reward is being received. In the take-all loop 0 means no receivable
        /// row has been found yet.
        /// </summary>
        private int _selectAchieveId;
        /// <summary>
        /// Warp the player confirmed. Non-null makes the pay-confirm handlers close the menu, is
        /// returned by GetResult, and makes StateRelease close the side panel.
        /// </summary>
        private WarpData _selectWarpData;
        /// <summary>
        /// Warp waiting for the yes/no answer; the confirm handlers copy it into _selectWarpData
        /// when the answer is yes.
        /// </summary>
        private WarpData _activeQuestWarpData;
        private MissionProgressData _selectMissionProgressData;
        /// <summary>
        /// Set by Start when a quest event is already running; it blocks ordering quests and turns
        /// event-row taps into exit or not-allowed dialogs.
        /// </summary>
        private bool _isQuestEvent = false;
        /// <summary>
        /// Outcome of the event list: Deperture after confirming the start of an event, Exit after
        /// confirming leaving the running one.
        /// </summary>
        public enum QuestEventResultType
        {
            None,
            Deperture,
            Exit,
        }
        QuestEventResultType questEventResultType = QuestEventResultType.None;
        private LegacyUIMoneyWindow _uiMoneyWindow;
        /// <summary>
        /// Badge attached to the Event side-panel button; created once, re-parented on each show
        /// and hidden while another panel is pushed over this one.
        /// </summary>
        private LegacyUIRawImage hasSupriseDungeonIcon;
        /// <summary>
        /// Badge attached to the GroupFinder side-panel button until the group battle help is
        /// confirmed.
        /// </summary>
        private LegacyUIRawImage uiGroupBattleNewIcon;
        /// <summary>
        /// Outcome of the nested group finder menu; GetResultGroupFinder reads it and resets it.
        /// </summary>
        private GroupFinderMenuResult _groupFinderResult;
        //
        public bool pushedAutoRun;

        public QuestMenuMain()
        {
            DebugGCWatcher.Register(this);
        }

        /// <summary>
        /// Listener entry for the side panel's enable changes. It passes the flag to the lists and
        /// only to those sort and filter popups that have been created.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            SetEnabled(enable);
            if ( _uiQuestSortPopup != null ) _uiQuestSortPopup.SetEnableControl(enable);
            if ( _uiQuestFilterPopup != null ) _uiQuestFilterPopup.SetEnableControl(enable);
            if ( _uiEventFilterPopup != null ) _uiEventFilterPopup.SetEnableControl(enable);
            if ( _uiEventSortPopup != null ) _uiEventSortPopup.SetEnableControl(enable);
        }

        /// <summary>
        /// Uses the four lists without null checks, so it may only run after Init; the group finder
        /// menu is optional because it exists only while that menu is open.
        /// </summary>
        public void SetEnabled(bool enable)
        {
            /* チュートリアル時はメニューが開いている状態のため、メニュー側からの無効化は行わない */
            if ( _autorunTutorialContext == null ) {
                _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
            }
            _uiAchieveList.SetEnableControl(enable);
            _uiQuestList.SetEnableControl(enable);
            _uiMissionList.SetEnableControl(enable);
            _uiQuestEventList.SetEnableControl(enable);
            if ( _groupFinderMenu != null ) _groupFinderMenu.SetEnableControl(enable);
        }

        /// <summary>
        /// Load and Init come before the canvas and lists exist, and Release tears them down, so
        /// relayout runs only in the menu states.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            switch(_state)
            {
            case StateId.Load:
            case StateId.Init:
            case StateId.Release:
                break;
            default:
                Resize();
                break;
            }
        }

        /// <summary>
        /// Only stores references and flags; the UI is built later in Init once the partner model
        /// is ready. Start* flags must be set before the Init state runs to affect the first menu.
        /// </summary>
        public void Start(
                        bool bootSystemMenu,
                        QuestManager questManager,
                        CharacterManager characterManager,
                        MapManager mapManager,
                        AchievementInfoList achievementInfoList,
                        FieldContext fieldContext,
                        FieldMain field,
                        MasterDatas masterDatas,
                        SaveData saveData,
                        UserData userData, 
                        GameConfigData gameConfigData, 
                        LegacyUICreator uiCreator,
                        QuestMenuTutorialContext tutorialContext,
                        QuestAutoRunTutorialContext autorunTutorialContext,
                        bool isQuestEvent
                        )
        {
            _message = fieldContext.messageResource;
            _bootSystemMenu = bootSystemMenu;
            _questManager = questManager;
            _characterManager = characterManager;
            _mapManager = mapManager;
            _achievementInfoList = achievementInfoList;
            _fieldContext = fieldContext;
            _field = field;
            _masterDatas = masterDatas;
            _saveData = saveData;
            _userData = userData;
            _gameConfigData = gameConfigData;
            _uiCreator = uiCreator;
            _tutorialContext = tutorialContext;
            _autorunTutorialContext = autorunTutorialContext;
            _isQuestEvent = isQuestEvent;
            //
            SetState(StateId.Load);
        }

        public void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Entry action of Load, run by SetState. Tutorial guides are detached before the menu UI
        /// is built.
        /// </summary>
        void Load()
        {
            if ( _tutorialContext != null ) {
                _tutorialContext.DetachGuide();
            }
            if ( _autorunTutorialContext != null ) {
                _autorunTutorialContext.DetachGuide();
            }
        }

        /// <summary>
        /// Polled each frame in Load. With a following character it waits until its model and
        /// motion are ready, because Init poses and turns that character; with none it moves to
        /// Init at once.
        /// </summary>
        void StateLoad()
        {
            var partner = _characterManager.GetFollowingCharacter();
            if ( partner != null ) {
                if ( !partner.IsModelAndMotionReady() ) {
                    return;
                }
            }
            SetState(StateId.Init);
        }

        /// <summary>
        /// Runs once from StateInit and builds everything the menu states use: canvas, input
        /// observer, money window, the four lists with their tap callbacks, partner pose and side
        /// panel.
        /// </summary>
        void Init()
        {
            _uiCanvas = UICanvasManager.getInstance().getCanvas(14);
            _animation = new AnimationPostUpdateable(this);
            GameMain.Instance.AddPostUpdatable(_animation);

            // The observer's setEnableControl is used throughout to lock input while a server
            // request or confirmation is pending.
            _uiObserver = new UIControllableObserver(_uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

            // The navigated quest is remembered and navigation suspended while the menu is open;
            // StateRelease decides from this value whether to resume, restart or clear it.
            _questNavigateId = _field.navigateInfo.GetNavigateQuestId();
            _field.navigateInfo.SuspendNavigate();

            _uiMoneyWindow = new LegacyUIMoneyWindow(UICanvasManager.getInstance().getCanvas(16), MoneyWindowType.Status, _uiCreator, _userData.inventory);
            _uiMoneyWindow.StartOpenAnimation();

            // Each list reports taps through delegates, so all the OnPointerUp* handlers below run
            // from inside the list's own Update.
            _uiQuestList = new LegacyUIQuestList(_uiCanvas, _message, _fieldContext, _questManager, _mapManager, _uiCreator);
            _uiQuestList.pointerUpOrderCallBack = new LegacyUIQuestList.OnPointerUpCallBackWithPos(OnPointerUpQuestOrder);
            _uiQuestList.pointerUpAutoRunCallBack = new LegacyUIQuestList.OnPointerUpCallBack(OnPointerUpAutoRun);
            _uiQuestList.pointerUpWarpCallBack = new LegacyUIQuestList.OnPointerUpCallBack(OnPointerUpQuestWarp);
            _uiQuestList.pointerUpFilterButtonCallBack = new LegacyUIQuestList.OnPointerUpSortButtonCallBack (OnPointerUpFilterButton);
            _uiQuestList.pointerUpSortButtonCallBack = new LegacyUIQuestList.OnPointerUpSortButtonCallBack(OnPointerUpSortButton);

            _uiQuestEventList = new LegacyUIQuestEventList(_uiCanvas, _fieldContext.questEventManager,
                                    _message, _fieldContext, _questManager, _mapManager, _uiCreator);
            _uiQuestEventList.pointerUpFilterButtonCallBack = new LegacyUIQuestEventList.OnPointerUpSortButtonCallBack (OnPointerUpEventFilterButton);
            _uiQuestEventList.pointerUpCallBack = new LegacyUIQuestEventList.OnPointerUpCallBack(OnPointerUpQuestEventButton);
            _uiQuestEventList.pointerUpAutoRunCallBack = new LegacyUIQuestEventList.OnPointerUpCallBack(OnPointerQuestEventAutoRun);
            _uiQuestEventList.pointerUpWarpCallBack = new LegacyUIQuestEventList.OnPointerUpCallBack(OnPointerQuestEventWarp);
            _uiQuestEventList.pointerUpSortButtonCallBack = new LegacyUIQuestEventList.OnPointerUpSortButtonCallBack(OnPointerUpEventQuestSortButton);
            
            _uiMissionList = new LegacyUIMissionList(_uiCanvas, _fieldContext, _fieldContext.missionManager, _message, _iconResourceManager, _uiCreator, _masterDatas);
            _uiMissionList.pointerUpCallBack = new LegacyUIMissionList.OnPointerUpCallBack(OnPointerUpReceiveMission);
            _uiMissionList.pointerUpAllReceiveCallBack = new LegacyUIMissionList.OnPointerUpButtonCallBack(OnPointerUpAllReceiveMission);

            _uiAchieveList = new LegacyUIAchieveList(_uiCanvas, _message, _iconResourceManager, _masterDatas, _uiCreator);
            _uiAchieveList.pointerUpCallBack = new LegacyUIAchieveList.OnPointerUpCallBack(OnPointerUpAchieveButton);
            _uiAchieveList.pointerUpActiveCallBack = new LegacyUIAchieveList.OnPointerUpButtonCallBack(OnPointerUpActive);
            _uiAchieveList.pointerUpCompleteCallBack = new LegacyUIAchieveList.OnPointerUpButtonCallBack(OnPointerUpComplete);
            _uiAchieveList.pointerUpTakeAllCallBack = new LegacyUIAchieveList.OnPointerUpButtonCallBack(OnPointerUpTakeAll);

            // Partner AI, look-at and current action are stopped so the character stays still,
            // facing the camera, while the menu is open; StateRelease turns them back on.
            _partner = _characterManager.GetFollowingCharacter();
            if(_partner != null)
            {
                _storePartnerPosition = _partner.Position;
                _storePartnerRotation = _partner.Rotation;

                _partner.SetBrainEnabled(false);
                _partner.SetIdle();
                _partner.SetBrainRootNode();
                _partner.SetLookAtEnabled(false);

                var campos = CameraManager.CameraField.Posture.Position;
                var member = _partner.Position;
                // Direction from partner to camera with the height dropped, so the partner only
                // turns about the vertical axis. Example: camera at (4, 6, 3) and partner at (1,
                // 0, 1) give face (3, 0, 2), a flat turn toward the camera.
                var face = campos - member;
                face.y = 0;
                var rot = Quaternion.LookRotation(face);

                _partner.SetNextRotation(rot);
                CameraManager.CameraToTalk(0.6f, CameraTalkType.Right, _partner, rot);
            }

            // The side panel must exist before the badge methods run, because they search the
            // current panel's buttons by tag.
            CreateRootMenu();
            LocateObjects();
            ShowQuestEventNoticeIcon();
            ShowGroupBattleNewIcon();
        }

        /// <summary>
        /// Pushes a new side panel with one button per menu; this object is both the panel's menu
        /// listener and its over-panel listener.
        /// </summary>
        void CreateRootMenu()
        {
            var sidePanelData = new SidePanelData(this);
            sidePanelData.SetOverListener(this);
            sidePanelData.PushButtonData((int)MenuType.Quest, SideMenuIcon.General, _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_SIDE_MENU_QUEST));
            // The Event button is left out while housing is active, so ShowQuestEventNoticeIcon
            // finds no Event tag there and adds no badge.
            if ( _field.fieldContext.housingManager.IsActive() == false ) {
                /* 拠点内はイベントスキップ */
                sidePanelData.PushButtonData((int)MenuType.Event, SideMenuIcon.General, _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_SIDE_MENU_EVENT_QUEST));
            }
            sidePanelData.PushButtonData((int)MenuType.Mission, SideMenuIcon.General, _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_SIDE_MENU_MISSION));
            // The GroupFinder button exists only when this config check passes; otherwise
            // ShowGroupBattleNewIcon finds no matching tag and adds nothing.
            if ( _gameConfigData.IsNetworkVersionLater(48) ) {
                sidePanelData.PushButtonData((int)MenuType.GroupFinder, SideMenuIcon.General, _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_SIDE_MENU_GROUP_FINDER));
            }
            sidePanelData.PushButtonData((int)MenuType.ActiveAchieve, SideMenuIcon.General, _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_SIDE_MENU_ACHIEVE));
            sidePanelData.PushButtonData((int)MenuType.WorldMap, SideMenuIcon.General, _message.fieldMessage.GetMessage(1023));

            var sidePanel = _fieldContext.uiField.uiImproveSidePanel.PushPanel(sidePanelData);
            /* 初期フォーカスはクエスト */
            sidePanel.SelectButton( (int)MenuType.Quest);
        }

        /// <summary>
        /// Adds the badge when HasSupriseDungeon reports one for the current server time. The icon
        /// is built once, then re-parented onto the Event button on each call, which lets
        /// PopOverPanel show it again.
        /// </summary>
        void ShowQuestEventNoticeIcon()
        {
            if ( _uiQuestEventList.HasSupriseDungeon(_fieldContext.serverDateTime, _masterDatas) ) {
                var sidePanel = _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel();
                for ( int i = 0; i < sidePanel.GetMenuButtonCount(); i++ ) {
                    if ( sidePanel.GetMenuButtonData(i).tag == (int)MenuType.Event ) {
                        if ( hasSupriseDungeonIcon == null ) {
                            hasSupriseDungeonIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
                            hasSupriseDungeonIcon.SetImage(UIResource.getResource(UIResource.NUM.LOGO_BISHAMON));
                            hasSupriseDungeonIcon.SetUVPixel(944, 632, 80, 56);
                            hasSupriseDungeonIcon.SetSize(80, 56);
                            hasSupriseDungeonIcon.SetPosition( -40, 8.5f );
                        }
                        hasSupriseDungeonIcon.SetParent(sidePanel.GetMenuButton(i).GetTransform());
                        hasSupriseDungeonIcon.SetActive(true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a badge on the GroupFinder button until the player has confirmed the group battle
        /// help, then destroys it.
        /// </summary>
        void ShowGroupBattleNewIcon()
        {
            if ( _gameConfigData.IsNetworkVersionLater(51) == false ) {
                return;
            }
            if ( _saveData.configData.IsGroupBattleHelpConfirmed() == false ) {
                var sidePanel = _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel();
                for ( int i = 0, len = sidePanel.GetMenuButtonCount(); i < len; i++ ) {
                    if ( sidePanel.GetMenuButtonData(i).tag == (int)MenuType.GroupFinder ) {
                        if ( uiGroupBattleNewIcon == null ) {
                            uiGroupBattleNewIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
                            uiGroupBattleNewIcon.GetRectTransform().SetAnchor(RectTransformAnchor.TopRight);
                            uiGroupBattleNewIcon.SetImage(UIResource.getResource(UIResource.NUM.LOGO_BISHAMON));
                            uiGroupBattleNewIcon.SetUVPixel(336, 232, 56, 24);
                            uiGroupBattleNewIcon.SetSize(56, 24);
                            uiGroupBattleNewIcon.SetPosition( 35, -12 );
                        }
                        uiGroupBattleNewIcon.SetParent(sidePanel.GetMenuButton(i).GetTransform());
                        uiGroupBattleNewIcon.SetActive(true);
                        break;
                    }
                }
            } else {
                // Only a visible badge is destroyed here; one hidden by PushOverPanel stays until
                // Release.
                if ( uiGroupBattleNewIcon != null && uiGroupBattleNewIcon.IsActive() ) {
                    uiGroupBattleNewIcon.Destroy();
                    uiGroupBattleNewIcon = null;
                }
            }
        }

        /// <summary>
        /// Runs once in the Init state. The first menu is chosen in priority order: quest tutorial,
        /// auto-run tutorial, achievements, missions, events, group finder, then the plain quest
        /// list.
        /// </summary>
        void StateInit()
        {
            Init();

            // The partner's touch reaction plays unless the menu was opened straight into
            // achievements or missions.
            if(_partner != null && _partner.IsPartner)
                if(!_isAchieveStart && !_isMissionStart)
                    _field.partnerAction.Action(PartnerActionTrigger.TouchNavi);

            if ( _tutorialContext != null ) {
                // チュートリアルならメニューを強制的に開く
                SelectMenu(MenuType.Quest);
                // TransitionQuest has just set DispQuest, so this overrides it with the tutorial
                // sub-state.
                SetQuestState(QuestState.Tutorial);
            } else if ( _autorunTutorialContext != null ) {
                _uiQuestList.autorunTutorialContext = _autorunTutorialContext;
                SelectMenu(MenuType.Quest);
                SetQuestState(QuestState.AutoRunTutorial);
            } else if ( _isAchieveStart ) {
                SelectMenu(MenuType.ActiveAchieve);
            } else if (_isMissionStart) {
                SelectMenu(MenuType.Mission);
            } else if (_isEventStart) {
                SelectMenu(MenuType.Event);
            } else if (_isGroupFinderStart) {
                SelectMenu(MenuType.GroupFinder);
            } else {
                SelectMenu(MenuType.Quest);
                SetState(StateId.QuestMenu);
            }
        }

        /// <summary>
        /// Destroys each UI object it owns only if it was created, then nulls the field, and
        /// empties the icon cache. The side panel, partner and navigation are left to StateRelease.
        /// </summary>
        void Release()
        {
            GameMain.Instance.RemovePostUpdatable(_animation);
            if ( _uiObserver != null ) {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }
            if ( hasSupriseDungeonIcon != null ) {
                hasSupriseDungeonIcon.Destroy();
                hasSupriseDungeonIcon = null;
            }
            if ( uiGroupBattleNewIcon != null ) {
                uiGroupBattleNewIcon.Destroy();
                uiGroupBattleNewIcon = null;
            }
            if ( _alert != null ) {
                _alert.setDestroyImmediately();
                _alert = null;
            }
            if ( _confirm != null ) {
                _confirm.setDestroyImmediately();
                _confirm = null;
            }
            if ( _uiTrade != null ) {
                _uiTrade.setDestroyImmediately();
                _uiTrade = null;
            }
            if ( _uiQuestList != null ) {
                _uiQuestList.Destroy();
                _uiQuestList = null;
            }
            if ( _uiQuestEventList != null ) {
                _uiQuestEventList.Destroy();
                _uiQuestEventList = null;
            }
            if ( _uiMissionList != null ) {
                _uiMissionList.Destroy();
                _uiMissionList = null;
            }
            if ( _uiAchieveList != null ) {
                _uiAchieveList.Destroy();
                _uiAchieveList = null;
            }
            if ( _uiQuestFilterPopup != null ) {
                _uiQuestFilterPopup.Destroy();
                _uiQuestFilterPopup = null;
            }
            if ( _uiQuestSortPopup != null ) {
                _uiQuestSortPopup.Destroy();
                _uiQuestSortPopup = null;
            }
            if ( _uiEventFilterPopup != null ) {
                _uiEventFilterPopup.Destroy();
                _uiEventFilterPopup = null;
            }
            if ( _uiEventSortPopup != null ) {
                _uiEventSortPopup.Destroy();
                _uiEventSortPopup = null;
            }
            if ( _uiMoneyWindow != null ) {
                _uiMoneyWindow.Destroy();
                _uiMoneyWindow = null;
            }
            if ( _worldMapMenu != null ) {
                _worldMapMenu.Destroy();
                _worldMapMenu = null;
            }
            if ( _groupFinderMenu != null ) {
                _groupFinderMenu.Destroy();
                _groupFinderMenu = null;
            }
            _iconResourceManager.deleteAll();
        }

        /// <summary>
        /// Runs once in Release: restores the partner and camera, settles navigation, frees the UI,
        /// closes the side panel when the menu ends with an outcome, then reaches Null.
        /// </summary>
        void StateRelease()
        {
            if (_partner != null)
            {
                _partner.SetNextPosition(_storePartnerPosition);
                _partner.SetNextRotation(_storePartnerRotation);
                _partner.SetBrainEnabled(true);
                _partner.SetLookAtEnabled(true);
                _partner.ResetFace();

                CameraManager.CameraToNormal();
            }

            // Example: Init stored quest 5. If the player picked quest 8, 8 differs from the
            // current id and navigation starts for 8; if the player cleared the choice, 0 is set
            // as the navigated quest; if nothing changed, the suspended navigation resumes.
            int currentQuestId = _field.navigateInfo.GetNavigateQuestId();
            if ( currentQuestId != _questNavigateId ) {
                /* ナビゲーションに変更ありの場合 */
                if ( _questNavigateId != 0 ) {
                    _field.navigateInfo.StartNavigateByQuestId(_questNavigateId);
                } else {
                    _field.navigateInfo.SetNavigateByQuestId(_questNavigateId);
                }
            } else {
                _field.navigateInfo.ResumeNavigate();
            }

            Release();

            /* メニュー終了時にインデックスリセットされるので終了指示を行った時は無効化 */
            if ( _selectWarpData != null || questEventResultType != QuestEventResultType.None || pushedAutoRun || _groupFinderResult != GroupFinderMenuResult.None ) {
                _fieldContext.uiField.uiImproveSidePanel.SetAllClose();
                _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            }

            // During the quest tutorial the side panel stays disabled.
            if ( _tutorialContext == null ) {
                _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
            }

            // Null has no case in Update, so the menu stops, and IsFinished now returns true.
            SetState(StateId.Null);
        }

        void Resize()
        {
            LocateObjects();
            if(_tutorialContext != null)
                _tutorialContext.Resize();
            if ( _autorunTutorialContext != null ) {
                _autorunTutorialContext.Resize();
            }
        }

        /// <summary>
        /// Positions are offsets from the canvas' left and bottom edges. In landscape the quest and
        /// event lists grow by the bottom offset and stay centred: with bottomY = -40 the height is
        /// 636 - (-40) = 676 and y is -20 + 314 = 294.
        /// </summary>
        void LocateObjects()
        {
            var coords = _uiCanvas.getCoords();
            var leftX   = coords.getLeftX();
            var bottomY = coords.getBottomY();

            _uiAchieveList.SetPosition(leftX + 420, bottomY + 314);
            if(Hardware.IsLandscape())
            {
                _uiQuestList.SetSize(552, 636 - bottomY);
                _uiQuestList.SetPosition(leftX + 420, bottomY / 2 + 314);
                _uiQuestEventList.SetSize( 552, 636 - bottomY );
                _uiQuestEventList.SetPosition( leftX + 420, bottomY / 2 + 314 );
            }
            else
            {
                _uiQuestList.SetSize(552, 636);
                _uiQuestList.SetPosition(leftX + 420, bottomY + 314);
                _uiQuestEventList.SetSize( 552, 636 );
                _uiQuestEventList.SetPosition( leftX + 420, bottomY + 314 );
            }

            _uiMissionList.SetPosition(leftX + 420, bottomY + 314);
            _uiMoneyWindow.LocateObject();
        }

        public bool IsFinished()
        {
            return (_state == StateId.Null);
        }

        public bool IsBootSystemMenu()
        {
            return _bootSystemMenu;
        }
        /// <summary>
        /// True in every achievement sub-state, including the ones waiting for server replies.
        /// </summary>
        public bool IsAchieveMenu()
        {
            return (_state == StateId.AchieveMenu);
        }

        /// <summary>
        /// Only Load has an entry action; every other state takes effect on the next Update.
        /// </summary>
        void SetState(StateId state)
        {
            _state = state;
            switch(_state)
            {
            case StateId.Load:  Load(); break;
            }
        }

        /// <summary>
        /// Called once per frame by the owner. States without a case here, such as Null, do
        /// nothing.
        /// </summary>
        public void Update()
        {
            switch(_state)
            {
            case StateId.Load:              StateLoad();                    break;
            case StateId.Init:              StateInit();                    break;
            case StateId.QuestMenu:         StateQuestMenu();               break;
            case StateId.EventMenu:         StateEventMenu();               break;
            case StateId.MissionMenu:       StateMissionMenu();             break;
            case StateId.AchieveMenu:       StateAchieve();                 break;
            case StateId.WorldMapMenu:      StateWorldMap();                break;
            case StateId.GroupFinder:       StateContentManager();          break;
            case StateId.AlertToReturn:     StateAlertToReturn();           break;
            case StateId.Release:           StateRelease();                 break;
            }
        }

        bool UpdateTitleButton()
        {
            if(_tutorialContext != null)
                return false;

            return false;
        }

        /// <summary>
        /// Called after the main update through AnimationPostUpdateable; it needs the money window,
        /// which Init creates.
        /// </summary>
        public void UpdateAnimation()
        {
            _uiMoneyWindow.UpdateAnimation();
        }

        /// <summary>
        /// Called from each list state's per-frame handler, so the partner keeps blinking and
        /// lip-syncing by the frame's delta time while a list is shown.
        /// </summary>
        void UpdatePartnerFacialAnimation()
        {
            if( _partner != null
            && _partner.modelObject != null)
            {
                var dt = Time.deltaTime;
                _partner.modelObject.humanFacialAnimation.UpdateEyeBlink(dt);
                _partner.modelObject.humanFacialAnimation.UpdateLipSync(dt);
            }
        }

        //クエスト一覧＆状態
        void TransitionQuest(MenuType menuType)
        {
            SetActiveAchieveMenu(false);
            SetActiveMissionMenu(false);
            SetActiveQuestMenu(true);
            SetActiveEventMenu(false);

            InitSelectQuest(menuType);
            SetMenuType(menuType);
            SetQuestState(QuestState.DispQuest);
        }

        /// <summary>
        /// Rebuilds the list for the given menu type with the navigated quest marked. The auto-run
        /// button is disabled when the navigated quest cannot auto-run, and layout is redone
        /// afterwards.
        /// </summary>
        void InitSelectQuest(MenuType menuType)
        {
            if(menuType == MenuType.Quest){
                _uiQuestList.UpdateItemList(LegacyUIQuestList.ListType.MainQuest, _questNavigateId, _masterDatas, _saveData, _userData);
            } else if ( menuType == MenuType.Event ) {
                _uiQuestList.UpdateItemList(LegacyUIQuestList.ListType.Event, _questNavigateId, _masterDatas, _saveData, _userData);
            }

            if ( IsAutoRunEnabled(_questNavigateId) == false ) {
                _uiQuestList.DisableAutoRunButton();
            }
            LocateObjects();
        }

        void SetActiveQuestMenu(bool b)
        {
            if(b)   _uiQuestList.StartOpenAnimation();
            else    _uiQuestList.StartCloseAnimation();
        }

        /// <summary>
        /// Setting _state as well means any quest sub-state change also switches Update to the
        /// quest menu, including from the Init state.
        /// </summary>
        void SetQuestState(QuestState state)
        {
            _state = StateId.QuestMenu;
            _questState = state;
        }

        /// <summary>
        /// The sub-state handler runs first, then the list, whose Update may fire the tap callbacks
        /// that change the sub-state for the next frame.
        /// </summary>
        void StateQuestMenu()
        {
            switch(_questState)
            {
            case QuestState.DispQuest:          StateQuestMenuDispQuest();          break;
            case QuestState.PayAlert:           StateQuestMenuPayAlert();           break;
            case QuestState.PayConfirm:         StateQuestMenuPayConfirm();         break;
            case QuestState.Tutorial:           StateTutorial();                    break;
            case QuestState.AutoRunTutorial:    StateAutoRunTutorial();             break;
            case QuestState.QuestEventAlert:    StateQuestMenuNotAllowedOrderAlert(); break;
            }

            _uiQuestList.Update();
            UpdatePartnerFacialAnimation();
        }

        /// <summary>
        /// While a sort or filter popup is active it takes the frame: Decision applies the choice
        /// and rebuilds the list, any other button restores the previous selection, and closing
        /// re-enables the controls the Open handler disabled. The sort popup is checked first.
        /// </summary>
        void StateQuestMenuDispQuest()
        {
            if ( _uiQuestSortPopup != null && _uiQuestSortPopup.IsActive() ) {
                var pushed = _uiQuestSortPopup.GetPushedButtonType();
                if ( pushed != LegacyUIPopupWindow.PushedButtonType.None )
                {
                    if ( pushed == LegacyUIPopupWindow.PushedButtonType.Decision )
                    {
                        QuestSortType sortType = (QuestSortType)_uiQuestSortPopup.GetSelectedType();
                        _uiQuestList.SetSortType(sortType);
                        _uiQuestList.UpdateItemList(_masterDatas, _saveData, _userData);
                    }
                    else
                    {
                        _uiQuestSortPopup.RestoreSelectedIndex();
                    }
                    _uiQuestSortPopup.Close();
                    SetEnabled(true);
                }
                _uiQuestSortPopup.Update();
                return;
            }
            else if ( _uiQuestFilterPopup != null && _uiQuestFilterPopup.IsActive() )
            {
                var pushed = _uiQuestFilterPopup.GetPushedButtonType();
                if ( pushed != LegacyUIPopupWindow.PushedButtonType.None )
                {
                    if ( pushed == LegacyUIPopupWindow.PushedButtonType.Decision )
                    {
                        SortFilterTypeData[] filterData = _uiQuestFilterPopup.GetFilterData();
                        _uiQuestList.SetFilterList(filterData);
                        _uiQuestList.UpdateItemList(_masterDatas, _saveData, _userData);
                    }
                    else
                    {
                        _uiQuestFilterPopup.RestoreSelectedIndex();
                    }
                    _uiQuestFilterPopup.Close();
                    SetEnabled(true);
                }
                _uiQuestFilterPopup.Update();
                return;
            }

            if(UpdateTitleButton()) return;
        }

        /// <summary>
        /// Two phases: when an answer appears the alert is suspended, and on later frames the list
        /// returns only once the popup reports it has finished suspending.
        /// </summary>
        void StateQuestMenuPayAlert()
        {
            if(_alert.getSuspendFlag() == true)
            {
                if(_alert.getSuspendedFlagWithOutClosing() == true)
                    SetQuestState(QuestState.DispQuest);
            }
            else
            {
                var result = _alert.getResult();
                if(result != -1)
                    _alert.setSuspendImmediately();
            }
        }

        void StateQuestMenuNotAllowedOrderAlert()
        {
            // クエストイベント中は読み込みをブロックしているのでアラートをしまったら戻るだけでOK
            var result = _alert.getResult();
            if(result != -1)
            {
                _alert.setSuspendImmediately();
                SetQuestState(QuestState.DispQuest);
            }
        }

        /// <summary>
        /// A yes copies the pending warp into _selectWarpData. After the popup has finished
        /// suspending, a non-null warp closes the menu with that warp as the result, and otherwise
        /// the list is shown again.
        /// </summary>
        void StateQuestMenuPayConfirm()
        {
            if(_confirm.getSuspendFlag() == true)
            {
                if(_confirm.getSuspendedFlagWithOutClosing() == true)
                {
                    if(_selectWarpData != null)
                        BackRootMenuOld();
                    else
                        SetQuestState(QuestState.DispQuest);
                }
            }
            else
            {
                var result = _confirm.getResult();
                if(result != -1)
                {
                    _confirm.setSuspendImmediately();
                    // はい
                    if ( result == 1 ) {
                        _selectWarpData = _activeQuestWarpData;
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the side panel animation, then disables the panel and advances the tutorial
        /// once it asks for the quest menu; it closes the menu when the tutorial says the menu is
        /// to close.
        /// </summary>
        void StateTutorial()
        {
            if ( _tutorialContext.IsOpenQuestMenu() ) {
                if ( _fieldContext.uiField.uiImproveSidePanel.IsAnimation() ) {
                    return;
                }
                _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
                _tutorialContext.NextSequence();
            }
            if(_tutorialContext.IsCloseQuestMenu())
                BackRootMenu();
            else
                _tutorialContext.Update();
        }
        /// <summary>
        /// Like StateTutorial, but the auto-run tutorial never closes the menu from here; closing
        /// goes through the back button handler.
        /// </summary>
        void StateAutoRunTutorial()
        {
            if ( _autorunTutorialContext.IsShowQuestList() ) {
                if ( _fieldContext.uiField.uiImproveSidePanel.IsAnimation() ) {
                    return;
                }
                _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
                _autorunTutorialContext.NextSequence();
            }

            if ( UpdateTitleButton() ) {
                return;
            }

            _autorunTutorialContext.Update();
        }

        /// <summary>
        /// Checks in order: the partner must be in the party, the Comfortable course warps for a
        /// fare of 0, and the gold check must pass for the fare. Each failure shows an alert, and
        /// success shows the fare confirmation.
        /// </summary>
        void OnPointerUpQuestWarp(UIQuestItemData data)
        {
            SoundManager.PlaySE(1004);

            if ( !_saveData.IsPartyMember(_saveData.GetPartner().id) ) {
                showDialogCannotWarpWithoutPartner();
                SetQuestState(QuestState.PayAlert);
                return;
            }

            WarpData warpData = data.warpData;
            if ( _userData.courseManager.IsCourse(CourseType.Comfortable))
            {
                showDialogQuestWarpPosFare(data, warpData.warpMapPosId, 0);
                SetQuestState(QuestState.PayConfirm);
                return;
            }

            if(!_userData.inventory.gold.Check(warpData.fare))
            {
                showDialogNotEnoughWarpFare(warpData);
                SetQuestState( QuestState.PayAlert );
                return;
            }

            showDialogQuestWarpFare(data, warpData);
            SetQuestState( QuestState.PayConfirm );
        }

        void showDialogCannotWarpWithoutPartner()
        {
            string message = _message.fieldMessage.GetMessage(4805);
            CreatePopupOk(string.Empty, message);
        }

        void showDialogNotEnoughWarpFare(WarpData warp_data)
        {
            string message = _message.fieldMessage.GetMessage(4801);
            message = TextUtil.Replace(message, warp_data.fare.ToString());
            CreatePopupOk(string.Empty, message);
        }

        /// <summary>
        /// Passes the warp's own fare to the shared dialog.
        /// </summary>
        void showDialogQuestWarpFare(UIQuestItemData data, WarpData warp_data)
        {
            showDialogQuestWarpPosFare(data, warp_data.warpMapPosId, warp_data.fare);
        }

        /// <summary>
        /// Looks up the map of the warp position for the place name. The fare argument only fills
        /// the message text; the warp data stored for the yes answer is data.warpData either way.
        /// </summary>
        void showDialogQuestWarpPosFare(UIQuestItemData data, int warpMapPosId, int fare)
        {
            MapPosData mapPosData = _masterDatas.masterMapPosData.GetById(warpMapPosId);
            MapData mapData = _masterDatas.masterMapData.GetById(mapPosData.warpMapId);
            string numLastPlaceName = TextUtil.GetPlaceName(mapData, _message.placeNameMessage);

            string payMessage = _message.fieldMessage.GetMessage(4803);
            payMessage = TextUtil.Replace(payMessage, numLastPlaceName, fare.ToString());
            CreatePopupYesNo(string.Empty, payMessage);

            _activeQuestWarpData = data.warpData;
        }

        /// <summary>
        /// Toggles navigation: tapping the selected quest clears it to 0, and any other quest
        /// becomes the navigated one. This is blocked during a quest event.
        /// </summary>
        void OnPointerUpQuestOrder(UIQuestItemData data, float posY)
        {
            SoundManager.PlaySE(1004);

            if ( _isQuestEvent ) {
                showDialogInQuestEvent();
                SetQuestState(QuestState.QuestEventAlert);
                return;
            }

            if ( data.selected ) {
                /* 解除 */
                _questNavigateId = 0;
            } else {
                _questNavigateId = data.questData.id;
            }
            // Rebuilds with the current menu type so the new selection mark and auto-run button
            // state show at once.
            InitSelectQuest(_menuType);

            if(_autorunTutorialContext != null && _autorunTutorialContext.IsOpenQuestMenu())
            {
                _autorunTutorialContext.NextSequence();
                _autorunTutorialContext.AttachGuideByTransform(null);

                _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
                var panel = _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel();
                var back = panel.GetBackButton();
                // 注意: 使う前に必ず有効化を行うこと
                back.TotalizedEnableStatedChanged(true);
                _autorunTutorialContext.AttachGuideByTransform(back.GetTransform());
            }

            if ( _questNavigateId != 0 ) {
                // Converts the row position into the effect position. Example: posY = -200 and
                // scroll position 50 give 200 - 50 + 120 = 270.
                float effect_position = (-posY - _uiQuestList.GetScrollPos()) + 120f;
                _uiQuestList.StartSelectQuestEffect(effect_position);
            }
        }

        /// <summary>
        /// Falls back to the warp flow when auto-run is not possible for this quest; otherwise the
        /// menu closes with pushedAutoRun set so the caller starts the run.
        /// </summary>
        void OnPointerUpAutoRun(UIQuestItemData data)
        {
            if ( IsAutoRunEnabled(data.questData.id) == false ) {
                OnPointerUpQuestWarp(data);
                return;
            }

            if ( data.questData.id != 0 ) {
                pushedAutoRun = true;
            }
            BackRootMenuOld();
        }

        /// <summary>
        /// Created on first use and seeded once with the list's current filter; later opens reuse
        /// it. Controls stay disabled until StateQuestMenuDispQuest closes it.
        /// </summary>
        void OnPointerUpFilterButton()
        {
            if ( _uiQuestFilterPopup == null ) {
                _uiQuestFilterPopup = new LegacyUISortFilterQuest(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
                _uiQuestFilterPopup.CreateQuestFilterText();
                _uiQuestFilterPopup.SetFilterData(_uiQuestList.GetFilterList());
            }
            _uiQuestFilterPopup.Open();
            SetEnabled(false);
        }

        /// <summary>
        /// Created on first use and set to the list's current sort type; later opens reuse the
        /// popup.
        /// </summary>
        void OnPointerUpSortButton()
        {
            if ( _uiQuestSortPopup == null ) {
                _uiQuestSortPopup = new LegacyUISortFilterQuest(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
                _uiQuestSortPopup.CreateQuestSortText();
                _uiQuestSortPopup.SetSelectedIndexByTag((int)_uiQuestList.GetSortType());
            }
            _uiQuestSortPopup.Open();
            SetEnabled(false);
        }

        /// <summary>
        /// Event-list counterpart of the sort popup, handled by StateEventQuestMenuDispQuest.
        /// </summary>
        void OnPointerUpEventQuestSortButton()
        {
            if ( _uiEventSortPopup == null ) {
                _uiEventSortPopup = new LegacyUISortFilterQuest(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
                _uiEventSortPopup.CreateQuestSortText();
                _uiEventSortPopup.SetSelectedIndexByTag((int)_uiQuestEventList.GetSortType());
            }
            _uiEventSortPopup.Open();
            SetEnabled(false);
        }
        
        /// <summary>
        /// Same checks as OnPointerUpQuestWarp, but the outcome goes into the event sub-states.
        /// </summary>
        void OnPointerQuestEventWarp(UIQuestEventItemData itemData)
        {
            SoundManager.PlaySE(1004);

            UIQuestItemData data = itemData.UIQuestItemData;
            if ( !_saveData.IsPartyMember(_saveData.GetPartner().id) ) {
                showDialogCannotWarpWithoutPartner();
                SetEventState(QuestMenuMain.EventState.DispPayAlert);
                return;
            }

            WarpData warpData = data.warpData;
            if ( _userData.courseManager.IsCourse(CourseType.Comfortable) ) {
                showDialogQuestWarpPosFare(data, warpData.warpMapPosId, 0);
                SetEventState(QuestMenuMain.EventState.DispPayConfirm);
                return;
            }

            if ( !_userData.inventory.gold.Check(warpData.fare) ) {
                showDialogNotEnoughWarpFare(warpData);
                SetEventState(QuestMenuMain.EventState.DispPayAlert);
                return;
            }

            showDialogQuestWarpFare(data, warpData);
            SetEventState(QuestMenuMain.EventState.DispPayConfirm);
        }

        /// <summary>
        /// Event-list counterpart of OnPointerUpAutoRun.
        /// </summary>
        void OnPointerQuestEventAutoRun(UIQuestEventItemData data)
        {
            if ( IsAutoRunEnabled( data.UIQuestItemData.questData.id ) == false ) {
                OnPointerQuestEventWarp(data);
                return;
            }

            if ( data.UIQuestItemData.questData.id != 0 ) {
                pushedAutoRun = true;
            }
            BackRootMenuOld();
        }

        /// <summary>
        /// Event-list counterpart of the filter popup, seeded from the event list's filter.
        /// </summary>
        void OnPointerUpEventFilterButton()
        {
            if ( _uiEventFilterPopup == null ) {
                _uiEventFilterPopup = new LegacyUISortFilterQuest(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
                _uiEventFilterPopup.CreateQuestEventFilterText();
                _uiEventFilterPopup.SetFilterData(_uiQuestEventList.GetFilterList());
            }
            _uiEventFilterPopup.Open();
            SetEnabled(false);
        }

        /// <summary>
        /// A row with quest data orders that quest. A row without one is an event: during a running
        /// event, tapping the running one asks to exit and any other shows a not-allowed alert;
        /// otherwise the partner check runs and the start confirmation opens.
        /// </summary>
        void OnPointerUpQuestEventButton(UIQuestEventItemData questEventData) {
            SoundManager.PlaySE(1004);

            var itemData = questEventData.UIQuestItemData;
            if ( itemData != null ) {
                orderQuestFromQuestEvent(itemData);
                return;
            } else {
                if ( _isQuestEvent ) {
                    if ( _uiQuestEventList.GetRunningQuestEventId() == questEventData.questEventData.id ) {
                        showDialogExitQuestEvent();
                        SetEventState( EventState.DispDungeonExitConfirmation );
                    } else {
                        showDialogNotAllowedChangeQuestEvent();
                        SetEventState(EventState.DispNotAllowedChangeConfirmation);
                    }
                } else {
                    if ( !_saveData.IsPartyMember(_saveData.GetPartner().id) ) {
                        showDialogCannotWarpWithoutPartner();
                        // This state's handler only waits for the alert to be dismissed, so it
                        // also serves the partner alert.
                        SetEventState(QuestMenuMain.EventState.DispNotAllowedChangeConfirmation);
                        return;
                    }
                    
                    string numEventName = questEventData.name;
                    
                    string message = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_DIALOG_START_CONFIRMATION_SCRIPT);
                    message = TextUtil.Replace(message, numEventName);
                    CreatePopupYesNo(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_DIALOG_START_CONFIRMATION_TITLE), message);
                    SetEventState(EventState.DispConfirmation);
                }
            }
        }

        /// <summary>
        /// Same toggle as OnPointerUpQuestOrder, but the event list is rebuilt and played with its
        /// own effect.
        /// </summary>
        void orderQuestFromQuestEvent(UIQuestItemData data)
        {
            if ( _isQuestEvent ) {
                showDialogInQuestEvent();
                SetEventState( EventState.DispAlertInQuestEvent );
                return;
            }
            
            if ( data.selected ) {
                _questNavigateId = 0;
            } else {
                _questNavigateId = data.questData.id;
            }
            InitSelectEvent();
            
            if(_autorunTutorialContext != null && _autorunTutorialContext.IsOpenQuestMenu()) {
                _autorunTutorialContext.NextSequence();
                _autorunTutorialContext.AttachGuideByTransform(null);
            }

            _uiQuestEventList.StartSelectQuestEffect();
        }

        /// <summary>
        /// The running event's category picks the text inserted into the message; for any other
        /// category an empty string is inserted.
        /// </summary>
        void showDialogNotAllowedChangeQuestEvent()
        {
            var title = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_NOT_ALLOWED_CHANGE_TITLE);
            string message = string.Empty;
            switch(_uiQuestEventList.GetRunningQuestEventCategoryName())
            {
                case QuestEventCategory.WeeklyDungeon:
                case QuestEventCategory.DailyDungeon:
                    message = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_WEEKLY_DUNGEON_FILTER_TEXT);
                    break;
                case QuestEventCategory.SupriseDungeon:
                    message = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_SUPRISE_DUNGEON_FILTER_TEXT);
                    break;
            }

            var text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_NOT_ALLOWED_CHANGE_SCRIPT);
            text = TextUtil.Replace(text, message);
            CreatePopupOk(title, text);
        }

        void showDialogExitQuestEvent()
        {
            string numEventName = _uiQuestEventList.GetRunningQuestEventName();
            string message = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_DIALOG_ESCAPE_DUNGEON_CONFIRMATION_SCRIPT), numEventName);
            string title = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_DIALOG_ESCAPE_DUNGEON_CONFIRMATION_TITLE);
            CreatePopupYesNo(title, message);
        }

        /// <summary>
        /// Event-list counterpart of StateQuestMenuPayConfirm, with the same two phases.
        /// </summary>
        void StateQuestEventPayConfirmation()
        {
            if(_confirm.getSuspendFlag() == true)
            {
                if(_confirm.getSuspendedFlagWithOutClosing() == true)
                {
                    if(_selectWarpData != null)
                        BackRootMenuOld();
                    else
                        SetEventState(QuestMenuMain.EventState.DispEvent);
                }
            }
            else
            {
                int result = _confirm.getResult();
                if(result != -1)
                {
                    _confirm.setSuspendImmediately();
                    // はい
                    if ( result == 1 ) {
                        _selectWarpData = _activeQuestWarpData;
                    }
                }
            }
        }

        /// <summary>
        /// Event-list counterpart of StateQuestMenuPayAlert.
        /// </summary>
        void StateQuestEventPayAlert()
        {
            if(_alert.getSuspendFlag() == true)
            {
                if(_alert.getSuspendedFlagWithOutClosing() == true)
                    SetEventState(QuestMenuMain.EventState.DispEvent);
            }
            else
            {
                int result = _alert.getResult();
                if(result != -1)
                    _alert.setSuspendImmediately();
            }
        }

        /// <summary>
        /// Same popup handling as the quest list, but applying a choice rebuilds through
        /// InitSelectEvent, which also refreshes the offered events first.
        /// </summary>
        void StateEventQuestMenuDispQuest() {
            if ( _uiEventSortPopup != null && _uiEventSortPopup.IsActive() ) {
                LegacyUIPopupWindow.PushedButtonType pushed = _uiEventSortPopup.GetPushedButtonType();
                if ( pushed != LegacyUIPopupWindow.PushedButtonType.None )
                {
                    if ( pushed == LegacyUIPopupWindow.PushedButtonType.Decision )
                    {
                        QuestSortType sortType = (QuestSortType)_uiEventSortPopup.GetSelectedType();
                        _uiQuestEventList.SetSortType(sortType);
                        InitSelectEvent();
                    }
                    else
                    {
                        _uiEventSortPopup.RestoreSelectedIndex();
                    }
                    _uiEventSortPopup.Close();
                    SetEnabled(true);
                }
                _uiEventSortPopup.Update();
                return;
            }
            else if ( _uiEventFilterPopup != null && _uiEventFilterPopup.IsActive() )
            {
                LegacyUIPopupWindow.PushedButtonType pushed = _uiEventFilterPopup.GetPushedButtonType();
                if ( pushed != LegacyUIPopupWindow.PushedButtonType.None )
                {
                    if ( pushed == LegacyUIPopupWindow.PushedButtonType.Decision )
                    {
                        SortFilterTypeData[] filterData = _uiEventFilterPopup.GetFilterData();
                        _uiQuestEventList.SetFilterList(filterData);
                        InitSelectEvent();
                    }
                    else
                    {
                        _uiEventFilterPopup.RestoreSelectedIndex();
                    }
                    _uiEventFilterPopup.Close();
                    SetEnabled(true);
                }
                _uiEventFilterPopup.Update();
                return;
            }

            if ( UpdateTitleButton() )
                return;
        }

        void StateAnotherQuestEventConfirmation()
        {
            var result = _alert.getResult();
            if(result != -1)
            {
                _alert.setSuspendImmediately();
                SetEventState(QuestMenuMain.EventState.DispEvent);
            }
        }

        void StateAlertInQuestEvent()
        {
            var result = _alert.getResult();
            if(result != -1)
            {
                _alert.setSuspendImmediately();
                SetEventState(QuestMenuMain.EventState.DispEvent);
            }
        }

        /// <summary>
        /// A yes records Exit and closes the menu; a no returns to the event list.
        /// </summary>
        void StateDungeonExitConfirmation()
        {
            var result = _confirm.getResult();
            if(result != -1)
            {
                _confirm.setSuspendImmediately();
                // はい
                if ( result == 1 ) {
                    questEventResultType = QuestEventResultType.Exit;
                    BackRootMenuOld();
                } else if(result == 0) {
                    SetEventState(QuestMenuMain.EventState.DispEvent);
                }
            }
        }

        /// <summary>
        /// On a yes, an event that ended while the dialog was open gets a timeout alert instead;
        /// otherwise its id is stored in the quest event manager and the menu closes with
        /// Deperture.
        /// </summary>
        void StateQuestEventConfirmation()
        {
            var result = _confirm.getResult();
            if(result != -1)
            {
                _confirm.setSuspendImmediately();
                if(result == 1)
                {
                    if ( _uiQuestEventList.IsQuestEventOver() ) {
                        string numQuestEventTitle = _uiQuestEventList.GetSelectedQuestEventTitle();
                        string alertMessage = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_DIALOG_TIMEOUT_CONFIRMATION_SCRIPT), numQuestEventTitle);
                        CreatePopupOk(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_DIALOG_TIMEOUT_CONFIRMATION_TITLE), alertMessage);
                        SetEventState(EventState.DispTimeOverConfirmation);
                    } else {
                        _fieldContext.questEventManager.SetSelectedQuestEventId(_uiQuestEventList.GetSelectedQuestEventId());
                        questEventResultType = QuestEventResultType.Deperture;
                        BackRootMenuOld();
                    }
                }
                else if(result == 0)
                {
                    SetEventState(QuestMenuMain.EventState.DispEvent);
                }
            }
        }

        /// <summary>
        /// The list is rebuilt after the alert so it reflects the refreshed event offers.
        /// </summary>
        void StateQuestEventTimeOverConfirmation()
        {
            var result = _alert.getResult();
            if(result != -1)
            {
                _alert.setSuspendImmediately();
                InitSelectEvent();
                SetEventState(QuestMenuMain.EventState.DispEvent);
            }
        }


        /// <summary>
        /// Closes the other lists, opens the event list, fills it and enters DispEvent.
        /// </summary>
        void TransitionEvent(MenuType menuType)
        {
            SetActiveAchieveMenu(false);
            SetActiveQuestMenu(false);
            SetActiveMissionMenu(false);
            SetActiveEventMenu(true);

            InitSelectEvent();
            SetMenuType( menuType );
            SetEventState( EventState.DispEvent );
        }
        
        /// <summary>
        /// The offered event list is updated against server time before the UI list is rebuilt from
        /// it.
        /// </summary>
        void InitSelectEvent() {
            _fieldContext.questEventManager.offerQuestEventList.Update(_fieldContext.serverDateTime);
            
            _uiQuestEventList.UpdateItemList(_questNavigateId, _masterDatas, _saveData, _userData);

            if(IsAutoRunEnabled(_questNavigateId) == false)
                _uiQuestEventList.DisableAutoRunButton();
        }

        void SetActiveEventMenu(bool b)
        {
            if(b)   _uiQuestEventList.StartOpenAnimation();
            else    _uiQuestEventList.StartCloseAnimation();
        }

        /// <summary>
        /// Also switches Update to the event menu.
        /// </summary>
        void SetEventState(EventState state)
        {
            _state = StateId.EventMenu;
            _eventState = state;
        }

        /// <summary>
        /// The sub-state handler runs first, then the list, whose callbacks may change the
        /// sub-state.
        /// </summary>
        void StateEventMenu()
        {
            switch(_eventState)
            {
            case EventState.DispEvent:                          StateEventQuestMenuDispQuest();         break;
            case EventState.DispConfirmation:                   StateQuestEventConfirmation();          break;
            case EventState.DispTimeOverConfirmation:           StateQuestEventTimeOverConfirmation();  break;
            case EventState.DispNotAllowedChangeConfirmation:   StateAnotherQuestEventConfirmation();   break;
            case EventState.DispDungeonExitConfirmation:        StateDungeonExitConfirmation();         break;
            case EventState.DispAlertInQuestEvent:              StateAlertInQuestEvent();               break;
            case EventState.DispPayConfirm:                     StateQuestEventPayConfirmation();       break;
            case EventState.DispPayAlert:                       StateQuestEventPayAlert();              break;
            }

            _uiQuestEventList.Update();
            UpdatePartnerFacialAnimation();
        }

        //指名手配リスト＆状態
        void TransitionMission(MenuType menuType)
        {
            SetActiveAchieveMenu(false);
            SetActiveQuestMenu(false);
            SetActiveMissionMenu(true);
            SetActiveEventMenu(false);

            _uiMissionList.UpdateItemList();
            SetMenuType( menuType );
            SetMissionState( MissionState.DispMission );
        }

        void SetActiveMissionMenu(bool b)
        {
            if(b)   _uiMissionList.StartOpenAnimation();
            else    _uiMissionList.StartCloseAnimation();
        }

        /// <summary>
        /// Also switches Update to the mission menu.
        /// </summary>
        void SetMissionState(MissionState state)
        {
            _state = StateId.MissionMenu;
            _missionState = state;
        }

        /// <summary>
        /// WaitDispReward, WaitRecieveReward and ReceiveReward have no handler; they wait for
        /// OnRecvTradeEventForQuestReward or OnRecvInventoryUpdateEventForQuestReward.
        /// </summary>
        void StateMissionMenu()
        {
            switch(_missionState)
            {
            case MissionState.DispMission:              StateMissionDispMission();              break;
            case MissionState.DispReward:               StateMissionMenuDispReward();           break;
            case MissionState.ReceiveAllConfirm:        StateMissionMenuReceiveAllConfirm();    break;
            case MissionState.DispPopup:                StateMissionMenuDispPopup();            break;
            }

            _uiMissionList.Update();
            UpdatePartnerFacialAnimation();
        }

        void StateMissionDispMission()
        {
            if(UpdateTitleButton()) return;
        }

        /// <summary>
        /// OK sends the inventory request for the selected mission's reward and waits in
        /// ReceiveReward with input locked; cancel unlocks input and returns to the list.
        /// </summary>
        void StateMissionMenuDispReward()
        {
            var btnResult = _uiTrade.getResult();
            if(btnResult != UIFieldTrade.BUTTON_RESULT.NONE)
            {
                _uiTrade.setSuspendImmediately();
                
                // はい
                if(btnResult == UIFieldTrade.BUTTON_RESULT.OK)
                {
                    _uiObserver.setEnableControl(false);
                    _fieldContext.connectingIcon.Show();

                    _fieldContext.sendBuffer.SendQuestRewardInventory(_selectMissionProgressData.missionData.questRewardId);
                    SetMissionState(MissionState.ReceiveReward);
                }
                else    // いいえ
                {
                    _uiObserver.setEnableControl(true);
                    SetMissionState(MissionState.DispMission);
                }

                return;
            }
        }

        /// <summary>
        /// On a yes, the first receivable mission starts the chain, and a single preview sums every
        /// receivable mission: items with id 0 are skipped, and gem, gold and kariGold are added
        /// up. Example: rewards of 100 and 50 gold show 150. With nothing receivable it returns to
        /// the list.
        /// </summary>
        void StateMissionMenuReceiveAllConfirm()
        {
            var result = _confirm.getResult();
            if(result != -1)
            {
                _confirm.setSuspendImmediately();
                // はい
                if(result == 1)
                {
                    // 受取り対象のミッションを探す
                    var receivableData = _uiMissionList.GetReceivableData();
                    if(receivableData == null)
                    {
                        _uiObserver.setEnableControl(true);
                        SetMissionState(MissionState.DispMission);

                        return;
                    }
                
                    _receivingAllFlag = true;
                    _selectMissionProgressData = receivableData;

                    // データの作成
                    TradeData tradeData = new TradeData();
                    List<UniqueItemData> itemList = new List<UniqueItemData>();
                    for (int i = 0; i < _uiMissionList.GetDataCount(); i++)
                    {
                        UIMissionItemData data = _uiMissionList.GetData(i);

                        if (!data.canReceive())
                            continue;

                        // アイテム
                        for (int j = 0; j < data.progressData.questRewardData.rewardItemIds.Length; j++)
                        {
                            if (data.progressData.questRewardData.rewardItemIds[j] != 0)
                            {
                                var uniqueItem = new UniqueItemData();
                                uniqueItem.itemId = data.progressData.questRewardData.rewardItemIds[j];
                                uniqueItem.stack = data.progressData.questRewardData.rewardItemNums[j];
                                uniqueItem.overLimit = 0;
                                uniqueItem.buildup = 1;
                                itemList.Add(uniqueItem);
                            }
                        }

                        // ジェム
                        tradeData.gem += data.progressData.questRewardData.rewardGem;
                        // ゴールド
                        tradeData.gold += data.progressData.questRewardData.rewardGold;
                        // カリゴールド
                        tradeData.kariGold += data.progressData.questRewardData.rewardKariGold;
                    }
                    tradeData.items = itemList.ToArray(); 
                    
                    ShowTradeWindow();
                    _uiTrade.setTradeData(TradeType.None, tradeData, null);
                    SetMissionState(MissionState.DispReward);
                }
                else if(result == 0)
                {
                    _uiObserver.setEnableControl(true);
                    SetMissionState(MissionState.DispMission);
                }
            }
        }

        /// <summary>
        /// After the result popup is dismissed the mission list takes input again.
        /// </summary>
        void StateMissionMenuDispPopup()
        {
            int result = _alert.getResult();
            if(result != -1)
            {
                _alert.setSuspendImmediately();
                SetMissionState(MissionState.DispMission);
            }
        }

        /// <summary>
        /// Ignored unless the list is idle. Sends a trade request for the reward and waits with
        /// input locked; the reply arrives in OnRecvTradeEventForQuestReward.
        /// </summary>
        void OnPointerUpReceiveMission(UIMissionItemData data)
        {
            if(_missionState != MissionState.DispMission)   return;

            SoundManager.PlaySE(1004);
            _selectMissionProgressData = data.progressData;
            _fieldContext.sendBuffer.SendQuestRewardTrade(data.progressData.missionData.questRewardId);
            _uiObserver.setEnableControl(false);
            _fieldContext.connectingIcon.Show();

            SetMissionState(MissionState.WaitDispReward);
        }

        /// <summary>
        /// Input stays locked through the confirmation; StateMissionMenuReceiveAllConfirm unlocks
        /// it on no or when nothing is receivable.
        /// </summary>
        void OnPointerUpAllReceiveMission()
        {
            if(_missionState != MissionState.DispMission)   return;

            _uiObserver.setEnableControl(false);
            SoundManager.PlaySE(1004);
            CreatePopupYesNo(_message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_TITLE), _message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_CONTENT));
            SetMissionState(MissionState.ReceiveAllConfirm);
        }

        /// <summary>
        /// The running event's category picks the text inserted into the not-allowed-order message;
        /// other categories insert an empty string.
        /// </summary>
        void showDialogInQuestEvent()
        {
            string what_is_exit_before_order = string.Empty;
            
            switch(_uiQuestEventList.GetRunningQuestEventCategoryName())
            {
                case QuestEventCategory.WeeklyDungeon:
                case QuestEventCategory.DailyDungeon:
                    what_is_exit_before_order = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_WEEKLY_DUNGEON_FILTER_TEXT);
                    break;
                case QuestEventCategory.SupriseDungeon:
                    what_is_exit_before_order = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_SUPRISE_DUNGEON_FILTER_TEXT);
                    break;
            }

            var text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_NOT_ALLOWED_ORDER_SCRIPT);
            text = TextUtil.Replace(text, what_is_exit_before_order);
            CreatePopupOk(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_NOT_ALLOWED_ORDER_TITLE), text);
        }

        /// <summary>
        /// Server reply to a single mission reward request. It shows the server's trade data and
        /// clears the receive-all flag, since this path only serves single rewards.
        /// </summary>
        public void OnRecvTradeEventForQuestReward(TradeEvent tradeData)
        {
            ShowTradeWindow();
            _uiTrade.setTradeData(tradeData);

            _uiObserver.setEnableControl(true);
            _fieldContext.connectingIcon.Hide();

            _receivingAllFlag = false;
            SetMissionState(MissionState.DispReward);
        }

        /// <summary>
        /// Shared by mission rewards and the store-review achievement reward. On success or
        /// AlreadyRewarded, in a receive-all chain it requests the next receivable entry and
        /// returns without a popup. Example: missions A, B and C are sent one per reply, and only
        /// C's reply falls through to the single result popup.
        /// </summary>
        public void OnRecvInventoryUpdateEventForQuestReward(InventoryUpdateEvent inventoryData)
        {
            if(inventoryData.responseCode == InventoryUpdateResponseCode.Success
            || inventoryData.responseCode == InventoryUpdateResponseCode.AlreadyRewarded)
            {
                _uiMoneyWindow.SetStatus(_userData.inventory);

                if(_state == StateId.MissionMenu)
                {
                    _selectMissionProgressData.received = true;
                    _fieldContext.missionManager.Save();
                    _uiMissionList.OnGetRewardSuccess(_selectMissionProgressData.missionData.id);

                    if(_receivingAllFlag == true)
                    {
                        var receivableData = _uiMissionList.GetReceivableData();
                        if(receivableData != null)
                        {
                            _selectMissionProgressData = receivableData;
                            _fieldContext.sendBuffer.SendQuestRewardInventory(_selectMissionProgressData.missionData.questRewardId);
                            
                            SetMissionState(MissionState.ReceiveReward);

                            return;
                        }
                    }
                    removeAchievementIdListForLog();
                }
                else if(_state == StateId.AchieveMenu)
                {
                    // レビュー系個別対応
                    _saveData.SetStoreReviewFlag(21000, true);
                    _saveData.ClearFlagChanged();
                    _fieldContext.sendBuffer.SendStoryProgressUpdate(_saveData.flags, _saveData.offerQuests);
                    
                    _uiAchieveList.OnGetRewardSucess(_selectAchieveId);
                    _achievementInfoList.Remove(_selectAchieveId);

                    if(_receivingAllFlag == true)
                    {
                        var achieveItemData = GetReceiveableActiveAchieveItemData();
                        if (achieveItemData != null)
                        {
                            _selectAchieveId = achieveItemData.achieveData.id;

                            // レビュー系個別対応
                            if (achieveItemData.achieveData.ReferParam == AchievementCategory.STORE_REVIEW)
                            {
                                SetAchieveState(AchieveState.StoreReviewReward);
                            }
                            else
                            {
                                SetAchieveState(AchieveState.ReceiveReward);
                            }
                            return;
                        }
                    }
                }
                
                // Reached when the chain has ended or the reply belongs to neither menu.
                _receivingAllFlag = false;
            }
            
            // メッセージの作成
            string message = string.Empty;
            switch(inventoryData.responseCode)
            {
            case InventoryUpdateResponseCode.Success:
            case InventoryUpdateResponseCode.AlreadyRewarded:
                message = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_SUCCESS);
                break;
            case InventoryUpdateResponseCode.BagIsFull:
                message = _message.fieldMessage.GetMessage(901);
                break;
            case InventoryUpdateResponseCode.NotEnoughMoney:
                message = _message.fieldMessage.GetMessage(902);
                break;
            }

            _fieldContext.connectingIcon.Hide();
            _uiObserver.setEnableControl(true);
            
            // The result popup takes over the current sub-state, and its handler returns to the
            // list when dismissed.
            if(_state == StateId.MissionMenu)
            {
                _fieldContext.missionManager.UpdateCanReceiveCount();
                SetMissionState(MissionState.DispPopup);
            }
            else if(_state == StateId.AchieveMenu)
            {
                _uiAchieveList.SetPrevScrollPosition();
                SetAchieveState(AchieveState.DispPopup);
            }

            CreatePopupOk(string.Empty, message);
        }
        
        void removeAchievementIdListForLog()
        {
            int remove_index = 0;
            bool remove = false;
            for ( int i = 0; i < GlobalData.achievementIdListForLog.Count; i++ ) {
                if ( i == _selectMissionProgressData.missionData.id ) {
                    remove_index = i;
                    remove = true;
                    break;
                }
            }

            if ( remove ) {
                GlobalData.achievementIdListForLog.RemoveAt( remove_index );
            }
        }

        /// <summary>
        /// Opens the menu straight into the group finder; StateInit reads the flag.
        /// </summary>
        public void StartGroupFinder()
        {
            _isGroupFinderStart = true;
            SetState(StateId.Load);
        }

        /// <summary>
        /// The start flag is cleared first so a later SelectMenu does not reopen it. When not
        /// allowed, an alert is shown with MenuLocked as the result. _menuType is not changed, so
        /// returning later reopens the previous menu.
        /// </summary>
        void TransitionGroupFinder()
        {
            _isGroupFinderStart = false;

            if(!IsGroupFinderAllowed())
            {
                CreatePopupOk(string.Empty, _message.groupFinderMenuMessage.GetMessage(415));
                _groupFinderResult = GroupFinderMenuResult.MenuLocked;
                SetState(StateId.AlertToReturn);
                return;
            }

            SetState(StateId.GroupFinder);

            SetActiveAchieveMenu(false);
            SetActiveQuestMenu(false);
            SetActiveMissionMenu(false);
            SetActiveEventMenu(false);

            _field.uiCommon.uiPopupMessageManager.deleteAll();
            _groupFinderMenu = new GroupFinderMenuMain();
            _groupFinderMenu.Start(_field.groupFinderInfoList, _fieldContext, _questManager , _message, _uiCreator, _masterDatas, _saveData, _userData, _gameConfigData);
        }

        /// <summary>
        /// Drives the nested group finder each frame. When it finishes, a result or an empty side
        /// panel closes this menu; otherwise the menu shown before the group finder is reopened.
        /// </summary>
        void StateContentManager()
        {
            _groupFinderMenu.Update();
            if (_groupFinderMenu.IsFinished() == false) {
                return;
            }

            GroupFinderMenuResult result;
            _groupFinderMenu.GetResult(out result);
            _groupFinderMenu = null;
            if (result != GroupFinderMenuResult.None)
            {
                _groupFinderResult = result;
                SetState(StateId.Release);
                return;
            }

            if (_fieldContext.uiField.uiImproveSidePanel.GetPanelCount() == 0)
            {
                SetState(StateId.Release);
                return;
            }

            SelectMenu(_menuType);
        }

        /// <summary>
        /// Every condition must hold: group finder allowed and not matching, no housing, no field
        /// matching, a channel or solo mode, no quest event, and a following character.
        /// </summary>
        bool IsGroupFinderAllowed()
        {
            if(_field.groupFinderInfoList.IsGroupFinderAllowed() == false) return false;
            if(_field.groupFinderInfoList.IsMatching() == true) return false;
            if(_fieldContext.housingManager.IsActive() == true) return false;
            if(_field.matchingInfo.IsMatching()) return false;
            if ( _userData.channelType == SoloMode.None && _userData.channelId == 0 ) return false;
            if(_field.fieldContext.questEventManager.EventData.isQuestEvent == true) return false;

            var character = _characterManager.GetFollowingCharacter();
            if(character == null) return false;

            return true;
        }
        
        public bool IsGroupFinder()
        {
            return _groupFinderMenu != null;
        }
        
        /// <summary>
        /// The result is handed out once and then reset to None.
        /// </summary>
        public void GetResultGroupFinder(out GroupFinderMenuResult outGroupFinderResult)
        {
            outGroupFinderResult = _groupFinderResult;
            _groupFinderResult = GroupFinderMenuResult.None;
        }


        void SetActiveAchieveMenu(bool b)
        {
            if(b)   _uiAchieveList.StartOpenAnimation();
            else    _uiAchieveList.StartCloseAnimation();
        }

        /// <summary>
        /// Also switches Update to the achievement menu. Entering a request state sends the
        /// request, locks input and shows the connecting icon; entering the same state again sends
        /// it again.
        /// </summary>
        void SetAchieveState(AchieveState state)
        {
            _state = StateId.AchieveMenu;
            _achieveState = state;

            switch(_achieveState)
            {
            case AchieveState.ReceiveReward:
                _fieldContext.sendBuffer.SendAchievementGetRewardReq(_selectAchieveId);
                _uiObserver.setEnableControl(false);
                _fieldContext.connectingIcon.Show();
                break;
            case AchieveState.ActiveAchieveLoad:
                _fieldContext.sendBuffer.SendAchieveMidListReq();
                _uiObserver.setEnableControl(false);
                _fieldContext.connectingIcon.Show();
                break;
            case AchieveState.CompAchieveLoad:
                _fieldContext.sendBuffer.SendAchieveCompliteListReq();
                _uiObserver.setEnableControl(false);
                _fieldContext.connectingIcon.Show();
                break;
            case AchieveState.StoreReviewReward:
                int storeReviewRewardId = _gameConfigData.GetStoreReviewRewardId();
                _fieldContext.sendBuffer.SendQuestRewardInventory(storeReviewRewardId);
                _uiObserver.setEnableControl(false);
                _fieldContext.connectingIcon.Show();
                break;
            }
        }

        /// <summary>
        /// Load, ReceiveReward and StoreReviewReward have no handler; they wait for the OnRecv*
        /// methods.
        /// </summary>
        void StateAchieve()
        {
            switch(_achieveState)
            {
            case AchieveState.DispActiveAchieve:
            case AchieveState.DispCompAchieve:
                StateAchieveMenuDispList();
                break;
            case AchieveState.DispReward:
                StateAchieveMenuDispReward();
                break;
            case AchieveState.DispPopup:
                StateAchieveMenuDispPopup();
                break;
            case AchieveState.TakeAllConfirm:
                StateAchieveMenuTakeAllConfirm();
                break;
            case AchieveState.StoreReviewConfirm:
                StateAchieveMenuStoreReviewConfirm();
                break;
            }

            _uiAchieveList.Update();
            UpdatePartnerFacialAnimation();
        }
        void StateAchieveMenuDispList()
        {
            if(UpdateTitleButton()) return;
        }

        /// <summary>
        /// A yes opens the store page and writes the current review version into the flag that
        /// IsAchieveReceiveable compares, clears the completion flag, sends the flags at once and
        /// reloads the active list, which makes the review achievement receivable. A no returns to
        /// the list.
        /// </summary>
        void StateAchieveMenuStoreReviewConfirm()
        {
            // ストアレビュー(ユーザレビュー)
            var result = _confirm.getResult();
            if(result != -1)
            {
                _confirm.setSuspendImmediately();
                // はい
                if(result == 1)
                {
                    // ストアを開く
                    var url = _gameConfigData.GetStoreReviewUrl();
                    Hardware.OpenUrl(url);
                    
                    // 今回バージョンでフラグ処理
                    int currVer = _gameConfigData.GetStoreReviewVersion();
                    _saveData.SetStoreReviewFlagS8(20992, currVer);
                    // 今回報酬をユーザフラグで制御
                    _saveData.SetStoreReviewFlag(21000, false);
                    // VVV ユーザフラグ変更後すぐに送信する ここから VVV
                    _saveData.ClearFlagChanged();
                    _fieldContext.sendBuffer.SendStoryProgressUpdate(_saveData.flags, _saveData.offerQuests);
                    // ^^^ ユーザフラグ変更後すぐに送信する ここまで ^^^
                    SetAchieveState(AchieveState.ActiveAchieveLoad);
                }
                else
                {
                    _uiObserver.setEnableControl(true);
                    SetAchieveState(AchieveState.DispActiveAchieve);
                }
            }

        }
        /// <summary>
        /// OK checks the achievement's period first: when interval data exists and server time is
        /// outside it, a failure popup shows the period. Otherwise the store-review achievement
        /// uses the inventory request and any other uses the achievement reward request.
        /// </summary>
        void StateAchieveMenuDispReward()
        {
            var btnResult = _uiTrade.getResult();
            if(btnResult != UIFieldTrade.BUTTON_RESULT.NONE)
            {
                _uiTrade.setSuspendImmediately();

                if ( btnResult == UIFieldTrade.BUTTON_RESULT.OK )       // はい
                {
                    AchievementIntervalData intervalData = _masterDatas.masterAchievementIntervalData.GetById(_selectAchieveId);
                    if ( intervalData != null && !intervalData.IsInnerInterval( _fieldContext.serverDateTime.Ticks ) ) {
                        _uiObserver.setEnableControl(true);
                        CreatePopupOk( _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_TITLE), TextUtil.Replace( _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_FAIL_INVALID_PERIOD), intervalData.startTimeIntervalString, intervalData.endTimeIntervalString ) );
                        SetAchieveState(AchieveState.DispPopup);
                    }
                    else
                    {
                        AchieveData achieveData = _masterDatas.masterAchieveData.GetById(_selectAchieveId);
                        // レビュー系個別対応
                        if ( achieveData != null && achieveData.ReferParam == AchievementCategory.STORE_REVIEW ) {
                            SetAchieveState(AchieveState.StoreReviewReward);
                        } else {
                            SetAchieveState(AchieveState.ReceiveReward);
                        }
                    }
                    
                }
                else                                                    // いいえ
                {
                    _uiObserver.setEnableControl(true);
                    SetAchieveState(AchieveState.DispActiveAchieve);
                }

                return;
            }
        }

        /// <summary>
        /// Only the leading run of rows with a receive button is summed, and rows that
        /// IsAchieveReceiveable rejects are skipped. The first accepted row's id starts the chain.
        /// If none is accepted, it returns to the list without a preview.
        /// </summary>
        void StateAchieveMenuTakeAllConfirm()
        {
            var result = _confirm.getResult();
            if(result != -1)
            {
                _confirm.setSuspendImmediately();
                // はい
                if(result == 1)
                {
                    // 受取りできない場合は戻る
                    if(_uiAchieveList.GetActiveAchieveCount() == 0)
                    {
                        _uiObserver.setEnableControl(true);
                        SetAchieveState(AchieveState.DispActiveAchieve);

                        return;
                    }
                
                    // 受取りできない場合は戻る
                    if(!_uiAchieveList.GetActiveAchieveItemData(0).isDispRecieveButton)
                    {
                        _uiObserver.setEnableControl(true);
                        SetAchieveState(AchieveState.DispActiveAchieve);

                        return;
                    }
                
                    _receivingAllFlag = true;
                    _selectAchieveId = 0;

                    // データの作成
                    TradeData tradeData = new TradeData();
                    List<UniqueItemData> itemList = new List<UniqueItemData>();
                    for (int i = 0; i < _uiAchieveList.GetDataCount(); i++)
                    {
                        UIAchieveItemData data = _uiAchieveList.GetData(i);

                        if (!data.isDispRecieveButton)
                            break;

                        // レビュー系個別対応
                        if(!IsAchieveReceiveable(data))         continue;
                        
                        // 最大のIDを取得
                        if(_selectAchieveId == 0)
                        {
                            _selectAchieveId = data.achieveData.id;
                        }

                        // アイテム
                        for (int j = 0; j < data.rewardData.itemDataAry.Length; j++)
                        {
                            RewardItemData rewardItemData = data.rewardData.itemDataAry[j];
                            if (rewardItemData.id != 0)
                            {
                                var uniqueItem = new UniqueItemData();
                                uniqueItem.itemId = rewardItemData.id;
                                uniqueItem.stack = rewardItemData.count;
                                itemList.Add(uniqueItem);
                            }
                        }

                        // ジェム
                        tradeData.gem += data.rewardData.gem;
                        // ゴールド
                        tradeData.gold += data.rewardData.zell;
                        // カリゴールド
                        tradeData.kariGold += data.rewardData.kariGold;
                    }

                    if(_selectAchieveId == 0)
                    {
                        _uiObserver.setEnableControl(true);
                        SetAchieveState(AchieveState.DispActiveAchieve);
                        
                        return;
                    }
                    
                    tradeData.items = itemList.ToArray();
                    
                    ShowTradeWindow();
                    _uiTrade.setTradeData(TradeType.None, tradeData, null);
                    SetAchieveState(AchieveState.DispReward);
                }
                else if(result == 0)
                {
                    _uiObserver.setEnableControl(true);
                    SetAchieveState(AchieveState.DispActiveAchieve);
                }
            }
        }

        /// <summary>
        /// A row needs a receive button. For the store-review achievement, the stored version must
        /// also equal the config version and the completion flag must be clear.
        /// </summary>
        bool IsAchieveReceiveable(UIAchieveItemData itemData)
        {
            if (itemData.isDispRecieveButton)
            {
                // レビュー系個別対応
                if (itemData.achieveData.ReferParam == AchievementCategory.STORE_REVIEW)
                {
                    // 制御でストアレビューフラグを参照する
                    int gameConfigVer = _gameConfigData.GetStoreReviewVersion();
                    int userFlagVer = _saveData.GetGlobalFlagU8(20992);
                    bool isCompleteStoreReview = _saveData.IsGlobalFlag(21000);
                    return (gameConfigVer == userFlagVer && !isCompleteStoreReview);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first receivable row within the leading run of rows with a receive button,
        /// or null, which ends a receive-all chain.
        /// </summary>
        UIAchieveItemData GetReceiveableActiveAchieveItemData()
        {
            int itemDataCount = _uiAchieveList.GetDataCount();
            for (int i = 0; i < itemDataCount; i++)
            {
                UIAchieveItemData testItemData = _uiAchieveList.GetActiveAchieveItemData(i);
                if (!testItemData.isDispRecieveButton) break;
                if (IsAchieveReceiveable(testItemData)) return testItemData;
            }
            return null;
        }

        /// <summary>
        /// After the result popup is dismissed the active list takes input again.
        /// </summary>
        void StateAchieveMenuDispPopup()
        {
            var result = _alert.getResult();
            if(result != -1)
            {
                _alert.setSuspendImmediately();
                SetAchieveState(AchieveState.DispActiveAchieve);
            }
        }

        // 実績一覧
        public void StartAchieve()
        {
            _isAchieveStart = true;
            SetState(StateId.Load);
        }

        /// <summary>
        /// Opens the achievement list and requests the chosen list; the items are filled in when
        /// the matching OnRecv* reply arrives.
        /// </summary>
        void TransitionAchieve(LegacyUIAchieveList.ListType type)
        {
            _isAchieveStart = false;

            SetActiveAchieveMenu(true);
            SetActiveQuestMenu(false);
            SetActiveMissionMenu(false);
            SetActiveEventMenu(false);
            
            switch(type)
            {
            case LegacyUIAchieveList.ListType.Active:       SetAchieveState(AchieveState.ActiveAchieveLoad);    break;
            case LegacyUIAchieveList.ListType.Complete:     SetAchieveState(AchieveState.CompAchieveLoad);      break;
            }
        }

        public void StartMission()
        {
            _isMissionStart = true;
            SetState(StateId.Load);
        }
        
        public void StartEvent()
        {
            _isEventStart = true;
            SetState(StateId.Load);
        }

        /// <summary>
        /// Null when no warp was confirmed.
        /// </summary>
        public void GetResult(out WarpData result)
        {
            result = _selectWarpData;
        }

        public void GetResultQuestEvent(out QuestEventResultType questEventResultType)
        {
            questEventResultType = this.questEventResultType;
        }
        
        /// <summary>
        /// Ignored unless the active list is idle and the row has a receive button. An unfinished
        /// store review asks to open the store instead. Any other achievement builds its preview
        /// from master data, skipping item ids of 0.
        /// </summary>
        void OnPointerUpAchieveButton(UIAchieveItemData data)
        {
            if(_achieveState != AchieveState.DispActiveAchieve)             return;

            if(data.isDispRecieveButton == false)   return;

            SoundManager.PlaySE(1004);
            AchieveData achieveData = _masterDatas.masterAchieveData.GetById(data.achieveData.id);
            _selectAchieveId = achieveData.id;
            _receivingAllFlag = false;

            // レビュー系個別対応
            // ストアレビュー(ユーザレビュー)の場合は確認ダイアログから遷移して受取りできるかを判定する為、ここでは通らない
            if(achieveData.ReferParam == AchievementCategory.STORE_REVIEW && data.isComplete == false)
            {
                // ストアへ飛ぶ確認ポップアップ
                CreatePopupYesNo(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_STORE_REVIEW_TITLE), _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_STORE_REVIEW_CONFIRMATION));
                SetAchieveState(AchieveState.StoreReviewConfirm);

                return;
            }

            // データの作成
            TradeData tradeData = new TradeData();
            tradeData.gold = achieveData.rewardZell;
            tradeData.gem = achieveData.rewardGem;
            tradeData.kariGold = achieveData.rewardKariGold;
            
            List<UniqueItemData> itemList = new List<UniqueItemData>();
            for(int i = 0; i < achieveData.rewardItemDataAry.Length; ++i)
            {
                AchieveData.RewardItemData itemData = achieveData.rewardItemDataAry[i];
                if(itemData.Id != 0)
                {
                    var uniqueItem = new UniqueItemData();
                    uniqueItem.itemId = itemData.Id;
                    uniqueItem.stack = itemData.Count;
                    itemList.Add(uniqueItem);
                }
            }
            tradeData.items = itemList.ToArray();
            
            ShowTradeWindow();
            _uiTrade.setTradeData(TradeType.None, tradeData, null);
            SetAchieveState(AchieveState.DispReward);
        }

        /// <summary>
        /// Take-all only starts from the idle active list.
        /// </summary>
        void OnPointerUpTakeAll()
        {
            if(_achieveState != AchieveState.DispActiveAchieve)             return;

            SelectTakeAll();
        }

        /// <summary>
        /// Tab switches only from the idle list of the other type, so no request is sent twice.
        /// </summary>
        void OnPointerUpActive()
        {
            if(_achieveState != AchieveState.DispCompAchieve)   return;
            
            TransitionAchieve(LegacyUIAchieveList.ListType.Active);
        }

        void OnPointerUpComplete()
        {
            if(_achieveState != AchieveState.DispActiveAchieve)   return;
            
            TransitionAchieve(LegacyUIAchieveList.ListType.Complete);
        }

        /// <summary>
        /// Input stays locked until StateAchieveMenuTakeAllConfirm handles the answer.
        /// </summary>
        void SelectTakeAll()
        {
            _uiObserver.setEnableControl(false);
            SoundManager.PlaySE(1004);
            CreatePopupYesNo(_message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_TITLE), _message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_CONTENT));
            SetAchieveState(AchieveState.TakeAllConfirm);
        }

        /// <summary>
        /// Replaces the list with the server's active achievements and unlocks input.
        /// </summary>
        public void OnRecvAchievementMidListEvent(AchievementMidListEvent packet)
        {
            _uiAchieveList.ClearList();
            _uiAchieveList.OnRecvAchievementMidListEvent(packet, _fieldContext, _saveData, _gameConfigData);
            _uiAchieveList.UpdateItemList(LegacyUIAchieveList.ListType.Active);
            _uiObserver.setEnableControl(true);
            _fieldContext.connectingIcon.Hide();

            SetAchieveState(AchieveState.DispActiveAchieve);
        }

        /// <summary>
        /// Replaces the list with the server's completed achievements and unlocks input.
        /// </summary>
        public void OnRecvAchievementCompleteListEvent(AchievementCompleteListEvent packet)
        {
            _uiAchieveList.ClearList();
            _uiAchieveList.OnRecvAchievementCompleteListEvent(packet, _fieldContext, _saveData, _gameConfigData);
            _uiAchieveList.UpdateItemList(LegacyUIAchieveList.ListType.Complete);
            _uiObserver.setEnableControl(true);
            _fieldContext.connectingIcon.Hide();

            SetAchieveState(AchieveState.DispCompAchieve);
        }        

        /// <summary>
        /// On OK in a receive-all chain, it requests the next receivable achievement and returns
        /// without a popup. A single receive restores the previous scroll position instead. Any
        /// other result shows the failure text.
        /// </summary>
        public void OnRecvAchievementGetRewardEvent(AchievementGetRewardEvent packet) {
            string message_ = string.Empty;
            if(packet.Result == AchievementGetRewardEvent.AchievementGetRewardResult.OK)
            {
                _uiMoneyWindow.SetStatus(_userData.inventory);
                
                _uiAchieveList.OnGetRewardSucess(_selectAchieveId);
                _achievementInfoList.Remove(_selectAchieveId);

                if(_receivingAllFlag == true)
                {
                    var achieveItemData = GetReceiveableActiveAchieveItemData();
                    if(achieveItemData != null)
                    {
                        _selectAchieveId = achieveItemData.achieveData.id;

                        // レビュー系個別対応
                        if (achieveItemData.achieveData.ReferParam == AchievementCategory.STORE_REVIEW)
                        {
                            SetAchieveState(AchieveState.StoreReviewReward);
                        }
                        else
                        {
                            SetAchieveState(AchieveState.ReceiveReward);
                        }
                        
                        return;
                    }
                }
                else
                {
                    _uiAchieveList.SetPrevScrollPosition();
                }

                message_ = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_SUCCESS);
            }
            else
            {
                message_ = GetRewardFailMsg(packet.Result);
            }

            CreatePopupOk(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_TITLE), message_);
            _uiObserver.setEnableControl(true);
            _fieldContext.connectingIcon.Hide();

            SetAchieveState(AchieveState.DispPopup);
            _receivingAllFlag = false;
        }

        /// <summary>
        /// Results not listed give an empty message.
        /// </summary>
        string GetRewardFailMsg(AchievementGetRewardEvent.AchievementGetRewardResult result)
        {
            string message_ = string.Empty;
            switch(result)
            {
            case AchievementGetRewardEvent.AchievementGetRewardResult.NOT_FOUND_REWARD: message_ = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_FAIL);       break;
            case AchievementGetRewardEvent.AchievementGetRewardResult.ITEM_BAG_FULL:    message_ = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_REWARD_RECIEVE_FAIL_BAG_FULL);       break;
            }

            return message_;
        }

        /// <summary>
        /// Only one alert exists at a time. Title and text are set on every call because a resumed
        /// popup still holds the previous dialog's strings.
        /// </summary>
        void CreatePopupOk(string title, string message)
        {
            if(_alert == null)
            {
                _alert = UIPopupWindow.createNewPopupWindowWithOK(title, message, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
                _alert.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }
            else
            {
                _alert.resume();
            }

            _alert.setTitle(title);
            _alert.setText(message);
            _alert.setDefaultPosition();
        }

        /// <summary>
        /// Buttons are passed as No then Yes; the handlers read result 1 as yes and 0 as no.
        /// </summary>
        void CreatePopupYesNo(string title, string message)
        {
            if(_confirm == null)
            {
                _confirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, message, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
                _confirm.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_confirm);
            }
            else
            {
                _confirm.resume();
            }

            _confirm.setTitle(title);
            _confirm.setText(message);
            _confirm.setDefaultPosition();
        }

        /// <summary>
        /// Only creates or resumes the window; the caller fills it with setTradeData.
        /// </summary>
        void ShowTradeWindow()
        {
            if(_uiTrade == null)
            {
                _uiTrade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas(19), _message, _masterDatas);
                _uiTrade.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_uiTrade);
            }
            else{
                _uiTrade.resume();
            }
        }

        /// <summary>
        /// Adapter that lets GameMain's post-update pass drive UpdateAnimation.
        /// </summary>
        public class AnimationPostUpdateable : IPostUpdateable
        {
            QuestMenuMain _menuMain;

            public AnimationPostUpdateable(QuestMenuMain menuMain)
            {
                _menuMain = menuMain;
            }

            public void PostUpdate()
            {
                _menuMain.UpdateAnimation();
            }
        }

        //ワールドマップ（ふらっと行ける場所）
        void TransitionWorldMap()
        {
            SetActiveQuestMenu(false);
            SetActiveEventMenu( false );
            SetActiveAchieveMenu(false);
            SetActiveMissionMenu(false);
            SetState(StateId.WorldMapMenu);

            CameraManager.active = false;
            CameraManager.ClearCullingMask();
            int questMapId;
            if ( _questNavigateId != 0 ) {
                bool isOffered = _saveData.IsQuestOffer( _questNavigateId );
                var data = _questManager.GetProgressData(_questNavigateId, isOffered);
                if (data != null) {
                    questMapId = data.mapGoalId;
                } else {
                    questMapId = 0;
                }
            } else {
                questMapId = _field.navigateInfo.GetNavigateMapId();
            }
            if ( questMapId == 0 ) questMapId = -1;

            _worldMapMenu = new WorldMapMenuMain();
            _worldMapMenu.Start(true , WorldMapType.Default , _field , _fieldContext , _mapManager , questMapId , _masterDatas , _saveData , _userData , _uiCreator);
        }

        /// <summary>
        /// When the world map finishes, the field camera is turned back on. A navigation choice
        /// clears the quest navigation and closes the menu with pushedAutoRun. Otherwise the menu
        /// shown before is reopened, since TransitionWorldMap leaves _menuType unchanged.
        /// </summary>
        void StateWorldMap()
        {
            _worldMapMenu.Update();

            // 終わっちゃった
            if(_worldMapMenu.IsFinished() == true)
            {   
                bool result;
                _worldMapMenu.GetResultMapNavigation(out result);

                CameraManager.active = true;
                _field.SetCullingMask();

                if ( _fieldContext.uiField.uiImproveSidePanel.GetPanelCount() == 0 ) {
                    /* アイテム使用ワープ等 */
                    BackRootMenu();
                } else {
                    if ( result ) {
                        _questNavigateId = 0;
                        pushedAutoRun = true;
                        BackRootMenuOld();
                    } else {
                        SelectMenu( _menuType );
                    }
                }
            }
        }

        public void OnRecvTraveledWorldMapListEvent(TraveledWorldMapListEvent packet)
        {
            if( _worldMapMenu != null ) _worldMapMenu.OnRecvTraveledWorldMapListEvent(packet);
        }
        
        /// <summary>
        /// Pops the side panel now. BackRootMenuOld leaves it in place; StateRelease closes and
        /// pops it when an outcome such as a warp or auto-run was recorded.
        /// </summary>
        void BackRootMenu()
        {
            _uiObserver.setEnableControl(false);
            _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            _uiMoneyWindow.StartCloseAnimation();
            SetState(StateId.Release);
        }

        void BackRootMenuOld()
        {
            _uiObserver.setEnableControl(false);
            _uiMoneyWindow.StartCloseAnimation();
            SetState(StateId.Release);
        }


        /// <summary>
        /// Highlights the button on the current side panel and records the menu for later
        /// reopening.
        /// </summary>
        void SetMenuType(MenuType menuType) {
            _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SelectButton((int)menuType);
            _menuType = menuType;
        }

        /// <summary>
        /// GroupFinder and WorldMap do not call SetMenuType, so _menuType still names the previous
        /// menu when they return; ActiveAchieve records its type after the transition.
        /// </summary>
        void SelectMenu( MenuType menuType ) {
            switch(menuType)
            {
            case MenuType.Quest:        TransitionQuest(menuType);                          break;   //クエスト
            case MenuType.Event:        TransitionEvent(menuType);                          break;   //イベント
            case MenuType.Mission:      TransitionMission(menuType);                        break;   //指名手配
            case MenuType.GroupFinder:  TransitionGroupFinder();                            break;   //掲示板
            case MenuType.ActiveAchieve:
                TransitionAchieve(LegacyUIAchieveList.ListType.Active);
                SetMenuType( menuType );
                break;   //目標
            case MenuType.WorldMap:     TransitionWorldMap();                               break;   //フラットマップ
            case MenuType.Back:         BackRootMenu();                                     break;   //メニューを閉じる
            }
        }

        void OnPointerUpMenu(int tag)
        {
            MenuType menuType = (MenuType)tag;
            if ( menuType != MenuType.Back && menuType == _menuType ) return;

            if(_tutorialContext != null)                                                    return; //チュートリアル中はダメ

            if(_state == StateId.AchieveMenu)
                if(_achieveState != AchieveState.DispActiveAchieve
                && _achieveState != AchieveState.DispCompAchieve)                   return;

            SoundManager.PlaySE(1004);
            SelectMenu((MenuType)tag);
        }

        /// <summary>
        /// A repeated tap on the current menu is ignored, but Back always goes through. Switching
        /// is blocked during the quest tutorial and while the achievement menu is loading,
        /// receiving or showing a popup.
        /// </summary>
        public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
        {
            MenuType menuType = (MenuType)tag;
            if ( menuType != MenuType.Back && menuType == _menuType ) return;

            if(_tutorialContext != null)                                                    return; //チュートリアル中はダメ

            if(_state == StateId.AchieveMenu)
                if(_achieveState != AchieveState.DispActiveAchieve
                && _achieveState != AchieveState.DispCompAchieve)                   return;

            SoundManager.PlaySE(1004);
            SelectMenu((MenuType)tag);
        }

        /// <summary>
        /// If the auto-run tutorial has a quest selected, the tutorial is advanced and its guide
        /// removed before the menu closes.
        /// </summary>
        public void OnPointerUpMenuBackButton(bool close)
        {
            if ( _autorunTutorialContext != null ) {
                if ( _autorunTutorialContext.IsSelectedActiveQuest() ) {
                    _autorunTutorialContext.NextSequence();
                    _autorunTutorialContext.AttachGuideByTransform(null);
                    _autorunTutorialContext.DetachGuide();
                }
            }
            BackRootMenu();
        }

        /// <summary>
        /// Hides both badges while another panel covers this one; PopOverPanel re-runs the show
        /// methods, which check their conditions again.
        /// </summary>
        public void PushOverPanel()
        {
            if ( hasSupriseDungeonIcon != null ) {
                hasSupriseDungeonIcon.SetActive(false);
            }
            if ( uiGroupBattleNewIcon != null ) {
                uiGroupBattleNewIcon.SetActive(false);
            }
        }

        public void PopOverPanel()
        {
            ShowQuestEventNoticeIcon();
            ShowGroupBattleNewIcon();
        }

        /// <summary>
        /// The alert is destroyed rather than suspended, so the next CreatePopupOk builds a new
        /// one. The previous menu reopens when this is a system-menu boot or any list is active;
        /// otherwise the menu closes.
        /// </summary>
        void StateAlertToReturn()
        {
            int result = _alert.getResult();
            if(result == -1) return;

            _alert.setDestroyImmediately();
            _alert = null;

            if( _bootSystemMenu
            || _uiQuestList.IsActive()
            || _uiQuestEventList.IsActive()
            || _uiAchieveList.IsActive()
            || _uiMissionList.IsActive())
                SelectMenu(_menuType);
            else
                SetState(StateId.Release);
        }

        /// <summary>
        /// False while group finder matching, during a quest event, in a dungeon, without the
        /// partner in the character manager, in housing, or for quest 0. Otherwise it needs the
        /// quest's progress data and a route from the current map to its goal map.
        /// </summary>
        bool IsAutoRunEnabled(int questId)
        {
            if(_field.groupFinderInfoList.IsMatching() == true) return false;

            if(_fieldContext.questEventManager.EventData.isQuestEvent == false
            && _fieldContext.uiField.uiMiniMap.CheckInDungeon() == false
            && _characterManager.GetUserById(_saveData.GetPartner().id) != null
            && _fieldContext.housingManager.IsActive() == false
            && questId != 0
            )
            {
                bool isOffered = _saveData.IsQuestOffer( questId );
                var questProgressData = _questManager.GetProgressData(questId, isOffered);
                // 目的の場所が存在し且つ、ルートが発見されている場合のみ自動進行ボタンを表示する
                if(questProgressData != null && questProgressData.mapGoalId != 0)
                {
                    List<int> outRoot;
                    if (_fieldContext.routeTableManager.GetRoute(_mapManager.mapId, questProgressData.mapGoalId, out outRoot) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
