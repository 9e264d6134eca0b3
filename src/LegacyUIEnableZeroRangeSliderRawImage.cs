/*
 * Provides an integer slider whose track is the nine-patch image on this object, with two label
 * texts and a thumb found as children by index in Awake. Value changes all go through
 * SetValue(int, bool), which clamps to the range, ignores unchanged values after the first call,
 * moves the thumb through NeedLayout and raises valueChanged. Pointer presses either step the
 * value by one step or start a drag that follows the pointer. While the control has focus, held
 * keys change the value frame by frame. When min equals max, the thumb is centred instead of
 * dividing by a zero range.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIEnableZeroRangeSliderRawImage : LegacyUIControl, IPointerUpHandler, IDragHandler
    {
        public delegate void ValueChangedCallback(LegacyUIEnableZeroRangeSliderRawImage sender);
        /// <summary>
        /// Invoked after SetValue accepts a changed value, with the slider as sender; SetRange
        /// changes the value without invoking it.
        /// </summary>
        public ValueChangedCallback       valueChanged;
        
        private LegacyUIRawImage            _thumbImage;
        private LegacyUIRawImage            _trackImage;
        /// <summary>
        /// The range defaults to 0 through 10 with a step of 1, and the value starts at 0.
        /// </summary>
        private int                         _max = 10;
        private int                         _min;
        private int                         _step = 1;
        private int                         _value;
        private LegacyUISliderOrientation   _orientation;
        private CustomText                  _left;
        private CustomText                  _right;
        /// <summary>
        /// False until the first SetValue, so that first call lays out the thumb and fires the
        /// callback even when the value equals the default 0.
        /// </summary>
        private bool                        _isInit = false;
        /// <summary>
        /// Rotates only the track and the two labels; the thumb is not rotated and NeedLayout still
        /// places it along x. Awake must have run, since the images and labels are created there.
        /// </summary>
        public void SetOrientation( LegacyUISliderOrientation orientation )
        {
            _orientation = orientation;

            if(orientation == LegacyUISliderOrientation.Vertical)
            {
                _trackImage.SetRotation( 90 );
                _left.rectTransform.localRotation = Quaternion.Euler(0,0,-90);
                _right.rectTransform.localRotation = Quaternion.Euler(0,0,-90);
            } else if(orientation == LegacyUISliderOrientation.Horizontal)
            {
                _trackImage.SetRotation( 0 );
                _left.rectTransform.localRotation = Quaternion.Euler(0,0,0);
                _right.rectTransform.localRotation = Quaternion.Euler(0,0,0);
            }
        }

        public void SetThumbImage( UnityEngine.Object texture )
        {
            _thumbImage.SetImage( texture );
        }

        public void SetThumbUVPixel( int x, int y, int width, int height )
        {
            _thumbImage.SetUVPixel( x, y, width, height );
        }

        public void SetTrackImage( UnityEngine.Object texture )
        {
            _trackImage.SetImage( texture );
        }

        public void SetTrackUVPixel( int x, int y, int width, int height )
        {
            _trackImage.SetUVPixel( x, y, width, height );
        }

        public void SetTrackNinePatch( float l, float t, float r, float b )
        {
            _trackImage.SetNinePatchBorder( l, t, r, b );
        }

        /// <summary>
        /// Re-applies the current value so it is clamped into the new range, firing the callback
        /// only if it changes. NeedLayout is still called because the thumb position depends on min
        /// even when the value stays the same.
        /// </summary>
        public void SetMin( int min )
        {
            _min = min;
            SetValue( _value );
            NeedLayout();
        }

        /// <summary>
        /// The stored bound is an int, widened to float on return.
        /// </summary>
        public float GetMin()
        {
            return _min;
        }

        public void SetMax( int max )
        {
            _max = max;
            SetValue( _value );
            NeedLayout();
        }

        public float GetMax()
        {
            return _max;
        }

        /// <summary>
        /// Both bounds change before a single clamp, and no callback fires. For example, a value of
        /// 5 with the range changed to 8 through 12 silently becomes 8.
        /// </summary>
        public void SetRange( int min, int max )
        {
            _min = min;
            _max = max;
            SetValue( _value, false );
            NeedLayout();
        }

        public void SetValue( int value )
        {
            SetValue( value, true );
        }

        public int GetValue()
        {
            return _value;
        }

        /// <summary>
        /// The step is used only by pointer paging and key input; SetValue does not snap values to
        /// multiples of it.
        /// </summary>
        public void SetStep( int step )
        {
            _step = step;
        }

        public int GetStep()
        {
            return _step;
        }

        /// <summary>
        /// Places the thumb centre by linear interpolation across the slider's width, inset by half
        /// the thumb's width so the thumb stays inside. For example, with a 200-wide slider, a
        /// 20-wide thumb and a range of 0 to 10, the ends are -90 and 90, so value 5 gives x = 0
        /// and value 10 gives 90.
        /// </summary>
        public override void NeedLayout()
        {
            base.NeedLayout();
            var rectTransform   = _thumbImage.GetRectTransform();
            var anchoredPosition= rectTransform.anchoredPosition;
            var sizeDelta       = rectTransform.sizeDelta;

            // sizeDelta equals the actual size only when the anchors do not stretch, so both the
            // slider and the thumb are assumed to use non-stretching anchors.
            var halfThumbSize   = sizeDelta * 0.5f;
            var sliderSizeDelta = GetRectTransform().sizeDelta;
            var halfSliderSize  = sliderSizeDelta * 0.5f;
            var length          = (float)(_max - _min);
            // A zero range would divide by zero, so the thumb is centred instead.
            if(length == 0.0f)
            {
                anchoredPosition.x  = 0.0f;
            } else
            {
                anchoredPosition.x  = Mathf.Lerp( -halfSliderSize.x + halfThumbSize.x, halfSliderSize.x - halfThumbSize.x, ((_value - _min) / length ) );
            }
            
            rectTransform.anchoredPosition = anchoredPosition;
        }

        /// <summary>
        /// A press beside the thumb along the current axis moves the value by one step and returns
        /// without selecting. A press on the thumb, or one that cannot be mapped, selects the
        /// pointer so later drags follow it, and jumps to the pressed position. For example, with a
        /// horizontal thumb at x 0 and 20 wide, a press at x -30 lowers the value by one step.
        /// </summary>
        public override void OnPointerDown(PointerEventData e)
        {
            if(!IsEnabled()) return;
            
            base.OnPointerDown(e);
            
            Vector2 localCursor;
            if(GetRectTransform().ScreenPointToLocalPointInRectangle(e.position, e.pressEventCamera, out localCursor))
            {
                var rectTransform   = _thumbImage.GetRectTransform();
                var anchoredPosition= rectTransform.anchoredPosition;
                var sizeDelta       = rectTransform.sizeDelta;
                var halfThumbSize   = sizeDelta * 0.5f;

                if(_orientation == LegacyUISliderOrientation.Horizontal)
                {
                    if(localCursor.x < anchoredPosition.x - halfThumbSize.x)
                    {
                        SetValue(GetValue() - GetStep());
                        return;
                    }
                    if(localCursor.x > anchoredPosition.x + halfThumbSize.x)
                    {
                        SetValue(GetValue() + GetStep());
                        return;
                    }
                } else
                    if(_orientation == LegacyUISliderOrientation.Vertical)
                {
                    if(localCursor.y < anchoredPosition.y - halfThumbSize.y)
                    {
                        SetValue(GetValue() - GetStep());
                        return;
                    }
                    if(localCursor.y > anchoredPosition.y + halfThumbSize.y)
                    {
                        SetValue(GetValue() + GetStep());
                        return;
                    }
                }
            }
            
            // Selection is set here, on a press over the thumb, which is what lets OnDrag and
            // OnPointerUp act.
            SetPointerSelected(true);
            SetHighlighted(true);
            SetValue(ValueForPosition(e.position, e.pressEventCamera));
        }

        /// <summary>
        /// Paging presses never set selection, so releasing them has nothing to clear.
        /// </summary>
        public void OnPointerUp(PointerEventData e)
        {
            if(!IsEnabled()) return;
            
            if(this.IsPointerSelected())
            {
                SetPointerSelected(false);
                SetHighlighted(false);
            }
        }

        public void OnDrag(PointerEventData e)
        {
            if(!IsEnabled()) return;
            
            if(this.IsPointerSelected())
            {
                SetValue(ValueForPosition(e.position, e.pressEventCamera));
            }
        }

        /// <summary>
        /// The child order is fixed: child 0 is the left label, child 1 the right label and child 2
        /// the thumb's RawImage. A different hierarchy gives wrong or null components. The collider
        /// is made 32 units taller than its configured height.
        /// </summary>
        protected void Awake()
        {
            var nineRawImage = GetComponent<NinePatchRawImage>();
            _trackImage     = new LegacyUIRawImage(nineRawImage);
            
            var colliderSize= GetBoxColliderSize();
            colliderSize.y += 32;
            SetBoxColliderSize(colliderSize);
            int childIndex = 0;

            _left       = transform.GetChild( childIndex++ ).GetComponent<CustomText>();
            _right      = transform.GetChild( childIndex++ ).GetComponent<CustomText>();
            _left.SetFontSize( 22 );
            _right.SetFontSize( 22 );
            
            var _thumbImageRaw = transform.GetChild( childIndex++ ).GetComponent<RawImage>();
            _thumbImage     = new LegacyUIRawImage( _thumbImageRaw );
        }

        protected void Update()
        {
            Control();
        }

        /// <summary>
        /// Clears selection and highlight on disable, so a later enable does not start with the
        /// pointer still selected.
        /// </summary>
        protected void OnDisable()
        {
            if(this.IsPointerSelected())
            {
                SetPointerSelected(false);
                SetHighlighted(false);
            }
        }

        /// <summary>
        /// Handles keys once per frame. Without focus the highlight is cleared, and during a
        /// pointer drag keys are ignored. MenuDecide must be held, and each frame a direction is
        /// also held moves the value by one step. For example, with step 1, holding decide and
        /// right for three frames raises the value by 3. Left wins over right, and up over down. Up
        /// subtracts a step and down adds one.
        /// </summary>
        protected void Control()
        {
            if(!HasFocus())
            {
                SetHighlighted(false);
            } else
            {
                if(IsPointerSelected())
                {
                    return;
                }
                if(KeyConfig.ActionUp(KeyActionType.MenuDecide))
                {
                    SetHighlighted(false);
                    return;
                }
                if(!KeyConfig.ActionHold(KeyActionType.MenuDecide))
                {
                    return;
                }
                var step = GetStep();
                if(_orientation == LegacyUISliderOrientation.Horizontal)
                {
                    float deltaX = 0.0f;
                    if(KeyConfig.ActionHold(KeyActionType.MenuCursorMovementLeft))
                    {
                        deltaX -= step;
                    } else if(KeyConfig.ActionHold(KeyActionType.MenuCursorMovementRight))
                    {
                        deltaX += step;
                    }
                    SetHighlighted(true);
                    // The highlight stays on while decide is held, even with no direction pressed.
                    if(deltaX == 0.0f)
                        return;
                    var value = GetValue();
                    value += (int)deltaX;
                    SetValue(value);
                } else if(_orientation == LegacyUISliderOrientation.Vertical)
                {
                    float deltaY = 0.0f;
                    if(KeyConfig.ActionHold(KeyActionType.MenuCursorMovementUp))
                    {
                        deltaY -= step;
                    } else if(KeyConfig.ActionHold(KeyActionType.MenuCursorMovementDown))
                    {
                        deltaY += step;
                    }
                    SetHighlighted(true);
                    if(deltaY == 0.0f)
                        return;
                    var value = GetValue();
                    value += (int)deltaY;
                    SetValue(value);
                }
            }
        }

        /// <summary>
        /// Maps the pointer's horizontal position to a value, truncating toward zero. For example,
        /// with a 200-wide slider and a range of 0 to 10, a point 130 from the left edge gives
        /// 0.65, then 6.5, then 6. If the screen point cannot be mapped onto the slider's plane,
        /// the result is _min.
        /// </summary>
        protected int ValueForPosition(Vector2 position, Camera camera)
        {
            var rectTransform = GetRectTransform();
            Vector2 localCursor;
            int valueInt = this._min;
            if(rectTransform.ScreenPointToLocalPointInRectangle(position, camera, out localCursor))
            {
                // rect.position is the bottom-left corner relative to the pivot, so subtracting it
                // measures x from the left edge.
                localCursor     -= rectTransform.rect.position;
                var sizeDelta    = rectTransform.sizeDelta;
                float valuePerc  = 0.0f;
                // Mathf.Lerp clamps its t to 0 through 1, so points past either edge give min or
                // max.
                valuePerc = Mathf.Lerp(0.0f, 1.0f, localCursor.x / sizeDelta.x );
                valueInt = (int)(_min + (_max - _min) * valuePerc);
            }
            return valueInt;
        }

        protected void SetValue( int value, bool sendCallback )
        {
            value = Mathf.Clamp( value, _min, _max );
            // Returns early only once _isInit is set, so the first call always lays out the thumb.
            if(_value == value && _isInit) return;
            _value          = value;
            _isInit         = true;
            NeedLayout();
            if(sendCallback && valueChanged != null)
            {
                valueChanged( this );
            }
        }

        /// <summary>
        /// The texts are assigned as given; the labels are not resized or laid out here.
        /// </summary>
        public void SetText(string left, string right)
        {
            _left.text = left;
            _right.text = right;
        }
    }
}
