/*
 * Draws one key of an on-screen input view. The key has a nine-patch background, a text label and
 * an optional overlay image, and the background sprite depends on the key's type and the control's
 * state. SetButtonType records the type and size and calls NeedLayout only when one of them
 * changes. NeedLayout reads GetState() from the base control, picks a normal or highlighted sprite
 * for the type and rebuilds the nine-patch's horizontal patches. Awake gives the background the
 * normal-width patch before any layout runs, and the label, color, font size and overlay setters
 * write straight to their components.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// InputView
    /// </summary>
    public class LegacyUIInputViewButton : LegacyUIControl
    {
        /// <summary>
        /// These references are set in the inspector. _text and _overwrapImage are used without a
        /// null check by the title and overlay methods, while _targetImage is checked before use.
        /// </summary>
        [SerializeField]
        private CustomText _text;
        [SerializeField]
        private LegacyUINinePatch _targetImage;
        [SerializeField]
        private Image _overwrapImage;
        /// <summary>
        /// Each key type has a sprite pair: the plain one is used in the Normal state and the
        /// highlighted one in every other state. _normalSprite and _highlightedSprite serve Normal
        /// keys, and the special pair serves any other type that has no pair of its own.
        /// </summary>
        [SerializeField]
        private Sprite _normalSprite;
        [SerializeField]
        private Sprite _highlightedSprite;
        [SerializeField]
        private Sprite _specialSprite;
        [SerializeField]
        private Sprite _specialHighlightedSprite;
        [SerializeField]
        private Sprite _sendSprite;
        [SerializeField]
        private Sprite _sendHighlightedSprite;
        [SerializeField]
        private Sprite _backspaceSprite;
        [SerializeField]
        private Sprite _backspaceHighlightedSprite;
        [SerializeField]
        private Sprite _keyboardSprite;
        [SerializeField]
        private Sprite _keyboardHighlightedSprite;
        [SerializeField]
        private Sprite _spaceSprite;
        [SerializeField]
        private Sprite _spaceHighlightedSprite;
        [SerializeField]
        private Sprite _Shift1Sprite;
        [SerializeField]
        private Sprite _Shift1HighlightedSprite;
        [SerializeField]
        private Sprite _Shift2Sprite;
        [SerializeField]
        private Sprite _Shift2HighlightedSprite;
        [SerializeField]
        private Sprite _Shift3Sprite;
        [SerializeField]
        private Sprite _Shift3HighlightedSprite;
        [SerializeField]
        private Sprite _leftSprite;
        [SerializeField]
        private Sprite _leftHighlightedSprite;
        [SerializeField]
        private Sprite _rightSprite;
        [SerializeField]
        private Sprite _rightHighlightedSprite;
        /// <summary>
        /// Both values start at their enum defaults and change only through SetButtonType.
        /// </summary>
        private LegacyUIInputViewButtonType _buttonType;
        private LegacyUIInputViewButtonSize _buttonSize;
        /// <summary>
        /// Stored flags that are returned as set, for callers that query the key.
        /// </summary>
        private bool _guideEnabled;
        private bool _selectEnabled;

        public void SetButtonType(LegacyUIInputViewButtonType type, LegacyUIInputViewButtonSize size)
        {
            // Calling again with the same type and size leaves the sprite and patches untouched.
            if (_buttonType != type || _buttonSize != size)
            {
                _buttonType = type;
                _buttonSize = size;
                NeedLayout();
            }
        }

        public LegacyUIInputViewButtonType GetButtonType()
        {
            return _buttonType;
        }

        public LegacyUIInputViewButtonSize GetButtonSize()
        {
            return _buttonSize;
        }

        public void SetGuideEnabled(bool b)
        {
            _guideEnabled = b;
        }

        public bool IsGuideEnabled()
        {
            return _guideEnabled;
        }

        public void SetSelectEnabled(bool b)
        {
            _selectEnabled = b;
        }

        public bool IsSelectEnabled()
        {
            return _selectEnabled;
        }

        public void SetTitle(string title, LegacyUIControlState state)
        {
            _text.text = title;
        }
        
        public string GetTitle()
        {
            return _text.text;
        }

        public void SetTitleColor(Color color, LegacyUIControlState state)
        {
            _text.color = color;
        }
        
        public Color GetTitleColor()
        {
            return _text.color;
        }

        public void SetFontSize(int size)
        {
            _text.SetFontSize(size);
        }

        /// <summary>
        /// The overlay is resized before its sprite is assigned, and it is always activated, so a
        /// hidden overlay reappears.
        /// </summary>
        public void SetOverwrapImage(Sprite sprite, Vector2 size)
        {
            _overwrapImage.rectTransform.sizeDelta = size;
            _overwrapImage.sprite = sprite;
            _overwrapImage.gameObject.SetActive(true);
        }

        public Image GetOverwrapImage()
        {
            return _overwrapImage;
        }

        public void SetOverwrapImageActive(bool active)
        {
            _overwrapImage.gameObject.SetActive(active);
        }

        public bool IsOverwrapImageActive()
        {
            // This reports activeSelf, the overlay's own flag, which can be true while a parent
            // object is inactive.
            return _overwrapImage.gameObject.activeSelf;
        }

        public override void NeedLayout()
        {
            base.NeedLayout();
            // The base layout has already run at this point; without a background there is nothing
            // to restyle.
            if(_targetImage == null)
            {
                return;
            }
            var state = GetState();
            // Patches are cleared first, so that only the ones added below apply to the chosen
            // sprite.
            _targetImage.ClearPatch();
            Sprite sprite;
            // Any state other than Normal selects the highlighted variant. For example, a Shift2
            // key in a non-Normal state gets _Shift2HighlightedSprite.
            if (state == LegacyUIControlState.Normal)
            {
                if(_buttonType == LegacyUIInputViewButtonType.Backspace)
                {
                    sprite = _backspaceSprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Keyboard)
                {
                    sprite = _keyboardSprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Space)
                {
                    sprite = _spaceSprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Shift1)
                {
                    sprite = _Shift1Sprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Shift2)
                {
                    sprite = _Shift2Sprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Shift3)
                {
                    sprite = _Shift3Sprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Left)
                {
                    sprite = _leftSprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Right)
                {
                    sprite = _rightSprite;
                }
                else if(_buttonType == LegacyUIInputViewButtonType.Send)
                {
                    sprite = _sendSprite;
                }
                else if(_buttonType != LegacyUIInputViewButtonType.Normal)
                {
                    sprite = _specialSprite;
                }
                else
                {
                    sprite = _normalSprite;
                }
            }
            else
            {
                if (_buttonType == LegacyUIInputViewButtonType.Backspace)
                {
                    sprite = _backspaceHighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Keyboard)
                {
                    sprite = _keyboardHighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Space)
                {
                    sprite = _spaceHighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Shift1)
                {
                    sprite = _Shift1HighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Shift2)
                {
                    sprite = _Shift2HighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Shift3)
                {
                    sprite = _Shift3HighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Left)
                {
                    sprite = _leftHighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Right)
                {
                    sprite = _rightHighlightedSprite;
                }
                else if (_buttonType == LegacyUIInputViewButtonType.Send)
                {
                    sprite = _sendHighlightedSprite;
                }
                else if (_buttonType != LegacyUIInputViewButtonType.Normal)
                {
                    sprite = _specialHighlightedSprite;
                }
                else
                {
                    sprite = _highlightedSprite;
                }
            }
            // Patch layout depends on type alone, not on state. Send has its own sprite but shares
            // the single (8, 8) patch of the normal-size keys, while every unlisted type, such as
            // Backspace, Keyboard, Space, Shift1 to Shift3, Left and Right, gets the two-patch
            // medium layout.
            if (_buttonType == LegacyUIInputViewButtonType.Normal
                || _buttonType == LegacyUIInputViewButtonType.Special
                || _buttonType == LegacyUIInputViewButtonType.Guide
                || _buttonType == LegacyUIInputViewButtonType.Return
                || _buttonType == LegacyUIInputViewButtonType.Conversion
                || _buttonType == LegacyUIInputViewButtonType.Send)
            {
                // ボタンを通常サイズにする
                _targetImage.AddXPatch(8, 8);
            }
            else
            {
                // ボタンを中サイズにする
                _targetImage.AddXPatch(6, 2);
                _targetImage.AddXPatch(58, 2);
            }
            // The sprite is applied as an override after the patches are rebuilt, so the image
            // shows it with the new patch layout.
            _targetImage.SetOverrideSprite(sprite);
        }

        private void Awake()
        {
            // This gives the background the normal-width patch from the start; NeedLayout later
            // clears it and rebuilds the patches for the actual type.
            if(_targetImage != null)
            {
                // 通常ボタンのサイズ指定
                _targetImage.AddXPatch(8, 8);
            }
        }
    }
}
