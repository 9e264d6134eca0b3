/*
 * Drives a two-button blackjack menu anchored bottom right, whose buttons mean different things in
 * each MenuMode. SetMenuMode moves the panel, relabels the buttons and swaps their images and text
 * colours. Update, called each frame, turns a button press into a ButtonID, which GetResult
 * returns until the next Update. ButtonID values are laid out two per mode, so the mode number
 * alone picks the result.
 */
namespace Briletro
{
    /// <summary>
    /// ブラックジャックのメインメニュー
    /// </summary>
    public class LegacyUIBlackjackMainMenu
    {
        /// <summary>
        /// The right button yields mode*2 and the left button mode*2+1: Bet gives Start or Cancel,
        /// Game gives Stand or Hit, and Result gives Again or ChangeBet.
        /// </summary>
        public enum ButtonID
        {
            None = -1,
            Start = 0,
            Cancel = 1,
            Stand = 2,
            Hit = 3,
            Again = 4,     // もう一度
            ChangeBet = 5, // 掛け金を変える
            /// <summary>
            /// Shares the value 0 with Start, so a switch on ButtonID can have a case for only one
            /// of the two names.
            /// </summary>
            Bet = Start,   // Bet mode's right button places the bet
        }

        /// <summary>
        /// The default values 0, 1 and 2 feed the mode*2 arithmetic in Update, so adding or
        /// reordering modes shifts every result.
        /// </summary>
        public enum MenuMode
        {
            Bet,
            Game,
            Result,
        }

        /// <summary>
        /// Panel width; the panel is 200 by 96 (ButtonHeight+32), and this value is also reused as
        /// a portrait y offset in LocateObjects.
        /// </summary>
        private const float BetModeMenuWidth = 200.0f;

        private const float ButtonWidth = 180.0f;
        private const float ButtonHeight = 64.0f;

        private LegacyUIAnimationObjectNew _animObject;
        private LegacyUIRawImageButton _rightButton;
        private LegacyUIRawImageButton _leftButton;
        private UICanvas _uiCanvas;
        private LegacyUICreator _uiCreator;
        private FieldMessageResource _message;
        /// <summary>
        /// Holds only what the latest Update saw; it is reset to None at the start of each Update.
        /// </summary>
        private ButtonID _result;
        private MenuMode _mode;

