/*
 * Sets up roulette input: an invisible flat collider over the betting area and a full-canvas
 * gesture view whose events are passed on to the public callbacks. Touch-begin, tap, drag and
 * drag-end are dropped for 0.2 s after any pinch (manipulator) event, so lifting fingers from a
 * zoom does not place or move bets. Mouse zoom is polled in Update, scaled and fed through the
 * same pinch path. Destroy releases the objects created here.
 */
using UnityEngine;

namespace Briletro
{
    public class RouletteBetCollider
    {
        public LegacyUIGestureRecognizer.TouchBeginCallback touchBeginCallBack;
        public LegacyUIGestureRecognizer.TapCallback tapCallBack;
        public LegacyUIGestureRecognizer.DragEndCallback dragEndCallBack;
        public LegacyUIGestureRecognizer.DragCallback dragCallBack;
		public LegacyUIGestureRecognizer.ManipulatorStartCallback manipulatorStartCallBack;
        public LegacyUIGestureRecognizer.ManipulatorUpdateCallback manipulatorUpdateCallback;
		
		/// <summary>
		/// Multiplier turning a mouse zoom delta into a pinch-sized distance; a delta of 0.1
		/// becomes 5.
		/// </summary>
		private const float MouseZoomSensitivity = 50f;
        /// <summary>
        /// Window after the last pinch event during which touch, tap and drag events are ignored.
        /// </summary>
        private const float DontAcceptClickAndDragEndTime = 0.2f;
		private LegacyUIGestureRecognizer gesture = new LegacyUIGestureRecognizer();
		private LegacyUIMouseGestureRecognizer mouseGesture = new LegacyUIMouseGestureRecognizer();
		private LegacyUIView _gestureArea;
		private GameObject _meshObject;
		private Mesh _mesh;
		private UICanvas _uiCanvas;
		/// <summary>
		/// Time.time of the latest pinch start or update, compared against
		/// DontAcceptClickAndDragEndTime by every touch handler.
		/// </summary>
		private float _lastTimeOfManipulatorUpdate;

        public RouletteBetCollider(LegacyUICreator uiCreator)
		{
			_meshObject = new GameObject();
			// Layer 15 and a height of 0.002 above the area centre put the collider just over the
			// table surface; the mesh is built before it is assigned as sharedMesh.
			_meshObject.layer = 15;
			_meshObject.transform.localPosition = RouletteUtility.AREA_CENTER;
			_meshObject.transform.localPosition += Vector3.up * 0.002f;
	        _mesh = new Mesh();
	        SetMeshCollider(_mesh);
	        MeshCollider collider = _meshObject.AddComponent<MeshCollider>();
	        collider.sharedMesh = _mesh;

            _uiCanvas = UICanvasManager.getInstance().getCanvas(0);
            _gestureArea = uiCreator.CreateGestureView(_uiCanvas.canvasTransform, gesture);
            gesture.touchBegin = OnTouchBegin;
            gesture.tap = OnTap;
            gesture.dragEnd = OnDragEnd;
            gesture.drag = OnDrag;
			gesture.manipulatorStart = OnManipulatorStart;
            gesture.manipulatorUpdate = OnManipulatorUpdate;
            gesture.SetHoldEnabled(false);
            gesture.SetMinSwipeVelocity(9999);
			mouseGesture.manipulatorUpdate = OnMouseManipulatorUpdate;
			// Sizes the gesture view to the canvas once at start; Resize has to be called again
			// whenever the canvas size changes.
			Resize();
		}

        public void Destroy()
		{
			// Each object is destroyed at once and nulled, so a second call to Destroy does
			// nothing.
			if (_meshObject != null)
			{
				Object.DestroyImmediate(_meshObject);
				_meshObject = null;
			}
			if (_gestureArea != null)
			{
	            Object.DestroyImmediate(_gestureArea.gameObject);
	            _gestureArea = null;
			}
			if (_mesh != null)
			{
	            Object.DestroyImmediate(_mesh);
	            _mesh = null;
			}
		}

        public void Resize()
		{
			float width = _uiCanvas.getWidth();
			float height = _uiCanvas.getHeight();
            _gestureArea.SetBoxColliderSize(new Vector2(width, height));
		}

