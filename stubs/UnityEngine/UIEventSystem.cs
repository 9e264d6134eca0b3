// Stand-in for the game engine's UI event system: pointer events, raycasters, input modules and handler calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	// Life-cycle messages of UI components are virtual so the project's graphics can extend them.
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> _systems = new List<EventSystem>();
		// The first enabled event system.
		public static EventSystem current { get { return _systems.Count > 0 ? _systems[0] : null; } }
		public int pixelDragThreshold { get; set; } = 5;
		protected override void OnEnable() { base.OnEnable(); _systems.Add(this); }
		protected override void OnDisable() { _systems.Remove(this); base.OnDisable(); }
	}

	/// <summary>
	/// These modules are empty: nothing here reads input or dispatches events, unlike Unity's input
	/// modules, which process pointer input each frame.
	/// </summary>
	public abstract class BaseInputModule : UIBehaviour { }
	public abstract class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule
	{
		public bool forceModuleActive { get; set; }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract Camera eventCamera { get; }
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	// Casts a ray from the camera on this object through the pointer into the 3D colliders of the layers in eventMask.
	public class PhysicsRaycaster : BaseRaycaster
	{
		public override Camera eventCamera { get { return GetComponent<Camera>(); } }
		public int eventMask { get; set; } = -1;
		public int finalEventMask { get { var cam = eventCamera; return cam != null ? cam.cullingMask & eventMask : -1; } }

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var cam = eventCamera;
			if (cam == null) return;
			Ray ray = cam.ScreenPointToRay(eventData.position);
			// Only the nearest hit is added, whereas Unity's PhysicsRaycaster by default adds
			// every collider along the ray.
			if (!Physics.Raycast(ray, out RaycastHit hit, cam.farClipPlane - cam.nearClipPlane, finalEventMask)) return;
			resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, distance = hit.distance, worldPosition = hit.point,
				worldNormal = hit.normal, screenPosition = eventData.position, index = resultAppendList.Count });
		}
	}

	// The same through the 2D colliders.
	public class Physics2DRaycaster : PhysicsRaycaster
	{
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var cam = eventCamera;
			if (cam == null) return;
			Ray ray = cam.ScreenPointToRay(eventData.position);
			foreach (var hit in Physics2D.GetRayIntersectionAll(ray, cam.farClipPlane - cam.nearClipPlane, finalEventMask))
				resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, distance = hit.distance, worldPosition = hit.point,
					worldNormal = hit.normal, screenPosition = eventData.position, index = resultAppendList.Count });
		}
	}

	public class BaseEventData
	{
		/// <summary>
		/// The eventSystem argument is ignored and not stored, while Unity keeps it to give access
		/// to the current input module and selected object.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public InputButton button { get; set; }
		public bool dragging { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		// The camera of the raycaster whose hit started the press.
		public Camera pressEventCamera { get { var m = pointerPressRaycast.module; return m != null ? m.eventCamera : null; } }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;
	}

	// Calls a handler interface on the enabled components of an object, as the event system does after a hit.
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp((PointerEventData)e);
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick((PointerEventData)e);
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag((PointerEventData)e);
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag((PointerEventData)e);
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag((PointerEventData)e);

		// True when some component of target took the event.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool any = false;
			foreach (var h in target.GetComponents<T>())
			{
				if (h is Behaviour b && !b.isActiveAndEnabled) continue;
				any = true;
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return any;
		}

		// Sends to root, or else to its nearest parent that takes the event; returns the object that took it.
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (var t = root != null ? root.transform : null; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
