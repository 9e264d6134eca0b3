/*
 * Computes the battle camera's posture each frame in one of three modes that Calculate picks from
 * mode: a smoothed shot behind one character looking toward another, a free orbit around a
 * character's head that is pulled in by walls and ground, or a fixed shot of the encounter point.
 * SetCharacter supplies the two transforms, and Calculate does nothing until the first one is set.
 * Timed cut-ins replace the follow shot until they end. OnActive sets first when there is nothing
 * to inherit, so the next frame snaps instead of easing; otherwise the inherited posture is
 * blended toward the computed one over later frames.
 */
using UnityEngine;

namespace Briletro
{
	// 戦闘用カメラ
	public class CameraBattle : CameraBase {

		public override CameraType Type { get { return CameraType.Battle; } }

		// キャラクターとの距離
		private const float	MinDistanceNormal		=  -1.0f;
		/// <summary>
		/// With the minimum above, SetDistanceTarget clamps distanceNormal to this range; a
		/// negative distance moves the camera in front of offsPosition's own z.
		/// </summary>
		private const float	MaxDistanceNormal		=   5.0f;
		private const float	initAngleX				=  10.0f;
		private const float LerpRate				=   7.5f;
		private const float ResetLerp				=   5.0f;
		private const float wallOffset				=   0.15f;
		private const float groundOffset			=   0.15f;
		/// <summary>
		/// Range for distRatio, which scales only the height (y) of offsPosition.
		/// </summary>
		private const float distRatioMin			=	1.0f;
		private const float distRatioMax			=	2.0f;
		/// <summary>
		/// Clamp for the collision-limited distance that wallHitFree writes each frame.
		/// </summary>
		private const float MinDistanceFree			=  0.05f;
		private const float MaxDistanceFree			=  11.7f;
		/// <summary>
		/// Clamp for the zoom distance the player asks for in free mode.
		/// </summary>
		private const float MinDistanceFreeTarget	=  0.6f;
		private const float MaxDistanceFreeTarget	=  11.7f;
		/// <summary>
		/// Divisor that makes free-mode zoom steps proportional to the current distance.
		/// </summary>
		private const float DistanceCorrectFree		=  10f;

		// 状態
		public enum CameraMode {
			Normal = 0,
			Free,
			Fixed,
			/// <summary>
			/// ChangeBattleCameraMode wraps at Max, so cycling visits only Normal, Free and Fixed;
			/// Calculate has no branch for Max or LockOn and leaves the posture unchanged for them.
			/// </summary>
			Max,
			LockOn
		}

		public BattleMain battle;

		// 出現座標
		public Vector3 encountPosition       = Vector3.zero;
		public Vector3 encountPlayerPosition = Vector3.zero;

		/// <summary>
		/// Read in the look-rotation frame from the smoothed origin: x to the side, y up (scaled by
		/// distRatio), z along the view direction.
		/// </summary>
		private Vector3 offsPosition    = new Vector3(1.0f, 2.0f, -3.0f);
		private Vector3 offsLookAt      = new Vector3(0f, 0.5f, 0f);
		/// <summary>
		/// Rotated by the gyro or drag rotation, this pushes the look point 10 units ahead along
		/// the current view.
		/// </summary>
		private Vector3 offsAddLookAt	= new Vector3(0f, 0f, 10f);
		private Vector3 defaultAddOffsLookAt	= new Vector3(0, 0, 0);
		/// <summary>
		/// Drag offset in degrees, with x as pitch and y as yaw; it eases back to zero whenever
		/// isDrag is false.
		/// </summary>
		private Vector3 addlookatOffs = new Vector3(0, 0, 0);
		private float	distanceNormal  = 3.0f;
		private CameraMode mode;
		private float distRatio;

		// フォーカスポイント
		private Vector3 focusPosition = Vector3.zero;
		// フォーカスポイントオフセット
		private Vector3 focusOffsets = Vector3.zero;

		// リセットカメラの向き
		private Vector3	resetForward = Vector3.zero;

		// 補間時通知用
		private Vector3 prevOrgPos;
		/// <summary>
		/// With prevOrgPos, holds the smoothed positions between frames; first makes the next
		/// normal frame reset both to the live positions.
		/// </summary>
		private Vector3 prevTgtPos;
		