        public void SetEnableRouletteGesture(bool b)
		{
			// Switches the view's interaction and both recognizers together, so neither touch nor
			// mouse input reaches the handlers while disabled.
			gesture.GetView().SetUserInteractionEnabled(b);
			gesture.SetEnabled(b);
			mouseGesture.SetEnabled(b);
		}

        public void Update()
		{
			// Mouse input is polled, so without this per-frame call mouse zoom never fires.
			mouseGesture.Update();
		}

		private void SetMeshCollider(Mesh mesh)
		{
			// A 2.52 by 0.9 rectangle in the XZ plane centred on the object; vertices 0 and 1 lie
			// at +Z, 2 and 3 at -Z, and the two triangles share the 1-2 edge.
			const float WIDTH = 2.52f;
			const float HEIGHT = 0.9f;
	        const float Y = 0.0f;
	        mesh.vertices = new[] {
				new Vector3(-WIDTH / 2.0f, Y, HEIGHT / 2.0f),
				new Vector3(WIDTH / 2.0f, Y, HEIGHT / 2.0f),
				new Vector3(-WIDTH / 2.0f, Y, -HEIGHT / 2.0f),
				new Vector3(WIDTH / 2.0f, Y, -HEIGHT / 2.0f)
			};
	        mesh.triangles = new[] {
			    0, 1, 2,
			    2, 1, 3
			};
	        mesh.RecalculateNormals();
	        mesh.RecalculateBounds();
	        mesh.Optimize();
	    }
        
        private void OnTouchBegin(LegacyUIGestureRecognizer sender, LegacyUITouchBeginEvent e)
		{
            // A pinch update at 10.00 s makes a touch at 10.15 s (0.15 < 0.2) return here, while a
            // touch at 10.25 s passes through.
            if (Time.time - _lastTimeOfManipulatorUpdate < DontAcceptClickAndDragEndTime)
            {
                //ピンチ直後のタッチ、ドラッグ処理はカットする
                return;
            }
            if (touchBeginCallBack != null)
            {
                touchBeginCallBack(sender, e);
            }
        }
        
        private void OnTap(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
		{
            if (Time.time - _lastTimeOfManipulatorUpdate < DontAcceptClickAndDragEndTime)
            {
                //ピンチ直後のタッチ、ドラッグ処理はカットする
                return;
            }
            if (tapCallBack != null)
            {
                tapCallBack(sender, e);
            }
        }

        private void OnDragEnd(LegacyUIGestureRecognizer sender, LegacyUIDragEndEvent e)
		{
            if (Time.time - _lastTimeOfManipulatorUpdate < DontAcceptClickAndDragEndTime)
            {
                //ピンチ直後のタッチ、ドラッグ処理はカットする
                return;
            }
            if (dragEndCallBack != null)
            {
                dragEndCallBack(sender, e);
            }
		}
		
		private void OnDrag(LegacyUIGestureRecognizer sender, LegacyUIDragEvent e)
		{
            if (Time.time - _lastTimeOfManipulatorUpdate < DontAcceptClickAndDragEndTime)
            {
                //ピンチ直後のタッチ、ドラッグ処理はカットする
                return;
            }
            if (dragCallBack != null)
            {
                dragCallBack(sender, e);
            }
        }
        
        private void OnManipulatorStart(LegacyUIGestureRecognizer sender)
		{
            if (manipulatorStartCallBack != null)
            {
                manipulatorStartCallBack(sender);
            }
            // The timestamp is taken after the callback, so the quiet window counts from when the
            // pinch event was handled.
            _lastTimeOfManipulatorUpdate = Time.time;
        }
        
        private void OnManipulatorUpdate(LegacyUIGestureRecognizer sender, LegacyUIManipulatorEvent e)
		{
            if (manipulatorUpdateCallback != null)
            {
                manipulatorUpdateCallback(sender, e);
            }
            _lastTimeOfManipulatorUpdate = Time.time;
		}
        private void OnMouseManipulatorUpdate(LegacyUIMouseGestureRecognizer sender, LegacyUIManipulatorEvent e)
		{
			LegacyUIManipulatorEvent ev = e;
			// Only the distance is scaled before the event goes to OnManipulatorUpdate with the
			// touch recognizer as sender, so mouse zoom also restarts the quiet window.
			ev.delta.distance = e.delta.distance * MouseZoomSensitivity;
			OnManipulatorUpdate(gesture, ev);
		}
    }
}
