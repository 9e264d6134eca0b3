/*
 * A two-axis slider whose thumb image moves inside the control's rect to show a Vector2 value,
 * clamped per axis to the range from min to max. A press outside the thumb steps the value by
 * _step toward the press. Any other press starts a drag that maps the pointer position to a value.
 * While the control has focus and MenuDecide is held, direction inputs step the value every frame.
 * Every change goes through the private SetValue, which clamps the value, repositions the thumb
 * through NeedLayout and raises valueChanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUISquareSlider : LegacyUIControl, IPointerUpHandler, IDragHandler
	{
		public delegate void ValueChangedCallback (LegacyUISquareSlider sender);

		/// <summary>
		/// Raised after every public value change, including the re-clamp done by SetMin, SetMax
		/// and SetRange, even when the value did not change.
		/// </summary>
		public ValueChangedCallback valueChanged;

		[SerializeField]
		private Image _targetImage;
		[SerializeField]
		private Sprite _highlightedSprite;

		private Image _trackImage;

		private Vector2 _min = Vector2.zero;
		private Vector2 _max = Vector2.one;
		private Vector2 _value = Vector2.zero;
		private Vector2 _step = new Vector2 (0.1f, 0.1f);

		/// <summary>
		/// Normal replaces the thumb's base sprite. Highlighted is stored and later applied as
		/// overrideSprite by NeedLayout. Other states are ignored.
		/// </summary>
		public void SetThumbImage (Sprite sprite, LegacyUIControlState state)
		{
			switch (state) {
			case LegacyUIControlState.Normal:
				_targetImage.sprite = sprite;
				break;
			case LegacyUIControlState.Highlighted:
				_highlightedSprite = sprite;
				break;
			}
		}

		/// <summary>
		/// The state argument is ignored. _trackImage is set in Awake, so this must be called after
		/// Awake.
		/// </summary>
		public void SetMinimumTrackImage (Sprite sprite, LegacyUIControlState state)
		{
			_trackImage.sprite = sprite;
		}

		public void SetMin (Vector2 min)
		{
			_min = min;
			SetValue (_value);
			NeedLayout ();
		}

		public Vector2 GetMin ()
		{
			return _min;
		}

		public void SetMax (Vector2 max)
		{
			_max = max;
			SetValue (_value);
			NeedLayout ();
		}

		public Vector2 GetMax ()
		{
			return _max;
		}

		/// <summary>
		/// Both bounds are set before the single re-clamp, so the value is never clamped against a
		/// mix of old and new bounds.
		/// </summary>
		public void SetRange (Vector2 min, Vector2 max)
		{
			_min = min;
			_max = max;
			SetValue (_value);
			NeedLayout ();
		}

		public void SetValue (Vector2 value)
		{
			SetValue (value, true);
		}

		public Vector2 GetValue ()
		{
			return _value;
		}

		public void SetStep (Vector2 step)
		{
			_step = step;
		}

		public Vector2 GetStep ()
		{
			return _step;
		}

		public override void NeedLayout ()
		{
			base.NeedLayout ();

			var t = _targetImage.rectTransform;
			Vector2 tpos = t.anchoredPosition;
			Vector2 tSize = t.sizeDelta;
			var th = tSize * 0.5f;

			var r = GetRectTransform ();
			Vector2 rSize = r.sizeDelta;
			var rh = rSize * 0.5f;
			// The thumb centre is interpolated between the rect edges, inset by half the thumb
			// size so the thumb stays inside. For example, a rect 200 wide with a 40-wide thumb
			// and a value at mid-range gives lerp(-80, 80, 0.5) = 0.
			tpos.x = Mathf.Lerp (-rh.x + th.x, rh.x - th.x, (_value.x - _min.x) / (_max.x - _min.x));
			tpos.y = Mathf.Lerp (-rh.y + th.y, rh.y - th.y, (_value.y - _min.y) / (_max.y - _min.y));
			t.anchoredPosition = tpos;

			if (IsHighlighted ()) {
				_targetImage.overrideSprite = _highlightedSprite;
			} else {
				_targetImage.overrideSprite = null;
			}
		}

		public override void OnPointerDown (PointerEventData e)
		{
			base.OnPointerDown (e);

			Vector2 localPosition;
			if (RectTransformExtension.ScreenPointToLocalPointInRectangle (GetRectTransform (), e.position, e.pressEventCamera, out localPosition)) {
				var t = _targetImage.rectTransform;
				Vector2 tpos = t.anchoredPosition;
				Vector2 tSize = t.sizeDelta;
				var th = tSize * 0.5f;
				// Above and below are tested before left and right, so a press above and to the
				// left steps only y upward. These branches return without starting a drag.
				if (localPosition.y > tpos.y + th.y) {
					var v = GetValue ();
					v.y += GetStep ().y;
					SetValue (v);
					return;
				} else if (localPosition.y < tpos.y - th.y) {
					var v = GetValue ();
					v.y -= GetStep ().y;
					SetValue (v);
					return;
				} else if (localPosition.x < tpos.x - th.x) {
					var v = GetValue ();
					v.x -= GetStep ().x;
					SetValue (v);
					return;
				} else if (localPosition.x > tpos.x + th.x) {
					var v = GetValue ();
					v.x += GetStep ().x;
					SetValue (v);
					return;
				}
			}

			// Only a press inside the thumb's box, or one whose position could not be converted,
			// reaches this drag start.
			SetPointerSelected (true);
			SetHighlighted (true);
			SetValue (ValueForPosition (e.position, e.pressEventCamera));
		}

		public void OnPointerUp (PointerEventData e)
		{
			if (IsPointerSelected ()) {
				SetPointerSelected (false);
				SetHighlighted (false);
			}
		}

		public void OnDrag (PointerEventData e)
		{
			if (IsPointerSelected ()) {
				SetValue (ValueForPosition (e.position, e.pressEventCamera));
			}
		}

		void Awake ()
		{
			_trackImage = GetComponent<Image> ();
			// The collider offset is lowered by 20 units; ValueForPosition subtracts the same
			// offset when mapping pointer positions.
			var offset = GetColliderOffset ();
			offset.y += -20.0f;
			SetColliderOffset (offset);
		}

		void Update ()
		{
			Control ();
		}

		void OnDisable ()
		{
			if (IsPointerSelected ()) {
				SetPointerSelected (false);
				SetHighlighted (false);
			}
		}

		/// <summary>
		/// Key input is ignored without focus or while dragging. Up wins over down and left over
		/// right, and the value moves by one step every frame the keys are held.
		/// </summary>
		void Control ()
		{
			if (!HasFocus ()) {
				SetHighlighted (false);
				return;
			}

			if (IsPointerSelected ())
				return;

			if (KeyConfig.ActionUp (KeyActionType.MenuDecide)) {
				SetHighlighted (false);
				return;
			}

			if (KeyConfig.ActionHold (KeyActionType.MenuDecide)) {
				Vector2 step = GetStep ();
				float dx = 0.0f;
				float dy = 0.0f;
				if (KeyConfig.ActionHold (KeyActionType.MenuCursorMovementUp)) {
					dy += step.y;
				} else if (KeyConfig.ActionHold (KeyActionType.MenuCursorMovementDown)) {
					dy -= step.y;
				}
				if (KeyConfig.ActionHold (KeyActionType.MenuCursorMovementLeft)) {
					dx -= step.x;
				} else if (KeyConfig.ActionHold (KeyActionType.MenuCursorMovementRight)) {
					dx += step.x;
				}
				SetHighlighted (true);
				if (dx != 0 || dy != 0) {
					var v = GetValue ();
					v.x += dx;
					v.y += dy;
					SetValue (v);
				}
			}
		}

		Vector2 ValueForPosition (Vector2 position, Camera camera)
		{
			RectTransform r = GetRectTransform ();
			Vector2 localPosition;
			Vector2 value = _min;
			if (RectTransformExtension.ScreenPointToLocalPointInRectangle (r, position, camera, out localPosition)) {
				// Subtracting rect.position moves the origin to the rect's lower-left corner.
				// Mathf.Lerp clamps each ratio to 0..1: with a width of 200 and x at 50, the ratio
				// is 0.25, giving min + 0.25 × (max − min). If the conversion fails, _min is
				// returned.
				localPosition -= r.rect.position;
				localPosition -= GetColliderOffset ();
				Vector2 size = r.sizeDelta;

				Vector2 ratio;
				ratio.x = Mathf.Lerp (0.0f, 1.0f, localPosition.x / size.x);
				ratio.y = Mathf.Lerp (0.0f, 1.0f, localPosition.y / size.y);

				value.x = _min.x + (_max.x - _min.x) * ratio.x;
				value.y = _min.y + (_max.y - _min.y) * ratio.y;
			}

			return value;
		}

		void SetValue (Vector2 value, bool sendCallback)
		{
			value.x = Mathf.Clamp(value.x, _min.x, _max.x);
			value.y = Mathf.Clamp(value.y, _min.y, _max.y);
			_value = value;
			NeedLayout ();

			if (sendCallback) {
				if (valueChanged != null) {
					valueChanged.Invoke (this);
				}
			}
		}
	}
}
