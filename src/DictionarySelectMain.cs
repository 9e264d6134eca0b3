/*
 * Hosts the dictionary menu as a side panel and runs one dictionary sub-scene at a time, always a
 * DictionaryFishMain in this code. Start enters Load, which creates the full-screen background.
 * Init registers the observer, pushes the side panel and starts the fish scene. In Update the
 * current sub-scene is driven each frame, and when it finishes either the queued next scene starts
 * or the menu backs out. Release keeps driving the sub-scene until it finishes, then tears down
 * and re-enables the side panel before reaching Null.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
    public class DictionarySelectMain : ISidePanelMenu, UIControllableObserverListner
    {
        public class AnimationPostUpdateable : IPostUpdateable
        {
            private DictionarySelectMain _dictionarySelectMain;
            
            public AnimationPostUpdateable(DictionarySelectMain dictionarySelectMain)
            {
                _dictionarySelectMain = dictionarySelectMain;
            }
            
            public void PostUpdate()
            {
                _dictionarySelectMain.UpdateAnimation();
            }
        }

        private enum StateId
        {
            Null,

            Load,
            Init,
            Update,
            Release,
        }
        
        private enum MenuType
        {
            Root,
            DictionaryFish,
            
            Back,
            
            Max,
        }

        // update用
        IDictionarySubScene nowScene;
        /// <summary>
        /// Filled by SelectMenu; StateUpdate starts it once nowScene finishes, and while it is set
        /// any further menu selection is ignored.
        /// </summary>
        IDictionarySubScene nextScene;

        public DictionaryFishMain                   dictionaryFishMain;

        /// <summary>
        /// Starts as Root, the enum default, and becomes DictionaryFish in Init.
        /// </summary>
        MenuType nowMenu;

        private UIControllableObserver _uiObserver;
        private AnimationPostUpdateable _animation;
        
        private StateId _state;

        private UICanvas _uiCanvas;
        private FieldMessageResource _message;
        
        /* 演出用背景 */
        public LegacyUIFullScreenMenuBG                bg;
        
        private CharacterManager _characterManager;
        private CharacterLoader _characterLoader;
        private FieldContext _fieldContext;
        private MasterDatas _masterDatas;

        private SaveData _saveData;
        private LegacyUICreator _uiCreator;

        public DictionarySelectMain()
            : base()
        {
            DebugGCWatcher.Register(this);
        }
        
        /// <summary>
        /// The server's fish list is forwarded only while the fish menu is current and its scene
        /// exists; otherwise the event is dropped.
        /// </summary>
        public void OnRecvFishListEvent(FishingListEvent fishListEvent)
        {
            if (nowMenu == MenuType.DictionaryFish && dictionaryFishMain != null)
            {
                dictionaryFishMain.OnRecvFishListEvent(fishListEvent);
            }
        }

        public void Start(FieldContext fieldContext,
                          CharacterManager characterManager,
                          CharacterLoader characterLoader,
                          MasterDatas masterDatas, 
                          SaveData saveData,
                          LegacyUICreator uiCreator)
        {
            _uiCanvas = UICanvasManager.getInstance().getCanvas((int)UICanvasCamera.NormalWorld);
            _message = fieldContext.messageResource;
            _fieldContext = fieldContext;
            _characterManager = characterManager;
            _characterLoader = characterLoader;
            _masterDatas = masterDatas;

            _saveData = saveData;
            _uiCreator = uiCreator;
            
            // Setting Load runs Load at once, so the background exists as soon as Start returns.
            SetState(StateId.Load);
        }

        public void Destroy()
        {
            Release();
        }
        
        public void Update()
        {
            switch (_state)
            {
            case StateId.Load: StateLoad(); break;
            case StateId.Init: StateInit(); break;
            case StateId.Update: StateUpdate(); break;
            case StateId.Release: StateRelease(); break;
            }
        }
        
        public void UpdateAnimation()
        {
        }

        public bool IsFinished()
        {
            return _state == StateId.Null;
        }
        
        /// <summary>
        /// Only Load has an entry action; the other states do their work from the next Update
        /// onward.
        /// </summary>
        private void SetState(StateId state)
        {
            _state = state;
            
            switch (_state) {
            case StateId.Load: Load(); break;
            }
        }
        
        private void Load()
        {
            bg = new LegacyUIFullScreenMenuBG(_uiCanvas, _uiCreator);
        }
        
        private void Init()
        {
            _animation = new AnimationPostUpdateable(this);
            GameMain.Instance.AddPostUpdatable(_animation);
            
            _uiObserver = new UIControllableObserver(_uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

            CreateRootMenu(MenuType.DictionaryFish);

            dictionaryFishMain = new DictionaryFishMain();
            nowScene = dictionaryFishMain;
            nowMenu = MenuType.DictionaryFish;
            // The fish scene's Start sends its fish list request, and the reply reaches it through
            // OnRecvFishListEvent on this class.
            nowScene.Start(_fieldContext, _characterManager, _characterLoader, _masterDatas, _saveData,_uiCreator);
            SetState(StateId.Update);
        }

        private void Release()
        {
            GameMain.Instance.RemovePostUpdatable(_animation);
            
            if (_uiObserver != null)
            {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }

            if (bg != null)
            {
                bg.Destroy();
                bg = null;
            }

            if (dictionaryFishMain != null)
            {
                dictionaryFishMain.Destroy();
                dictionaryFishMain = null;
            }
        }
        
        private void StateLoad()
        {
            SetState(StateId.Init);
        }
        
        private void StateInit()
        {
            Init();
        }

        private void StateUpdate()
        {
            if (nowScene != null)
            {
                nowScene.Update();

                // A finished sub-scene is destroyed here. If nothing is queued the whole menu
                // backs out, so closing the only sub-scene also closes the menu.
                if (nowScene.IsFinished())
                {
                    nowScene.Destroy();
                    nowScene = null;
                    if (nextScene == null)
                    {
                        BackRootMenu();
                    }
                    else
                    {
                        nowScene = nextScene;
                        nextScene = null;
                        nowScene.Start(_fieldContext, _characterManager, _characterLoader, _masterDatas, _saveData, _uiCreator);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps updating the sub-scene each frame until it reports finished, so its close
        /// animation can play; only then are the background and observer released.
        /// </summary>
        private void StateRelease()
        {
            if (nowScene != null)
            {
                nowScene.Update();

                if (nowScene.IsFinished())
                {
                    nowScene.Destroy();
                    nowScene = null;
                }
                else
                {
                    return;
                }
            }

            Release();
            // Re-enables the side panel once the menu has gone.
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
            SetState(StateId.Null);
        }
        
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

        private void LocateObjects()
        {
        }

        /// <summary>
        /// Both branches push the same single button; only when DictionaryFish is passed is that
        /// button also marked selected on the new panel.
        /// </summary>
        private void CreateRootMenu(MenuType selected)
        {
            SidePanelData data = new SidePanelData(this);

            if (selected == MenuType.DictionaryFish)
            {

                data.PushButtonData((int)MenuType.DictionaryFish,   SideMenuIcon.General, _message.fishingDictionaryMessage.GetMessage((int)FishingDictionaryMessage.ID.Title));

                ImproveUISidePanel panel = _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);

                panel.SelectButton((int)MenuType.DictionaryFish);
            }
            else
            {

                data.PushButtonData((int)MenuType.DictionaryFish,   SideMenuIcon.General, _message.fishingDictionaryMessage.GetMessage((int)FishingDictionaryMessage.ID.Title));
                _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
            }

            LocateObjects();
        }
        
        /// <summary>
        /// Ignored outside Update, while a switch is pending, or when tag is already the current
        /// menu. A switch first asks the current scene to ForceRelease and queues the new scene
        /// only if that call returns true.
        /// </summary>
        private void SelectMenu(MenuType tag)
        {
            if (_state != StateId.Update)
            {
                return;
            }

            if (nextScene != null)
            {
                return;
            }

            if (nowMenu == tag)
            {
                return;
            }

            switch (tag)
            {
                case MenuType.DictionaryFish:
                    if (nowScene.ForceRelease())
                    {
                        // From here dictionaryFishMain points to the queued scene, while the old
                        // one is still finishing through nowScene.
                        dictionaryFishMain = new DictionaryFishMain();
                        nextScene = dictionaryFishMain;
                        nowMenu = tag;
                        CreateRootMenu(nowMenu);
                    }
                    break;
                case MenuType.Back:
                    BackMenu();
                break;
            }
        }
        
        private void OnPointerUpMenu(int tag)
        {
            SelectMenu((MenuType)tag);
        }
        
        /// <summary>
        /// With a current scene, closing is left to it: when it finishes with nothing queued,
        /// StateUpdate calls BackRootMenu.
        /// </summary>
        private void BackMenu()
        {
            if (nowScene != null)
            {
                // 委譲する
                nowScene.ForceRelease();
            }
            else
            {
                BackRootMenu();

            }
        }
        
        /// <summary>
        /// Disables input, pops the side panel pushed in CreateRootMenu, and enters Release.
        /// </summary>
        private void BackRootMenu()
        {
            _uiObserver.setEnableControl(false);

            _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            
            SetState(StateId.Release);
        }

        public void TotalizedEnableStatedChanged(bool enable)
        {
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
        }
        
        public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
        {
            SelectMenu((MenuType)tag);
        }

        /// <summary>
        /// Closes the fish scene and the menu together; StateRelease waits for the fish scene's
        /// close animation before releasing.
        /// </summary>
        public void OnPointerUpMenuBackButton(bool close)
        {
            dictionaryFishMain.BackRootMenu();

            BackRootMenu();
        }
    }
}
