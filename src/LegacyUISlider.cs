/*
 * Float slider component. The thumb is a UI Image moved inside this control's rect, the track is a
 * LegacyUIImage on the same object, and children 0 and 1 carry the two CustomText labels. Every
 * value change goes through the private SetValue: it clamps to [_min,_max], repositions the thumb
 * through NeedLayout and raises valueChanged. A pointer press beside the thumb steps by _step,
 * while a press on the thumb starts a drag that maps the pointer position to a value. With focus,
 * holding MenuDecide together with left or right changes the value by one step every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace Briletro
{
	public enum LegacyUISliderOrientation 
	{
		Horizontal,
		Vertical
	}
	// テクスチャをもたないので、従来のUIButtonにしなかった。
    public class LegacyUISlider : LegacyUIControl , IEventSystemHandler,IPointerUpHandler, IDragHandler
	{
        public delegate void ValueChangedCallback(LegacyUISlider sender);

		public LegacyUISlider.ValueChangedCallback valueChanged;

        [SerializeField]private UnityEngine.UI.Image _targetImage;

		[SerializeField] private Sprite _highlightedSprite;

		private LegacyUIImage _trackImage;
		private float _min;
		private float _max = 1.0f;
		private float _value = 0f;
		private float _step = 0.1f;

		private LegacyUISliderOrientation _orientation;

		CustomText _left;
		CustomText _right;

		/// <summary>
		/// Only Normal and Highlighted are handled. The highlighted sprite is applied through
		/// overrideSprite in NeedLayout.
		/// </summary>
		public void SetThumbImage(Sprite sprite, LegacyUIControlState state)
		{
			if (state == LegacyUIControlState.Normal)
			{
				_targetImage.sprite = sprite;
			}
			else if (state == LegacyUIControlState.Highlighted)
			{
				_highlightedSprite = sprite;
			}
		}

		/// <summary>
		/// The state argument is ignored.
		/// </summary>
		public void SetMinimumTrackImage(Sprite sprite, LegacyUIControlState state)
		{
			_trackImage.SetSprite(sprite);
		}

		public void SetMin(float min) 
		{
			_min = min;
			// Re-clamps the current value into the new bounds, which also raises valueChanged.
			SetValue(_value);
			NeedLayout();
		}
	
		public float GetMin()
		{
			return _min;
		}
		
		public void SetMax(float max) 
		{
			_max = max;
			SetValue(_value);
			NeedLayout();
		}
		
		public float GetMax()
		{
			return _max;
		}

		public void SetRange(float min, float max) 
		{ 
			_min = min; 
			_max = max;
			SetValue(_value);
			NeedLayout();
		}

		public void SetValue(float value) 
		{
			SetValue(value, true);
		}
	
		public float GetValue() 
		{
			return _value;
		}

		public void SetStep(float step) 
		{
			_step = step;
		}
	
		public float GetStep() 
		{
			return _step;
		}

		public override void NeedLayout()
		{
			base.NeedLayout();

			var thumbRectTransform = _targetImage.rectTransform;
			var _p = thumbRectTransform.anchoredPosition;
			var _thumbSize = thumbRectTransform.sizeDelta;
			var _thumbHalf = _thumbSize * 0.5f;

			var e = GetRectTransform().sizeDelta;
			var _half = e * 0.5f;


			if (_orientation == LegacyUISliderOrientation.Horizontal)
			{
				// Maps the value ratio onto the rect edges inset by half the thumb so the thumb
				// stays inside. Example: width 200, thumb 20, value 0.5 of 0..1 → Lerp(-90,90,0.5)
				// = 0. In Vertical mode the minimum is at the top.
				_p.x = Mathf.Lerp(-_half.x + _thumbHalf.x, _half.x - _thumbHalf.x, (_value - _min)/(_max - _min));
			}
			else if (_orientation == LegacyUISliderOrientation.Vertical)
			{
				_p.y = Mathf.Lerp(_half.y - _thumbHalf.y, -_half.y + _thumbHalf.y, (_value - _min)/(_max - _min));
			}
			
			thumbRectTransform.anchoredPosition = _p;
			if (IsHighlighted())
			{
				_targetImage.overrideSprite = _highlightedSprite;
			}
			else
			{
				_targetImage.overrideSprite = null;
			}
		}

        public override void OnPointerDown(PointerEventData e)
		{
			base.OnPointerDown(e);

			Vector2 pos;
			
			if (GetRectTransform().ScreenPointToLocalPointInRectangle(e.position, e.pressEventCamera, out pos)) 
			{
				if (_orientation == LegacyUISliderOrientation.Horizontal)
				{
					RectTransform thumbRectTransform = _targetImage.rectTransform;
					Vector2 thumbPosition = thumbRectTransform.anchoredPosition;
					Vector2 thumbRectSize = thumbRectTransform.sizeDelta;
					Vector2 thumbRectSizeHalf = thumbRectSize * 0.5f;
				
					// A horizontal press left of the thumb steps down and one to the right steps
					// up. Both return without starting a drag.
					if (pos.x < thumbPosition.x - thumbRectSizeHalf.x) 
					{
						SetValue(GetValue() - GetStep());
						return;
					}
					else if (pos.x > thumbPosition.x + thumbRectSizeHalf.x) 
					{
						SetValue(GetValue() + GetStep());
						return;
					}
				}
			}
			
			// A press on the thumb, in vertical mode, or outside the rect starts a drag and jumps
			// to the pointer's value.
			SetPointerSelected(true);
			SetHighlighted(true);
			SetValue(ValueForPosition(e.position, e.pressEventCamera));
		}

		public void OnPointerUp(PointerEventData e)
		{
			// Only clears state that this slider set on its own press.
			if (IsPointerSelected())
			{
				SetPointerSelected(false);
				SetHighlighted(false);
			}
		}

		public void OnDrag(PointerEventData e)
		{
			if (IsPointerSelected()) 
			{
				SetValue(ValueForPosition(e.position, e.pressEventCamera));
			}
		}
		
		void Awake()
		{
			_trackImage = GetComponent<LegacyUIImage>();

			// タッチ領域調整
			Vector2 boxColliderSize = GetBoxColliderSize();
			// Adds 32 to the collider height to enlarge the touch area. The labels are expected at
			// child indices 0 and 1.
			boxColliderSize.y += 32;
			SetBoxColliderSize(boxColliderSize);

			int i = 0;
			Transform tr = transform;
			_left = tr.GetChild(i++).GetComponent<CustomText>();
			_right = tr.GetChild(i++).GetComponent<CustomText>();
			
			// フォント固定
			_left.SetFontSize(22);
			_right.SetFontSize(22);
		}

		void Update()
		{
			Control();
		}
		

		void OnDisable()
		{
			// Clears the drag so a disabled slider does not stay selected or highlighted.
			if (IsPointerSelected())
			{
				SetPointerSelected(false);
				SetHighlighted(false);
			}
		}

		private void Control()
		{
			// Checks run in order: lost focus, then an active pointer drag, then MenuDecide
			// released this frame, then MenuDecide not held.
			if (!HasFocus())
			{
				SetHighlighted(false);
				return;
			}

			if (IsPointerSelected())
			{
				return;
			}
			
			if (KeyConfig.ActionUp(KeyActionType.MenuDecide))
			{
				SetHighlighted(false);
				return;
			}
			
			if (!KeyConfig.ActionHold(KeyActionType.MenuDecide))
			{
				return;
			}
			
			var v = GetStep();
			var d = 0.0f;
			// Left wins when both directions are held. Because this runs every frame, holding a
			// direction moves one step per frame.
			if (KeyConfig.ActionHold(KeyActionType.MenuCursorMovementLeft)) 
			{
				d -= v;
			}
			else if (KeyConfig.ActionHold(KeyActionType.MenuCursorMovementRight)) 
			{
				d += v;
			}

			SetHighlighted(true);
							
			if (d == 0.0f) 
			{
				return;
			}
			
			var val = GetValue();
			val += d;
			SetValue(val);
		}

        private float ValueForPosition(Vector2 position, Camera camera)
		{
			var r = GetRectTransform();
	
			Vector2 localPosition;
			var value = _min;
	            
			if (r.ScreenPointToLocalPointInRectangle(position, camera, out localPosition)) 
			{
                // Makes the point relative to the rect's lower-left corner. Mathf.Lerp clamps t to
                // 0..1. Example: width 200, point 50 from the left → t 0.25 → min +
                // 0.25*(max-min). If the point cannot be converted, _min is returned.
                localPosition -= r.rect.position;
				Vector2 rectSize = r.sizeDelta;

				var t = 0.0f;
				if (_orientation == LegacyUISliderOrientation.Horizontal)
				{
					t = Mathf.Lerp(0.0f, 1.0f, localPosition.x / rectSize.x);
				}
				else if (_orientation == LegacyUISliderOrientation.Vertical)
				{
					t = Mathf.Lerp(1.0f, 0.0f, localPosition.y / rectSize.y);
				}

				value = _min + (_max - _min) * t;
			}
			return value;
		}

		private void SetValue(float value, bool sendCallback)
		{
			// The callback fires even when the clamped value equals the previous one.
			value = Mathf.Clamp(value, _min, _max);
			_value = value;
			NeedLayout();

			if (sendCallback && valueChanged != null) 
			{
				valueChanged(this);
			}
		}

		public void SetText(string left, string right)
		{
			_left.text = left;
			_right.text = right;
		}
	}
}
