/*
 * Plays two camera scripts side by side, one for portrait and one for landscape, and passes every
 * call on to both. Both are advanced each frame, so turning the device mid-scene switches to a
 * script that is already at the same point; only the one matching the current orientation supplies
 * the posture.
 */
using UnityEngine;

namespace Briletro
{
	public class CameraCutscene : CameraBase {
		public override CameraType Type { get { return CameraType.Cutscene; } }

		public CameraScript cameraPortrait = new CameraScript();
		public CameraScript cameraLandscape = new CameraScript();

		public override void Calculate() {
			cameraPortrait.Calculate();
			cameraLandscape.Calculate();

			calculatePosture();
		}

		private void calculatePosture() {
			CameraScript camera;
			if (Hardware.IsLandscape()) {
				camera = cameraLandscape;
			} else {
				camera = cameraPortrait;
			}
			
			Posture.Position = camera.Posture.Position;
			Posture.LookAt = camera.Posture.LookAt;
			Posture.Roll = camera.Posture.Roll;
			Posture.Fov = camera.Posture.Fov;
		}

		public override void OnActive(bool isInherit, ref CameraPosture posture) {
			cameraPortrait.OnActive(isInherit, ref posture);
			cameraLandscape.OnActive(isInherit, ref posture);
		}

		public override void OnDeactive() {
			cameraPortrait.OnDeactive();
			cameraLandscape.OnDeactive();
		}
		
		public void SetEaseType(EaseType easeType) {
			cameraPortrait.SetEaseType(easeType);
			cameraLandscape.SetEaseType(easeType);
		}
		
		public void SetInheritPosition() {
			cameraPortrait.SetInheritPosition();
			cameraLandscape.SetInheritPosition();
		}

		public void SetInheritLookAtPosition() {
			cameraPortrait.SetInheritLookAtPosition();
			cameraLandscape.SetInheritLookAtPosition();
		}
	}
}
