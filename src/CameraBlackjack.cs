/*
 * Sets up a camera that looks straight down at the blackjack table, 2.5 above it in landscape and
 * 2.7 in portrait so a taller screen still shows the table. OnActive either takes over the
 * incoming posture or places the camera fresh.
 */
using UnityEngine;

namespace Briletro
{
	// ブラックジャック用カメラ
	public class CameraBlackjack : CameraBase {

		private const float InitAngleX = 90f;
		private const float CameraDistanceMin = 2.5f;

		private Vector3 _normalEulerAngle = Vector3.zero;

		private void Init() {
			Posture.LookAt = BlackjackGame.BLACKJACK_TABLE_POSITION + new Vector3(0, 0, -0.1f);
			// A pitch of 90 degrees turns the back offset (0,0,-d) into (0,d,0), so the camera
			// sits directly above the look point.
			_normalEulerAngle.x = InitAngleX;
			if (Hardware.IsLandscape()) {
				Posture.Position = Posture.LookAt + Quaternion.Euler(_normalEulerAngle) *
								new Vector3(0f, 0f, -CameraDistanceMin);
			} else {
				// 画面の高さ対策
				float verticalLength = 0.2f;
				Posture.Position = Posture.LookAt + Quaternion.Euler(_normalEulerAngle) *
								new Vector3(0f, 0f, -(CameraDistanceMin + verticalLength));
			}
		}

		// 画面回転したときに呼び出してください
		public void CalledChangedScreenRotation() {
			// Rebuilds the position from the current look point and angle, so any change made
			// through SetFocusPosition or SetAngle is kept.
			if (Hardware.IsLandscape()) {
				Posture.Position = Posture.LookAt + Quaternion.Euler(_normalEulerAngle) *
								new Vector3(0f, 0f, -CameraDistanceMin);
			} else {
				// 画面の高さ対策
				float verticalLength = 0.2f;
				Posture.Position = Posture.LookAt + Quaternion.Euler(_normalEulerAngle) *
								new Vector3(0f, 0f, -(CameraDistanceMin + verticalLength));
			}
		}

		// アクティブになったときに通知する
		public override void OnActive(bool isInherit, ref CameraPosture posture) {
			if (isInherit) {
				Posture.Position = posture.Position;
				Posture.LookAt = posture.LookAt;
				_normalEulerAngle = Quaternion.LookRotation(Posture.LookAt - Posture.Position).eulerAngles;
				CameraManager.SetDefaultAttitude();
			} else {
				Init();
			}
		}

		public void SetFocusPosition(Vector3 focus) {
			Posture.LookAt = focus;
		}

		public void SetAngle(Vector3 angle) {
			_normalEulerAngle = angle;
		}
	}
}
