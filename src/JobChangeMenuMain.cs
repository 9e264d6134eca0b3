/*
 * Runs the job change side-panel menu as a per-frame state machine. Start stores the dependencies
 * and enters Load, and successive Update calls then move through Init into Update; BackRootMenu or
 * TransitionMainMenu later hand over to Release, and when Release completes IsFinished turns true.
 * Init builds the job list, the job info panel, the alert and the input observer, and may first
 * show a one-time guide page in a web view. Menu taps go through SelectMenu, which either switches
 * the shown job rank locally or sends a request and sets a wait state. StateUpdate then does
 * nothing until an OnRecv handler gets the reply, clears the wait state and opens the matching
 * list. Choosing a job asks for confirmation in the alert before the change is sent, and the
 * anywhere flag skips the main menu so that leaving the job list closes the whole menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class JobChangeMenuMain : ISidePanelMenu, UIControllableObserverListner, IScene
    {
        /// <summary>
        /// These values also serve as the integer tags of the side panel buttons, so a tag from a
        /// button callback is cast straight back to MenuType. None matches no case in SelectMenu
        /// and is used only to clear the remembered selection.
        /// </summary>
        enum MenuType
        {
            None,
            JobChangeList,
            JobQuest,
            Job1Rank,
			Job2Rank,
			Job3Rank,
			Back,
        }

        /// <summary>
        /// Init registers it in GameMain's post-update list and Release removes it; on each
        /// post-update it forwards the call to UpdateAnimation.
        /// </summary>
        public class AnimationPostUpdateable : IPostUpdateable
        {
            private JobChangeMenuMain _menuMain;

            public AnimationPostUpdateable(JobChangeMenuMain menuMain)
            {
                _menuMain = menuMain;
            }

            public void PostUpdate()
            {
                _menuMain.UpdateAnimation();
            }
        }

        /// <summary>
        /// Top-level phase, dispatched once per frame by Update; Null is the finished phase that
        /// IsFinished reports.
        /// </summary>
        enum StateId
        {
            Null,

            Load,
            Init,
            Update,
            Help,
            FirstJobChangeHelp,
            Release,
        }

        /// <summary>
        /// Chooses the screen shown in the Update phase: it decides which buttons CreateRootMenu
        /// builds, how the back buttons behave and which alert answers StateUpdate polls for.
        /// </summary>
        enum SubStateId
        {
            MainMenu,
            JobQuestSelect,
            JobSelect = 3,
            JobSelectConfirm,
            JobOfferSuccess,
        }

        /// <summary>
        /// Any value other than None means a request is pending. StateUpdate returns early until
        /// the matching OnRecv handler sets it back to None.
        /// </summary>
        enum WaitConnectStateId
        {
            None,

            WaitJobChangeQuests,
            WaitAvailableJob,
            WaitReceiveJobQuest,
        }

        private StateId _state;
        private MenuType _menuType;
        private FieldMessageResource _message;
        private MasterDatas _masterDatas;
        private SaveData _saveData;
        private UserData _userData;
        private GameConfigData _gameConfigData;
        private Authenticate _authenticate;
        private QuestManager _questManager;
        private bool _isEventScene;
        private LegacyUIJobList _uiJobList;
        private LegacyUIJobInformation _uiJobInfo;
        private FieldContext _fieldContext;
        private LegacyUICreator _uiCreator;
        private UIControllableObserver _uiObserver;
        private AnimationPostUpdateable _animation;
        private UICanvas _uiCanvas;
        private UIWebView _uiWebView;
        /// <summary>
        /// Quest whose offer was sent; zero means none is pending, and OnRecvQuestOperationEvent
        /// ignores replies for any other id.
        /// </summary>
        private int _selectedOfferQuestId;
        /// <summary>
        /// Job picked in SelectJobItem, kept until the user answers Yes in the confirmation alert.
        /// </summary>
        private int _selectedJobId;
        private SubStateId _subState;
        private WaitConnectStateId _waitState;
        private UIJobChangeMenuAlert _Alert;
        private CharacterJob _playerJobData;
        /// <summary>
        /// When true, the menu opens straight into the job list with no main menu buttons, and
        /// leaving the job list releases the whole menu.
        /// </summary>
        private bool anywhereFlag;

        /// <summary>
        /// SelectJobItem sets it when confirming the job change must also empty the sub-weapon
        /// slot; TryJobChange reads it.
        /// </summary>
        private bool unsetDualWeapon;


        public JobChangeMenuMain()
        {
        }

        /// <summary>
        /// Normal mode, with the main menu and the first-time guide, by passing false for anywhere.
        /// </summary>
        public void Start(QuestManager questManager, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, Authenticate authenticate, LegacyUICreator uiCreator)
        {
            Start(questManager, fieldContext, masterDatas, saveData, userData, gameConfigData, authenticate, uiCreator, false);
        }

        /// <summary>
        /// Stores references only. SetState(Load) runs Load at once, while the UI objects are built
        /// later in Init, on the following Update calls.
        /// </summary>
        public void Start(QuestManager questManager, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, Authenticate authenticate, LegacyUICreator uiCreator, bool anywhere)
        {
            _message = fieldContext.messageResource;
            _questManager = questManager;
            _fieldContext = fieldContext;
            _masterDatas = masterDatas;
            _saveData = saveData;
            _userData = userData;
            _authenticate = authenticate;
            _gameConfigData = gameConfigData;
            _uiCreator = uiCreator;
            anywhereFlag = anywhere;
            SetState(StateId.Load);
            SetWaitState(WaitConnectStateId.None);
        }

        public void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Each handler may move the state on, so Load, Init and Update run on successive frames
        /// rather than in one call.
        /// </summary>
        public void Update()
        {
            switch (_state)
            {
            case StateId.Load:
                this.StateLoad();
                break;
            case StateId.Init:
                this.StateInit();
                break;
            case StateId.Update:
                this.StateUpdate();
                break;
            case StateId.Help:
                this.StateHelp();
                break;
            case StateId.FirstJobChangeHelp:
                this.StateFirstJobChangeHelp();
                break;
            case StateId.Release:
                this.StateRelease();
                break;
            }
        }

        public void UpdateAnimation()
        {
        }


        /// <summary>
        /// True once StateRelease has set Null, after the close animations ended and the resources
        /// were released.
        /// </summary>
        public bool IsFinished()
        {
            return (_state == StateId.Null);
        }

        /// <summary>
        /// Both panels are dereferenced without checks, so this is only valid between Init and
        /// Release.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
            _uiJobList.SetEnableControl(enable);
            _uiJobInfo.SetEnableControl(enable);
        }

        /// <summary>
        /// Repositions the panels only outside Load, Init and Release, because in those phases they
        /// are not yet built or are being closed.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            switch (_state)
            {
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
        /// Reply to TryGetAvailableJob. It loads the job data from the packet, re-enables input,
        /// pushes the rank button panel and shows the rank 1 jobs with that button highlighted.
        /// </summary>
        public void OnRecvJobListEvent(JobListEvent packet)
        {
            _playerJobData.FromPacket(packet);
            _uiObserver.setEnableControl(true);
            SetWaitState(WaitConnectStateId.None);
            SetSubState(SubStateId.JobSelect);
            CreateRootMenu();
            TransitionJobRank(MenuType.Job1Rank, 1);
        }

        /// <summary>
        /// Reply to TryGetJobChangeQuests. It fills the list with quests, opens the list if it is
        /// closed and selects its first entry.
        /// </summary>
        public void OnRecvPossibleJobQuestListEvent(PossibleJobQuestListEvent packet)
        {
            _uiObserver.setEnableControl(true);
            _uiJobList.UpdateJobQuestList(packet);
            if (!_uiJobList.IsActive())
            {
                _uiJobList.StartOpenAnimation();
            }
            _uiJobList.SelectFirstItem();
            SetWaitState(WaitConnectStateId.None);
            SetSubState(SubStateId.JobQuestSelect);
            CreateRootMenu();
        }

        /// <summary>
        /// Reply to the offer sent through TryReceiveJobQuest.
        /// </summary>
        public void OnRecvQuestOperationEvent(QuestOperationEvent packet)
        {
            int serverQuestId = packet.QuestId;

            if (_selectedOfferQuestId != serverQuestId)
                return;

            // The id is cleared before the op code check, so any operation reported for this quest
            // ends the pending offer.
            _selectedOfferQuestId = 0;

            // Only receive operations show the result alert and leave the wait state.
            if (packet.OpCode == QuestOperation.Receive)
            {
                string message;

                if (packet.Result == OperationResult.Success)
                {
                    message = _message.jobChangeMenuMessage.GetMessage(101);
                }
                else
                {
                    message = _message.jobChangeMenuMessage.GetMessage(102);
                }

                QuestData quest = _masterDatas.masterQuestData.GetById(serverQuestId);

                // The quest title is substituted into the success or failure text; once OK is
                // pressed in JobOfferSuccess, StateUpdate closes the menu.
                _Alert.AlertOK(TextUtil.Replace(message, quest.questTitleName));
                SetWaitState(WaitConnectStateId.None);
                SetSubState(SubStateId.JobOfferSuccess);
            }
        }

        /// <summary>
        /// Only Load has an entry action; the other states act only through the per-frame dispatch
        /// in Update.
        /// </summary>
        private void SetState(StateId state)
        {
            _state = state;

            switch (_state)
            {
            case StateId.Load:
                this.Load();
                break;
            }
        }

        private void SetSubState(SubStateId state)
        {
            _subState = state;
        }

        private void SetWaitState(WaitConnectStateId state)
        {
            _waitState = state;
        }

        /// <summary>
        /// If the field UI was suspended on entry, the menu counts as an event scene: the field is
        /// resumed, full-screen mode and the side panel are turned on, and StateRelease reverses
        /// these steps on exit.
        /// </summary>
        private void Load()
        {
            bool isSuspend = true;

            _isEventScene = (_fieldContext.uiField.getSuspendFlag() == isSuspend);

            if (_isEventScene)
            {
                _fieldContext.uiField.resume();
                _fieldContext.uiField.startFullScreen(true);
                _fieldContext.uiField.uiImproveSidePanel.SetActive(true);
            }
        }

        /// <summary>
        /// Called from StateInit, but it runs only once, because every branch below leaves the Init
        /// state.
        /// </summary>
        private void Init()
        {
            _animation = new AnimationPostUpdateable(this);
            GameMain.Instance.AddPostUpdatable(_animation);

            _uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);

            _uiObserver = new UIControllableObserver(_uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

            _uiJobList = new LegacyUIJobList(_uiCanvas, _message, _masterDatas, _saveData, _uiCreator);
            _uiJobList.pointerUpSelectedCallBack = OnPointerUpJobListSelected;
            _uiJobList.pointerUpDeselectionCallBack = OnPointerUpJobListDeselection;
            _uiJobList.pointerUpCallBack = OnPointerUpJobList;
            // LocateObjects places the list from this size, for example a half-width of 276 and a
            // half-height of 318.
            _uiJobList.SetSize(552.0f, 636.0f);
            _uiJobList.SetSelectable(true);

            _uiJobInfo = new LegacyUIJobInformation(_uiCanvas, _message, _uiCreator);

            this.SetSubState(SubStateId.MainMenu);
            _Alert = new UIJobChangeMenuAlert(_message.commonMessage);
            // The main panel has to be pushed before any reply handler pushes a second panel on
            // top of it, because TransitionMainMenu pops back to it.
            CreateRootMenu();

            if (anywhereFlag)
            {
                // The job data must be set before SelectMenu, which sends the job list request
                // right away.
                _playerJobData = _saveData.GetCharacterStatus(_saveData.GetPlayer().id).jobData;
                SetState(StateId.Update);
                SelectMenu(MenuType.JobChangeList);
            }
            else
            {
                // On the first visit in normal mode, the guide page opens in the web view, with
                // input and network error checks off until StateFirstJobChangeHelp sees it closed.
                if (!_saveData.configData.IsFirstJobChangeConfirm())
                {
                    CreateWebView();

                    _uiWebView.loadURL(_gameConfigData.GetWebShopURL() + "/game_guide/detail/?game_guide_id=15&is_webview=1");
                    _uiWebView.resume();

                    _fieldContext.networkErrorCheckDisabled = true;
                    _uiObserver.setEnableControl(false);

                    SetState(StateId.FirstJobChangeHelp);
                }
                else
                {
                    SetState(StateId.Update);
                }
                // In this branch no request depends on the job data yet; SelectMenu and
                // TransitionJobRank read it later.
                _playerJobData = _saveData.GetCharacterStatus(_saveData.GetPlayer().id).jobData;
            }
        }

        /// <summary>
        /// Tears down what Init created. Each field is nulled after it is destroyed, so a second
        /// call, such as Destroy after StateRelease, skips the destroyed parts.
        /// </summary>
        private void Release()
        {
            GameMain.Instance.RemovePostUpdatable(_animation);

            if (_uiObserver != null)
            {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }

            if (_uiWebView != null)
            {
                _uiWebView.setDestroyImmediately();
                _uiWebView = null;
            }

            if (_uiJobList != null)
            {
                _uiJobList.Destroy();
                _uiJobList = null;
            }

            if (_uiJobInfo != null)
            {
                _uiJobInfo.Destroy();
                _uiJobInfo = null;
            }
            if (_Alert != null)
            {
                _Alert.Release();
                _Alert = null;
            }
        }

        private void StateLoad()
        {
            // Load already ran when the state was set, so this only moves on to Init on the next
            // frame.
            SetState(StateId.Init);
        }

        private void StateInit()
        {
            this.Init();
        }

        private void StateUpdate()
        {
            // While a request is pending, neither the alert nor the panels react, until the reply
            // arrives.
            if (_waitState != WaitConnectStateId.None)
            {
                return;
            }
            switch (_subState)
            {
                case SubStateId.JobOfferSuccess:
                    // OK on the offer result alert closes the whole menu.
                    if (_Alert.TryOK())
                    {
                        BackRootMenu();
                        return;
                    }
                    break;
                case SubStateId.JobSelectConfirm:
                    // No goes back to the job list; Yes sends the change and closes the menu.
                    if (_Alert.TryNo())
                    {
                        SetSubState(SubStateId.JobSelect);
                        return;
                    }
                    if (_Alert.TryYes())
                    {
                        this.TryJobChange(_selectedJobId);
                        BackRootMenu();
                        // In anywhere mode BackRootMenu pops one panel, and this second pop
                        // removes the other of the two panels this menu pushed: the main panel and
                        // the rank panel.
                        if (anywhereFlag)
                        {
                            _fieldContext.uiField.uiImproveSidePanel.PopPanel();
                        }
                        return;
                    }
                    break;
            }
            // Reached only when no alert answer ended this frame.
            _uiJobList.Update();
            _uiJobInfo.Update();
        }


        /// <summary>
        /// Same as StateFirstJobChangeHelp, except that it does not record that the guide was seen.
        /// </summary>
        private void StateHelp()
        {
            if (_uiWebView.getPushedCloseButton())
            {
                _uiWebView.hideAndBlank();

                _fieldContext.networkErrorCheckDisabled = false;
                _uiObserver.setEnableControl(true);

                SetState(StateId.Update);
            }
        }

        /// <summary>
        /// When the web view's close button is pressed, input and network error checks are restored
        /// and the guide is saved as seen, so later visits in normal mode go straight to Update.
        /// </summary>
        private void StateFirstJobChangeHelp()
        {
            if (_uiWebView.getPushedCloseButton())
            {
                _uiWebView.hideAndBlank();

                _fieldContext.networkErrorCheckDisabled = false;
                _saveData.configData.SetFirstJobChangeConfirm(true);

                _uiObserver.setEnableControl(true);

                SetState(StateId.Update);
            }
        }

        private void StateRelease()
        {
            // Waits for the close animations started by BackRootMenu or TransitionMainMenu to end
            // before destroying the panels.
            if (_uiJobList.IsAnimation() || _uiJobInfo.IsAnimation())
            {
                return;
            }

            Release();

            // Reverses what Load did for an event scene and suspends the field again.
            if (_isEventScene)
            {
                _fieldContext.uiField.uiImproveSidePanel.SetActive(false);
                _fieldContext.uiField.stopFullScreen(true);
                _fieldContext.uiField.setSuspend();

            }

            SetState(StateId.Null);
        }

        /// <summary>
        /// Pushes a side panel for the current sub-state: two entry buttons on the main menu (none
        /// in anywhere mode), three rank buttons in job select, and none in quest select. The
        /// close-all button is shown only on the main menu outside anywhere mode.
        /// </summary>
        private void CreateRootMenu()
        {
            SidePanelData setData = new SidePanelData(this);
            if (_subState != SubStateId.MainMenu)
            {
                setData.SetIsShowAllCloseButton(false);
            }

            if (_subState == SubStateId.MainMenu)
            {
                if (!anywhereFlag)
                {
                    setData.PushButtonData((int)MenuType.JobChangeList, SideMenuIcon.General, _message.jobChangeMenuMessage.GetMessage(2));
                    setData.PushButtonData((int)MenuType.JobQuest, SideMenuIcon.General, _message.jobChangeMenuMessage.GetMessage(3));
                }
                else
                {
                    setData.SetIsShowAllCloseButton(false);
                }
            }
            else if (_subState == SubStateId.JobSelect)
            {
                setData.PushButtonData((int)MenuType.Job1Rank, SideMenuIcon.General, _message.jobChangeMenuMessage.GetMessage(4));
                setData.PushButtonData((int)MenuType.Job2Rank, SideMenuIcon.General, _message.jobChangeMenuMessage.GetMessage(5));
                setData.PushButtonData((int)MenuType.Job3Rank, SideMenuIcon.General, _message.jobChangeMenuMessage.GetMessage(6));
            }

            _fieldContext.uiField.uiImproveSidePanel.PushPanel(setData);

            LocateObjects();
        }

        private void LocateObjects()
        {
            // Positions are panel centers, so half-size offsets anchor the job list at the
            // bottom-left and the info panel at the right edge.
            float leftX = _uiCanvas.getCoords().getLeftX();
            float rightX = -_uiCanvas.getCoords().getRightX();
            float topY = -_uiCanvas.getCoords().getTopY();// 上下反転する為
            float bottomY = _uiCanvas.getCoords().getBottomY();

            // With the 552 by 636 size from Init, the list center is x = leftX + 144 + 276 = leftX
            // + 420 and y = bottomY + 318 - 2 = bottomY + 316.
            float scrollX = leftX + 160.0f - 16.0f;

            _uiJobList.SetPosition(scrollX + _uiJobList.GetSize().x * 0.5f, bottomY + _uiJobList.GetSize().y * 0.5f - 2f);

            // In landscape the half-height and 80 are added to topY minus the canvas height; in
            // portrait both are subtracted from topY.
            if(Hardware.IsLandscape())
            {
                float canvasHeight = _uiCanvas.getCoords().getHeight();
                _uiJobInfo.SetPosition(rightX - _uiJobInfo.GetSize().x * 0.5f, topY + _uiJobInfo.GetSize().y * 0.5f + 80f - canvasHeight);
            }
            else
            {
                _uiJobInfo.SetPosition(rightX - _uiJobInfo.GetSize().x * 0.5f, topY - _uiJobInfo.GetSize().y * 0.5f - 80f);
            }
        }

        /// <summary>
        /// Handles a side panel tag. Every tag except Back is remembered in _menuType, so repeated
        /// taps on the selected button are ignored.
        /// </summary>
        private void SelectMenu(MenuType tag)
        {
            switch (tag)
            {
                case MenuType.JobChangeList:

                    // The flag is forced on, so the job list is fetched from the server each time
                    // and OnRecvJobListEvent shows it.
                    _playerJobData.updateJobList = true;

                    if (_playerJobData.updateJobList)
                    {
                        this.TryGetAvailableJob();
                        break;
                    }
                    else
                    {
                        this.SetSubState(SubStateId.JobSelect);
                        CreateRootMenu();
                        this.TransitionJobRank(MenuType.Job1Rank, 1);
                        return;
                    }
                case MenuType.JobQuest:
                    TryGetJobChangeQuests();
                    break;
                case MenuType.Job1Rank:
                    TransitionJobRank(tag, 1);
                    break;

				case MenuType.Job2Rank:
					TransitionJobRank(tag, 2);
					break;

				case MenuType.Job3Rank:
					TransitionJobRank(tag, 3);
					break;

                // In anywhere mode, leaving the rank list closes the whole menu. Otherwise the
                // quest and rank lists go back to the main menu, and Back on the main menu closes
                // it.
                case MenuType.Back:
                    if (anywhereFlag&&_subState == SubStateId.JobSelect)
                    {
                        BackRootMenu();
                    }
                    else
                    {
                        if (_subState == SubStateId.JobQuestSelect)
                        {
                            TransitionMainMenu();
                        }
                        else if (_subState == SubStateId.JobSelect)
                        {
                            TransitionMainMenu();
                        }
                        else
                        {
                            BackRootMenu();
                        }
                        break;
                    }
                    break;
            }

            // Back is not stored, so it cannot block the next real selection.
            if (tag != MenuType.Back)
            {
                _menuType = tag;
            }
        }

        /// <summary>
        /// Closes the menu: input is turned off, side panels are popped (one in anywhere mode, all
        /// otherwise) and open panels start their close animations. StateRelease finishes once
        /// those animations end.
        /// </summary>
        private void BackRootMenu()
        {
            _uiObserver.setEnableControl(false);
            if (anywhereFlag)
            {
                _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            }
            else
            {
                _fieldContext.uiField.uiImproveSidePanel.PopAll();
            }

            if (_uiJobList.IsActive())
            {
                _uiJobList.StartCloseAnimation();
            }
            if (_uiJobInfo.IsActive())
            {
                _uiJobInfo.StartCloseAnimation();
            }

            SetState(StateId.Release);
        }

        private void OnPointerUpMenu(int tag)
        {
            // A tap on the menu already shown is ignored; Back always goes through.
            if ((MenuType)tag != MenuType.Back)
            {
                if ((MenuType)tag == _menuType)
                {
                    return;
                }
            }

            SoundManager.PlaySE(1004);

            SelectMenu((MenuType)tag);
        }

        /// <summary>
        /// Side panel button callback, with the same repeat filtering as OnPointerUpMenu.
        /// </summary>
        public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
        {
            if ((MenuType)tag != MenuType.Back)
            {
                if ((MenuType)tag == _menuType)
                {
                    return;
                }
            }

            SoundManager.PlaySE(1004);

            SelectMenu((MenuType)tag);
        }

        /// <summary>
        /// On the main menu in normal mode this closes the menu, and in anywhere mode it does
        /// nothing. From the quest or rank list it returns to the main menu.
        /// </summary>
        public void OnPointerUpMenuBackButton(bool close)
        {
            if (_subState == SubStateId.MainMenu)
            {
                if (anywhereFlag)
                {
                    return;
                }
                BackRootMenu();
            }
            else if (_subState == SubStateId.JobQuestSelect)
            {
                TransitionMainMenu();
            }
            else if (_subState == SubStateId.JobSelect)
            {
                TransitionMainMenu();
            }
        }

        /// <summary>
        /// Only the Use button acts: in quest mode it offers the quest, otherwise it asks to
        /// confirm the job. The sound plays for any button.
        /// </summary>
        private void OnPointerUpJobList(UIJobListData jobData, LegacyUIJobButton.PushedButtonType pushedButtonType)
        {
            if (_subState == SubStateId.JobQuestSelect)
            {
                if (pushedButtonType == LegacyUIJobButton.PushedButtonType.Use)
                    this.SelectJobQuestItem(jobData);
            }
            else
            {
                if (pushedButtonType == LegacyUIJobButton.PushedButtonType.Use)
                    this.SelectJobItem(jobData);
            }

			SoundManager.PlaySE (1004);
        }

        /// <summary>
        /// Shows the selected item in the info panel and opens the panel if it is closed; the sound
        /// is skipped when selectFirst is true.
        /// </summary>
        private void OnPointerUpJobListSelected(UIJobListData jobData, bool selectFirst)
        {
			if (!selectFirst) {
				SoundManager.PlaySE (1004);
			}

            _uiJobInfo.SetJobData(jobData, _masterDatas);

            if (!_uiJobInfo.IsActive())
            {
                _uiJobInfo.StartOpenAnimation();
            }
        }

        private void OnPointerUpJobListDeselection(UIJobListData jobData, bool selected)
        {
			// The info panel closes with a sound only when selected is false.
			if (!selected) {
				SoundManager.PlaySE (1001);
				_uiJobInfo.StartCloseAnimation ();
			}
        }

        private void SelectJobQuestItem(UIJobListData itemData)
        {
            // The reply arrives in OnRecvQuestOperationEvent, which matches it on this id.
            _selectedOfferQuestId = itemData.qusetId;
			
            TryReceiveJobQuest(_selectedOfferQuestId);
        }

        /// <summary>
        /// Opens a Yes/No alert with the job name; StateUpdate acts on the answer in
        /// JobSelectConfirm.
        /// </summary>
        private void SelectJobItem(UIJobListData itemData)
        {
            _selectedJobId = itemData.masterData.id;
            int resouceId = 103;
            CharacterStatus player = _saveData.GetCharacterStatus(_saveData.GetPlayer().id);

            unsetDualWeapon = false;

            // With the dual weapon passive, the sub-weapon slot may hold an item whose own equip
            // index is not SubWeapon. In that case the other confirmation text is used and the
            // slot will be emptied if the user confirms.
            if (player.HasDualWeaponPassive())
            {
                UniqueItemData exItem = player.equipData.GetItemUniqueData(EquipsIndex.SubWeapon, _userData.inventory.bag);
                if (exItem != null)
                {
                    ItemData data = exItem.GetItemData(_masterDatas);
                    if (data.GetEquipIndex() != EquipsIndex.SubWeapon)
                    {
                        resouceId = 104;
                        unsetDualWeapon = true;
                    }
                }
            }

            _Alert.AlertYesNo(TextUtil.Replace(_message.jobChangeMenuMessage.GetMessage(resouceId), itemData.masterData.jobName));
            SetSubState(SubStateId.JobSelectConfirm);
        }

        /// <summary>
        /// Lists the jobs of the given rank (1 to 3), opens the list if it is closed, selects its
        /// first item and highlights the matching side panel button.
        /// </summary>
        private void TransitionJobRank(MenuType menuType, int rank)
        {
            _uiJobList.SetSelectable(true);
            _uiJobList.UpdateJobList(_playerJobData, rank);

            if (!_uiJobList.IsActive())
            {
                _uiJobList.StartOpenAnimation();
            }

            _uiJobList.SelectFirstItem();
            _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SelectButton((int)menuType);
            // Recording the menu type makes repeated taps on this rank's button be ignored.
            _menuType = menuType;
        }

        /// <summary>
        /// Closes the panels and pops the current panel back to the main one.
        /// </summary>
        private void TransitionMainMenu()
        {
            if (_uiJobList.IsActive())
            {
                _uiJobList.StartCloseAnimation();
            }
            if (_uiJobInfo.IsActive())
            {
                _uiJobInfo.StartCloseAnimation();
            }

            // None matches no case in SelectMenu but resets _menuType, so the next tap on a main
            // menu button is not filtered out as a repeat.
            SelectMenu(MenuType.None);

            SetSubState(SubStateId.MainMenu);
            _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            // In anywhere mode the main panel has no buttons, so it is popped too and the menu is
            // released.
            if (anywhereFlag)
            {
                _fieldContext.uiField.uiImproveSidePanel.PopPanel();
                SetState(StateId.Release);
            }

        }

        /// <summary>
        /// Created only once, and suspended until Init loads the guide page and resumes it.
        /// </summary>
        private void CreateWebView()
        {
            if (_uiWebView == null)
            {
                _uiWebView = new UIWebView(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.QUEST));

                UIGlobal.uiManager.instantiateAndAdd(_uiWebView);

                _uiWebView.setSuspendImmediately();
                _uiWebView.setVisible(true);
                _uiWebView.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.FADE);
            }
        }

        /// <summary>
        /// Sends the job change. When unsetDualWeapon is set, it first changes the avatar and
        /// equipment data, sends both changes, refreshes the visible character and recomputes the
        /// stats, so the equipment updates go out before the job change.
        /// </summary>
        private void TryJobChange(int jobId)
        {
            _uiObserver.setEnableControl(false);

            if (unsetDualWeapon)
            {
                int characterId = _saveData.GetPlayer().id;
                var status = _saveData.GetCharacterStatus(characterId);
                string authToken = _authenticate.GetAuthToken();

                // The avatar change is sent only when the avatar's sub-weapon slot holds a
                // non-zero unique id.
                if (status.avatarData.GetItemUniqueId(EquipsIndex.SubWeapon) != 0)
                {
                    status.avatarData.ChangeEquip(1, 0);
                    _fieldContext.sendBuffer.SendChangeAvatarEquip(characterId, status.avatarData, authToken, _gameConfigData);
                }

                status.equipData.ChangeEquip(1, 0);
                _fieldContext.sendBuffer.SendChangeEquip(characterId, status.equipData, authToken, _gameConfigData);

                Character character = _fieldContext.characterManager.GetUserById(characterId);

                // If the character is not in the field, only the data is updated.
                if (character != null)
                {
                    var avatarUpdate = new UpdateAvatar(_fieldContext.characterLoader);
                    avatarUpdate.UpdateHumanAvatarByCharacter(character, true, _masterDatas, _saveData, _userData);
                }

                status.CalculateParameterAll(_masterDatas, _saveData, _userData.inventory.bag);
            }

            _fieldContext.sendBuffer.SendChangeJob(jobId);
        }

        /// <summary>
        /// Turns input off and sets the wait state before sending; OnRecvPossibleJobQuestListEvent
        /// undoes both.
        /// </summary>
        private void TryGetJobChangeQuests()
        {
            _uiObserver.setEnableControl(false);

            SetWaitState(WaitConnectStateId.WaitJobChangeQuests);

            _fieldContext.sendBuffer.SendAvailableJobChangeQueset();
        }

        /// <summary>
        /// Turns input off and sets the wait state before sending; OnRecvJobListEvent undoes both.
        /// </summary>
        private void TryGetAvailableJob()
        {
            _uiObserver.setEnableControl(false);

            SetWaitState(WaitConnectStateId.WaitAvailableJob);

            _fieldContext.sendBuffer.SendAvailableJob();
        }

        /// <summary>
        /// The offer goes through the quest manager; its result comes back as a QuestOperationEvent
        /// for the same quest id.
        /// </summary>
        private void TryReceiveJobQuest(int jobQuestId)
        {
            _uiObserver.setEnableControl(false);

            SetWaitState(WaitConnectStateId.WaitReceiveJobQuest);

            _questManager.SetOffer(jobQuestId);
        }
    }
}
