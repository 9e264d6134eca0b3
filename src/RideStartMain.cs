/*
 * Decides once, on Start, whether to start a ride, and reports the outcome. If riding is not
 * allowed it shows an OK alert. Otherwise it sends a ride-start request for the active ride,
 * storing 0 or that ride's id in reservedRideMasterId depending on IsRiding. If neither IsRiding
 * nor IsRideActive holds, it finishes at once. The server reply arrives through
 * OnRecvCharacterRideEvent: success releases, while a failure shows an alert and waits for OK
 * before releasing and reaching None, which IsFinished reports.
 */
using UnityEngine;



namespace Briletro
{
    public class RideStartMain : IScene
    {
        /// <summary>
        /// Load's work runs inside TransitionState. While a request is pending the scene stays in
        /// Load, and Update does nothing until the reply moves it on.
        /// </summary>
        private enum StateId
        {
            None,
            Load,
            AlertToRelease,
            Release,
        }

        private StateId stateId;

        private FieldContext fieldContext = null;
        private UserData     userData = null;

        private UIPopupWindow uiPopupOk = null;

        public RideStartMain()
        {
            DebugGCWatcher.Register(this);
        }

        public void Start(FieldContext inFieldContext, SaveData inSaveData, UserData inUserData)
        {
            fieldContext = inFieldContext;
            userData = inUserData;

            TransitionState(StateId.Load);
        }

        public void Update()
        {
            switch (stateId)
            {
                case StateId.AlertToRelease: StateAlertToRelease(); break;
                case StateId.Release: StateRelease(); break;
            }
        }

        public void Destroy()
        {
            Release();
        }

        public bool IsFinished()
        {
            return (stateId == StateId.None);
        }

        private void TransitionState(StateId newState)
        {
            stateId = newState;

            switch (stateId)
            {
                case StateId.Load: Load(); break;
            }
        }

        private void Load()
        {
            // The checks run in order: allowRiding first, then IsRiding, then IsRideActive, and
            // the first match decides the outcome.
            if (!userData.rideList.allowRiding)
            {
                // アラート
                CreatePopupOk(string.Empty, fieldContext.messageResource.rideMessage.GetMessage(532));
                TransitionState(StateId.AlertToRelease);
            }
            else if (userData.rideList.IsRiding())
            {
                int rideMasterId = userData.rideList.activeRideStatus.rideMasterId;
                // This is the only difference from the IsRideActive branch: reservedRideMasterId
                // is set to 0 instead of the ride's id.
                userData.rideList.reservedRideMasterId = 0;

                fieldContext.sendBuffer.SendCharacterRideStart(rideMasterId);
                fieldContext.connectingIcon.Show();
            }
            else if (userData.rideList.IsRideActive())
            {
                int rideMasterId = userData.rideList.activeRideStatus.rideMasterId;
                userData.rideList.reservedRideMasterId = rideMasterId;

                fieldContext.sendBuffer.SendCharacterRideStart(rideMasterId);
                fieldContext.connectingIcon.Show();
            }
            else
            {
                TransitionState(StateId.Release);
            }
        }

        private void StateAlertToRelease()
        {
            // A result of −1 means no button has been pressed yet. The popup is destroyed and
            // cleared here, so Release later finds nothing to free.
            int buttonResult = uiPopupOk.getResult();
            if (buttonResult == -1)
            {
                return;
            }

            uiPopupOk.setDestroyImmediately();
            uiPopupOk = null;

            TransitionState(StateId.Release);
        }

        private void StateRelease()
        {
            Release();

            TransitionState(StateId.None);
        }

        private void Release()
        {
            if (uiPopupOk != null)
            {
                uiPopupOk.setDestroyImmediately();
                uiPopupOk = null;
            }
        }

        /// <summary>
        /// An existing popup is reused by replacing its title and text, resetting its position and
        /// resuming it.
        /// </summary>
        private void CreatePopupOk(string title, string message)
        {
            if (uiPopupOk == null)
            {
                UICanvas canvasPopup = UICanvasManager.getInstance().getCanvas(14);
                uiPopupOk = UIPopupWindow.createNewPopupWindowWithOK(canvasPopup, title, message, fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
                uiPopupOk.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(uiPopupOk);
            }
            else
            {
                uiPopupOk.setTitle(title);
                uiPopupOk.setText(message);
                uiPopupOk.setDefaultPosition();
                uiPopupOk.resume();
            }
        }

        //パケットハンドリング
        public void OnRecvCharacterRideEvent(CharacterRideEvent packet)
        {
            switch (packet.Operation)
            {
                case CharacterRideOperationCode.StartRiding:
                    OnRecvCharacterRideStart(packet);
                    break;
            }
        }

        private void OnRecvCharacterRideStart(CharacterRideEvent packet)
        {
            fieldContext.connectingIcon.Hide();

            // 結果処理
            int popupMessageId = -1;
            // Success releases at once. Failure and NotFoundCharacter map to alert message ids,
            // and any other result leaves −1 and releases without an alert.
            switch (packet.Result)
            {
                case CharacterRideOperationResult.Success:
                    TransitionState(StateId.Release);
                    return;
                case CharacterRideOperationResult.Failure:
                    popupMessageId = 506;
                    break;
                case CharacterRideOperationResult.NotFoundCharacter:
                    popupMessageId = 507;
                    break;
            }

            if (popupMessageId != -1)
            {
                CreatePopupOk(string.Empty, fieldContext.messageResource.rideMessage.GetMessage(popupMessageId));
                TransitionState(StateId.AlertToRelease);
            }
            else
            {
                TransitionState(StateId.Release);
            }
        }
    }
}