		private bool isDrag = false;

		// リセットフラグ
		private bool reset;

		public enum CutinType {
			/// <summary>
			/// StartCutinForRandom picks only from the first two values.
			/// </summary>
			Bust = 0,
			Side,
			FixedBust,
			Fixed,
			Max
		}

		private Character cutinObj;
		private float cutinTime;
		private CutinType cutinType;
		private Vector3 cutinPosition;
		private Vector3 cutinLookAtPosition;

		// カメラターゲット
		private Transform orgObj = null;
		private Transform tgtObj = null;

		// カメラ距離
		private Vector3 distanceVec = new Vector3(0, 0, 0);

		// カメラオフセット
		private Vector3 normalEulerAngle = Vector3.zero;
		/// <summary>
		/// distanceFree is the distance after collision; distanceTargetFree is the distance the
		/// player asked for.
		/// </summary>
		private float distanceFree = 7.4f;
		private float distanceTargetFree = 7.4f;
		/// <summary>
		/// Multiplies deltaTime to give the per-frame blend factor; at 60 fps that is 0.05.
		/// </summary>
		private float interpolationRatio = 3f;

		private Character refCharacter = null;
		private bool first = false;
		private bool inherit = false;

		// 初期化
		public void Init(BattleCameraType battleCameraType) {
			if (Hardware.IsLandscape()) {
				distRatio = distRatioMin;
			} else {
				distRatio = distRatioMin;
			}

			// Clears any cut-in left over from an earlier battle before the mode is set.
			StopCutin();

			CameraMode mode;
			switch (battleCameraType) {
				case BattleCameraType.Camera1:
				default:
					mode = CameraMode.Normal;
					break;
				case BattleCameraType.Camera2:
					mode = CameraMode.Free;
					break;
				case BattleCameraType.Fixed:
					mode = CameraMode.Fixed;
					break;
			}
			SetBattleCameraMode(mode);
		}

		// 破棄
		public void Destroy() {
			battle = null;
			refCharacter = null;
			orgObj = null;
			tgtObj = null;
			cutinObj = null;
		}

		// アクティブになったときに通知する
		public override void OnActive(bool isInherit, ref CameraPosture posture) {
			// Without inheritance, or with no characters to follow yet, the camera starts fresh
			// and snaps on its first frame.
			if ((!isInherit) || (orgObj == null) || (tgtObj == null)) {
				first = true;
				inherit = false;
				addlookatOffs = defaultAddOffsLookAt;
				CameraManager.SetDefaultAttitude();
			} else {
				inheritPosture = posture;
				inherit = true;
			}
		}

		// アクティブでなくなったときに通知する
		public override void OnDeactive() {
		}
		
		public void SetBattleCameraMode(CameraMode mode) {
			this.mode = mode;
			return;
		}
		
		public CameraMode GetBattleCameraMode() {
			return mode;
		}

		public void ChangeBattleCameraMode() {
			// Steps through the enum in order and wraps back to Normal.
			mode += 1;
			if (mode == CameraMode.Max) {
				mode = CameraMode.Normal;
			}
			
			SetBattleCameraMode(mode);
		}
		
		public void SetCharacter(Character from, Character to) {
			refCharacter = from;
			orgObj = from.selfTransform;
			tgtObj = to.selfTransform;

			// On a fresh start, turns the orbit to face the character's horizontal forward and
			// keeps the current pitch (x).
			if (first && !Character.IsNullOrDestroy(refCharacter)) {
				Vector3 forward = refCharacter.GetTransformForward();
				forward.y = 0f;
				Quaternion quat = Quaternion.LookRotation(forward) * Quaternion.AngleAxis(normalEulerAngle.x, Vector3.right);
				normalEulerAngle = quat.eulerAngles;
			}
		}

		// 計算
		public override void Calculate() {
			if (orgObj == null) {
				return;
			}

			float deltaTime = Time.deltaTime;
			switch (mode) {
				case CameraMode.Normal:
					CalculateNormal(deltaTime);
					break;
				case CameraMode.Free:
					CalculateFree(deltaTime);
					break;
				case CameraMode.Fixed:
					CalculateFixed(deltaTime);
					break;
			}
		}

