/*
 * Integer slider built from raw images. The track is the NinePatchRawImage on this object,
 * children 0 and 1 are CustomText labels, and child 2 is the thumb RawImage. Textures and UV
 * regions are supplied by callers after Awake. Input handling matches the float slider, except
 * that every pointer event is ignored while disabled and vertical mode maps Up/Down keys. SetValue
 * skips layout and the callback when the value is unchanged, except on its very first call. Awake
 * must run before SetOrientation or any image setter, since they use the objects it creates.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	// テクスチャをもたないので、従来のUIButtonにしなかった。
    public class LegacyUISliderRawImage : LegacyUIControl , IEventSystemHandler,IPointerUpHandler, IDragHandler
	{
		public delegate void ValueChangedCallback(LegacyUISliderRawImage sender);
		public ValueChangedCallback valueChanged;

		private LegacyUIRawImage _thumbImage;
		private LegacyUIRawImage _trackImage;
		private int  _min;
		/// <summary>
		/// The default range is 0..10 with step 1.
		/// </summary>
		private int  _max = 10;
		private int  _value;
		private int  _step = 1;

		CustomText _left;
		CustomText _right;

		private LegacyUISliderOrientation _orientation;
		private bool _isInit = false;
		public void SetOrientation(LegacyUISliderOrientation orientation)
		{
			_orientation = orientation;
			// Vertical rotates the track by 90 degrees and the labels by -90. Horizontal resets
			// all three to 0.
			if (orientation == LegacyUISliderOrientation.Vertical)
			{
				_trackImage.SetRotation(90);
				_left.rectTransform.localRotation  = Quaternion.Euler(0,0,-90);
				_right.rectTransform.localRotation = Quaternion.Euler(0,0,-90);
			}else if (orientation == LegacyUISliderOrientation.Horizontal)
			{
				_trackImage.SetRotation(0);
				_left.rectTransform.localRotation  = Quaternion.Euler(0,0,0);
				_right.rectTransform.localRotation = Quaternion.Euler(0,0,0);
			}
		}
		
		public void SetThumbImage(UnityEngine.Object texture )
		{
			_thumbImage.SetImage(texture);
		}
		
		public void SetThumbUVPixel(int x, int y, int width, int height)
		{
			_thumbImage.SetUVPixel(x, y, width, height);
		}
		
		public void SetTrackImage(UnityEngine.Object texture)
		{
			_trackImage.SetImage(texture);
		}

		public void SetTrackUVPixel(int x, int y, int width, int height)
		{
			_trackImage.SetUVPixel(x, y, width, height);
		}

		public void SetTrackNinePatch(float l, float t, float r, float b)
		{
			_trackImage.SetNinePatchBorder(l, t, r, b);
		}

		public void SetMin(int min) 
		{
			_min = min;
			SetValue(_value);
			NeedLayout();
		}
	
		public float GetMin()
		{
			return _min;
		}
		
		public void SetMax(int max) 
		{
			_max = max;
			SetValue(_value);
			NeedLayout();
		}
		
		public float GetMax()
		{
			return _max;
		}

		public void SetRange(int min, int max) 
		{ 
			_min = min; 
			_max = max;
			// Unlike SetMin and SetMax, this re-clamps without raising valueChanged.
			SetValue(_value, false);
			NeedLayout();
		}

		public void SetValue(int value) 
		{
			SetValue(value, true);
		}
	
		public int GetValue() 
		{
			return _value;
		}

		public void SetStep(int step) 
		{
			_step = step;
		}
	
		public int GetStep() 
		{
			return _step;
		}

		public override void NeedLayout()
		{
			base.NeedLayout();
			var _thumbRectTransform = _thumbImage.GetRectTransform();
			var _p = _thumbRectTransform.anchoredPosition;
			var _thumbSize = _thumbRectTransform.sizeDelta;
			var _thumbHalf = _thumbSize * 0.5f;

			var r = GetRectTransform();
			var _half = r.sizeDelta * 0.5f ;


			// The float cast keeps the ratio fractional: value 3 of 0..10 gives 0.3, where integer
			// division would give 0. Only x is moved, whatever the orientation.
			_p.x = Mathf.Lerp(-_half.x + _thumbHalf.x, _half.x - _thumbHalf.x, (_value - _min)/(float)(_max - _min));
			_thumbRectTransform.anchoredPosition = _p;
		}

        public override void OnPointerDown(PointerEventData e)
		{
			// Disabled sliders ignore presses entirely, including the base press handling.
			if (!IsEnabled())
			{
				return;
			}
			
			base.OnPointerDown(e);
			
			Vector2 pos;
			
			if (GetRectTransform().ScreenPointToLocalPointInRectangle(e.position, e.pressEventCamera, out pos)) 
			{
				if (_orientation == LegacyUISliderOrientation.Horizontal)
				{
					RectTransform thumbRectTransform = _thumbImage.GetRectTransform();
					Vector2 thumbPosition = thumbRectTransform.anchoredPosition;
					Vector2 thumbRectSize = thumbRectTransform.sizeDelta;
					Vector2 thumbRectSizeHalf = thumbRectSize * 0.5f;
				
					// Press left or right of the thumb to step by one _step. A press on the thumb
					// begins a drag.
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
			
			SetPointerSelected(true);
			SetHighlighted(true);
			SetValue(ValueForPosition(e.position, e.pressEventCamera));
		}

		public void OnPointerUp(PointerEventData e)
		{
			if (!IsEnabled())
			{
				return;
			}
			
			if (IsPointerSelected())
			{
				SetPointerSelected(false);
				SetHighlighted(false);
			}
		}

		public void OnDrag(PointerEventData e)
		{
			if (!IsEnabled())
			{
				return;
			}
			
			if (IsPointerSelected()) 
			{
				SetValue(ValueForPosition(e.position, e.pressEventCamera));
			}
		}
		
		void Awake()
		{
			// The track wraps the nine-patch image on this object. The thumb comes from child
			// index 2, after the two labels.
			var nineSlice = GetComponent<NinePatchRawImage>();
			_trackImage = new LegacyUIRawImage(nineSlice);

			// タッチ領域調整
			Vector2 boxColliderSize = GetBoxColliderSize();
			// Adds 32 to the collider height to enlarge the touch area.
			boxColliderSize.y += 32;
			SetBoxColliderSize(boxColliderSize);

			int i = 0;
			_left = transform.GetChild(i++).GetComponent<CustomText>();
			_right = transform.GetChild(i++).GetComponent<CustomText>();
			
			// フォント固定
			_left.SetFontSize(22);
			_right.SetFontSize(22);
			
			var o = transform.GetChild(i++).GetComponent<RawImage>();
			_thumbImage = new LegacyUIRawImage(o);
		}

		void Update()
		{
			Control();
		}
		

		void OnDisable()
		{
			if (IsPointerSelected())
			{
				SetPointerSelected(false);
				SetHighlighted(false);
			}
		}

		private void Control()
		{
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
			// Horizontal uses Left/Right and vertical uses Up/Down. In each pair the first key
			// pressed in the check wins, and Up lowers the value.
			if (_orientation == LegacyUISliderOrientation.Horizontal)
			{
				var d = 0;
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

			}else if (_orientation == LegacyUISliderOrientation.Vertical)
			{
				var d = 0;
				if (KeyConfig.ActionHold(KeyActionType.MenuCursorMovementUp)) 
				{
					d -= v;
				}
				else if (KeyConfig.ActionHold(KeyActionType.MenuCursorMovementDown)) 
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
		}

        private int ValueForPosition(Vector2 position, Camera camera)
		{
			var r = GetRectTransform();
	
			Vector2 localPosition;
			var value = _min;
	            
			if (r.ScreenPointToLocalPointInRectangle(position, camera, out localPosition)) 
			{
				localPosition -= r.rect.position;
				Vector2 rectSize = r.sizeDelta;

				var t = 0.0f;
				// Only the x axis is mapped, whatever the orientation.
				t = Mathf.Lerp(0.0f, 1.0f, localPosition.x / rectSize.x);
				
				// The cast truncates toward zero. Example: 0..10 with t 0.97 → 9.7 → 9, so only t
				// = 1 reaches the maximum.
				value = (int)(_min + (_max - _min) * t);
			}
			return value;
		}

		private void SetValue(int value, bool sendCallback)
		{
			// The _isInit check lets the first call lay out the thumb even when the value equals
			// the default 0.
			value = Mathf.Clamp(value, _min, _max);
			if ((_value == value) && _isInit)
			{
				return;
			}
			_value = value;
			_isInit = true;
			NeedLayout();
			

			// Reached only when the value actually changed, or on the first call.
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
