using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// Pointer receiver on a button part's engine object; it only records what the event system
	/// delivered, and CanvasPartsButton reads it each frame.
	/// </summary>
	public class CanvasPartsButtonComponent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public bool isDown;
		public bool isOver;
		public bool isClicked;
		public Vector2 pointerPosition;

		public void OnPointerDown(PointerEventData eventData)
		{
			isDown = true;
			pointerPosition = eventData.position;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			isDown = false;
			pointerPosition = eventData.position;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			isClicked = true;
			pointerPosition = eventData.position;
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			isOver = true;
			pointerPosition = eventData.position;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			isOver = false;
		}
	}
}