		public void SetDistRatio(float _dist) {
			distRatio = Mathf.Clamp(_dist, distRatioMin, distRatioMax);
		}
		
		public void SetOffsetPosition(Vector3 offs) {
			offsPosition = offs;
		}
		public Vector3 GetOffsetPosition() {
			return offsPosition;
		}

		public void SetOffsetLookAt(Vector3 offs) {
			offsLookAt = offs;
		}
		public Vector3 GetOffsetLookAt() {
			return offsLookAt;
		}

		public Vector3 GetAddLookatOffset() {
			return addlookatOffs;
		}

		public void AddLookatOffset(Vector3 offs) {
			addlookatOffs += offs;
		}

		public bool GetIsDrag() {
			return isDrag;
		}

		public void SetIsDrag(bool flag) {
			isDrag = flag;
		}

		// 通常
		private void CalculateNormal(float deltaTime) {
			Vector3 orgPos, tgtPos;
			Vector3 resOrgPos, resTgtPos;
			// If the target transform is missing, the last smoothed target point stands in for it.
			if (tgtObj != null) {
				orgPos = orgObj.localPosition;
				tgtPos = tgtObj.localPosition;
				if (first) {
					prevOrgPos = orgPos;
					prevTgtPos = tgtPos;
					first = false;
				}
			} else {
				orgPos = orgObj.localPosition;
				tgtPos = prevTgtPos;
			}
			// CalculateCutin returns false while a cut-in is still running, and the follow shot is
			// skipped; on the frame it ends, the follow shot is computed as usual.
			if (cutinTime > 0f) {
				if (!CalculateCutin(deltaTime, orgPos)) {
					return;
				}
			}

			// Vector3.Lerp clamps its factor to 1, so a frame longer than a third of a second
			// snaps straight to the live position.
			resOrgPos = Vector3.Lerp(prevOrgPos, orgPos, deltaTime * interpolationRatio);

			Vector3 prevVec = prevTgtPos - resOrgPos;
			Vector3 tgtVec = tgtPos - resOrgPos;
			// Slerp turns the view direction at the same rate rather than moving the aim point in
			// a straight line.
			Vector3 resVec =   Vector3.Slerp(prevVec, tgtVec, deltaTime * interpolationRatio);

			resTgtPos = resOrgPos;
			Vector3 calTgtPos = resOrgPos + resVec;
			// Both stored values are the smoothed ones, so the next frame eases on from here.
			prevOrgPos = resTgtPos;
			prevTgtPos = calTgtPos;

			Vector3 offsPos = offsPosition;
			offsPos.y *= distRatio;
			// Default trace with distRatio 1 and distanceNormal 3: the pivot targetVec is at local
			// (1,2,-3), and the camera is at local (1,2,-6).
			Quaternion lookRot = Quaternion.LookRotation(calTgtPos - resTgtPos);
			Vector3 targetVec = resTgtPos + (lookRot * offsPos);
			offsPos.z -= distanceNormal;
			Vector3 orgRes = resTgtPos + (lookRot * offsPos);
			Quaternion gyroQuat;
			// The gyro result replaces the drag offsets and also sets the roll.
			if (InputManager.GetGyroEnabled()) {
				float roll;
				CameraManager.CalculateGyroCamera(Quaternion.LookRotation(calTgtPos - targetVec), out gyroQuat, out roll);
				Posture.Roll = roll;
			} else {
				gyroQuat = Quaternion.AngleAxis(addlookatOffs.y, Vector3.up) * Quaternion.LookRotation(calTgtPos - targetVec) * Quaternion.AngleAxis(addlookatOffs.x, Vector3.right);
			}
			Vector3 addOffsAddLookAt = gyroQuat * offsAddLookAt;
			// The look point is the pivot, plus the pushed-ahead offset, plus offsLookAt turned by
			// both rotations.
			Vector3 orgLook = (targetVec + addOffsAddLookAt) + lookRot * (gyroQuat * offsLookAt);

			Posture.Position = orgRes;
			Posture.LookAt   = orgLook;
			// The drag offset is only eased back when the player is not dragging, so the view
			// holds while the finger is down.
			if (!isDrag) {
				if ((addlookatOffs.x != 0) || (addlookatOffs.y != 0)) {
					addlookatOffs = Vector3.Lerp(addlookatOffs, defaultAddOffsLookAt, deltaTime * interpolationRatio);
				}
			}

			// Blends from an inherited posture when there is one; this must run after Posture is
			// set, because it overwrites Posture.
			calcInheritParams(deltaTime);
		}