        public LegacyUIBlackjackMainMenu(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
        {
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
            _message = message;
            _mode = MenuMode.Bet;

            CreateObjects();
            LocateObjects();
            // Labels are applied here and images inside CreateObjects, because SetMenuMode would
            // return early while the mode is already Bet.
            SetButtonTextByMenuMode();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            _result = ButtonID.None;

            // A hidden menu always reports None.
            if (!_animObject.IsActive())
            {
                return;
            }

            // Right is checked first, so if both flags are set the right button wins. Example: in
            // Game mode (1) a right press gives 2, which is Stand.
            if (_rightButton.GetPushedFlag())
            {
                _result = (ButtonID)((int)_mode * 2);
            }
            else if (_leftButton.GetPushedFlag())
            {
                _result = (ButtonID)((int)_mode * 2 + 1);
            }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Destroy()
        {
            if (_animObject != null)
            {
                _animObject.Destroy();
                _animObject = null;
            }
        }

        /// <summary>
        /// ベットのメニューの表示状態を設定する
        /// </summary>
        public void SetVisiable(bool b)
        {
            // Pushed flags are cleared only on a real visibility change, so a press made before
            // hiding is not reported when the menu is shown again.
            if (_animObject.gameObject.activeSelf != b)
            {
                _animObject.SetActive(b);
                _rightButton.ClearPushedStatus();
                _leftButton.ClearPushedStatus();
            }
        }

        /// <summary>
        /// コントロールの回復
        /// </summary>
        public void SetEnableControl(bool b)
        {
            // Enables or disables both buttons together, including their colour.
            _leftButton.SetEnableControlAndColor(b);
            _rightButton.SetEnableControlAndColor(b);
        }

        /// <summary>
        /// ベットモードのメニューの状態を設定する
        /// </summary>
        public void SetMenuMode(MenuMode mode)
        {
            // An unchanged mode leaves pushed flags, layout and labels as they are.
            if (_mode == mode)
            {
                return;
            }

            _mode = mode;

            // Clearing the flags stops a press made under the old mode from being read as the new
            // mode's button.
            _rightButton.ClearPushedStatus();
            _leftButton.ClearPushedStatus();

            LocateObjects();
            SetButtonTextByMenuMode();
            SetButtonUVByMenuMode();
        }

        public ButtonID GetResult()
        {
            return _result;
        }

        /// <summary>
        /// オブジェクト作成
        /// </summary>
        private void CreateObjects()
        {
            _animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, string.Empty);
            _animObject.SetAnchor(RectTransformAnchor.BottomRight);
            _animObject.SetActive(true);
            _animObject.SetSize(BetModeMenuWidth, ButtonHeight + 32);
            var parent = _animObject.GetTransform();

            UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());

            _rightButton = new LegacyUIRawImageButton(_uiCreator);
            _rightButton.SetParent(parent);
            _rightButton.SetAnchor(RectTransformAnchor.Right);
            _rightButton.baseImage.SetImage(resource);
            // These UVs are replaced at the end of this method by SetButtonUVByMenuMode for Bet
            // mode.
            _rightButton.baseImage.SetUVPixel(624, 352, 56, 48);
            _rightButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
            _rightButton.SetSize(ButtonWidth, ButtonHeight);
            _rightButton.SetColliderSize(ButtonWidth, ButtonHeight);
            _rightButton.SetFontSize(32);
            _rightButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);

            _leftButton = new LegacyUIRawImageButton(_uiCreator);
            _leftButton.SetParent(parent);
            _leftButton.SetAnchor(RectTransformAnchor.Left);
            _leftButton.baseImage.SetImage(resource);
            _leftButton.baseImage.SetUVPixel(512, 352, 56, 48);
            _leftButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
            _leftButton.SetSize(ButtonWidth, ButtonHeight);
            _leftButton.SetColliderSize(ButtonWidth, ButtonHeight);
            _leftButton.SetFontSize(32);
            _leftButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);

