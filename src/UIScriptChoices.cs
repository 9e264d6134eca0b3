/*
 * Presents a choice prompt on the popup canvas layer in one of three forms: a button popup, a
 * scrolling list, or a number input. Callers first set the title, message and choices, then call
 * one of the show methods, which records the form in _mode. They then poll getResultNumber, which
 * yields -1 while nothing is decided, and getSuspendFlag, which turns true once the active window
 * has closed. Update must be called every frame so the list can react to its close button. Release
 * tears down every window and the observer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    public class UIScriptChoices : UIControllableObserverListner
    {
        /// <summary>
        /// Public so callers can set it: PopupOK or PopupNoYes set before showChoices adds the
        /// matching fixed buttons, and any other value becomes PopupSelect.
        /// </summary>
        public UIScriptChoices.SelectMode _mode;

        List<ChoiceData> choiceDataList;
        ChoiceData cancelChoiceData;

        string _titleText;
        string _messageText;
        string _buttonText;
        bool _buttonFlag;

        /// <summary>
        /// Holds the last chosen tag; 0 is also written by the list's close button, and -1 by a
        /// cancelled number input.
        /// </summary>
        int _choiceResult;

        FieldMessageResource _message;
        LegacyUICreator _uiCreator;

        public UIPopupWindow _uiChoicesPopup;
        public LegacyUIDirectDataList _uiChoicesList;

        private UIControllableObserver _uiObserver;
        private UICanvas _uiCanvas;

        public UIPopupWindow _inputNumber;

        /// <summary>
        /// Creates an observer on the popup canvas with this object as its listener and registers
        /// it with the UI manager at once, so control is enabled before anything is shown.
        /// </summary>
        public UIScriptChoices(FieldMessageResource message, LegacyUICreator uiCreator)
        {
            this._message = message;
            this._uiCreator = uiCreator;
            this.choiceDataList = new List<ChoiceData>();

            this._uiCanvas = UICanvasManager.getInstance().getCanvas((int)UICanvasManager.LAYER.POPUP);
            _uiObserver = new UIControllableObserver(_uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);
            _uiObserver.setEnableControl(true);
        }

        /// <summary>
        /// Reuses the popup once it exists. Adds the stored choices in order, then adds the cancel
        /// entry last with the cancel sound and binds the back key to that last button.
        /// </summary>
        void CreateAlertForChoices()
        {
            if (this._uiChoicesPopup == null)
            {
                this._uiChoicesPopup = UIPopupWindow.createNewPopupWindow(
                    this._uiCanvas, UIPopupWindow.POPUPWINDOW_TYPE.ONLINE_MESSAGE_AND_BUTTON);
                this._uiChoicesPopup.setColumnMax(1);
            }

            for (int i = 0; i < choiceDataList.Count; i++)
            {
                this._uiChoicesPopup.addCommand(choiceDataList[i].name, choiceDataList[i].tag);
            }
            if (cancelChoiceData != null)
            {
                this._uiChoicesPopup.addCommandWithSE(
                    cancelChoiceData.name, UIGlobal.BUTTON_NO_COLOR, cancelChoiceData.tag, (int)SoundManager.SEIndex.SYSTEM_CANCEL);
                this._uiChoicesPopup.setBackKeyLastButton();
            }
            
            this._uiChoicesPopup.setTitle(_titleText);
            this._uiChoicesPopup.setText(_messageText);
        }

        public void showChoices()
        {
            // Must be captured before CreateAlertForChoices creates the popup; afterwards it would
            // always be false and the popup would never be registered.
            bool is_first = this._uiChoicesPopup == null;
            this.CreateAlertForChoices();

            this._uiChoicesPopup.setColumnMax(1);
            this._uiChoicesPopup.setBottomCancel(false);

            if (_mode == SelectMode.PopupOK)
            {
                // The OK button returns tag 1; in PopupNoYes the no button returns 1 and the yes
                // button 2, so the same tag means different answers depending on the mode.
                this._uiChoicesPopup.addCommand(_message.commonMessage.GetMessage(101), UIGlobal.BUTTON_YES_COLOR, 1);
            }
            else if (_mode == SelectMode.PopupNoYes)
            {
                this._uiChoicesPopup.addCommandWithSE(_message.commonMessage.GetMessage(103),
                    UIGlobal.BUTTON_NO_COLOR, 1, (int)SoundManager.SEIndex.SYSTEM_CANCEL);
                this._uiChoicesPopup.addCommand(_message.commonMessage.GetMessage(102), UIGlobal.BUTTON_YES_COLOR, 2);
            }
            else
            {
                _mode = SelectMode.PopupSelect;
            }

            if (is_first)
            {
                UIGlobal.uiManager.instantiateAndAdd(this._uiChoicesPopup);
            }
        }

        /// <summary>
        /// Two-column variant with a bottom line and a bottom cancel. Unlike showChoices, it always
        /// sets PopupSelect2, adds no fixed buttons, and calls setSuspendAndResume after
        /// registration.
        /// </summary>
        public void ShowChoicesColumn2()
        {
            bool is_first = this._uiChoicesPopup == null;
            this.CreateAlertForChoices();

            this._uiChoicesPopup.setColumnMax(2);
            this._uiChoicesPopup.showBottomLine(true);
            this._uiChoicesPopup.setBottomCancel(true);

            if (is_first)
            {
                UIGlobal.uiManager.instantiateAndAdd(this._uiChoicesPopup);
            }

            this._uiChoicesPopup.setSuspendAndResume();
            _mode = SelectMode.PopupSelect2;
        }

        /// <summary>
        /// Builds the list from master choice data for the given id, dropping entries whose
        /// requireProgress exceeds progress. allIndex counts only the kept entries: with
        /// requirements 0, 5, 2 and progress 3, the first and third are shown with allIndex 0 and
        /// 1.
        /// </summary>
        public void ShowListChoicesFromMaster(int id, int progress, MasterDatas masterDatas)
        {
            var tmp = masterDatas.masterChoiceData.GetListById(id);

            // The back button is enabled only when the list is first created here; a list first
            // created by ShowListSelect is reused without setting it.
            if (_uiChoicesList == null)
            {
                _uiChoicesList = new LegacyUIDirectDataList(_uiCanvas, _message, masterDatas, _uiCreator);
                _uiChoicesList.SetFilterButtonActive(false);
                _uiChoicesList.SetSortButtonActive(false);
                _uiChoicesList.pointerUpNumberCallBack = this.OnPointerUpChoiceList;
                _uiChoicesList.SetBackButtonActive(true);
            }

            LocateChoicesList();

            _uiChoicesList.SetTitle(_titleText);
            _uiChoicesList.SetBottomText(_messageText);
            _uiChoicesList.returnType = LegacyUIDirectDataList.ReturnType.Tag;

            List<UIDirectData> director = new List<UIDirectData>();
            int cnt = 0;
            for (int i = 0; i < tmp.Count; i++)
            {
                if (tmp[i].requireProgress > progress)
                {
                    continue;
                }

                UIDirectData ud = new UIDirectData();

                ud.title = tmp[i].name;
                ud.tag = tmp[i].tag;
                ud.desc = tmp[i].description;
                ud.allIndex = cnt;
                ud.buttonText = tmp[i].buttonName;

                // An empty button name hides the entry's button; any other text shows it.
                if (ud.buttonText == string.Empty)
                {
                    ud.buttonFlag = false;
                }
                else
                {
                    ud.buttonFlag = true;
                }

                director.Add(ud);
                cnt++;
            }

            _uiChoicesList.UpdateData(director);
            _uiChoicesList.StartOpenAnimation();

            _mode = SelectMode.ListSelect;
        }

        /// <summary>
        /// Lists the stored choices with their tags, then the cancel entry last with allIndex equal
        /// to the choice count; three choices plus cancel give allIndex 0 to 3. The shared button
        /// text goes on every normal choice once setButtonText has been called, but never on the
        /// cancel entry.
        /// </summary>
        public void ShowListSelect(MasterDatas masterDatas)
        {
            if (_uiChoicesList == null)
            {
                _uiChoicesList = new LegacyUIDirectDataList(_uiCanvas, _message, masterDatas, _uiCreator);
                _uiChoicesList.SetFilterButtonActive(false);
                _uiChoicesList.SetSortButtonActive(false);
                _uiChoicesList.pointerUpNumberCallBack = this.OnPointerUpChoiceList;
            }

            LocateChoicesList();

            _uiChoicesList.SetTitle(_titleText);
            _uiChoicesList.SetBottomText(_messageText);
            _uiChoicesList.returnType = LegacyUIDirectDataList.ReturnType.Tag;

            List<UIDirectData> director = new List<UIDirectData>();

            for (int i = 0; i < choiceDataList.Count; i++)
            {
                UIDirectData ud = new UIDirectData();

                ud.title = choiceDataList[i].name;
                ud.tag = choiceDataList[i].tag;
                ud.desc = string.Empty;

                ud.allIndex = i;
                if (_buttonFlag)
                {
                    ud.buttonText = _buttonText;
                    ud.buttonFlag = true;
                }
                
                director.Add(ud);
            }

            //キャンセルが存在した場合
            if (cancelChoiceData != null)
            {
                UIDirectData ud = new UIDirectData();
                ud.title = cancelChoiceData.name;
                ud.tag = cancelChoiceData.tag;
                ud.desc = string.Empty;
                ud.allIndex = choiceDataList.Count;

                director.Add(ud);
            }

            _uiChoicesList.UpdateData(director);
            _uiChoicesList.StartOpenAnimation();

            _mode = SelectMode.ListSelect;
        }

        //ポジションを計算しセットする
        public void LocateChoicesList()
        {
            if(_uiChoicesList == null)
            {
                return;
            }

            // Passes half the canvas size; a 1280 by 720 canvas gives (640, 360). Runs again when
            // the screen size changes.
            float x = _uiCanvas.getWidth() / 2;
            float y = _uiCanvas.getHeight() / 2;
            _uiChoicesList.SetPosition(x, y);
        }

        /// <summary>
        /// The list returns tags, so the chosen tag becomes the result. getSuspendFlag reports true
        /// once the closing list is inactive.
        /// </summary>
        private void OnPointerUpChoiceList(int tag)
        {
            _choiceResult = tag;
            SoundManager.PlaySE((int)SoundManager.SEIndex.COMMON_CURSOR_DECIDE);
            _uiChoicesList.StartCloseAnimation();
        }

        /// <summary>
        /// Creates the number popup once but registers it with the UI manager on every call. The
        /// title and message are applied and then cleared, so a later prompt needs them set again.
        /// The input starts at min and is limited to min..max.
        /// </summary>
        public void ShowNumberSelect(int min, int max)
        {
            if(_inputNumber == null)
            {
                _inputNumber = UIPopupWindow.createNewPopupWindowForInputNumber(
                    _uiCanvas,
                    _titleText, string.Empty, _message.commonMessage.GetMessage(105), _message.commonMessage.GetMessage(101));
            }

            _inputNumber.setTitle( _titleText);
            _inputNumber.setText(_messageText);

            _titleText = string.Empty;
            _messageText = string.Empty;

            UIGlobal.uiManager.instantiateAndAdd(this._inputNumber);
            _inputNumber.setInputedNumberLimit(min, max);
            _inputNumber.setInputedNumber(min);
            _mode = SelectMode.NumberSelect;
        }

        public void setTitle(string _str) { this._titleText = _str; }
        public void setMessage(string _str) { this._messageText = _str; }
        /// <summary>
        /// Nothing in this class clears _buttonFlag, so the button stays on for every later
        /// ShowListSelect.
        /// </summary>
        public void setButtonText(string _str) 
        {
            _buttonFlag = true;
            this._buttonText = _str;
        }

        public void addCancelCommand(string _str, int buttonTag)
        {
            cancelChoiceData = new ChoiceData();
            cancelChoiceData.name = _str;
            cancelChoiceData.tag = buttonTag;
        }

        public void addCommand(string _str, int buttonTag)
        {
            ChoiceData choices = new ChoiceData();
            choices.name = _str;
            choices.tag = buttonTag;

            // Release sets the list to null, so adding a choice after Release starts a new list.
            if (this.choiceDataList == null)
            {
                this.choiceDataList = new List<ChoiceData>();
                this.choiceDataList.Clear();
            }

            this.choiceDataList.Add(choices);
        }

        /// <summary>
        /// Each member is destroyed and nulled, so a second call does nothing; neither _mode nor
        /// the stored result is reset.
        /// </summary>
        public void Release()
        {
            if(_uiChoicesList != null)
            {
                _uiChoicesList.Destroy();
                _uiChoicesList = null;
            }

            if(_uiObserver != null)
            {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }

            if (this.choiceDataList != null)
            {
                this.choiceDataList.Clear();
                this.choiceDataList = null;
            }
            if(cancelChoiceData != null)
            {
                cancelChoiceData = null;
            }
            if (_inputNumber != null)
            {
                _inputNumber.setDestroyImmediately();
                _inputNumber = null;
            }
            if (this._uiChoicesPopup != null)
            {
                this._uiChoicesPopup.setDestroyImmediately();
                this._uiChoicesPopup = null;
            }
        }

        public int getResultNumber()
        {
            switch (_mode)
            {
                case SelectMode.NumberSelect:
                    {
                        int res = this._inputNumber.getInputNumberResult();
                        // Result 1 means confirmed and yields the entered number. Result 0 means
                        // cancelled and yields -1, the same value as still pending, so
                        // getSuspendFlag is needed to tell the two apart.
                        if (res == 1)
                        {
                            _choiceResult = this._inputNumber.getUIInputNumber().getResultNumber();
                            this._inputNumber.setSuspendImmediately();
                        }
                        else if (res == 0)
                        {
                            _choiceResult = -1;
                            this._inputNumber.setSuspendImmediately();
                        }
                        else
                        {
                            return -1;
                        }
                        return _choiceResult;
                    }
                // There is no pending check here: the value is the chosen tag, or 0 after the
                // close button, only once the list has closed; before that it is whatever was
                // stored last.
                case SelectMode.ListSelect:
                    return _choiceResult;
                case SelectMode.PopupSelect:
                case SelectMode.PopupSelect2:
                case SelectMode.PopupOK:
                case SelectMode.PopupNoYes:
                    {
                        // getResult gives a button index, or -1 while the popup is open; the index
                        // is mapped to that button's tag before the popup is suspended.
                        int res = _uiChoicesPopup.getResult();
                        if (res != -1)
                        {
                            _choiceResult = _uiChoicesPopup.getButton(res).buttonTag;
                            _uiChoicesPopup.setSuspendImmediately();
                            return _choiceResult;
                        }
                        return -1;
                    }
                // None and any other unlisted mode report -1.
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The close button sets the result to 0, plays the cancel sound and starts the close
        /// animation, so this must run every frame while a list is shown.
        /// </summary>
        public void Update()
        {
            if(_uiChoicesList != null)
            {
                _uiChoicesList.Update();

                //メニュー内の閉じるボタンが押されたかどうか
                //ここでコマンド解除と閉じるアニメーションを開始する
                if (_uiChoicesList.GetPushedFlagCloseButton())
                {
                    SoundManager.PlaySE((int)SoundManager.SEIndex.SYSTEM_CANCEL);
                    _choiceResult = 0;
                    _uiChoicesList.StartCloseAnimation();
                }
            }
        }

        /// <summary>
        /// True when the current mode's window is absent, suspended or inactive; for None it is
        /// always true, so a caller waiting on it will not block.
        /// </summary>
        public bool getSuspendFlag()
        {
            switch (_mode)
            {
                case SelectMode.NumberSelect:
                    if (_inputNumber != null)
                    {
                        if (!_inputNumber.getSuspendFlag())
                            return false;
                    }
                    break;
                case SelectMode.ListSelect:
                    if (_uiChoicesList != null)
                    {
                        if (_uiChoicesList.IsActive())
                            return false;
                    }
                    break;
                case SelectMode.PopupSelect:
                case SelectMode.PopupSelect2:
                case SelectMode.PopupOK:
                case SelectMode.PopupNoYes:
                    {
                        if (_uiChoicesPopup != null)
                        {
                            if (!_uiChoicesPopup.getSuspendFlag())
                                return false;
                        }
                        break;
                    }
            }

            return true;
        }

        public void CalledChangedScreenSize()
        {
            LocateChoicesList();
        }

        /// <summary>
        /// Forwards the enable state to the list only; the popups and the number input are not
        /// touched here.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            if (_uiChoicesList != null)
            {
                _uiChoicesList.SetEnableControl(enable);
            }
        }

		/// <summary>
		/// None is the default value, so _mode stays None until a show method or a caller sets it.
		/// </summary>
		public enum SelectMode {
            None,
            PopupSelect,
            PopupSelect2,
            ListSelect,
            NumberSelect,
            PopupOK,
            PopupNoYes
        }
    }
}
