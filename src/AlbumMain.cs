/*
 * Runs the album screen, where the player browses quest categories or the map in a side panel,
 * opens a quest's scene list and replays a cutscene from it. A state machine driven by Update
 * moves from Load to Init, then between Update, UpdateSceneList and Cutscene, then through Release
 * to None. SetState also starts the open and close animations that decide which of the two lists
 * is visible. Side-panel, list and popup callbacks change the state, and while the sort popup is
 * open it takes over Update until it is dismissed. The following partner is turned toward the
 * camera on entry and talks about the current list. On exit its pose, camera and control are
 * restored, and IsFinished then reports true.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Briletro
{
    public class AlbumMain : ISidePanelMenu, UIControllableObserverListner, IScene
    {
        /// <summary>
        /// The values double as side-panel button tags: CreateAlbumSelectMenu pushes their ints and
        /// OnPointerUpMenuButton casts the tag back. Back is never pushed as a button.
        /// </summary>
        private enum MenuType
        {
            None,

            MainQuest,
            SubQuest,
            JobQuest,
            Event,
            Map,

            Back,
        }

        /// <summary>
        /// None is the default value, so it is both the state before Start and the finished state.
        /// Update and UpdateSceneList share StateUpdate and differ only in which list SetState
        /// opens and in how the back button behaves.
        /// </summary>
        private enum StateId
        {
            None,

            Load,
            Init,
            Update,
            UpdateSceneList,
            Cutscene,
            Release,
        }

        private StateId stateId;

        private MenuType menuType;

        private FieldMain fieldMain;
        private FieldContext fieldContext;
        private FieldMessageResource fieldMessage;
        private UIField uiField;
        private CharacterManager characterManager;

        private FieldStereoCameraType stereoCameraType;

        private LegacyUICreator uiCreator;
        private MasterDatas masterDatas;
        private SaveData saveData;

        /// <summary>
        /// Captured once in InitCamera(true) and written back in StateRelease, so the partner
        /// returns to where it stood before the album opened.
        /// </summary>
        private Character partnerCharacter;
        private Vector3 partnerStorePosition;
        private Quaternion partnerStoreRotation;

        private UICanvas uiCanvas;
        private LegacyUIAlbumList uiAlbumList;
        private LegacyUIAlbumSceneList uiSceneList;
        /// <summary>
        /// Created on the first press of a sort button and reused for the rest of the screen; it is
        /// destroyed only in Release.
        /// </summary>
        private LegacyUISortFilterAlbum uiAlbumSortPopup;

        private AnimationPostUpdateable animationUpdater;
        private UIControllableObserver uiObserver;

        /// <summary>
        /// Only stores dependencies and enters Load. The UI is built later in Init, after StateLoad
        /// finds the partner ready, so Update has to keep being called from the first frame.
        /// </summary>
        public void Start(FieldMain inFieldMain, FieldContext inFieldContext, FieldStereoCameraType inStereoCameraType, CharacterManager inCharacterManager, LegacyUICreator inUICreator, MasterDatas inMasterDatas, SaveData inSaveData)
        {
            uiCanvas = UICanvasManager.getInstance().getCanvas(14);

            fieldMain = inFieldMain;
            fieldContext = inFieldContext;
            fieldMessage = inFieldContext.messageResource;
            uiField = inFieldContext.uiField;
            characterManager = inCharacterManager;
            stereoCameraType = inStereoCameraType;

            uiCreator = inUICreator;
            masterDatas = inMasterDatas;
            saveData = inSaveData;

            SetState(StateId.Load);
        }

        public void Update()
        {
            // While the popup is active it is modal: the state machine, both lists and the
            // partner's facial animation are not updated until it closes.
            if (uiAlbumSortPopup != null && uiAlbumSortPopup.IsActive())
            {
                LegacyUIPopupWindow.PushedButtonType result = uiAlbumSortPopup.GetPushedButtonType();
                if (result != LegacyUIPopupWindow.PushedButtonType.None)
                {
                    // A confirmed choice goes to whichever list is open, which is rebuilt with the
                    // new order and then scrolled back to its previous position.
                    if (result == LegacyUIPopupWindow.PushedButtonType.Decision)
                    {
                        AlbumSortType sortType = (AlbumSortType)uiAlbumSortPopup.GetSelectedType();
                        if (uiAlbumList.IsActive())
                        {
                            uiAlbumList.SetSortType(sortType);
                            uiAlbumList.UpdateItemList(masterDatas, saveData);
                            uiAlbumList.SetPrevScrollPosition();
                        }
                        else
                        {
                            uiSceneList.SetSortType(sortType);
                            uiSceneList.UpdateItemList(masterDatas, saveData);
                            uiSceneList.SetPrevScrollPosition();
                        }
                    }
                    else
                    {
                        // On any other button the popup's selection goes back to the value set
                        // when it was opened, so the next open does not show a discarded choice.
                        uiAlbumSortPopup.RestoreSelectedIndex();
                    }
                    // SetEnabled(true) undoes the SetEnabled(false) from OnPointerUpSortButton.
                    // The popup still gets this frame's Update before the early return.
                    uiAlbumSortPopup.Close();
                    SetEnabled(true);
                }
                uiAlbumSortPopup.Update();
                return;
            }

            switch (stateId)
            {
                case StateId.Load:
                    StateLoad();
                    break;
                case StateId.Init:
                    StateInit();
                    break;
                case StateId.Update:
                case StateId.UpdateSceneList:
                    StateUpdate();
                    break;
                case StateId.Cutscene:
                    StateCutscene();
                    break;
                case StateId.Release:
                    StateRelease();
                    break;
            }
        }

        /// <summary>
        /// Release null-checks each UI object, so a Destroy after StateRelease has run does not
        /// destroy them a second time.
        /// </summary>
        public void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Also true before Start, because stateId starts at its default value None.
        /// </summary>
        public bool IsFinished()
        {
            return (stateId == StateId.None);
        }

        /// <summary>
        /// Entering a state runs its one-time work. The two list states open their own list and
        /// close the other one only if it is active, which makes them the switch between the album
        /// list and the scene list. Both branches dereference the lists, so they must not be
        /// entered before Init.
        /// </summary>
        private void SetState(StateId inStateId)
        {
            stateId = inStateId;

            switch (stateId)
            {
                case StateId.Load:
                    Load();
                    break;
                case StateId.Update:
                    uiAlbumList.StartOpenAnimation();
                    if (uiSceneList.IsActive())
                    {
                        uiSceneList.StartCloseAnimation();
                    }
                    break;
                case StateId.UpdateSceneList:
                    uiSceneList.StartOpenAnimation();
                    if (uiAlbumList.IsActive())
                    {
                        uiAlbumList.StartCloseAnimation();
                    }
                    break;
            }
        }

        private void Load()
        {
        }

        /// <summary>
        /// Waits frame by frame until the following character's model and motion are ready, so that
        /// InitCamera can pose it. If there is no partner, it goes on at once.
        /// </summary>
        private void StateLoad()
        {
            Character followingCharacter = characterManager.GetFollowingCharacter();
            if (followingCharacter != null
                && !followingCharacter.IsModelAndMotionReady())
            {
                return;
            }

            SetState(StateId.Init);
        }

        private void StateInit()
        {
            Init();
        }

        /// <summary>
        /// The order matters. Both lists must exist before InitCamera, LocateObjects,
        /// SelectSideMenu and SetState, which all use them. PlayPartnerTalkAbountAlbum comes last
        /// because it chooses its line from stateId and the list's item count.
        /// </summary>
        private void Init()
        {
            animationUpdater = new AnimationPostUpdateable(this);
            GameMain.Instance.AddPostUpdatable(animationUpdater);

            uiObserver = new UIControllableObserver(uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(uiObserver);

            uiAlbumList = new LegacyUIAlbumList(uiCanvas, fieldContext, uiCreator);
            uiAlbumList.pointerUpCallback = new LegacyUIAlbumList.OnPointerUpCallback(OnPointerUpAlbum);
            uiAlbumList.pointerUpSortCallback = new LegacyUIAlbumList.OnPointerUpSortFilterCallback(OnPointerUpSortButton);
            uiAlbumList.StartOpenAnimation();

            uiSceneList = new LegacyUIAlbumSceneList(uiCanvas, fieldContext, fieldMain.questManager, uiCreator);
            uiSceneList.pointerUpCallback = new LegacyUIAlbumSceneList.OnPointerUpCallback(OnPointerUpScene);
            uiSceneList.pointerUpSortCallback = new LegacyUIAlbumSceneList.OnPointerUpSortFilterCallback(OnPointerUpSortButton);

            InitCamera(true);

            CreateAlbumSelectMenu();

            LocateObjects();

            // With menuType at None, the first SelectSideMenu sets MainQuest as the current
            // category and fills the list with it.
            menuType = MenuType.None;
            SelectSideMenu(MenuType.MainQuest);

            SetState(StateId.Update);

            PlayPartnerTalkAbountAlbum();
        }

        /// <summary>
        /// Turns the partner toward the camera and switches to the talk camera. isInit is true only
        /// on entry: then the blend is 0.6 seconds and the partner's pose is saved. After a
        /// cutscene it is false, so the cut is instant and the saved pose from entry is kept.
        /// </summary>
        private void InitCamera(bool isInit)
        {
            // パートナー
            partnerCharacter = characterManager.GetFollowingCharacter();
            if (partnerCharacter != null)
            {
                float blendTime = 0f;
                if (isInit)
                {
                    blendTime = 0.6f;

                    partnerStorePosition = partnerCharacter.Position;
                    partnerStoreRotation = partnerCharacter.Rotation;
                }

                // The brain and look-at are switched off so the partner stays idle and facing the
                // camera; StateRelease switches them back on.
                partnerCharacter.SetBrainEnabled(false);

                partnerCharacter.SetIdle();
                partnerCharacter.SetBrainRootNode();
                partnerCharacter.SetLookAtEnabled(false);

                Vector3 myPos = CameraManager.CameraField.Posture.Position;

                // The direction is taken from the saved position with y set to zero, so the
                // partner only turns about the vertical axis. It does not tilt toward a camera
                // above or below it.
                Vector3 vec = myPos - partnerStorePosition;
                vec.y = 0f;
                Quaternion rot = Quaternion.LookRotation(vec);
                partnerCharacter.SetNextRotation(rot);

                CameraManager.CameraToTalk(blendTime, CameraTalkType.Right, partnerCharacter, rot);
            }
        }


        /// <summary>
        /// Runs in both list states. Each list polls its own input, and the closed one has had its
        /// control turned off by StartCloseAnimation.
        /// </summary>
        private void StateUpdate()
        {
            uiAlbumList.Update();
            uiSceneList.Update();

            UpdatePartnerFacialAnimation();
        }

        /// <summary>
        /// The state is set first, so the next Update goes to StateCutscene instead of the lists.
        /// </summary>
        private void Cutscene(CutsceneData cutsceneData)
        {
            SetState(StateId.Cutscene);

            // The field holds the player only while a cutscene plays (FieldMain.TransitionCutsceneMode), so the replay makes its own.
            fieldMain.sceneList.cutscenePlayer = new CutscenePlayer(cutsceneData);
            fieldMain.sceneList.cutscenePlayer.LoadCutsceneScript(cutsceneData.scriptName, "CutsceneOnStart", cutsceneData.flags);
            fieldMain.sceneList.cutscenePlayer.Start();

            // Character loading is stopped before playback. Stereo mode is switched on only when
            // the field was started with a stereo camera type, and StateCutscene switches it back
            // afterwards.
            fieldMain.fieldContext.characterLoader.StopAll();

            if (stereoCameraType != FieldStereoCameraType.None)
            {
                fieldMain.ChangeVRMode(stereoCameraType);
            }

            uiField.uiImproveSidePanel.SetActive(false);
            uiSceneList.StartCloseAnimation();
        }

        /// <summary>
        /// Polls the player each frame. When it stops running, everything Cutscene changed is
        /// undone: the player is destroyed and cleared from the field, VR mode is reset, the camera
        /// and side panel are restored and the UI resumes. The screen then returns to the scene
        /// list it came from.
        /// </summary>
        private void StateCutscene()
        {
            fieldMain.sceneList.cutscenePlayer.Update();
            if (!fieldMain.sceneList.cutscenePlayer.IsRun())
            {
                fieldMain.sceneList.cutscenePlayer.Destroy();
                fieldMain.sceneList.cutscenePlayer = null;
                if (stereoCameraType != FieldStereoCameraType.None)
                {
                    fieldMain.ChangeVRMode(FieldStereoCameraType.None);
                }

                // false keeps the pose saved on entry, so StateRelease still restores the partner
                // to where it stood before the album.
                InitCamera(false);

                uiField.uiImproveSidePanel.SetActive(true);
                uiField.resume();

                uiSceneList.StartOpenAnimation();

                SetState(StateId.UpdateSceneList);

                PlayPartnerTalkAbountAlbum();
            }
        }

        /// <summary>
        /// Teardown waits until both close animations started by BackRootMenu have finished, so the
        /// windows are not destroyed while they are still sliding out.
        /// </summary>
        private void StateRelease()
        {
            if (uiAlbumList.IsAnimation() || uiSceneList.IsAnimation())
            {
                return;
            }

            if (partnerCharacter != null)
            {
                partnerCharacter.SetNextPosition(partnerStorePosition);
                partnerCharacter.SetNextRotation(partnerStoreRotation);
                partnerCharacter.SetBrainEnabled(true);
                partnerCharacter.SetLookAtEnabled(true);
                partnerCharacter.ResetFace();
            
                CameraManager.CameraToNormal();
            }

            // After Release the lists are null. Setting None makes IsFinished true, and Update
            // then runs no state method.
            Release();
            
            uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);

            SetState(StateId.None);
        }

        /// <summary>
        /// Each UI object is destroyed and its field cleared behind a null check, so the method can
        /// run again from Destroy.
        /// </summary>
        private void Release()
        {
            GameMain.Instance.RemovePostUpdatable(animationUpdater);

            if (uiObserver != null)
            {
                uiObserver.setDestroyImmediately();
                uiObserver = null;
            }

            if (uiAlbumList != null)
            {
                uiAlbumList.Destroy();
                uiAlbumList = null;
            }
            if (uiSceneList != null)
            {
                uiSceneList.Destroy();
                uiSceneList = null;
            }
            if (uiAlbumSortPopup != null)
            {
                uiAlbumSortPopup.Destroy();
                uiAlbumSortPopup = null;
            }
        }

        /// <summary>
        /// In Load and Init the lists have not been created yet, so they cannot be repositioned. In
        /// Release they are only closing.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            if (stateId == StateId.Load
                || stateId == StateId.Init
                || stateId == StateId.Release)
            {
                return;
            }

            LocateObjects();
        }

        /// <summary>
        /// Forwards an external enable or disable to the side panel and both lists, and also to the
        /// sort popup if it has been created.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            SetEnabled(enable);

            if (uiAlbumSortPopup != null)
            {
                uiAlbumSortPopup.SetEnableControl(enable);
            }
        }

        /// <summary>
        /// Builds the root side panel with one button per quest category and the map, each tagged
        /// with its MenuType. MainQuest is highlighted to match the list that Init loads.
        /// </summary>
        private void CreateAlbumSelectMenu()
        {
            SidePanelData data = new SidePanelData(this);

            data.PushButtonData((int)MenuType.MainQuest, SideMenuIcon.General, fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_MENU_MAIN_QUEST));
            data.PushButtonData((int)MenuType.SubQuest, SideMenuIcon.General, fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_MENU_SUB_QUEST));
            data.PushButtonData((int)MenuType.JobQuest, SideMenuIcon.General, fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_MENU_JOB_QUEST));
            data.PushButtonData((int)MenuType.Event, SideMenuIcon.General, fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_MENU_EVENT));
            data.PushButtonData((int)MenuType.Map, SideMenuIcon.General, fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_MENU_MAP));

            ImproveUISidePanel panel = uiField.uiImproveSidePanel.PushPanel(data);
            panel.SelectButton((int)MenuType.MainQuest);
        }

        /// <summary>
        /// Pushes a second panel level while a scene list is shown, so the back button pops to the
        /// album panel in OnPointerUpMenuBackButton.
        /// </summary>
        private void CreateSceneSelectMenu(MenuType inMenuType)
        {
            SidePanelData data = new SidePanelData(this);

            uiField.uiImproveSidePanel.PushPanel(data);
        }

        /// <summary>
        /// Both lists share one position, 420 and 314 units in from the canvas's left and bottom
        /// edges, because only one of them is visible at a time.
        /// </summary>
        private void LocateObjects()
        {
            UICoordinateSystem uiCanvasCoords = uiCanvas.getCoords();
            float leftX = uiCanvasCoords.getLeftX();
            float bottomY = uiCanvasCoords.getBottomY();
            uiAlbumList.SetPosition(leftX + 420, bottomY + 314);
            uiSceneList.SetPosition(leftX + 420, bottomY + 314);
        }

        /// <summary>
        /// Input is switched off before the panel is popped and the lists close, so no tap can
        /// reach them while they slide out. StateRelease then waits for the animations.
        /// </summary>
        private void BackRootMenu()
        {
            uiObserver.setEnableControl(false);

            uiField.uiImproveSidePanel.PopPanel();

            if (uiAlbumList.IsActive())
            {
                uiAlbumList.StartCloseAnimation();
            }
            if (uiSceneList.IsActive())
            {
                uiSceneList.StartCloseAnimation();
            }

            SetState(StateId.Release);
        }

        /// <summary>
        /// Each quest category becomes the current menuType and reloads the album list, which is
        /// opened only if it is closed. Map leaves menuType unchanged and goes straight to a scene
        /// list with no quest.
        /// </summary>
        private void SelectSideMenu(MenuType nextMenuType)
        {
            switch (nextMenuType)
            {
                case MenuType.MainQuest:
                    SetMenuType(nextMenuType);
                    uiAlbumList.UpdateItemList(LegacyUIAlbumList.ListType.MainQuest, masterDatas, saveData);
                    if (!uiAlbumList.IsActive())
                    {
                        uiAlbumList.StartOpenAnimation();
                    }
                    break;
                case MenuType.SubQuest:
                    SetMenuType(nextMenuType);
                    uiAlbumList.UpdateItemList(LegacyUIAlbumList.ListType.SubQuest, masterDatas, saveData);
                    if (!uiAlbumList.IsActive())
                    {
                        uiAlbumList.StartOpenAnimation();
                    }
                    break;
                case MenuType.JobQuest:
                    SetMenuType(nextMenuType);
                    uiAlbumList.UpdateItemList(LegacyUIAlbumList.ListType.JobQuest, masterDatas, saveData);
                    if (!uiAlbumList.IsActive())
                    {
                        uiAlbumList.StartOpenAnimation();
                    }
                    break;
                case MenuType.Event:
                    SetMenuType(nextMenuType);
                    uiAlbumList.UpdateItemList(LegacyUIAlbumList.ListType.Event, masterDatas, saveData);
                    if (!uiAlbumList.IsActive())
                    {
                        uiAlbumList.StartOpenAnimation();
                    }
                    break;
                case MenuType.Map:
                    TransitionAlbumSceneSceneList(MenuType.Map, null, LegacyUIAlbumSceneList.ListType.Map);
                    break;

            }
        }

        private void SetMenuType(MenuType nextMenuType)
        {
            menuType = nextMenuType;
        }

        /// <summary>
        /// SetState comes first, so the partner's line is chosen for UpdateSceneList. The second
        /// panel level is pushed and the scene list is filled with the quest's scenes, or with the
        /// map's scenes when the quest is null.
        /// </summary>
        private void TransitionAlbumSceneSceneList(MenuType inMenuType, QuestData inQuestData, LegacyUIAlbumSceneList.ListType inListType)
        {
            SetState(StateId.UpdateSceneList);

            CreateSceneSelectMenu(inMenuType);
            uiSceneList.UpdateItemList(inQuestData, inListType, masterDatas, saveData);

            uiAlbumList.StartCloseAnimation();

            PlayPartnerTalkAbountAlbum();
        }

        /// <summary>
        /// A tap on the current category does nothing, while Back always goes through. The tag is
        /// read back as a MenuType.
        /// </summary>
        private void OnPointerUpSideMenu(int tag)
        {
            MenuType tappedMenu = (MenuType)tag;
            if (tappedMenu != MenuType.Back
                && tappedMenu == menuType)
            {
                return;
            }

            SoundManager.PlaySE(1004);

            SelectSideMenu(tappedMenu);
        }

        /// <summary>
        /// Returns early when the tapped category is already current. Map does not become menuType,
        /// so it can be tapped again, and its button is not highlighted because its view is a scene
        /// list.
        /// </summary>
        public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
        {
            MenuType tappedMenu = (MenuType)tag;
            if (tappedMenu == menuType)
            {
                return;
            }

            SoundManager.PlaySE(1004);

            SelectSideMenu(tappedMenu);

            if (tappedMenu != MenuType.Map)
            {
                panel.SelectButton(tag);
            }
        }

        /// <summary>
        /// close forces a full exit from any state. Otherwise the back button leaves the album from
        /// the album list, or pops from the scene list back to the album list. In Cutscene it only
        /// plays the sound.
        /// </summary>
        public void OnPointerUpMenuBackButton(bool close)
        {
            SoundManager.PlaySE(1001);

            if (close)
            {
                BackRootMenu();
                return;
            }

            if (stateId == StateId.Update)
            {
                BackRootMenu();
            }
            else if (stateId == StateId.UpdateSceneList)
            {
                // The scene-level panel is popped, and SetState(Update) reopens the album list
                // with the category it showed before.
                uiField.uiImproveSidePanel.PopPanel();

                SetState(StateId.Update);
                SetMenuType(menuType);
                
                PlayPartnerTalkAbountAlbum();
            }
        }

        /// <summary>
        /// The tapped quest's scene list is opened under the category currently shown.
        /// </summary>
        private void OnPointerUpAlbum(UIAlbumItemData itemData)
        {
            SoundManager.PlaySE(1004);

            TransitionAlbumSceneSceneList(menuType, itemData.questData, LegacyUIAlbumSceneList.ListType.Quest);
        }

        private void OnPointerUpScene(UIAlbumSceneItemData itemData)
        {
            SoundManager.PlaySE(1004);
            Cutscene(itemData.cutsceneData);
        }

        /// <summary>
        /// The popup is preset to the sort type of whichever list is open. The rest of the screen
        /// is then disabled until Update handles the popup's result.
        /// </summary>
        private void OnPointerUpSortButton()
        {
            if (uiAlbumSortPopup == null)
            {
                var canvas = UICanvasManager.getInstance().getCanvas(26);
                uiAlbumSortPopup = new LegacyUISortFilterAlbum(SortFilterTypeCategory.Sort, canvas, fieldMessage, uiCreator);
            }
            uiAlbumSortPopup.CreateAlbumSortText();
            if (uiAlbumList.IsActive())
            {
                uiAlbumSortPopup.SetSelectedIndexByTag((int)uiAlbumList.GetSortType());
            }
            else
            {
                uiAlbumSortPopup.SetSelectedIndexByTag((int)uiSceneList.GetSortType());
            }
            uiAlbumSortPopup.Open();

            SetEnabled(false);
        }

        /// <summary>
        /// Passes one enable flag to the side panel and both lists at once.
        /// </summary>
        private void SetEnabled(bool enable)
        {
            uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
            uiAlbumList.SetEnableControl(enable);
            uiSceneList.SetEnableControl(enable);
        }

        /// <summary>
        /// Picks the partner's line from the state, whether the list on screen has items and the
        /// partner's gender. A female partner on a non-empty album list gets 3101, and a male one
        /// 3001. An empty scene list gives 3104 or 3004. Other states, or no partner, give no line.
        /// </summary>
        private void PlayPartnerTalkAbountAlbum()
        {
            if (partnerCharacter == null)
            {
                return;
            }

            bool isFemale = (partnerCharacter.GetGender() == GenderType.Female);
            int msgId = 0;
            switch (stateId)
            {
                case StateId.Update:
                    if (uiAlbumList.GetDataCount() > 0)
                    {
                        msgId = isFemale ? 3101 : 3001;
                    }
                    else
                    {
                        msgId = isFemale ? 3103 : 3003;
                    }
                    break;
                case StateId.UpdateSceneList:
                    if (uiSceneList.GetDataCount() > 0)
                    {
                        msgId = isFemale ? 3102 : 3002;
                    }
                    else
                    {
                        msgId = isFemale ? 3104 : 3004;
                    }
                    break;
                default:
                    return;
            }

            string message = fieldMessage.albumMenuMessage.GetMessage(msgId);
            fieldMain.PlayTalk(partnerCharacter, null, message, string.Empty, null, null, null);
        }

        /// <summary>
        /// Eye blinks and lip sync are advanced by the frame time from StateUpdate, so they pause
        /// while the sort popup or a cutscene runs.
        /// </summary>
        private void UpdatePartnerFacialAnimation()
        {
            if (partnerCharacter != null
                && partnerCharacter.modelObject != null)
            {
                float deltaTime = Time.deltaTime;
                partnerCharacter.modelObject.humanFacialAnimation.UpdateEyeBlink(deltaTime);
                partnerCharacter.modelObject.humanFacialAnimation.UpdateLipSync(deltaTime);
            }
        }
        public void UpdateAnimation()
        {
        }

        /// <summary>
        /// Registered with GameMain in Init and removed in Release. It forwards each post-update to
        /// UpdateAnimation.
        /// </summary>
        public class AnimationPostUpdateable : IPostUpdateable
        {
            private AlbumMain albumMain;

            public AnimationPostUpdateable(AlbumMain inAlbumMain)
            {
                albumMain = inAlbumMain;
            }

            public void PostUpdate()
            {
                albumMain.UpdateAnimation();
            }
        }
    }
}
