/*
 * Runs a roulette game camera in three phases. The bet phase is a near top-down view the player
 * can zoom and pan; after the start it swings from a low to a steep pitch; near the end it follows
 * a target transform. SetBet, SetRouletteStart and SetRouletteEnd set the state and starting
 * values, and Calculate dispatches each frame to the matching ease. CalledChangedScreenRotation
 * swaps in landscape or portrait values for the current phase. Distances, angles and pan limits
 * differ between the two orientations throughout.
 */
using UnityEngine;

namespace Briletro
{
	public class CameraRoulette : CameraBase
	{
		/// <summary>
		/// 状態
		/// </summary>
		public enum State
		{
			Bet = 0,		//ベット直前
			RouletteStart,	//スタート直後
			RouletteEnd,	//終了直前
			Max,
		}

		private CameraRoulette.State	 _state							= CameraRoulette.State.Bet;
		private Vector3					 _focusPosition					= Vector3.zero;
		/// <summary>
		/// Pan offset in the focus's yaw frame, with x sideways and z forward. It applies only in
		/// the Bet phase, and SetZoomOffset bounds it.
		/// </summary>
		private Vector3					 _zoomOffset					= Vector3.zero;

		private Vector3					 _normalEulerAngle				= Vector3.zero;
		/// <summary>
		/// Eased toward only in the RouletteStart phase.
		/// </summary>
		private Vector3					 _targetEulerAngle				= Vector3.zero;

		/// <summary>
		/// Followed in the RouletteEnd phase, which does nothing while this is null.
		/// </summary>
		private Transform				 _targetTransform				= null;

		private const float InitAngleX									= 30.0f;
		private const float InitAngleY									= 45.0f;

		private float					 _distance						= 0.0f;
		private float					 _targetDistance				= 0.0f;
		private const float	lerpRate									= 7.5f;

		private const float CameraDistanceMin							= 2.4f;

		public CameraRoulette()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Init()
		{
			// Landscape looks straight down from 2.4. Portrait uses pitch 89, yaw -90 and distance
			// 4.4, with the focus moved 0.2 along -x.
			this.SetCameraState( CameraRoulette.State.Bet );

			this._focusPosition = RouletteUtility.AREA_CENTER;

			if (Hardware.IsLandscape())
			{
				this._normalEulerAngle = new Vector3( 90.0f, 0.0f, 0.0f );
				this._distance = CameraDistanceMin;
				this._targetDistance = this._distance;
			}
			else
			{
				this._normalEulerAngle = new Vector3( 89.0f, -90.0f, 0.0f );
				this._distance = 4.4f;
				this._targetDistance = this._distance;
				this._focusPosition = RouletteUtility.AREA_CENTER + Vector3.right * -0.2f;
			}

			this._zoomOffset = Vector3.zero;

			this.Posture.LookAt = this._focusPosition;
			// The camera sits behind the look-at point along the rotated -z axis at _distance.
			this.Posture.Position = this.Posture.LookAt + ( Quaternion.Euler( this._normalEulerAngle ) * new Vector3( 0, 0, -this._distance ) );
		}

#region Implemention
		public override void Calculate()
		{
			float deltaTime = Time.deltaTime;

			switch ( _state )
			{
			case State.Bet:
				CalculateBet(deltaTime);
				break;
			case State.RouletteStart:
				CalculateRouletteStart(deltaTime);
				break;
			case State.RouletteEnd:
				CalculateRouletteEnd(deltaTime);
				break;
			}
		}

