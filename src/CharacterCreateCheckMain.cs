/*
 * Runs a one-shot server check, frame by frame, of whether a character has been created, then
 * hands the outcome to its caller. Start launches the check on a NetworkControllerCharacterList
 * and enters the Update state. Each Update call advances a small state machine: it shows a
 * connecting icon once alert resources have loaded, waits for the check to finish, and then goes
 * to Release, either directly or after an OK popup has been dismissed. The caller polls IsFinished
 * and then reads IsError, IsCreate and the other getters, which read the same character-list
 * controller.
 */
using UnityEngine;

namespace Briletro
{
    public class CharacterCreateCheckMain : IScene {
        /// <summary>
        /// Null is both the state before Start and the finished state, so IsFinished already
        /// returns true before Start is called.
        /// </summary>
        private enum StateId
        {
            Null,

            Update,
            NetworkAlert,
            Release,
        }

        private StateId _state;
        private NetworkControllerCharacterList _characterList;
        /// <summary>
        /// Set only when the check ends in a version mismatch or a network failure; it is never
        /// reset.
        /// </summary>
        private bool _error = false;
        private UIPopupWindow _alert;
        private LegacyUIConnectingIcon _connectingIcon;

        private Message _commonMessage;
        private GameConfigData _gameConfigData;
        private LegacyUICreator _uiCreator;
        
        public CharacterCreateCheckMain() : base()
        {
        }
        
        public void Start(NetworkClient networkClient,
                          Authenticate authenticate,
                          Message commonMessage,
                          GameConfigData gameConfigData,
                          LegacyUICreator uiCreator)
        {
            _commonMessage = commonMessage;
            _gameConfigData = gameConfigData;
            _uiCreator = uiCreator;

            _characterList = new NetworkControllerCharacterList();
            // The request starts here; its progress is advanced by _characterList.Update in
            // StateUpdate.
            _characterList.StartCharacterCreateCheck(networkClient, authenticate, gameConfigData);

            UIResource.alertInit(GlobalData.saveData);

            SetState(StateId.Update);
        }

        /// <summary>
        /// Empty: teardown is done by StateRelease, so the caller has to let IsFinished become true
        /// rather than rely on this.
        /// </summary>
        public void Destroy()
        {
        }
        
        /// <summary>
        /// Null has no case, so calls after the machine has finished do nothing.
        /// </summary>
        public void Update()
        {
            switch (_state)
            {
            case StateId.Update: StateUpdate(); break;
            case StateId.NetworkAlert: StateNetworkAlert(); break;
            case StateId.Release: StateRelease(); break;
            }
        }
        
        public bool IsFinished()
        {
            return _state == StateId.Null;
        }

        public bool IsError()
        {
            return _error;
        }
        
        public bool IsCreate()
        {
            // These getters read the controller's results, which are meaningful only after
            // IsFinished; they also need Start to have run, since _characterList is created there.
            return _characterList.characterCreated;
        }

        public int GetMapId()
        {
            return _characterList.hintMapId;
        }

        public int GetMinimumNetworkVersion()
        {
            return _characterList.minimumNetworkVersion;
        }

        public string GetOriginalId()
        {
            return _characterList.originalId;
        }

        private void SetState(StateId state)
        {
            _state = state;
        }

        private void Release()
        {
            if (_alert != null)
            {
                _alert.setDestroyImmediately();
                _alert = null;
            }

            if (_connectingIcon != null)
            {
                _connectingIcon.Destroy();
                _connectingIcon = null;
            }

            _characterList.Destroy();
        }
        
        private void StateUpdate()
        {
            _characterList.Update();

            // The null check makes this block run once: on the first frame the alert resources
            // report loaded, the logo and title materials are registered and the connecting icon
            // is created.
            if (_connectingIcon == null && UIResource.alertCheckLoadingFinished())
            {
                UIResource.addAlphaSplitMaterial(UIResource.NUM.LOGO_RES_START,
                                                 UIResource.NUM.LOGO_IMAGE_END,
                                                 _uiCreator);
                
                UIResource.addAlphaSplitMaterial(UIResource.NUM.LOGO_BISHAMON,
                                                 UIResource.NUM.TITLE_COMMON_LOCALIZE_2_ALPHA,
                                                 _uiCreator);

                UIResource.addAlphaSplitMaterial(UIResource.NUM.TITLE_COMMON_3,
                                                 UIResource.NUM.TITLE_COMMON_3_ALPHA,
                                                 _uiCreator);

                UIResource.addAlphaSplitMaterial(UIResource.NUM.TITLE_COMMON_LOCALIZE_3,
                                                 UIResource.NUM.TITLE_COMMON_LOCALIZE_3_ALPHA,
                                                 _uiCreator);
                _connectingIcon = new LegacyUIConnectingIcon();
                _connectingIcon.Create(UICanvasManager.getInstance().getCanvas((int)UICanvasCamera.FixedNormal).canvasTransform,
                                       _uiCreator);
                _connectingIcon.Show();
            }
            
            if (_characterList.IsFinished())
            {
                if (_connectingIcon != null)
                {
                    _connectingIcon.Hide();
                }

                // An error is raised when the server's minimum network version exceeds the
                // client's (for example 5 against 4) or the request failed; equal versions pass.
                if (GetMinimumNetworkVersion() > _gameConfigData.GetClientNetworkVersion() ||
                    !_characterList.networkSuccess)
                {
                    _error = true;
                    // The popup text is built from the peer's error code in both error cases.
                    ShowAlert(TextUtil.GetCommonErrorMsg(_characterList.networkClient.peer.GetErrorCode(), _commonMessage));
                    SetState(StateId.NetworkAlert);
                }
                else
                {
                    SetState(StateId.Release);
                }
            }
        }

        /// <summary>
        /// While the popup is not suspended, any result other than -1 suspends it; once
        /// getSuspendedFlagWithOutClosing then reports true, the scene moves to Release.
        /// </summary>
        private void StateNetworkAlert()
        {
            if (_alert.getSuspendFlag())
            {
                if (_alert.getSuspendedFlagWithOutClosing())
                {
                    SetState(StateId.Release);
                }
            }
            else
            {
                int result = _alert.getResult();
                if (result != -1)
                {
                    _alert.setSuspendImmediately();
                }
            }
        }

        private void StateRelease()
        {
            Release();

            // Frees the UIResource data that alertInit set up in Start.
            UIResource.release();

            SetState(StateId.Null);
        }
        
        /// <summary>
        /// An existing popup is resumed rather than a second one created; in both cases the text
        /// and position are then set.
        /// </summary>
        private void ShowAlert(string msg)
        {
            if (_alert == null)
            {
                _alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty,
                                                                  msg,
                                                                  _commonMessage.GetMessage(Message.ID.ALERT_COMMON_OK));
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }
            else
            {
                _alert.resume();
            }
            
            _alert.setText(msg);
            _alert.setDefaultPosition();
        }
    }
}
