// Stand-in for the game engine's UI toolkit: buttons, toggles, input fields, sliders and scroll views.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	// A click on an active, interactable button raises onClick.
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !interactable) return;
			onClick.Invoke();
		}
	}

	// A click flips isOn; every change of isOn raises onValueChanged.
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool _isOn = true;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn { get { return _isOn; } set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !interactable) return;
			isOn = !isOn;
		}
	}

	// Setting text raises onValueChanged; onEndEdit is raised by whoever ends the editing (the host's typing).
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		string _text = "";
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public string text { get { return _text; } set { value = value ?? ""; if (_text == value) return; _text = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable { }
	public class Scrollbar : Selectable { }

	// Holds its content and settings; the normalized position is where the content stands in this object's rect
	// (0 = left / bottom edges together, 1 = right / top edges together), and setting it moves the content.
	// A drag moves the content with the pointer along the axes it scrolls; unless unrestricted, it stays within the view.
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public bool inertia { get; set; } = true;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public void StopMovement() { velocity = Vector2.zero; }

		Vector2 _dragStartCursor, _dragStartContent;
		bool _dragging;

		public void OnBeginDrag(PointerEventData eventData)
		{
			_dragging = content != null && IsActive() && RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out _dragStartCursor);
			if (_dragging) _dragStartContent = content.anchoredPosition;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (!_dragging || !RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out Vector2 cursor)) return;
			Vector2 to = _dragStartContent + (cursor - _dragStartCursor);
			Vector2 now = content.anchoredPosition;
			content.anchoredPosition = new Vector2(horizontal ? to.x : now.x, vertical ? to.y : now.y);
			if (movementType != MovementType.Unrestricted)
			{
				for (int axis = 0; axis < 2; axis++)
				{
					Edges(axis, out float cMin, out float cSize, out float vMin, out float vSize);
					// content no larger than the view stays where it was
					if (cSize <= vSize) { Vector2 a = content.anchoredPosition; if (axis == 0) a.x = _dragStartContent.x; else a.y = _dragStartContent.y; content.anchoredPosition = a; continue; }
					float n = (vMin - cMin) / (cSize - vSize);
					if (n < 0f || n > 1f) SetNormalized(System.Math.Clamp(n, 0f, 1f), axis);
				}
			}
			onValueChanged.Invoke(normalizedPosition);
		}

		public void OnEndDrag(PointerEventData eventData) { _dragging = false; }

		public Vector2 normalizedPosition
		{
			get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
			set { if (SetNormalized(value.x, 0) | SetNormalized(value.y, 1)) onValueChanged.Invoke(normalizedPosition); }
		}
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { if (SetNormalized(value, 1)) onValueChanged.Invoke(normalizedPosition); } }

		// The content's lower edge and size along an axis, in this object's space, and the view's the same way.
		void Edges(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
		{
			Rect view = ((RectTransform)transform).rect;
			Rect r = content.rect;
			Vector3 p = content.localPosition, s = content.localScale;
			viewMin = axis == 0 ? view.xMin : view.yMin;
			viewSize = axis == 0 ? view.width : view.height;
			contentMin = axis == 0 ? p.x + r.xMin * s.x : p.y + r.yMin * s.y;
			contentSize = axis == 0 ? r.width * s.x : r.height * s.y;
		}

		float GetNormalized(int axis)
		{
			if (content == null) return 0f;
			Edges(axis, out float cMin, out float cSize, out float vMin, out float vSize);
			if (cSize <= vSize) return vMin > cMin ? 1f : 0f;
			return (vMin - cMin) / (cSize - vSize);
		}

		// Moves the content; false when it already stood there.
		bool SetNormalized(float value, int axis)
		{
			if (content == null) return false;
			Edges(axis, out float cMin, out float cSize, out float vMin, out float vSize);
			float move = vMin - value * (cSize - vSize) - cMin;
			if (System.Math.Abs(move) < 0.001f) return false;
			Vector2 a = content.anchoredPosition;
			if (axis == 0) a.x += move; else a.y += move;
			content.anchoredPosition = a;
			return true;
		}
	}
}
