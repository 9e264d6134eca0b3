/*
 * A static record of the last pointer events: callers report clicks and drags, and tests read the
 * last clicked and dragged objects, the last drag position, and whether a drag is under way.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// UI 操作の記録（自動テスト用）。押下・ドラッグされたオブジェクトを覚えておく。
	/// </summary>
	public static class UITest
	{
		public static GameObject lastClickedObject { get; private set; }
		public static GameObject lastDraggedObject { get; private set; }
		public static Vector2 lastDragPosition { get; private set; }
		/// <summary>
		/// Set by OnDrag and cleared by OnEndDrag; nothing here resets the other values, so each
		/// keeps the last event until the next one.
		/// </summary>
		public static bool dragging { get; private set; }

		// 押下したオブジェクトの記録
		public static void OnPointClick(GameObject target)
		{
			lastClickedObject = target;
		}

		public static void OnDrag(PointerEventData e, GameObject target)
		{
			lastDraggedObject = target;
			lastDragPosition = e.position;
			dragging = true;
		}

		/// <summary>
		/// Also updates the target and position, so after a drag ends lastDragPosition is where it
		/// ended.
		/// </summary>
		public static void OnEndDrag(PointerEventData e, GameObject target)
		{
			lastDraggedObject = target;
			lastDragPosition = e.position;
			dragging = false;
		}
	}
}