		/// <summary>
		/// In Bet the view is replaced outright. In the other phases only the targets change, so
		/// the camera eases to them, and landscape RouletteStart changes distance alone.
		/// </summary>
		public void CalledChangedScreenRotation()
		{
			if (Hardware.IsLandscape())
			{
				switch (_state)
				{
				case State.Bet:
					this._normalEulerAngle = new Vector3( 90.0f, 0.0f, 0.0f );
					this._distance = CameraDistanceMin;
					this._targetDistance = this._distance;
					this._focusPosition = RouletteUtility.AREA_CENTER;
					break;
				case State.RouletteStart:
					this._targetDistance = 4.8f;
					break;
				case State.RouletteEnd:
					this._targetEulerAngle = new Vector3( 80.0f, 0.0f, 0.0f );
					this._targetDistance = 2.0f;
					break;
				}
			}
			else
			{
				switch (_state)
				{
				case State.Bet:
					this._normalEulerAngle = new Vector3( 89.0f, -90.0f, 0.0f );
					this._distance = 4.4f;
					this._targetDistance = this._distance;
					this._focusPosition = RouletteUtility.AREA_CENTER + Vector3.right * -0.2f;
					break;
				case State.RouletteStart:
					this._targetEulerAngle = new Vector3( 80.0f, 0f, 0.0f );
					this._targetDistance = 6.0f;
					break;
				case State.RouletteEnd:
					this._targetEulerAngle = new Vector3( 80.0f, 0f, 0.0f );
					this._targetDistance = 3.8f;
					break;
				}
			}
		}
#endregion

		public override void OnActive(bool isInherit, ref CameraPosture posture)
		{
			if (isInherit)
			{
				Posture.Position = posture.Position;
				Posture.LookAt = posture.LookAt;
				
				this._normalEulerAngle = Quaternion.LookRotation(Posture.LookAt - Posture.Position).eulerAngles;

				CameraManager.SetDefaultAttitude();
			}
		}

		public override void OnDeactive() { }

		/// <summary>
		/// ゲームモード設定
		/// 状態が保持した状況で
		/// </summary>
		/// <param name="state"></param>
		private void SetCameraState( CameraRoulette.State state )
		{
			this._state = state;
		}
		public void SetFocusPosition(Vector3 focus)
		{
			this._focusPosition = focus;
		}
		public void SetAngle( Vector3 angle, bool isImmediate )
		{
			this._normalEulerAngle = angle;
		}
		private void SetTargetTransform(Transform target)
		{
			this._targetTransform = target;
		}

		public void SetBet()
		{
			Init();
		}
		/// <summary>
		/// The step is scaled by 0.04 and then by a tenth of the goal: delta 10 at goal 2 removes
		/// 0.4 * 0.2 = 0.08, giving 1.92. The goal is clamped to 1..2.4 in landscape and 1..4.4 in
		/// portrait.
		/// </summary>
		public void SetZoomDistance(float deltaValue)
		{
			if (deltaValue < 0)
			{
				deltaValue *= 0.04f;
				float _space = deltaValue * (_targetDistance / 10.0f);
				_targetDistance -= _space;
				if (Hardware.IsLandscape())
				{
					_targetDistance = Mathf.Clamp(_targetDistance, 1.0f, 2.4f);
					// Zooming out also pulls the pan toward zero in proportion to the step. For
					// delta -10 at goal 2, the goal becomes 2.08 and the offset moves about 4
					// percent toward zero.
					_zoomOffset = MathHelper.Lerp(_zoomOffset, Vector3.zero, MathHelper.Abs(_space) / _targetDistance);
				}
				else
				{
					_targetDistance = Mathf.Clamp(_targetDistance, 1.0f, 4.4f);
					_zoomOffset = MathHelper.Lerp(_zoomOffset, Vector3.zero, MathHelper.Abs(_space) / _targetDistance);
				}
			}
			else
			{
				deltaValue *= 0.04f;
				_targetDistance -= deltaValue * (_targetDistance / 10.0f);
				if (Hardware.IsLandscape())
				{
					_targetDistance = Mathf.Clamp(_targetDistance, 1.0f, 2.4f);
				}
				else
				{
					_targetDistance = Mathf.Clamp(_targetDistance, 1.0f, 4.4f);
				}
			}
		}
		public void SetZoomOffset (Vector3 offset)
		{
			///!< Pixcelに依存しないサイズに変換する
			int width, height;
			// Turns a pixel drag into screen fractions, where the full width or height equals 2,
			// and pans opposite to the drag.
			Hardware.GetOriginalScreenSize(out width, out height);
			offset.x = (offset.x / width) * 2.0f;
			offset.y = (offset.y / height) * 2.0f;

			_zoomOffset.x -= offset.x;
			// Screen y maps to forward z in the yaw frame.
			_zoomOffset.z -= offset.y;
			// The pan range grows as the camera zooms in. At the widest goal, 2.4 in landscape or
			// 4.4 in portrait, the factor is 0 and there is no pan. At goal 1 it is 1, allowing x
			// in -1..1.2 and z in -0.2..0.5.
			float _lerpValue = 0;
			if (Hardware.IsLandscape())
			{
				_lerpValue = (CameraDistanceMin - _targetDistance) / 1.4f;
			}
			else
			{
				_lerpValue = (4.4f - _targetDistance) / 3.4f;
			}
			_zoomOffset.x = Mathf.Clamp(_zoomOffset.x, -1.0f * _lerpValue, 1.2f * _lerpValue);
			_zoomOffset.z = Mathf.Clamp(_zoomOffset.z, -0.2f * _lerpValue, 0.5f * _lerpValue);
		}