            // SetMenuMode(Bet) would return early on an unchanged mode, so the Bet images are
            // applied directly here.
            _mode = MenuMode.Bet;
            SetButtonUVByMenuMode();
        }

        /// <summary>
        /// オブジェクトの配置
        /// </summary>
        public void LocateObjects()
        {
            // Landscape puts the buttons side by side with right and left anchors; portrait stacks
            // them with top and bottom anchors.
            if (Hardware.IsLandscape())
            {
                _rightButton.SetAnchor(RectTransformAnchor.Right);
                _leftButton.SetAnchor(RectTransformAnchor.Left);
            }
            else
            {
                _rightButton.SetAnchor(RectTransformAnchor.Top);
                _leftButton.SetAnchor(RectTransformAnchor.Bottom);
            }

            // Right-edge value of the canvas coordinates; every x position below is shifted left
            // by it.
            float winRightOffset = _uiCanvas.getCoords().getRightX();

            if (Hardware.IsLandscape())
            {
                switch (_mode)
                {
                    case MenuMode.Bet:
                        // In landscape, x is -240 minus the right offset for every mode; y is 180
                        // for Bet and 100 (64+36) for Game and Result.
                        _animObject.SetPosition(-(40.0f + 200.0f) - winRightOffset, ButtonWidth);
                        break;
                    case MenuMode.Game:
                        _animObject.SetPosition(-(40.0f + 200.0f) - winRightOffset, ButtonHeight + 36);
                        break;
                    case MenuMode.Result:
                        _animObject.SetPosition(-(40.0f + 200.0f) - winRightOffset, ButtonHeight + 36);
                        break;
                }
            }
            else
            {
                // Portrait measures y from the canvas bottom: Bet sits 512 (64*8) above it, while
                // Game and Result sit 200 above it.
                float winBottomOffset = _uiCanvas.getCoords().getBottomY();

                switch (_mode)
                {
                    case MenuMode.Bet:
                        // Bet uses x of -100 here, against -128 for the other two modes.
                        _animObject.SetPosition(-(68.0f + 32.0f) - winRightOffset, winBottomOffset + ButtonHeight * 8);
                        break;
                    case MenuMode.Game:
                        _animObject.SetPosition(-(96.0f + 32.0f) - winRightOffset, winBottomOffset + BetModeMenuWidth);
                        break;
                    case MenuMode.Result:
                        _animObject.SetPosition(-(96.0f + 32.0f) - winRightOffset, winBottomOffset + BetModeMenuWidth);
                        break;
                }
            }
        }

        /// <summary>
        /// モードによってボタンのテキストを変更する
        /// </summary>
        private void SetButtonTextByMenuMode()
        {
            // Each mode sets both labels from the casino message table; in Game and Result the
            // right button shows the NEGATIVE message and the left the POSITIVE one, the reverse
            // of Bet.
            switch (_mode)
            {
                case MenuMode.Bet:
                    _rightButton.SetText(_message.casinoMessage.GetMessage(CasinoMsgNo.BLACKJACK_BUTTON_BET_POSITIVE));
                    _leftButton.SetText(_message.casinoMessage.GetMessage(CasinoMsgNo.BLACKJACK_BUTTON_BET_NEGATIVE));
                    break;
                case MenuMode.Game:
                    _rightButton.SetText(_message.casinoMessage.GetMessage(CasinoMsgNo.BLACKJACK_BUTTON_GAME_NEGATIVE));
                    _leftButton.SetText(_message.casinoMessage.GetMessage(CasinoMsgNo.BLACKJACK_BUTTON_GAME_POSITIVE));
                    break;
                case MenuMode.Result:
                    _rightButton.SetText(_message.casinoMessage.GetMessage(CasinoMsgNo.BLACKJACK_BUTTON_RESULT_NEGATIVE));
                    _leftButton.SetText(_message.casinoMessage.GetMessage(CasinoMsgNo.BLACKJACK_BUTTON_RESULT_POSITIVE));
                    break;
            }
        }

        /// <summary>
        /// ベットモードのメニューのUVを設定する
        /// </summary>
        private void SetButtonUVByMenuMode()
        {
            // Bet uses its own pair of button images with white, outlined text; Game and Result
            // share the images set in CreateObjects with black text and no outline.
            switch (_mode)
            {
                case MenuMode.Bet:
                    _rightButton.baseImage.SetUVPixel(584, 400, 56, 48);
                    _leftButton.baseImage.SetUVPixel(640, 400, 56, 48);
                    _rightButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
                    _rightButton.SetTextOutlineEnabled(true);
                    _rightButton.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
                    _leftButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
                    _leftButton.SetTextOutlineEnabled(true);
                    _leftButton.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
                    break;
                case MenuMode.Game:
                    _rightButton.baseImage.SetUVPixel(624, 352, 56, 48);
                    _leftButton.baseImage.SetUVPixel(512, 352, 56, 48);
                    _rightButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
                    // The outline is switched off explicitly, since Bet mode turns it on and it
                    // would otherwise remain.
                    _rightButton.SetTextOutlineEnabled(false);
                    _leftButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
                    _leftButton.SetTextOutlineEnabled(false);
                    break;
                case MenuMode.Result:
                    _rightButton.baseImage.SetUVPixel(624, 352, 56, 48);
                    _leftButton.baseImage.SetUVPixel(512, 352, 56, 48);
                    _rightButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
                    _rightButton.SetTextOutlineEnabled(false);
                    _leftButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
                    _leftButton.SetTextOutlineEnabled(false);
                    break;
            }
        }
    }
}
