/*
 * Turns touch and mouse input on a full-canvas gesture view into housing camera moves. Taps and
 * drags go to callbacks the owner sets, and pinch or mouse zoom changes the camera distance.
 * ControlCamera, called by the owner with a drag event, either pans the focus or rotates the
 * camera, depending on which side of a configurable screen split the press began. The constructor
 * enables the recognizers, but every handler ignores input until SetEnableControl(true).
 * UpdateModelGesture must be called each frame to poll the mouse recognizer.
 */
using UnityEngine;

namespace Briletro
{
	public class LegacyUIHousingGesture
	{
		private const float RotateSensitivity = 0.25f;
		private const float MouseZoomSensitivity = 5f;
		private const float TouchRotateSensitivity = 0.1f;
		private const float TouchTranslateSensitivity = 0.01f;
		private const float TouchZoomSensitivity = 0.01f;

		public LegacyUIView modelDragArea;
		public LegacyUIGestureRecognizer modelAreaGesture = new LegacyUIGestureRecognizer ();
		public LegacyUIMouseGestureRecognizer mouseGesture = new LegacyUIMouseGestureRecognizer ();

		private LegacyUICanvasAutorotation _canvasOrientation;

		private CameraHousingEdit _camera;

		public LegacyUIGestureRecognizer.TapCallback tapCallBack;
		public LegacyUIGestureRecognizer.DragCallback dragCallBack;

		/// <summary>
		/// False by default. This is separate from SetEnableHousingGesture, which turns the
		/// recognizers themselves on or off.
		/// </summary>
		private bool _enableControl;
		public LegacyUIHousingGesture (CameraHousingEdit camera,LegacyUICanvasAutorotation canvasOrientation, LegacyUICreator uiCreator)
		{
			_camera = camera;
			_canvasOrientation = canvasOrientation;

			// The drag view is created on canvas 0, and Resize sets its collider to the canvas
			// size.
			RectTransform parent = UICanvasManager.getInstance().getCanvas (0).canvasTransform;
			modelDragArea = uiCreator.CreateGestureView (parent, modelAreaGesture);
			modelAreaGesture.tap = OnTap;
			modelAreaGesture.drag = OnDrag;
			modelAreaGesture.manipulatorUpdate = OnTouchManipulatorUpdate;
			mouseGesture.manipulatorUpdate = OnMouseManipulatorUpdate;

			SetEnableHousingGesture (true);
		}

		public void Destroy ()
		{
			if (modelDragArea != null) {
				Object.DestroyImmediate (modelDragArea.gameObject);
				modelDragArea = null;
			}
		}

		public void Resize ()
		{
			modelDragArea.SetBoxColliderSize (_canvasOrientation.GetCanvasSize ());
		}

		public void UpdateModelGesture ()
		{
			mouseGesture.Update ();
		}

		public void SetEnableHousingGesture (bool b)
		{
			modelAreaGesture.GetView ().SetUserInteractionEnabled (b);
			modelAreaGesture.SetEnabled (b);
			mouseGesture.SetEnabled (b);
		}

		public void SetEnableControl (bool b)
		{
			_enableControl = b;
		}

