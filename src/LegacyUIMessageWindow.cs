/*
 * A MonoBehaviour message window that types a message out one character at a time, then waits for
 * a decide input, auto-advance or skip before reporting it finished. Awake binds child 0 as the
 * text and child 1 as the cursor image. SetMessage resets the typing counters and hides the
 * cursor; Update, once per frame, reveals characters from elapsed time, shows and animates the
 * cursor when the text is complete, and sets the finished flag. A click and the MenuDecide key
 * both raise _decide, which every Update clears at its end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    public class LegacyUIMessageWindow : LegacyUIView, IPointerClickHandler
    {
        //	アニメーションID
        enum AnimationId
        {
            CursorMove,
        }

        /// <summary>
        /// Seconds per character; zero or less reveals the whole text in one frame.
        /// </summary>
        float _oneTextTime = 0.05f;

        LegacyUIText _text;
        LegacyUIRawImage _cursor;
        LegacyUIAnimationGroup _uiAnimationGroup = new LegacyUIAnimationGroup();

        /// <summary>
        /// Count of revealed characters; _textCurrentTime holds seconds since the last reveal and,
        /// once all text is shown, since typing ended, which the auto wait compares against.
        /// </summary>
        int _textCurrentLength;
        float _textCurrentTime;

        /// <summary>
        /// Set when a fully shown message is advanced; only SetMessage clears it.
        /// </summary>
        bool _finishedMessage;

        bool _autoMode;
        float _autoWaitTime;

        /// <summary>
        /// While set, typing completes at once and a finished message advances in the next frame,
        /// as a held decide would.
        /// </summary>
        bool _skip;

        /// <summary>
        /// Cleared at the end of each Update, so a press counts for one frame only.
        /// </summary>
        bool _decide;


        public LegacyUIMessageWindow()
        {
        }

        //	メッセージの設定
        public void SetMessage(string message)
        {
            _textCurrentLength = 0;
            _textCurrentTime = 0;
            _finishedMessage = false;

            // Length 0 hides all characters until Update starts revealing, and the cursor is
            // hidden until the new text is complete.
            _text.SetText(message);
            _text.SetShowTextLength(_textCurrentLength);
            OutCursor();
        }

        public bool IsFinishedMessage()
        {
            return _finishedMessage;
        }

        //	1文字あたりの表示時間の設定
        public void SetOneTextTime(float time)
        {
            _oneTextTime = time;
        }

        public float GetOneTextTime()
        {
            return _oneTextTime;
        }

        //	オートモードの設定
        public void SetAutoMode(bool autoMode)
        {
            _autoMode = autoMode;
        }

        public bool IsAutoMode()
        {
            return _autoMode;
        }

        public void SetAutoWaitTime(float time)
        {
            _autoWaitTime = time;
        }

        public float GetAutoWaitTime()
        {
            return _autoWaitTime;
        }

        //	スキップの設定.
        public void SetSkip(bool skip)
        {
            _skip = skip;
        }

        public bool IsSkip()
        {
            return _skip;
        }

        //	置換文字列を設定（エスケープで使用）
        public void SetReplaceWord(int index, string word)
        {
            _text.SetReplaceWord(index, word);
        }

        //  ネームプレートの設定
        public void SetNameplate(string nameplate)
        {
        }

        //	メッセージの文字の大きさの設定.
        public void SetCharacterSize(int size)
        {
            _text.SetCharacterSize(size);
        }

        //	マージンの設定
        public void SetMargin(float x, float y)
        {
            _text.SetMargin(x, y);
        }

        //	アウトラインの有効化
        public void SetOutlineEnabled(bool b)
        {
            _text.SetOutlineEnabled(b);
        }

        //	タグの有効化
        public void SetTagEnabled(bool b)
        {
            _text.SetTagEnabled(b);
        }

        //	ルビの有効化
        public void SetRubyEnabled(bool b)
        {
            _text.SetRubyEnabled(b);
        }

        public void OnPointerClick(PointerEventData e)
        {
            UITest.OnPointClick(this.gameObject);
            _decide = true;
        }

        private void Awake()
        {
            // Child order is fixed: index 0 holds the LegacyUIText and index 1 the cursor
            // RawImage.
            _text = transform.GetChild(0).GetComponent<LegacyUIText>();
            _cursor = new LegacyUIRawImage(transform.GetChild(1).GetComponent<RawImage>());
            _cursor.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()));
            _cursor.SetUVPixel(584, 904, 40, 24);
            OutCursor();
        }

        private void Update()
        {
            // Ticked before the typing logic on every frame, so the cursor loop keeps running
            // after typing ends.
            _uiAnimationGroup.Update();

            int textLength = _text.GetTextLength();

            // Empty text has nothing to type, so it only waits for decide, auto or skip.
            if (textLength >= 0)
            {
                float deltaTime = Time.deltaTime;

                // The decide key is read on release and only inside this block.
                if (KeyConfig.ActionUp(KeyActionType.MenuDecide) == true)
                    _decide = true;

                //	表示時間を加算
                _textCurrentTime += deltaTime;

                //	全部表示していないとき
                if (_textCurrentLength < textLength)
                {
                    //	1文字あたりの表示時間が0以下のとき
                    if (_oneTextTime <= 0)
                    {
                        _textCurrentLength = textLength;
                        // Writes -1 where the decide branch writes the length; both set the
                        // counter to the full length, so the completion check below fires this
                        // same frame.
                        _text.SetShowTextLength(-1);
                        _textCurrentTime = 0;
                    }
                    //	決定が押された場合かスキップがされた場合
                    else if (_decide == true || _skip == true)
                    {
                        _textCurrentLength = textLength;
                        _text.SetShowTextLength(_textCurrentLength);
                        _textCurrentTime = 0;
                    }
                    //	通常処理
                    else
                    {
                        // Reveals one character per whole interval elapsed and carries the
                        // remainder; e.g. with 0.05 s per character and 0.12 s accumulated, two
                        // appear and about 0.02 s carries over. Reaching the end zeroes the time
                        // so the auto wait counts from the last character.
                        while (_textCurrentTime > _oneTextTime)
                        {
                            _text.SetShowTextLength(++_textCurrentLength);

                            if (_textCurrentLength < textLength)
                                _textCurrentTime -= _oneTextTime;
                            else
                                _textCurrentTime = 0;
                        }
                    }

                    //	全部表示し終わったら
                    if (_textCurrentLength >= textLength)
                    {
                        // Runs only on the frame typing completes, because later frames take the
                        // outer else branch.
                        InCursor();
                        MoveCursor();
                    }
                }
                //	全部表示し終わっていたら
                else
                {
                    //	決定キーが押されたか、オートモードが有効か
                    if (_decide == true || (_autoMode == true && _textCurrentTime > _autoWaitTime) || _skip == true)
                        _finishedMessage = true;
                }
            }

            // Cleared even when nothing used it, so a click that completes the typing does not
            // also advance the finished message.
            _decide = false;
        }

        private void InCursor()
        {
            _cursor.SetActive(true);
        }

        private void OutCursor()
        {
            _cursor.SetActive(false);
        }

        private void MoveCursor()
        {
            // Keeps a second call from restarting the loop; the start position is captured once,
            // where the cursor is when the loop begins.
            if (_uiAnimationGroup.IsPlay() == true)
                return;

            RectTransform rectTransform = _cursor.GetRectTransform();

            Vector2 from = rectTransform.anchoredPosition;
            float toPos = from.y - 20;

            _uiAnimationGroup.PlayLoop(
                1.5f,
                0,
                null,
                (float t, object param) =>
                {
                    Vector2 p = from;

                    // With t running from 0 to 1, the first two thirds ease the cursor 20 units
                    // down and the last third eases it back to the start.
                    if (t < 0.6666667f)
                    {
                        p.y = MathHelper.Lerp(p.y, toPos, EaseHelper.QuadEaseOut(t / 0.6666667f));
                    }
                    else
                    {
                        p.y = MathHelper.Lerp(toPos, p.y, EaseHelper.QuadEaseOut((t - 0.6666667f) / (1.0f / 3.0f)));
                    }

                    rectTransform.anchoredPosition = p;
                },
                (bool finished) => { }
            );
        }
    }
}