		public void StartCutinForRandom(Character target, float cutinTime) {
			cutinObj = target;
			this.cutinTime = cutinTime;
			// The integer Range excludes its upper bound, so this yields 0 or 1, which is Bust or
			// Side.
			cutinType = (CutinType)UnityEngine.Random.Range(0, 2);
		}

		// バストアップ
		public void StartCutinForFixedBust(Character target, float cutinTime) {
			cutinObj = target;
			this.cutinTime = cutinTime;
			cutinType = CutinType.FixedBust;
			// The shot is taken once here from the head position, and the camera does not follow
			// the character afterwards.
			cutinLookAtPosition = cutinObj.modelObject.GetHeadPosition();
			var length = 0.8660254f * (cutinLookAtPosition.y - cutinObj.Position.y);
			cutinPosition = cutinLookAtPosition + cutinObj.Rotation * new Vector3(0.5f, 0.5f, 2f + length);
		}

		// 固定
		public void StartCutinForFixed(Vector3 camPos, Vector3 camLookAt, float cutinTime) {
			cutinObj = null;
			this.cutinTime = cutinTime;
			cutinType = CutinType.Fixed;
			cutinPosition = camPos;
			cutinLookAtPosition = camLookAt;
		}

		public void SetCutinTime(float time) {
			cutinTime = time;
			return;
		}

		// 演出終了
		public void StopCutin() {
			cutinObj = null;
			cutinTime = 0f;
		}

		// 演出
		private bool CalculateCutin(float deltaTime, Vector3 orgPos) {
			bool endFlag;

			// A cut-in on a character ends when its time runs out or the character dies. A Fixed
			// cut-in has no character and only counts down. Any other cut-in whose character is
			// gone ends at once.
			if (!Character.IsNullOrDestroy(cutinObj)) {
				cutinTime -= deltaTime;
				if (cutinTime <= 0f) {
					endFlag = true;
				} else if (cutinObj.isDead) {
					endFlag = true;
				} else {
					endFlag = false;
				}
			} else if (cutinType == CutinType.Fixed) {
				cutinTime -= deltaTime;
				if (cutinTime <= 0f) {
					endFlag = true;
				} else {
					endFlag = false;
				}
			} else {
				endFlag = true;
			}

			if (endFlag) {
				StopCutin();
			} else {
				Vector3 org = orgPos, tgt;
				if (cutinType == CutinType.Fixed) {
					Vector3 pos = cutinPosition;
					Vector3 lookatPos = cutinLookAtPosition;
					
					Vector3 offsPos = offsPosition;
					offsPos.y *= distRatio;
					// Subtracting -3 adds 3, so the default z of -3 becomes 0, leaving only the
					// side and height offsets from the given camera position.
					offsPos.z -= -3.0f;
					Quaternion lookRot = Quaternion.LookRotation(lookatPos - pos);
					org = pos + (lookRot * offsPos);
                    // The reversed rotation makes offsLookAt act from the look point back toward
                    // the camera.
                    lookRot = Quaternion.LookRotation(pos - lookatPos);
					tgt = lookatPos + (lookRot * offsLookAt);
				} else if (cutinType == CutinType.FixedBust) {
					tgt = cutinLookAtPosition;
					org = cutinPosition;
				} else {
					tgt = cutinObj.GetHeadPosition();
					if (cutinType == CutinType.Bust) {
						org = tgt + cutinObj.Rotation * new Vector3(0.5f, 0.5f, 2f);
					} else if (cutinType == CutinType.Side) {
						org = tgt + cutinObj.Rotation * new Vector3(3f, -0.5f, 0.5f);
					}
				}
				// prevOrgPos drifts slowly toward the cut-in camera so that the follow shot picks
				// up from a nearby point after the cut-in.
				prevOrgPos = Vector3.Lerp(prevOrgPos, org, deltaTime * 1f);
				Posture.Position = org;
				Posture.LookAt = tgt;
			}

			return endFlag;
		}

