/*
 * Builds and runs an overlay for picking a four-digit number: a half-transparent backdrop, a
 * ticket panel that slides in and holds one marker per row plus a 4 by 10 grid of digit cells, and
 * back and decide buttons. Call Load, poll IsLoadEnd, then call LoadEnd so the ticket texture
 * reaches every image before the panel is opened. Taps anywhere on the canvas reach OnTap through
 * a full-canvas gesture area, and OnTap hit-tests the grid to set or toggle one digit per row. The
 * _number array holds the chosen digit of each row, and the orange or white colour of each cell is
 * kept in step with it. Callers poll the button flags, GetIsSelectedAllNumbers and GetNumbers, and
 * finish with Destroy.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class LegacyUINumbersTicket
    {
        private UICanvas _uiCanvas;

        // アニメーションオブジェクト
        private LegacyUIAnimationObjectNew _animationObject;

        // データ
        private byte InvalidNumber = 10;

        // 背景
        private LegacyUIRawImage _back;

        // チケット画像
        private IResource _ticketResource;
        private LegacyUIRawImage _ticket;
        /// <summary>
        /// One marker image per row, four in all, matching the four entries of _number and the four
        /// rows of the grid.
        /// </summary>
        private LegacyUIRawImage[] _ticketNumber;

        // 引いた数字の描画用
        private LegacyUIRawImage[] _ticketSelectNumber;

        // 決定/キャンセルボタン
        private LegacyUIRawImageButton _cancelButton;
        private LegacyUIRawImageButton _decideButton;

        // 各プラットフォームにおけるジェスチャー
        private TicketGesture _gesture;

        // 大きさ
        public int Width = 1024;
        public int Height = 568;

        // 選択した数字
        private byte[] _number = new byte[4];

        /*
         * 生成
         */
        public LegacyUINumbersTicket(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message)
        {
            _uiCanvas = uiCanvas;

            // ジェスチャーのための入力領域
            _gesture = new TicketGesture(_uiCanvas, uiCreator);
            // Wiring the callback here sends every tap recognised by the gesture area into OnTap,
            // which does the grid hit test.
            _gesture.tapCallBack = OnTap;

            // 背景 
            _back = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _back.SetParent(_uiCanvas.canvasTransform);
            _back.SetAnchor(RectTransformAnchor.Full);
            _back.SetSize(0.0f, 0.0f);
            _back.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.5f));
            _back.SetActive(false);

            // アニメーションオブジェクトの生成・初期化
            _animationObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "Ticket");
            _animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
            _animationObject.SetAnchor(RectTransformAnchor.Right);
            _animationObject.SetActive(false);
            _animationObject.SetSize(Width, Height);

            // 画面外に配置
            float longSideLength = _uiCanvas.getWidth();
            // The panel is anchored right and shifted left by half of the canvas width minus 170;
            // for a canvas 1136 wide that gives -(1136 - 170) * 0.5 = -483. LocateObjects repeats
            // this when the canvas changes size.
            _animationObject.SetPosition(-(longSideLength - 170.0f) * 0.5f, 0.0f);

            // 親オブジェクトを取得しておく
            RectTransform animationTrans = _animationObject.GetTransform();

            // チケット 
            _ticket = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _ticket.SetParent(animationTrans);
            _ticket.SetAnchor(RectTransformAnchor.Center);
            _ticket.SetSize(Width, Height);
            _ticket.SetPosition(0.0f, 0.0f);
            _ticket.SetImageForDefaultMaterial(null);
            _ticketNumber = new LegacyUIRawImage[4];
            for (int i = 0; i < _ticketNumber.Length; ++i)
            {
                _ticketNumber[i] = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
                _ticketNumber[i].SetParent(animationTrans);
                _ticketNumber[i].SetAnchor(RectTransformAnchor.Left | RectTransformAnchor.Top);
                _ticketNumber[i].SetSize(100.0f, 100.0f);
                // Markers sit in a column at x 65, and each row is 120 lower than the one before:
                // row 0 at y -90, row 3 at y -450, the same rows the grid uses.
                _ticketNumber[i].SetPosition(65.0f, -(90 + 120 * i));
                _ticketNumber[i].SetImageForDefaultMaterial(null);
            }
            // Cell index = row * 10 + digit. For example, index 23 is row 2, digit 3, placed at x
            // = 172 + 3 * 90 = 442 and y = -(90 + 2 * 120) = -330. OnTap, Clear and LoadEnd all
            // rely on this layout.
            _ticketSelectNumber = new LegacyUIRawImage[4 * 10];
            for (int i = 0; i < _ticketSelectNumber.Length; ++i)
            {
                _ticketSelectNumber[i] = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
                _ticketSelectNumber[i].SetParent(animationTrans);
                _ticketSelectNumber[i].SetAnchor(RectTransformAnchor.Left | RectTransformAnchor.Top);
                _ticketSelectNumber[i].SetSize(80.0f, 80.0f);
                _ticketSelectNumber[i].SetPosition(172 + (i % 10) * 90, -(90 + (i / 10) * 120));
                _ticketSelectNumber[i].SetImageForDefaultMaterial(null);
            }

            // 確定ボタンとキャンセルボタン
            UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
            _cancelButton = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _cancelButton.SetParent(_uiCanvas.canvasTransform);
            _cancelButton.SetAnchor(RectTransformAnchor.Right | RectTransformAnchor.Bottom);
            _cancelButton.baseImage.SetImage(commonTexture);
            _cancelButton.baseImage.SetUVPixel(512, 88, 56, 56);
            _cancelButton.baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            _cancelButton.SetText(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_TICKET_BACK));
            _cancelButton.SetSize(92.0f, 56.0f);
            _cancelButton.SetColliderSize(92.0f, 56.0f);
            _cancelButton.SetPosition(-180.0f, 56.0f);
            _cancelButton.SetActive(false);
            _decideButton = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _decideButton.SetParent(_uiCanvas.canvasTransform);
            _decideButton.SetAnchor(RectTransformAnchor.Right | RectTransformAnchor.Bottom);
            _decideButton.baseImage.SetImage(commonTexture);
            _decideButton.baseImage.SetUVPixel(512, 88, 56, 56);
            _decideButton.baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            _decideButton.SetText(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_TICKET_DECIDE));
            _decideButton.SetSize(92.0f, 56.0f);
            _decideButton.SetColliderSize(92.0f, 56.0f);
            // Offsets are from the bottom-right corner: back at -180 and decide at -80, so with
            // widths of 92 there is a gap of 8 and decide sits on the right.
            _decideButton.SetPosition(-80.0f, 56.0f);
            _decideButton.SetActive(false);

            // 選択した数字
            for (int i = 0; i < _number.Length; ++i)
            {
                // Every row starts unchosen, so GetIsSelectedAllNumbers is false until the player
                // fills all four rows.
                _number[i] = InvalidNumber;
            }
        }

        /*
         * 廃棄
         */
        public void Destroy()
        {
            // Each part is released only when still held and is then set to null, so a second call
            // to Destroy skips what is already gone.
            if (_back != null)
            {
                _back.Destroy();
                _back = null;
            }
            if (_animationObject != null)
            {
                _animationObject.Destroy();
                _animationObject = null;
            }
            if (_cancelButton != null)
            {
                _cancelButton.Destroy();
                _cancelButton = null;
            }
            if (_decideButton != null)
            {
                _decideButton.Destroy();
                _decideButton = null;
            }
            if (_ticketResource != null)
            {
                ResourceManager.Unload(_ticketResource);
                _ticketResource = null;
            }
            if (_gesture != null)
            {
                // Input is turned off before the gesture area is destroyed, so no further tap
                // reaches OnTap.
                _gesture.SetEnableControl(false);
                _gesture.Destroy();
                _gesture = null;
            }
        }

        /*
         * ロード開始
         */
        public void Load()
        {
            // チケットリソースのロード
            if (_ticketResource == null)
            {
                // Loads only when nothing is held, so calling Load again does not start a second
                // load; Destroy unloads the resource and clears the field.
                _ticketResource = ResourceManager.Load("ui/numbers_1");
            }
        }

        /*
         * ロード完了?
         */
        public bool IsLoadEnd()
        {
            // Load must have run first, because the resource is used here without a null check.
            if (_ticketResource.IsReady() == false)
            {
                return false;
            }
            return true;
        }

        /*
         * ロード成功後
         */
        public void LoadEnd()
        {
            // One texture serves the ticket, the row markers and the grid cells, each drawing a
            // different pixel rectangle from it. Call this only after IsLoadEnd returns true.
            UnityEngine.Object texture = _ticketResource.GetResource();
            _ticket.SetImage(texture);
            _ticket.SetUVPixel(0, 0, 512, 284);
            for (int i = 0; i < _ticketNumber.Length; ++i)
            {
                _ticketNumber[i].SetImage(texture);
                _ticketNumber[i].SetUVPixel(7, 293, 56, 59);
            }
            for (int i = 0; i < _ticketSelectNumber.Length; ++i)
            {
                _ticketSelectNumber[i].SetImage(texture);
                _ticketSelectNumber[i].SetUVPixel(94, 312, 35, 26);
            }
        }

        /*
         * 配置アップデート
         */
        public void LocateObjects()
        {
            // Resizes the gesture area to the current canvas so taps over the whole screen are
            // still caught after a size or orientation change.
            _gesture.Resize();

            // 画面外に配置
            float longSideLength = _uiCanvas.getWidth();
            _animationObject.SetPosition(-(longSideLength - 170.0f) * 0.5f, 0.0f);

            if (Hardware.IsLandscape())
            {
                _animationObject.GetTransform().localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

            }
            else
            {
                // In portrait the panel is turned 90 degrees about the z axis.
                _animationObject.GetTransform().localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
            }
        }

        /*
         * 入力可能フラグを設定する
         */
        public void SetEnableControl(bool b)
        {
            // Input on the gesture area and on both buttons is switched together, so the grid and
            // the buttons are never in different states.
            _gesture.SetEnableControl(b);
            _cancelButton.SetEnableControl(b);
            _decideButton.SetEnableControl(b);
        }

        /*
         * ボタンを押したか
         */
        public bool GetCancelButtonPushed()
        {
            return _cancelButton.GetPushedFlag();
        }
        public bool GetDecideButtonPushed()
        {
            return _decideButton.GetPushedFlag();
        }

        /*
         * 数字を選択し切ったか
         */
        public bool GetIsSelectedAllNumbers()
        {
            // Stops at the first unchosen row; for example {4, 10, 7, 2} returns false at row 1.
            bool ret = true;
            for (int i = 0; i < _number.Length; ++i)
            {
                if (_number[i] == InvalidNumber)
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /*
         * 数字を取得する
         */
        public byte[] GetNumbers()
        {
            // Returns the array itself, not a copy, so a caller holding it sees later changes,
            // including the reset to 10 done by Clear in StartCloseAnimation.
            return _number;
        }

        /*
         * 数字をクリアする
         */
        public void Clear()
        {
            for (int i = 0; i < _number.Length; ++i)
            {
                if (_number[i] != InvalidNumber)
                {
                    // Only the chosen cell of each row is orange, so only that cell needs to be
                    // turned back to white; a row holding 6 in row 2 resets cell 26.
                    int j = i * 10 + _number[i];
                    _ticketSelectNumber[j].SetColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
                    _number[i] = InvalidNumber;
                }
            }
        }
        private void OnTap(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
        {
            Camera camera = _uiCanvas.getWorldCamera();
            for (int i = 0; i < _ticketSelectNumber.Length; ++i)
            {
                // Each cell is tested against the tap position using the canvas world camera, and
                // the loop ends at the first cell hit.
                if (_ticketSelectNumber[i].GetRectTransform().RectangleContainsScreenPoint(e.position, camera))
                {
                    // The row comes from i / 10 and the digit from i % 10. For example, with row 1
                    // holding 4, a tap on cell 17 sets row 1 to 7, turns cell 14 white and cell 17
                    // orange; a second tap on 17 clears the row back to 10.
                    int n = (i % 10);
                    int digit = (i / 10);
                    // 同じ数字が入っていたら取り消し
                    if (_number[digit] == n)
                    {
                        _number[digit] = InvalidNumber;
                        _ticketSelectNumber[i].SetColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
                    }
                    else
                    {
                        byte oldNumber = _number[digit];
                        if (oldNumber != InvalidNumber)
                        {
                            int oldIndex = digit * 10 + oldNumber;
                            _ticketSelectNumber[oldIndex].SetColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
                        }
                        _number[digit] = (byte)n;
                        int index = digit * 10 + _number[digit];
                        _ticketSelectNumber[index].SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
                    }
                    break;
                }
            }
        }

        /*
		 * オープンアニメーションを開始する
		 */
        public void StartOpenAnimation()
        {
            SetEnableControl(true);
            _back.SetActive(true);
            _decideButton.SetActive(true);
            _cancelButton.SetActive(true);
            // Clearing before the slide-in makes every cell start white with no digit chosen.
            Clear();
            _animationObject.StartOpenAnimation();
        }

        /*
         * クローズアニメーションを開始する
         */
        public void StartCloseAnimation()
        {
            SetEnableControl(false);
            _back.SetActive(false);
            _decideButton.SetActive(false);
            _cancelButton.SetActive(false);
            // Clearing again on close means the next open, and any later reads of GetNumbers,
            // start from an unchosen ticket.
            Clear();
            _animationObject.StartCloseAnimation();
        }

        /*
		 * アニメーション中か？
		 */
        public bool IsAnimation()
        {
            return _animationObject.IsAnimation();
        }

        // ジェスチャー用のクラス
        class TicketGesture
        {
            /// <summary>
            /// Wraps a recognizer and its gesture view; the outer class supplies tapCallBack and
            /// handles only taps.
            /// </summary>
            private LegacyUIGestureRecognizer _gesture = new LegacyUIGestureRecognizer();
            public LegacyUIGestureRecognizer.TapCallback tapCallBack;
            LegacyUIView _gestureArea;
            private UICanvas _uiCanvas;
            public TicketGesture(UICanvas uiCanvas, LegacyUICreator uiCreator)
            {
                // 入力領域取得
                _uiCanvas = uiCanvas;
                _gestureArea = uiCreator.CreateGestureView(_uiCanvas.canvasTransform, _gesture);

                // ジェスチャーを送るやつ
                _gesture.tap = OnTap;
                // Hold is disabled and the swipe velocity threshold is set to 9999, leaving tap as
                // the gesture the outer class listens for.
                _gesture.SetHoldEnabled(false);
                _gesture.SetMinSwipeVelocity(9999.0f);

                // リサイズ
                Resize();
            }
            public void Destroy()
            {
                if (_gestureArea != null)
                {
                    // The gesture area is destroyed at once, and the field is then cleared so a
                    // repeated Destroy does nothing.
                    UnityEngine.Object.DestroyImmediate(_gestureArea.gameObject);
                    _gestureArea = null;
                }
            }
            public void Resize()
            {
                // The collider is made as wide and as tall as the canvas, so a tap anywhere on the
                // canvas reaches the recognizer.
                _gestureArea.SetBoxColliderSize(new Vector2(_uiCanvas.getWidth(), _uiCanvas.getHeight()));
            }
            public void SetEnableControl(bool b)
            {
                _gesture.GetView().SetUserInteractionEnabled(b);
                _gesture.SetEnabled(b);
            }
            private void OnTap(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
            {
                if (tapCallBack != null)
                {
                    // The callback is optional; when it is not set, taps are ignored.
                    tapCallBack(sender, e);
                }
            }
        }
    }
}
