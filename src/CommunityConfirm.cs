/*
 * Shows a one-button follow notification popup as a small frame-driven scene and reports when the
 * player has dismissed it. A caller starts it with StartForFollower and then calls Update once per
 * frame. Load moves to Init, Init builds and registers the popup, and Update polls it. Once any
 * result arrives, the scene passes through Release to Null, where IsFinished turns true. The popup
 * in _alert is the only resource held, and Destroy tears it down at any point.
 */
namespace Briletro
{
    public class CommunityConfirm : IScene
    {
        private enum State
        {
            Null,
            Load,
            Init,
            Update,
            Release
        }

        /// <summary>
        /// Selects which popup to build and poll. Follower is the only kind, so StateInit,
        /// StateUpdate and ShowAlert each have a single branch.
        /// </summary>
        private enum CommunityComfirmType
        {
            Follower
        }

        private State _state;

        private CommunityComfirmType _type;

        private UIPopupWindow _alert;

        private FieldMessageResource _message;

        private CommunityFollowerInfo _communityFollowerInfo;

        public CommunityConfirm()
        {
        }

        /// <summary>
        /// Must be called before Update does anything. Until then _state is the default Null, so
        /// Update ignores every frame and IsFinished already returns true.
        /// </summary>
        public void StartForFollower(FieldMessageResource message, CommunityFollowerInfo info)
        {
            _type = CommunityComfirmType.Follower;
            _message = message;
            _communityFollowerInfo = info;
            SetState(State.Load);
        }

        public bool IsFinished()
        {
            return _state == State.Null;
        }

        public void Destroy()
        {
            Release();
        }

        public void Update()
        {
            switch (_state)
            {
                case State.Load:
                    StateLoad();
                    break;
                case State.Init:
                    StateInit();
                    break;
                case State.Update:
                    StateUpdate();
                    break;
                case State.Release:
                    StateRelease();
                    break;
            }
        }

        private void SetState(State state)
        {
            _state = state;
        }

        private void StateLoad()
        {
            SetState(State.Init);
        }

        private void StateInit()
        {
            switch (_type)
            {
                case CommunityComfirmType.Follower:
                    // The body is built by TextUtil.Replace from a template holding <x0> and <x1>,
                    // filled with the follower's name and partner ID. The title is a fixed string.
                    ShowAlert("フォロー通知", TextUtil.Replace("<x0> : ID <x1>", _communityFollowerInfo.name, _communityFollowerInfo.partnerId.ToString()));
                    break;
            }
            SetState(State.Update);
        }

        private void StateUpdate()
        {
            switch (_type)
            {
                case CommunityComfirmType.Follower:
                    UpdateFollowerPopup();
                    break;
            }
        }

        private void StateRelease()
        {
            Release();
            SetState(State.Null);
        }

        /// <summary>
        /// Shared by Destroy and StateRelease. The null check and the nulling of _alert make
        /// repeated calls harmless.
        /// </summary>
        private void Release()
        {
            if (_alert != null)
            {
                _alert.setDestroyImmediately();
                _alert = null;
            }
        }

        private void UpdateFollowerPopup()
        {
            if (_alert != null)
            {
                // Any value other than -1 counts as a response, so the scene ends on whichever
                // button was pressed. The popup is dropped here, so Release finds nothing left to
                // destroy on the next frame.
                int result = _alert.getResult();
                if (result != -1)
                {
                    _alert.setDestroyImmediately();
                    _alert = null;
                    SetState(State.Release);
                }
            }
        }

        private void ShowAlert(string title, string message)
        {
            switch (_type)
            {
                case CommunityComfirmType.Follower:
                    _alert = UIPopupWindow.createNewPopupWindowWithOK(title, message, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
                    break;
            }
            UIGlobal.uiManager.instantiateAndAdd(_alert);
        }
    }
}