		public Vector3 GetNormalEulerAngle() {
			return normalEulerAngle;
		}

		public void SetCameraPosition(Vector3 angle) {
			// Angle changes are ignored while a reset turn runs, so input cannot fight
			// calculateReset.
			if ((!reset) && !Character.IsNullOrDestroy(refCharacter)) {
				normalEulerAngle = angle;
			}
		}

		public void AddCameraPosition(Vector3 angle) {
			if ((!reset) && !Character.IsNullOrDestroy(refCharacter)) {
				normalEulerAngle += angle;
			}
		}

		public void ResetCameraAngle(bool cameraXAngleResetFlag) {
			// True restores only the pitch; false starts a smooth turn behind the character, but
			// only if the view is more than 10 degrees off.
			if (cameraXAngleResetFlag) {
				normalEulerAngle.x = initAngleX;
			} else {
				if (!Character.IsNullOrDestroy(refCharacter)) {
					Vector3 forward = refCharacter.GetTransformForward();
					forward.y = 0f;
					Quaternion quat = Quaternion.LookRotation(forward) * Quaternion.AngleAxis(normalEulerAngle.x, Vector3.right);
					Quaternion nowquat = Quaternion.Euler(normalEulerAngle);
					if (Quaternion.Angle(nowquat, quat) > 10f) {
						resetForward = forward;
						reset = true;
					}
				}
			}
		}

		// ロ.ッ.ク.オ.ン
		private void CalculateFree(float deltaTime) {
			if (Character.IsNullOrDestroy(refCharacter)) {
				return;
			}

			// Falls back to the character's position until its model is loaded.
			focusPosition = refCharacter.IsModelReady() ? refCharacter.modelObject.GetHeadPositionFromRoot() : refCharacter.Position;
			focusPosition += focusOffsets;

			// On the first frame both look point and camera are placed directly, with no easing.
			if (first) {
				distanceVec.z = -distanceFree;
				Posture.LookAt = focusPosition;
				Posture.Position = focusPosition + (Quaternion.Euler(normalEulerAngle) * distanceVec);
				first = false;
			}
			Posture.LookAt = Vector3.Lerp(Posture.LookAt, focusPosition, deltaTime * LerpRate);

			wallHitFree(deltaTime);

			// A running reset takes the place of the normal orbit until it finishes.
			if (!reset) {
				calculateCamera(deltaTime, out Posture.Position, out Posture.Roll);
			} else {
				calculateReset(deltaTime, out Posture.Position);
			}

			// The near plane shrinks as the camera comes close to the body; for example, distance
			// 0.2 and body size 0.1 give 0.1.
			Posture.NearClipPlane = Mathf.Clamp (distanceFree - refCharacter.GetBodySizeAtScale(), 0.01f, 0.3f);
		}

		private void wallHitFree(float deltaTime) {
			Vector3 vec = new Vector3(0f, 0f, -distanceTargetFree);
			Vector3 target = focusPosition + (Quaternion.Euler(normalEulerAngle) * vec);
			float distToWall = distanceTargetFree;

			bool hit = false;

			RaycastHit hitInfo;
			Vector3 diff = target - focusPosition;
			float distance = diff.magnitude;
			Vector3 dir = diff.normalized;
			// Wall
			if (Physics.SphereCast(focusPosition, wallOffset, dir, out hitInfo, distance + 0.01f, 256)) {
				distToWall = hitInfo.distance - 0.01f;
				hit = true;
			}
			// Ground
			if (Physics.SphereCast(focusPosition, wallOffset, dir, out hitInfo, distance + 0.01f, 8704)) {
				float len = hitInfo.distance - 0.01f;
				if (distToWall > len) {
					distToWall = len;
				}
				hit = true;
			}
			// Lerp
			if (!hit || distToWall > distanceFree) {
				distanceFree = Mathf.Lerp(distanceFree, distToWall, deltaTime * LerpRate);
			} else {
				distanceFree = distToWall;
			}
			distanceFree = Mathf.Clamp(distanceFree, MinDistanceFree, MaxDistanceFree);
		}

