/*
 * Hosts a character status screen that toggles between a simple graph view and a detail view using
 * one corner button. The simple view is built in the constructor, and the detail view is built
 * only the first time the player switches to it. Update forwards the per-frame update to whichever
 * child views exist, handles the toggle, and then reloads the status so the newly shown view has
 * data. SetStatus resolves the current character through the context's character manager and save
 * data and pushes the status to both views. Destroy tears down the children before the root
 * object.
 */
using UnityEngine;

namespace Briletro
{
    public class UIStatusMenu
    {
        private StatusMenuContext _context;
        private LegacyUICreator _uiCreator;
        private GameObject _gameObject;
        private RectTransform _rectTransform;

        private UIStatusSimpleGraph _simple;
        private UIStatusDetail _detail;
        /// <summary>
        /// Public, and read without a null check in Update, so it must exist until Destroy.
        /// </summary>
        public LegacyUIRawImageButton _modeChangeButton;

        /// <summary>
        /// Tracks which view is showing. It is flipped only after the toggle branch runs, so inside
        /// that branch it still holds the old mode.
        /// </summary>
        private bool _isDetail = false;

        public UIStatusMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
        {
            _context = context;
            _uiCreator = uiCreator;

            _gameObject = new GameObject("StatusMenu");
            _rectTransform = _gameObject.AddComponent<RectTransform>();
            _rectTransform.SetParent(parent, false);

            _simple = new UIStatusSimpleGraph(_rectTransform, context, uiCreator);

            Object resIllust = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

            _modeChangeButton = new LegacyUIRawImageButton(uiCreator);
            _modeChangeButton.SetParent(_rectTransform);
            _modeChangeButton.SetAnchor(RectTransformAnchor.BottomRight);
            _modeChangeButton.baseImage.SetImage(resIllust);
            _modeChangeButton.baseImage.SetUVPixel(268, 250, 44, 44); // COMMON_BUTTON_BASE
            _modeChangeButton.baseImage.SetNinePatchBorder(21, 21, 21, 21); // COMMON_BUTTON_BASE_NINE_PATCH  
            _modeChangeButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
            _modeChangeButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE); // 表示文字色
            _modeChangeButton.SetSize(90, 50);
            _modeChangeButton.SetColliderSize(120, 80);
            _modeChangeButton.SetPosition(-62, 37);
            _modeChangeButton.SetFontSize(16);
            _modeChangeButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_BUTTON));
        }

        /// <summary>
        /// Builds the detail view once and sizes it to the menu's current size, because SetSize
        /// only resizes a detail view that already exists.
        /// </summary>
        private void CreateDetail()
        {
            if( _detail == null )
            {
                _detail = new UIStatusDetail(_rectTransform, _context, _uiCreator);
                _detail.SetSize(_rectTransform.sizeDelta.x, _rectTransform.sizeDelta.y);
            }
        }

        /// <summary>
        /// Child views and the button are destroyed first, then the root GameObject is destroyed
        /// immediately; each reference is nulled so a repeated call does nothing.
        /// </summary>
        public void Destroy()
        {
            if (_simple != null)
            {
                _simple.Destroy();
                _simple = null;
            }

            if( _detail != null )
            {
                _detail.Destroy();
                _detail = null;
            }

            if( _modeChangeButton != null )
            {
                _modeChangeButton.Destroy();
                _modeChangeButton = null;
            }

            if (_gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(_gameObject);
                _gameObject = null;
            }
        }

        public void Update()
        {
            if(_detail != null)
            {
                _detail.Update();
            }

            if(_simple != null)
            {
                _simple.Update();
            }

            // On a press, the views swap visibility and the button label changes to name the other
            // mode.
            if (_modeChangeButton.GetPushedFlag())
            {
                SoundManager.PlaySE(1004);
                if (_isDetail)
                {   // 詳細の表示→通常表示
                    _detail.SetActive(false);
                    _simple.SetActive(true);
                    _modeChangeButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_BUTTON)); // 通常表示
                }
                else
                {   // 通常表示→詳細の表示
                    CreateDetail();
                    _detail.SetActive(true);
                    _simple.SetActive(false);
                    _modeChangeButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_SIMPLE_BUTTON)); // 詳細表示
                }
                // Must run after CreateDetail so a detail view made this frame receives the
                // current status.
                SetStatus();
                _isDetail = !_isDetail;
            }
        }

        public void SetStatus()
        {
            // The status is looked up by the character's NetworkId, not by currentCharacterId
            // directly.
            Character character = _context.characterManager.GetUserById(_context.currentCharacterId);
            CharacterStatus characterStatus = _context.saveData.GetCharacterStatus(character.NetworkId);

            if(_detail!= null)
            {
                _detail.SetStatus(characterStatus, _uiCreator);
            }

            if(_simple != null)
            {
                _simple.SetStatus(characterStatus);
            }
        }

        /// <summary>
        /// Only the detail view is resized; the simple graph stretches with this transform.
        /// </summary>
        public void SetSize(float width, float height)
        {
            _rectTransform.sizeDelta = new Vector2(width, height);

            if(_detail!= null)
            {
                _detail.SetSize(width, height);
            }
        }

        public void SetActive(bool b)
        {
            _gameObject.SetActive(b);
        }

        public bool IsActive()
        {
            return _gameObject.activeSelf;
        }

        /// <summary>
        /// Applies the enable state to the button immediately, whereas SetEnableControl goes
        /// through the button's reserve call.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool b)
        {
            _modeChangeButton.SetEnableControl(b);
        }

        public void SetEnableControl(bool b)
        {
            _modeChangeButton.SetEnableControlReserve(b);
        }

        /// <summary>
        /// Only the detail view takes the loop animation time; the simple view has none.
        /// </summary>
        public void UpdateLoopAnimation(float t)
        {
            if(_detail != null)
            {
                _detail.UpdateLoopAnimation(t);
            }
        }
    }
}