		/// <summary>
		/// Snaps to a 20-degree pitch at distance 5 around the new focus in either orientation;
		/// CalculateRouletteStart then swings the pitch toward 80.
		/// </summary>
		public void SetRouletteStart(Vector3 focus )
		{
			this.SetCameraState( CameraRoulette.State.RouletteStart );

			this._focusPosition = focus;

			if (Hardware.IsLandscape())
			{
				this._normalEulerAngle = new Vector3( 20.0f, 0f, 0.0f );
				this._targetEulerAngle = new Vector3( 80.0f, 0f, 0.0f );
				this._distance = 5f;
				this._targetDistance = this._distance;
			}
			else
			{
				this._normalEulerAngle = new Vector3( 20.0f, 0f, 0.0f );
				this._targetEulerAngle = new Vector3( 80.0f, 0f, 0.0f );
				this._distance = 5f;
				this._targetDistance = this._distance;
			}

			this.Posture.LookAt = this._focusPosition;
			this.Posture.Position = this.Posture.LookAt + ( Quaternion.Euler( this._normalEulerAngle ) * new Vector3( 0, 0, -this._distance ) );
		}

		/// <summary>
		/// Keeps the current angle and look-at point; only the follow target and the distance goal
		/// change.
		/// </summary>
		public void SetRouletteEnd(Transform targetTransform)
		{
			this.SetCameraState( CameraRoulette.State.RouletteEnd );

			this.SetTargetTransform( targetTransform );
			this._targetDistance = 2.0f;
		}

		public float GetDistance() { return this._distance; }

		private void CalculateBet(float deltaTime)
		{
			// Clamp01 keeps the factor at most 1, so a long frame lands on the goal instead of
			// overshooting it.
			this._distance = MathHelper.Lerp(this._distance, this._targetDistance, Mathf.Clamp01(deltaTime * lerpRate));

			this.Posture.LookAt = this._focusPosition + ( Quaternion.Euler( 0.0f, this._normalEulerAngle.y, 0.0f ) * this._zoomOffset );
			this.Posture.Position = this.Posture.LookAt + ( Quaternion.Euler( this._normalEulerAngle ) * new Vector3( 0, 0, -this._distance ) );
		}

		private void CalculateRouletteStart(float deltaTime)
		{
			this._distance = MathHelper.Lerp(this._distance, this._targetDistance, Mathf.Clamp01(deltaTime * lerpRate));
			this._normalEulerAngle = MathHelper.Lerp(this._normalEulerAngle, this._targetEulerAngle, Mathf.Clamp01(deltaTime * lerpRate));
			
			// LookAt is not updated in this phase; it stays where SetRouletteStart put it while
			// angle and distance ease.
			this.Posture.Position = this.Posture.LookAt + ( Quaternion.Euler( this._normalEulerAngle ) * new Vector3( 0, 0, -this._distance ) );
		}

		private void CalculateRouletteEnd(float deltaTime)
		{
			if (this._targetTransform == null)
				return;

			// Distance eases by deltaTime alone, slower than the look-at's deltaTime * lerpRate:
			// at 60 fps about 1/60 against 1/8 per frame.
			this._distance = MathHelper.Lerp(this._distance, this._targetDistance, Mathf.Clamp01(deltaTime));
			this.Posture.LookAt = MathHelper.Lerp(this.Posture.LookAt, this._targetTransform.localPosition, Mathf.Clamp01(deltaTime * lerpRate));
			this.Posture.Position = this.Posture.LookAt + ( Quaternion.Euler( this._normalEulerAngle ) * new Vector3( 0, 0, -this._distance ) );
		}
	}
}