		private void calculateCamera(float deltaTime, out Vector3 dst_pos, out float roll) {
			Vector3 pos = Posture.Position - focusPosition;
			distanceVec.z = -distanceFree;
			Vector3 vec = Quaternion.Euler(normalEulerAngle) * distanceVec;
			roll = 0f;
			// Easing the offset vector from the focus, rather than the world position, keeps the
			// camera with a moving focus.
			dst_pos = focusPosition + Vector3.Lerp(pos, vec, deltaTime * LerpRate);
		}

		private void calculateReset(float deltaTime, out Vector3 dst_pos) {
			// Target orientation is the reset forward at the current pitch; the turn stops once it
			// is within 2 degrees.
			Quaternion quat = Quaternion.LookRotation(resetForward) * Quaternion.AngleAxis(normalEulerAngle.x, Vector3.right);
			Quaternion nowQuat = Quaternion.Euler(normalEulerAngle);
			Quaternion lerp = Quaternion.Slerp(nowQuat, quat, deltaTime * ResetLerp);
			normalEulerAngle = lerp.eulerAngles;
			dst_pos = focusPosition + lerp * new Vector3(0f, 0f, -distanceFree);

			if (Quaternion.Angle(nowQuat, quat) < 2f) {
				reset = false;
			}
		}

		private void CalculateFixed(float deltaTime) {
			// Fixed view sits 6 up and 8 along +z from the encounter point.
			Posture.Position = GetEncountPosition() + new Vector3(0, 6, 8);
			Posture.LookAt = GetEncountPosition();
			calcInheritParams(deltaTime);
		}

		private void calcInheritParams(float deltaTime) {
			if (inherit) {
				Vector3 ofs = GetEncountPosition();
				float interpolation = deltaTime * interpolationRatio;

				// Blending is done relative to the encounter point, and inheritance ends once
				// position and look point are within 0.1 and the fov is within 0.1.
				Vector3 srcPos = Vector3.Lerp(inheritPosture.Position - ofs, Posture.Position - ofs, interpolation);
				Vector3 srcLookAt = Vector3.Lerp(inheritPosture.LookAt - ofs, Posture.LookAt - ofs, interpolation);

				inheritPosture.Position = srcPos + ofs;
				inheritPosture.LookAt = srcLookAt + ofs;
				inheritPosture.Fov = Mathf.Lerp(inheritPosture.Fov, Posture.Fov, interpolation);

				if ((Vector3.SqrMagnitude(inheritPosture.Position - Posture.Position) < 0.1f * 0.1f)
					&& (Vector3.SqrMagnitude(inheritPosture.LookAt - Posture.LookAt) < 0.1f * 0.1f)
					&& (MathHelper.Abs(inheritPosture.Fov - Posture.Fov) < 0.1f)) {
					inherit = false;
				}

				Posture.Position = inheritPosture.Position;
				Posture.LookAt = inheritPosture.LookAt;
				Posture.Fov = inheritPosture.Fov;
			}
		}

		public void MoveDistanceTarget(float delta) {
			if (mode == CameraMode.Normal) {
				distanceNormal -= delta;
				SetDistanceTarget(distanceNormal);
			} else if (mode == CameraMode.Free) {
				// Example: at distance 7.4 a delta of 1 moves 0.74, so zooming is slower when near
				// and faster when far.
				distanceTargetFree -= (delta * (distanceTargetFree / DistanceCorrectFree));
				SetDistanceTarget(distanceTargetFree);
			}
		}

		public void SetDistanceTarget(float value) {
			if (mode == CameraMode.Normal) {
				distanceNormal = Mathf.Clamp(value, MinDistanceNormal, MaxDistanceNormal);
			} else if (mode == CameraMode.Free) {
				distanceTargetFree = Mathf.Clamp(value, MinDistanceFreeTarget, MaxDistanceFreeTarget);
			}
		}

		public Vector3 GetEncountPosition() {
			// Prefers the battle's values and uses the local fields only when no battle is
			// attached.
			if (battle == null) {
				return encountPosition;
			}
			return battle.encountPosition;
		}

		public Vector3 GetEncountPlayerPosition() {
			if (battle == null) {
				return encountPlayerPosition;
			}
			return battle.encountPlayerPosition;
		}
	}
}
