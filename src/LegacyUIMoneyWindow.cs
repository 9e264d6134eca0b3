/*
 * Slides a currency window in and out at the right of a canvas and shows inventory amounts in it.
 * The window type picks the top row: gold for Status or likePoint for Shop. The gem and kariGold
 * rows are always created, and SetStatus reads the same fields to refresh all of them.
 * LocateObject sets the resting position from the canvas coordinates, and the Start methods begin
 * a horizontal slide. UpdateAnimation advances that slide by Time.deltaTime on each call, so it
 * must be called every frame while a slide runs.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Briletro
{
    public class LegacyUIMoneyWindow : LegacyUIObjectBase
    {
        private enum AnimStateId
        {
            None,
            Open,
            Close,
        }

        private const float OpenAnimDuration = 0.2f;
        private const float CloseAnimDuration = 0.15f;
        private const float LoopAnimDuration = 2.0f;

        private const int Width = 360;
        private const int Height = 80;

        /// <summary>
        /// None means no slide is running, and UpdateAnimation leaves the position alone.
        /// </summary>
        private AnimStateId _animState;
        private float _currentTime;
        private Vector2 _animOffset;
        /// <summary>
        /// Resting position computed by LocateObject; every slide starts or ends here.
        /// </summary>
        private Vector2 _rootPosition;

        private UICanvas _uiCanvas;
        
        private MoneyWindowType moneyWindowType;

        private UIMoneyHeaderItem _zell;
        private UIMoneyHeaderItem _gem;
        private UIMoneyHeaderItem _stone;
        private UIMoneyHeaderItem _like;

        public LegacyUIMoneyWindow(UICanvas uiCanvas, MoneyWindowType moneyWindowType, LegacyUICreator uiCreator, Inventory inventory)
            : base(uiCanvas.canvasTransform, string.Empty)
        {
            _uiCanvas = uiCanvas;
            this.moneyWindowType = moneyWindowType;

            SetAnchor(RectTransformAnchor.Right);
            _rectTransform.sizeDelta = new Vector2(Width, Height);

            // For any other window type neither _zell nor _like is created, and SetStatus skips
            // both.
            switch (this.moneyWindowType)
            {
                case MoneyWindowType.Status:
                    _zell = new UIMoneyHeaderItem(_rectTransform, uiCreator);
                    _zell.SetIconType(CostIconType.Money, false);
                    break;
                case MoneyWindowType.Shop:
                    _like = new UIMoneyHeaderItem(_rectTransform, uiCreator);
                    _like.SetIconType(CostIconType.Like, false);
                    break;
            }

            _gem = new UIMoneyHeaderItem(_rectTransform, uiCreator);
            _gem.SetIconType(CostIconType.Gem, false);

            _stone = new UIMoneyHeaderItem(_rectTransform, uiCreator);
            _stone.SetIconType(CostIconType.AlchemyStone, false);

            switch (this.moneyWindowType)
            {
                case MoneyWindowType.Status:
                    // The top row sits at y 20 and the bottom row at y -22, with the gem to the
                    // right of the stone.
                    _zell.SetPosition(-88, 20);
                    break;
                case MoneyWindowType.Shop:
                    _like.SetPosition(-88, 20);
                    break;
            }

            _gem.SetPosition(92, -22);
            _stone.SetPosition(-88, -22);


            // Locate.
            LocateObject();

            SetStatus(inventory);
        }

        public void UpdateAnimation()
        {
            switch (_animState)
            {
                case AnimStateId.Open:
                    _currentTime += Time.deltaTime;
                    // Normalized progress: 0.1 seconds into the 0.2-second open gives t = 0.5.
                    // Clamping keeps the last frame from going past the end.
                    float tOpen = Mathf.Clamp(_currentTime / OpenAnimDuration, 0, 1);
                    UpdateOpenAnimation(tOpen);
                    if (_currentTime >= OpenAnimDuration)
                    {
                        _animState = AnimStateId.None;
                    }
                    break;

                case AnimStateId.Close:
                    _currentTime += Time.deltaTime;
                    float tClose = Mathf.Clamp(_currentTime / CloseAnimDuration, 0, 1);
                    UpdateCloseAnimation(tClose);
                    // A finished close hides the window at the far end of the slide;
                    // StartOpenAnimation activates it again.
                    if (_currentTime >= CloseAnimDuration)
                    {
                        SetActive(false);
                        _animState = AnimStateId.None;
                    }
                    break;
            }
        }

        public void SetStatus(Inventory inventory)
        {
            switch (moneyWindowType)
            {
                case MoneyWindowType.Status:
                    _zell.SetValue(inventory.gold.money);
                    break;
                case MoneyWindowType.Shop:
                    _like.SetValue(inventory.likePoint.money);
                    break;
            }

            _gem.SetValue(inventory.gem.money);
            _stone.SetValue(inventory.kariGold.money);
        }

        #region Animation
        public void LocateObject()
        {
            float baseX = _uiCanvas.getCoords().getRightX();
            float baseY = _uiCanvas.getCoords().getTopY();

            // Resting position derived from the canvas's right and top coordinates with fixed
            // offsets of 190 and 52.
            _rootPosition = new Vector2(-baseX - 190, -baseY - 52);
            SetPositionInternal(_rootPosition);
        }

        public void StartOpenAnimation()
        {
            // The offset cancels the resting x, so the far end of the slide is always x = half the
            // width (180), whatever the screen size. The open eases from there to the resting
            // position.
            _animOffset = new Vector2(-_rootPosition.x + (GetSize().x * 0.5f), 0);
            _animState = AnimStateId.Open;
            _currentTime = 0;
            // Moves the window to the start of the slide before activating it.
            UpdateOpenAnimation(0);
            SetActive(true);
        }

        /// <summary>
        /// Runs the reverse path, from the resting position to x = 180. UpdateAnimation deactivates
        /// the window when it ends.
        /// </summary>
        public void StartCloseAnimation()
        {
            _animOffset = new Vector2(-_rootPosition.x + (GetSize().x * 0.5f), 0);
            _animState = AnimStateId.Close;
            _currentTime = 0;
            UpdateCloseAnimation(0);
        }

        private void SetPositionInternal(Vector2 drawPos)
        {
            _rectTransform.anchoredPosition = drawPos;
        }

        private void UpdateOpenAnimation(float t)
        {
            SetPositionInternal(MathHelper.Lerp(
                _rootPosition + _animOffset,
                _rootPosition,
                EaseHelper.QuadEaseOut(t)));
        }

        private void UpdateCloseAnimation(float t)
        {
            SetPositionInternal(MathHelper.Lerp(
                _rootPosition,
                _rootPosition + _animOffset,
                EaseHelper.QuadEaseOut(t)));
        }
        #endregion
    }
}
