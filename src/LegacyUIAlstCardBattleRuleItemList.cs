/*
 * Builds the rule selection window: an animated container that slides in from the left, a titled
 * menu window, and a vertical scroll list that reuses five row views across its data. The list
 * calls UpdateItem to bind a data record to a visible row. A pointer release is hit-tested against
 * every row's button, and the chosen rule is then reported through onPointerUpCallBack. The owner
 * drives the window with Update, the open and close animations, SetPosition and Destroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIAlstCardBattleRuleItemList : IUIAnimationLoop, LegacyUITableViewListener
    {
        #region Const Params
        private const float Width = 552f;
        private const float Height = 636;
        private const int ScrollAreaWidth = 512;
        private const int ScrollAreaHeight = 512;
        private const int ShowItemNum = 5;
        #endregion

        #region Public Methods
        /// <summary>
        /// Order matters: the scroll area must exist before rows are created under its content
        /// transform, and the rows must be added before InitList.
        /// </summary>
        public LegacyUIAlstCardBattleRuleItemList(FieldMessageResource message, UICanvas uiCanvas, LegacyUICreator uiCreator)
        {
            _messageResource = message;
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
            
            _animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "ItemList");
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            _animObject.SetActive(false);
            _animObject.SetLoopObject(this);

            _animObject.SetSize(Width, Height);
			_animObject.SetAnchor( RectTransformAnchor.Left );
            _window = new LegacyUIMenuWindow(_animObject.GetTransform(), _uiCreator);
            _window.SetSize(Width, Height);
            _window.SetTitle("TODO:ルール一覧");


            _ruleList = 
                    new LegacyUIListBase<AlstCardBattleRuleData, LegacyUIAlstCardBattleRuleItem>
                    (_animObject.GetTransform(), "ScrollArea");
            // Rows are 136 high in a 512-high area, so about 3.8 rows are visible at a time.
            _ruleList.CreateScrollAreaObject
                (LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, LegacyUIAlstCardBattleRuleItem.Height, ScrollAreaWidth, ScrollAreaHeight,  this, uiCreator);
            _ruleList.updateItemCallBack = UpdateItem;
            _ruleList.SetReuse(true);
            _ruleList.ClearData();
            CreateMenuItems(ShowItemNum);
            CreateMenuData();
            _ruleList.InitList();
            _gameRule = AlstCardBattleRule.None;
        }

        public void Update()
        {
            _ruleList.Update();
        }

        /// <summary>
        /// Each part is set to null after it is destroyed, so a second call does nothing.
        /// </summary>
        public void Destroy()
        {            
            if (_ruleList != null)
            {
                _ruleList.ClearData();
                _ruleList.Destroy();
                _ruleList = null;
            }

            if (_animObject != null)
            {
                _animObject.Destroy();
                _animObject = null;
            }
        }

        /// <summary>
        /// Forwards to the animation object; the invite menu computes the position from GetSize.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            _animObject.SetPosition(x, y);
        }
        public Vector2 GetSize()
        {
            return _animObject.GetSize();
        }
        /// <summary>
        /// One-shot read: returns the last picked rule and resets it to None, so a second call
        /// returns None until another pick.
        /// </summary>
        public AlstCardBattleRule GetSelectedGameRule()
        {
            if (_gameRule != AlstCardBattleRule.None)
            {
                var selectedRule = _gameRule;
                _gameRule = AlstCardBattleRule.None;
                return selectedRule;
            }
            return AlstCardBattleRule.None;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Only the first row is built from scratch; each later row clones row 0's GameObject and
        /// is rewired through Duplicate. Row 0 must be added in the first pass because later passes
        /// fetch it with GetItem(0).
        /// </summary>
        private void CreateMenuItems(int num)
        {
            _ruleList.CreateMenuItems(num);

            RectTransform content = _ruleList.GetContentRectTransform();
            for (int i = 0; i < num; i++)
            {
                LegacyUIAlstCardBattleRuleItem item;
                if (i < 1)
                {
                    item = new LegacyUIAlstCardBattleRuleItem(content, _messageResource);
                    item.CreateObjects(_uiCreator);
                }
                else
                {
                    var baseobj = GameObject.Instantiate(_ruleList.GetItem(0).gameObject);
                    item = new LegacyUIAlstCardBattleRuleItem(_messageResource);
                    item.Duplicate(content, baseobj);
                }
                _ruleList.AddScrollItem(item);
            }
        }

        private void CreateMenuData()
        {
        }
        #endregion

        #region implementation LegacyUITableViewListener
        /// <summary>
        /// showIndex picks one of the five views and allIndex picks the record, so scrolling
        /// rebinds existing views instead of creating new ones.
        /// </summary>
        public void UpdateItem(int showIndex, int allIndex)
        {
            var item = _ruleList.GetItem(showIndex);
            var data = _ruleList.GetData(allIndex);
            item.SetData(data, _messageResource);
        }
        #endregion

        #region implementation ItemListScrollArea.IPointerHandler
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }
        /// <summary>
        /// Ignores viewIndex and tests the button of each of the five views; the first hit wins.
        /// The rule is stored before the callback runs, so GetSelectedGameRule also sees it. In the
        /// invite menu the callback starts the close animation and moves to the confirm popup.
        /// </summary>
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
			for ( var i = 0; i < ShowItemNum; i++ )
            {
				if ( _ruleList.GetItem( i ).GetPushedButtonFlag( e ) )
                {
                    SoundManager.PlaySE(1004);
                    _gameRule = _ruleList.GetItem(i).GetRule();
                    if (onPointerUpCallBack != null)
                    {
                        onPointerUpCallBack(_gameRule);
                    }
                    break;
                }
            }
        }
        #endregion

        #region implementation IUIAnimationLoop
        public void StartOpenAnimation()
        {
            _animObject.StartOpenAnimation();
        }
        public void StartCloseAnimation()
        {
            _animObject.StartCloseAnimation();
        }
        /// <summary>
        /// Forwards the animation time to the list.
        /// </summary>
        public void UpdateLoopAnimation(float t)
        {
            _ruleList.UpdateLoopAnimation(t);
        }
        #endregion

        #region Delegate
        public delegate void OnPointerUpCallBack(AlstCardBattleRule selectedRule);
        #endregion


        #region Private Member(s)
        private LegacyUIAnimationObjectNew          _animObject;
        private LegacyUIMenuWindow                  _window;
        private LegacyUIListBase<AlstCardBattleRuleData, LegacyUIAlstCardBattleRuleItem>
                                                _ruleList;
        private FieldMessageResource                _messageResource;
        private UICanvas                            _uiCanvas;
        private LegacyUICreator                     _uiCreator;
        private AlstCardBattleRule                  _gameRule;

        /// <summary>
        /// Set by the invite menu. If it is null, a pick is only stored.
        /// </summary>
        public OnPointerUpCallBack                  onPointerUpCallBack;

        #endregion
    }
}
