using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// A button receiver that also records drags: the movement since the last read and whether a
	/// drag is on.
	/// </summary>
	public class CanvasPartsButtonDraggableComponent : CanvasPartsButtonComponent, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public bool isDragging;
		public Vector2 dragDelta;

		public void OnBeginDrag(PointerEventData eventData)
		{
			isDragging = true;
			pointerPosition = eventData.position;
		}

		public void OnDrag(PointerEventData eventData)
		{
			dragDelta += eventData.delta;
			pointerPosition = eventData.position;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			isDragging = false;
			pointerPosition = eventData.position;
		}
	}
}
