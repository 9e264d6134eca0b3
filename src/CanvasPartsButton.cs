/*
 * Turns the pointer state that the receiver component records (clicked, down, over, drag delta)
 * into per-frame flags, which game code reads through the getters after update has run. update
 * must run once per frame. It consumes isClicked and dragDelta by resetting them, so a push and
 * each drag step are reported for a single update. Holding time and drag totals build up across
 * updates. setEnablePush gates every flag, and the two "Absolutely" setters let code force a push
 * or an enter without a pointer.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A touch area on a UICanvas. Each update turns what its receiver recorded into this frame's
	/// flags: pushed (released over it) for one frame, pushing and entered while held or hovered,
	/// and the drag in virtual units.
	/// </summary>
	public class CanvasPartsButton : CanvasPartsBase
	{
		private CanvasPartsButtonComponent _button;
		private CanvasPartsButtonDraggableComponent _dragButton;

		private bool _enablePush = true;
		private bool _pushedFlag;
		private bool _pushingFlag;
		private float _pushingTime;
		private bool _enterFlag;
		private bool _enterOneFrameFlag;
		private bool _draggingFlag;
		private float _draggingTime;
		private int _dragX;
		private int _dragY;
		private int _lastDragX;
		private int _lastDragY;

		public CanvasPartsButton(UICanvas canvas, GameObject gameObject, CanvasPartsButtonComponent button, bool draggable) : base(canvas, gameObject)
		{
			_button = button;
			if (draggable)
			{
				// _dragButton stays null when draggable is false or the cast fails; update then
				// skips all drag handling, and the drag getters keep returning 0.
				_dragButton = button as CanvasPartsButtonDraggableComponent;
			}
		}

		public override void update()
		{
			_pushedFlag = _enablePush && _button.isClicked;
			// Resetting isClicked consumes the click, so the same release is never reported by two
			// updates.
			_button.isClicked = false;

			_pushingFlag = _enablePush && _button.isDown;
			// Accumulates while held: three frames at 0.016 s give about 0.048. The first frame
			// that is not held sets it back to 0.
			_pushingTime = _pushingFlag ? _pushingTime + Time.deltaTime : 0.0f;

			// _enterOneFrameFlag carries an enter forced since the last update into exactly this
			// one, then is cleared.
			_enterFlag = _enablePush && (_button.isOver || _enterOneFrameFlag);
			_enterOneFrameFlag = false;

			_dragX = 0;
			_dragY = 0;
			if (_dragButton != null)
			{
				// A drag that starts this frame (dragging now, not dragging last update) restarts
				// the totals and the timer. A drag that continues keeps adding to them.
				if (_dragButton.isDragging && !_draggingFlag)
				{
					_lastDragX = 0;
					_lastDragY = 0;
					_draggingTime = 0.0f;
				}
				_draggingFlag = _enablePush && _dragButton.isDragging;
				UICoordinateSystem coords = uiCanvas.getCoords();
				// Screen y grows upward and virtual y downward.
				_dragX = coords.convertFromActualScreenX((int)_dragButton.dragDelta.x);
				// Scaled by virtual height over real screen height. For example, 20 px up on a
				// 1080 px screen with a 720-unit canvas gives -(int)13.33 = -13.
				_dragY = -(int)(_dragButton.dragDelta.y * coords.getHeight() / Screen.height);
				// Zeroing the delta consumes it, so the same movement is not added again by the
				// next update.
				_dragButton.dragDelta = Vector2.zero;
				// The totals since the drag began stay readable after release until the next drag
				// starts.
				_lastDragX += _dragX;
				_lastDragY += _dragY;
				if (_draggingFlag) _draggingTime += Time.deltaTime;
			}
		}

		public void setEnablePush(bool enable)
		{
			_enablePush = enable;
			// Also clears the receiver's recorded click and hold, so a press made before disabling
			// is not reported once push is enabled again.
			if (!enable) clearPushedStatus();
		}

		public void clearPushedStatus()
		{
			_pushedFlag = false;
			_pushingFlag = false;
			_pushingTime = 0.0f;
			_button.isClicked = false;
			_button.isDown = false;
		}

		public void setPushedFlagAbsolutely()
		{
			// Lasts only until the next update, which recomputes the flag from the receiver.
			_pushedFlag = true;
		}

		public void setEnterFlagAbsolutelyOnlyOneFrame()
		{
			_enterFlag = true;
			_enterOneFrameFlag = true;
		}

		public bool getPushedFlag() { return _pushedFlag; }
		public bool getPushingFlag() { return _pushingFlag; }
		public float getPushingTime() { return _pushingTime; }
		public bool getEnterFlag() { return _enterFlag; }
		public bool getDraggingFlag() { return _draggingFlag; }
		public float getDraggingTime() { return _draggingTime; }
		public int getDragX() { return _dragX; }
		public int getDragY() { return _dragY; }
		public int getLastDragX() { return _lastDragX; }
		public int getLastDragY() { return _lastDragY; }

		public float getPointerX()
		{
			// The cast to int drops fractional pixels before the conversion to virtual units.
			return uiCanvas.getCoords().convertFromActualScreenX((int)_button.pointerPosition.x);
		}

		public float getPointerY()
		{
			return uiCanvas.getCoords().convertFromActualScreenY((int)_button.pointerPosition.y);
		}
	}
}
