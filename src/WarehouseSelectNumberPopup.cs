/*
 * Asks the player for a quantity of one item, from 1 up to a given stack size, in a number-input
 * popup. Show creates the popup on first use and resumes it on later calls. Update must run each
 * frame to poll for the answer, which goes to the decision or cancel callback with the item's
 * unique id; the popup is then suspended and the close callback fires. Destroy releases the popup
 * and drops all callbacks.
 */
using UnityEngine;

namespace Briletro
{
    public class WarehouseSelectNumberPopup
    {
        public delegate void OnCancelEventDelegate(long _uniqueItemId, int _number);

        public delegate void OnCloseEventDelegate();

        public delegate void OnDecisionEventDelegate(long _uniqueItemId, int _number);

        /// <summary>
        /// Created by the first Show and reused by later ones until Destroy.
        /// </summary>
        private UIPopupWindow popupWindow;

        private WarehouseSelectNumberPopup.OnDecisionEventDelegate onDecisionEvent;

        private WarehouseSelectNumberPopup.OnCancelEventDelegate onCancelEvent;

        private WarehouseSelectNumberPopup.OnCloseEventDelegate onCloseEvent;

        /// <summary>
        /// The item the current prompt is for; its unique id is passed to the callbacks.
        /// </summary>
        private UniqueItemData itemData;

        public WarehouseSelectNumberPopup()
        {
            this.popupWindow = null;
            this.onDecisionEvent = null;
            this.onCancelEvent = null;
            this.onCloseEvent = null;
        }

        public void Show(UniqueItemData _item, int _stack, FieldMessageResource _message, UIManager _manager)
        {
            if (this.popupWindow == null)
            {
                this.popupWindow = UIPopupWindow.createNewPopupWindowForInputNumber(UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup), _message.fieldMessage.GetMessage(1629), _message.fieldMessage.GetMessage(1630), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
                _manager.instantiateAndAdd(this.popupWindow);
            }
            else
            {
                this.popupWindow.resume();
            }
            this.itemData = _item;
            // Input is limited to 1 through the stack passed in and starts at 1, so a stack of 5
            // allows 1 to 5.
            this.popupWindow.setInputedNumberLimit(1, _stack);
            this.popupWindow.getUIInputNumber().setTexts(string.Empty, string.Empty);
            this.popupWindow.getUIInputNumber().hideInputNumberButtons();
            this.popupWindow.setInputedNumber(1);
        }

        public void Update()
        {
            // Polls only while the popup is showing, so a suspended popup fires no callbacks.
            if (this.popupWindow != null && !this.popupWindow.getSuspendFlag() && !this.popupWindow.getSuspendedFlagWithOutClosing())
            {
                int inputNumberResult = this.popupWindow.getInputNumberResult();
                // -1 is treated as no answer yet; any other result closes the popup this frame.
                if (inputNumberResult != -1)
                {
                    if (inputNumberResult == 1)
                    {
                        int inputedNumber = this.popupWindow.getInputedNumber();
                        if (this.onDecisionEvent != null)
                        {
                            this.onDecisionEvent(this.itemData.uniqueId, inputedNumber);
                        }
                    }
                    else if (inputNumberResult == 0 && this.onCancelEvent != null)
                    {
                        // Cancel reports a quantity of 0.
                        this.onCancelEvent(this.itemData.uniqueId, 0);
                    }
                    // Suspending rather than destroying lets the next Show resume the same popup.
                    this.popupWindow.setSuspendImmediately();
                    if (this.onCloseEvent != null)
                    {
                        this.onCloseEvent();
                    }
                }
            }
        }

        public void Destroy()
        {
            if (this.popupWindow != null)
            {
                this.popupWindow.setDestroyImmediately();
                this.popupWindow = null;
            }
            this.itemData = null;
            this.onDecisionEvent = null;
            this.onCancelEvent = null;
            this.onCloseEvent = null;
        }

        public void SetOnDecisionEvent(WarehouseSelectNumberPopup.OnDecisionEventDelegate _event)
        {
            this.onDecisionEvent = _event;
        }

        public void SetOnCancelEvent(WarehouseSelectNumberPopup.OnCancelEventDelegate _event)
        {
            this.onCancelEvent = _event;
        }

        public void SetOnCloseEvent(WarehouseSelectNumberPopup.OnCloseEventDelegate _event)
        {
            this.onCloseEvent = _event;
        }
    }
}