		public void OnTap (LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
		{
			if ( ! _enableControl) return;
			if (tapCallBack != null) {
				tapCallBack (sender, e);
			}
		}

		public void OnDrag (LegacyUIGestureRecognizer sender, LegacyUIDragEvent e)
		{
			if ( ! _enableControl) return;
			if (dragCallBack != null) {
				dragCallBack (sender, e);
			}
		}

		public void OnTouchManipulatorUpdate (LegacyUIGestureRecognizer sender, LegacyUIManipulatorEvent e)
		{
			if ( ! _enableControl) return;
			// Touch distance is scaled by 0.01 and mouse distance by 5, so a delta of 10 moves the
			// target by 0.1 or 50 respectively.
			_camera.MoveDistanceTarget (e.delta.distance * TouchZoomSensitivity);
		}

		public void OnMouseManipulatorUpdate (LegacyUIMouseGestureRecognizer sender,LegacyUIManipulatorEvent e)
		{
			if ( ! _enableControl) return;
			_camera.MoveDistanceTarget (e.delta.distance * MouseZoomSensitivity);
		}

		public void ControlCamera (LegacyUIDragEvent e, HousingEditGridType gridType)
		{
			// A press outside the camera area pans the focus; a press inside it rotates the
			// camera.
			if ( ! IsInvertCameraArea (e.pressPostion)) {
				Vector3 camForward = CameraManager.Camera.transform.forward;
				Vector3 camRight = CameraManager.Camera.transform.right;
				switch (gridType) {
				case HousingEditGridType.Y:
					// カメラの向きに向けて移動したい
					camForward = Vector3.Scale(CameraManager.Camera.transform.forward, new Vector3(1, 0, 1)).normalized;
					camRight = CameraManager.Camera.transform.right;
					break;
				case HousingEditGridType.Z:
					camForward = Vector3.up;
					camRight = Vector3.Scale(CameraManager.Camera.transform.right, new Vector3(1, 1, 0)).normalized;
					break;
				case HousingEditGridType.X:
					camForward = Vector3.up;
					camRight = Vector3.Scale(CameraManager.Camera.transform.right, new Vector3(0, 1, 1)).normalized;
					break;
				}
				// For example, on the Y grid a drag delta of (10, 0) gives -10 * camRight, scaled
				// to a 0.1-unit shift.
				Vector3 moveVec = camForward * -e.delta.y + camRight * -e.delta.x;
				_camera.AddCameraFocusPosition (moveVec * TouchTranslateSensitivity);
			} else {
				// Vertical drag feeds the x component and horizontal drag the y component. For
				// example, a delta of (20, -10) adds (1, 2, 0).
				_camera.AddCameraPosition (new Vector3 (-e.delta.y * TouchRotateSensitivity, e.delta.x * TouchRotateSensitivity, 0));
			}
		}


		private static bool IsInvertCameraArea (Vector2 pressPosition)
		{
			ConfigData configData = GlobalData.saveData.configData;
			float centerLine = 0f;
			CalcCameraMoveRange(out centerLine, configData);
			return IsInvertCameraArea(centerLine, pressPosition, configData);
		}

		/// <summary>
		/// When split mode is on for the current orientation, width and height are swapped and the
		/// y coordinate is compared instead. For example, width 1000 and area value 30, not
		/// inverted, give movePer 0.7 and centerLine 700, so a press at x = 800 is in the camera
		/// area.
		/// </summary>
		private static void CalcCameraMoveRange(out float centerLine, ConfigData config)
		{
			int width = Screen.width;
			int height = Screen.height;
			
			if (!Hardware.IsLandscape())
			{
				if (config.IsSplitMoveAndCameraPortrait())
				{
					int tmp = width;
					width = height;
					height = tmp;
				}
			}
			else
			{
				if (config.IsSplitMoveAndCameraLandscape())
				{
					int tmp = width;
					width = height;
					height = tmp;
				}
			}
			
			float movePer = config.GetCameraAreaValue() / 100f;
			if (!config.IsInvertMoveAndCamera())
			{
				movePer = 1 - movePer;
			}
			centerLine = width * movePer;
		}
		public static bool IsInvertCameraArea(float centerLine, Vector2 pressPos, ConfigData config)
		{
			bool trueValue = true;
			// A value of 0 or less never selects the camera area, and 100 or more always does.
			if (config.GetCameraAreaValue() <= 0)
			{
				return false;
			}
			
			if (config.GetCameraAreaValue() >= 100)
			{
				return true;
			}
			
			float posValue = pressPos.x;
			
			bool isInvert = config.IsInvertMoveAndCamera();		// 入れ替えてるか
			
			if (!Hardware.IsLandscape())
			{
				if (config.IsSplitMoveAndCameraPortrait())
				{
					posValue = pressPos.y;
				}	
			}
			else
			{
				if (config.IsSplitMoveAndCameraLandscape())
				{
					posValue = pressPos.y;
				}	
			}
			// Not inverted: presses past the line are in the camera area. Inverted: presses before
			// it are. A press exactly on the line is never in it.
			return centerLine < posValue && isInvert == false || centerLine > posValue && isInvert == trueValue;
		}
	}
}
