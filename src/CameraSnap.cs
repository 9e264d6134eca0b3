using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// カメラのスナップ動作クラスです。<br>
	/// 位置と回転を操作できます。<br>
	/// キャラクターをフォーカスし座標をオフセット指定する事で容易にキャラクターを画面の端へ動かすなど可能です。<br>
	/// 回転操作でfocusキャラクター周りを回転も容易に出来ます。
	/// </summary>
	public class CameraSnap : CameraBase
	{
		/// <summary>
		/// フォーカスキャラとカメラ位置の最短距離
		/// </summary>
		private const float MinFollowingDistance	= 0.05f;
		/// <summary>
		/// フォーカスキャラとカメラ位置の最長距離
		/// </summary>
		private const float MaxFollowingDistance	= 11.7f;
		/// <summary>
		/// 付近判定
		/// </summary>
		private const float WallHitSphereCastRadius	= 0.15f;
		/// <summary>
		/// 付近判定
		/// </summary>
		private const float GroundHitSphereCastRadius	= 0.15f;

		/// <summary>
		/// Lower bound for the near clip plane. It is also the margin added to each sphere cast and
		/// then taken off the hit distance.
		/// </summary>
		private const float MinNearClipPlane	= 0.01f;

		/// <summary>
		/// 壁判定を取るレイヤーマスク
		/// </summary>
		private const int	WallHitLayerMask	= 8704;
		/// <summary>
		/// 床判定を取るレイヤーマスク
		/// </summary>
		private const int	GroundHitLayerMask	= 256;

		/// <summary>
		/// The focus target is replaced on every SetFocus call. When it is null, focusPosition
		/// keeps its last value.
		/// </summary>
		private Character			focusTarget	= null;
		private Vector3				focusPosition	= Vector3.zero;
		private Vector3				focusOffsets	= Vector3.zero;

		private Vector3				position	= Vector3.zero;
		private	Vector3				positionOffsets	= Vector3.zero;

		private Vector3				eulerAngle	= Vector3.zero;

		private	bool				attentionMode		= false;
		private	bool				followingMode		= false;
		private	bool				wallHitMode			= false;
		private	bool				groundHitMode		= false;
		private	bool				moveLimitMode		= false;
		private	bool				syncFocusMode		= false;
		private float				followingDistance	= 0;
		private float				moveLimitRadius		= 0;
		private Vector3				moveLimitBasePoint	= Vector3.zero;

		/// <summary>
		/// Per-second smoothing factor. At 60 fps each frame closes about 12.5% of the gap; once a
		/// frame is longer than about 0.133 s, the lerp clamps at 1 and snaps.
		/// </summary>
		private	static	readonly	float	MoveRate		= 7.5f;

		private Vector3				defaultEulerAngle		= Vector3.zero;
		private Vector3				defaultFocusPosition	= Vector3.zero;
		private float				defaultFollowingDistance	= 0;

		/// <summary>
		/// 最小/最大Roll値
		/// </summary>
		private	static	readonly	float	MinRoll	= -90f;
		/// <summary>
		/// 最小/最大Roll値
		/// </summary>
		private	static	readonly	float	MaxRoll	= 90f;

		/// <summary>
		/// 種別を返す
		/// </summary>
		public override CameraBase.CameraType Type
		{
			get { return CameraBase.CameraType.Snap; }
		}

		/// <summary>
		/// スクリプトが実行される直前に一度だけ呼ばれ、各種設定を行う
		/// </summary>
		/// <param name="isInherit">現在のカメラ状態を継承するか</param>
		/// <param name="posture">現在の状態(isInheritがfalseの場合は、未初期化で使用不可)</param>
		public override void OnActive(bool isInherit, ref CameraBase.CameraPosture posture)
		{
			// 継承がtrueならカメラ状態を継承する
			if(isInherit == true)
			{
				// Posture must be copied first, because the following calls read it.
				Posture	= posture;
				SetPosition(posture.Position, Vector3.zero);
				SetFocus(posture.LookAt, Vector3.zero);
				SetFollowingDistance();
				// Needs LookAt and Position to differ; otherwise the look direction is a zero
				// vector.
				SetEulerAngle(Quaternion.LookRotation(Posture.LookAt - Posture.Position).eulerAngles);
			}

			// 初期値を保存しておく
			this.defaultEulerAngle			= eulerAngle;
			this.defaultFocusPosition		= focusPosition;
			this.defaultFollowingDistance	= followingDistance;
		}

		/// <summary>
		/// スクリプトが終了する直前に一度だけ呼ばれ、終了時の設定を行う
		/// </summary>
		public override void OnDeactive()
		{
			this.focusTarget	= null;
		}

		/// <summary>
		/// 毎フレーム呼ばれるメソッド、カメラの姿勢を計算する
		/// </summary>
		public override void Calculate()
		{
			float	deltaTime	= Time.deltaTime;

			// The focus is re-read from the target each frame, which also puts focusOffsets back
			// to itself.
			SetFocus(focusTarget, focusOffsets);

			// 追跡制限
			if(moveLimitMode == true)
			{
				// The radius is the largest distance the focus may lie from the base point.
				Vector3	testPosition	= moveLimitBasePoint - focusPosition;
				float	distance		= testPosition.magnitude;
				if(distance > moveLimitRadius)
				{
					// Pulls the focus toward the base point by d - r, so it lands on the radius.
					// For example, r = 2 and d = 4 moves it 2, while d = 3 moves it 1.
					distance	= distance - moveLimitRadius;
					Vector3	addVec	= testPosition.normalized * distance;
					focusPosition	+= addVec;
					if(focusTarget != null)
					{
						// The character is moved to the pulled-back focus and updated at once, so
						// it matches the camera in this same frame.
						focusTarget.SetNextPosition(focusPosition);
						focusTarget.UpdateMove(deltaTime);
					}
				}
			}

			float			currentFollowingDistance	= GetFollowingDistance();
			// Clamped here because AddFollowingDistance stores unclamped values.
			currentFollowingDistance				= Mathf.Clamp(currentFollowingDistance, MinFollowingDistance, MaxFollowingDistance);

			Vector3	dist					= GetEulerAngle() * new Vector3(0, 0, -currentFollowingDistance);
			position						= focusPosition + positionOffsets + dist;

			bool	isWallHit				= false;
			bool	isGroundHit				= false;
			Vector3	wallHitPosition			= Vector3.zero;
			Vector3	groundHitPosition		= Vector3.zero;
			// Ray length and direction are measured from the offset focus, not from focusPosition
			// + positionOffsets.
			Vector3	length					= position - (focusPosition + focusOffsets);
			float	currentLength			= length.magnitude;
			Vector3	dir						= length.normalized;
			float	groundHitLength	= IsGroundHitMode()	? GetGroundHitDistance(focusPosition + focusOffsets, currentLength, dir, out isGroundHit, out groundHitPosition) : 0.0f;
			float	wallHitLength	= IsWallHitMode()	? GetWallHitDistance(focusPosition + focusOffsets, currentLength, dir, out isWallHit, out wallHitPosition) : 0.0f;
			// The nearest blocking hit wins, and a cast that did not hit falls back to the full
			// length.
			float	currentFollowingLength = Mathf.Min(isGroundHit ? groundHitLength : currentLength, isWallHit ? wallHitLength : currentLength);
			// The camera is never pulled closer than 1 unit, even when the hit is nearer.
			currentFollowingLength = Mathf.Clamp(currentFollowingLength, 1.0f, currentLength);

			Vector3	followingOffsets	= positionOffsets + GetEulerAngle() * new Vector3(0, 0, -currentFollowingLength);

			// This is the gap still to close, not an absolute position.
			Vector3	finalPosition	= focusPosition + followingOffsets - Posture.Position;
			Posture.Position		= Vector3.Lerp(Posture.Position, Posture.Position + finalPosition, deltaTime * MoveRate);

			// フォーカスキャラの注視点を追従させる
			if(syncFocusMode == true)
			{
				// This reduces to followingOffsets.y, so the look-at height follows the camera
				// height.
				focusOffsets.y	= focusPosition.y + followingOffsets.y - focusPosition.y;
			}
			else
			{
				if(focusPosition.y + focusOffsets.y < focusPosition.y)
				{
					focusOffsets.y = 0.0f;
				}
				if(focusPosition.y + focusOffsets.y > focusPosition.y && (focusPosition.y + focusOffsets.y) > (focusPosition.y + followingOffsets.y))
				{
					// These variables hold the hit normals from the casts, and stay zero when
					// there is no hit or the mode is off. So -0.8 tests for a surface facing
					// mostly downward.
					if(groundHitPosition.y < -0.8f || wallHitPosition.y < -0.8f)
					{
						focusOffsets.y = focusPosition.y + followingOffsets.y - focusPosition.y;
					}
				}
			}

			Vector3	lookAtVector	= focusPosition + focusOffsets - Posture.LookAt;
			Posture.LookAt			= Vector3.Lerp(Posture.LookAt, Posture.LookAt + lookAtVector, deltaTime * MoveRate);
			// With no focus target, a fixed 0.3 body radius is used.
			float	checkRadius		= focusTarget != null ? focusTarget.GetBodySizeAtScale() : 0.3f;
			// The near plane shrinks as the camera nears the body, and stays within 0.01 to 0.3.
			Posture.NearClipPlane	= Mathf.Clamp(followingOffsets.magnitude - checkRadius, MinNearClipPlane, 0.3f);
		}

		/// <summary>
		/// コリジョンとの距離を返す(レイヤー方指定なしなら範囲が広い方式)
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetWallHitDistance(Vector3 _origin, float _length, Vector3 _dir, out bool _hit)
		{
			return GetWallHitDistance(_origin, _length, _dir, WallHitLayerMask, out _hit);
		}

		/// <summary>
		/// コリジョンとの距離を返す
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_layerMask">当たり判定を取るマスク</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetWallHitDistance(Vector3 _origin, float _length, Vector3 _dir, int _layerMask, out bool _hit)
		{
			float	hitLength	= 0f;

			// The cast is lengthened by the margin, and the margin is taken off the hit, so the
			// reported distance sits just short of the surface.
			_length						+= MinNearClipPlane;
			RaycastHit	raycastHit;
			_hit		= Physics.SphereCast(_origin, WallHitSphereCastRadius, _dir, out raycastHit, _length, _layerMask);
			if(_hit == true)
			{
				hitLength						= raycastHit.distance - MinNearClipPlane;
			}

			return hitLength;
		}

		/// <summary>
		/// コリジョンとの距離を返す(レイヤー方指定なしなら範囲が広い方式)
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetWallHitDistance(Vector3 _origin, float _length, Vector3 _dir, out bool _hit, out Vector3 _normal)
		{
			return GetWallHitDistance(_origin, _length, _dir, WallHitLayerMask, out _hit, out _normal);
		}

		/// <summary>
		/// コリジョンとの距離を返す
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_layerMask">当たり判定を取るマスク</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetWallHitDistance(Vector3 _origin, float _length, Vector3 _dir, int _layerMask, out bool _hit, out Vector3 _normal)
		{
			float	hitLength	= 0f;
			_normal				= Vector3.zero;

			_length						+= MinNearClipPlane;
			RaycastHit	raycastHit;
			_hit		= Physics.SphereCast(_origin, WallHitSphereCastRadius, _dir, out raycastHit, _length, _layerMask);
			if(_hit == true)
			{
				hitLength						= raycastHit.distance - MinNearClipPlane;
				_normal							= raycastHit.normal;
			}

			return hitLength;
		}

		/// <summary>
		/// 床コリジョンとの距離を返す
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetGroundHitDistance(Vector3 _origin, float _length, Vector3 _dir, out bool _hit)
		{
			return GetGroundHitDistance(_origin, _length, _dir, GroundHitLayerMask, out _hit);
		}

		/// <summary>
		/// 床コリジョンとの距離を返す
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_layerMask">当たり判定を取るマスク</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetGroundHitDistance(Vector3 _origin, float _length, Vector3 _dir, int _layerMask, out bool _hit)
		{
			float	hitLength	= 0f;

			_length						+= MinNearClipPlane;
			RaycastHit	raycastHit;
			_hit		= Physics.SphereCast(_origin, GroundHitSphereCastRadius, _dir, out raycastHit, _length, _layerMask);
			if(_hit == true)
			{
				hitLength						= raycastHit.distance - MinNearClipPlane;
			}

			return hitLength;
		}

		/// <summary>
		/// 床コリジョンとの距離を返す
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetGroundHitDistance(Vector3 _origin, float _length, Vector3 _dir, out bool _hit, out Vector3 _normal)
		{
			return GetGroundHitDistance(_origin, _length, _dir, GroundHitLayerMask, out _hit, out _normal);
		}

		/// <summary>
		/// 床コリジョンとの距離を返す
		/// </summary>
		/// <param name="_origin">原点</param>
		/// <param name="_length">長さ</param>
		/// <param name="_dir">向き</param>
		/// <param name="_layerMask">当たり判定を取るマスク</param>
		/// <param name="_hit">当たったか</param>
		/// <returns>コリジョンまでの距離</returns>
		private float GetGroundHitDistance(Vector3 _origin, float _length, Vector3 _dir, int _layerMask, out bool _hit, out Vector3 _normal)
		{
			float	hitLength	= 0f;
			_normal				= Vector3.zero;

			_length						+= MinNearClipPlane;
			RaycastHit	raycastHit;
			_hit		= Physics.SphereCast(_origin, GroundHitSphereCastRadius, _dir, out raycastHit, _length, _layerMask);
			if(_hit == true)
			{
				hitLength						= raycastHit.distance - MinNearClipPlane;
				_normal							= raycastHit.normal;
			}

			return hitLength;
		}

		/// <summary>
		/// フォーカスを設定（注視点座標）
		/// </summary>
		/// <param name="_character">注視するキャラクター</param>
		/// <param name="_offsets">注視点へのオフセット座標</param>
		public void SetFocus(Character _character, Vector3 _offsets)
		{
			focusTarget	= _character;
			if(focusTarget != null)
			{
				if(focusTarget.modelObject != null)
					focusPosition	= focusTarget.modelObject.GetHeadPositionFromRoot();
				else
					focusPosition	= focusTarget.Position;
			}
			focusOffsets	= _offsets;
		}

		/// <summary>
		/// フォーカスを設定（注視点座標）
		/// </summary>
		/// <param name="_focusPosition">注視点座標</param>
		/// <param name="_offsets">注視点へのオフセット座標</param>
		public void SetFocus(Vector3 _focusPosition, Vector3 _offsets)
		{
			focusTarget		= null;
			focusPosition	= _focusPosition;
			focusOffsets	= _offsets;
		}

		/// <summary>
		/// フォーカスを設定（注視点座標）(オフセットは変更しない)
		/// </summary>
		/// <param name="_focusPosition">注視点座標</param>
		public void SetFocus(Vector3 _focusPosition)
		{
			focusTarget		= null;
			focusPosition	= _focusPosition;
		}

		/// <summary>
		/// 注視点へのオフセット座標を設定
		/// </summary>
		/// <param name="_offsets">注視点へのオフセット座標</param>
		public void SetFocusOffsets(Vector3 _offsets)
		{
			focusOffsets	= _offsets;
		}

		/// <summary>
		/// 注視点へのオフセット座標を取得
		/// </summary>
		/// <returns>注視点へのオフセット座標</returns>
		public Vector3 GetFocusOffsets()
		{
			return focusOffsets;
		}


		/// <summary>
		/// 注視点の座標を取得
		/// </summary>
		/// <returns>注視点座標</returns>
		public Vector3 GetFocusPosition()
		{
			return focusPosition;
		}

		/// <summary>
		/// 注視キャラクターの注視点を自動追従するか
		/// </summary>
		/// <param name="_enable">有効にするか</param>
		public void SetSyncFocusMode(bool _enable)
		{
			syncFocusMode	= _enable;
		}




		/// <summary>
		/// 座標を設定
		/// </summary>
		/// <param name="_position">座標</param>
		/// <param name="_offsets">座標へのオフセット</param>
		public void SetPosition(Vector3 _position, Vector3 _offsets)
		{
			position		= _position;
			positionOffsets	= _offsets;
		}

		/// <summary>
		/// 座標へのオフセットを設定
		/// </summary>
		/// <param name="_offsets">座標へのオフセット座標</param>
		public void SetPositionOffsets(Vector3 _offsets)
		{
			positionOffsets	= _offsets;
		}

		/// <summary>
		/// 座標へのオフセットを取得
		/// </summary>
		/// <returns>座標へのオフセット座標</returns>
		public Vector3 GetPositionOffsets()
		{
			return positionOffsets;
		}

		/// <summary>
		/// 座標を返す
		/// </summary>
		/// <returns>座標</returns>
		public Vector3 GetPosition()
		{
			return Posture.Position;
		}



		/// <summary>
		/// オイラー角度を設定
		/// </summary>
		/// <param name="_rotation">オイラー角度</param>
		public void SetEulerAngle(Quaternion _rotation)
		{
			eulerAngle		= _rotation.eulerAngles;
		}

		/// <summary>
		/// オイラー角度を設定
		/// </summary>
		/// <param name="_rotation">オイラー角度</param>
		public void SetEulerAngle(Vector3 _rotation)
		{
			eulerAngle		= _rotation;
		}

		/// <summary>
		/// オイラー角度を返す
		/// </summary>
		/// <returns>オイラー角度</returns>
		public Quaternion GetEulerAngle()
		{
			return Quaternion.Euler(eulerAngle);
		}

		/// <summary>
		/// オイラー角度を返す
		/// </summary>
		/// <returns>オイラー角度</returns>
		public Vector3 GetEulerAngleVec3()
		{
			return eulerAngle;
		}

		/// <summary>
		/// オイラー角度を設定
		/// </summary>
		/// <param name="_dtAngle">回転量</param>
		public void AddEulerAngle(Vector3 _dtAngle)
		{
			eulerAngle		+= _dtAngle;
		}



		/// <summary>
		/// Rollを返す
		/// </summary>
		/// <returns>Roll</returns>
		public float GetRoll()
		{
			return Posture.Roll;
		}

		/// <summary>
		/// Rollを設定
		/// </summary>
		/// <param name="_roll">roll</param>
		public void SetRoll(float _roll)
		{
			// Roll is held within ±90 degrees.
			_roll			= Mathf.Clamp(_roll, MinRoll, MaxRoll);
			Posture.Roll	= _roll;
		}



		/// <summary>
		/// 注目モードの時有効化する
		/// </summary>
		/// <param name="_enable">有効にするか</param>
		public void SetAttentionMode(bool _enable)
		{
			attentionMode	= _enable;
		}

		/// <summary>
		/// 注目モードかを返す
		/// </summary>
		/// <returns>注目モードか</returns>
		public bool IsAttensionMode()
		{
			return attentionMode;
		}

		/// <summary>
		/// フォーカス中のキャラが存在するか
		/// </summary>
		/// <returns>フォーカス中のキャラが存在するか</returns>
		public bool IsFocusTarget()
		{
			return (focusTarget != null);
		}



		/// <summary>
		/// 追跡モードを設定
		/// </summary>
		/// <param name="_enable">有効にするか</param>
		public void SetFollowingMode(bool _enable)
		{
			followingMode	= _enable;
			if(_enable == false)
			{
				// Leaving follow mode freezes the stored position at the current smoothed camera
				// position.
				SetPosition(Posture.Position, this.positionOffsets);
			}
		}

		/// <summary>
		/// 追跡モードで維持する、カメラとフォーカスに置ける距離を指定
		/// </summary>
		public void SetFollowingDistance()
		{
			SetFollowingDistance(Vector3.Magnitude(focusPosition - position));
		}

		/// <summary>
		/// 追跡モードで維持する、カメラとフォーカスに置ける距離を指定
		/// </summary>
		/// <param name="_distance">カメラとフォーカスに置ける距離</param>
		public void SetFollowingDistance(float _distance)
		{
			_distance			= Mathf.Clamp(_distance, MinFollowingDistance, MaxFollowingDistance);
			followingDistance	= _distance;
		}

		/// <summary>
		/// 追跡モードで維持する、カメラとフォーカスに置ける距離を返す
		/// </summary>
		/// <returns>追跡モードで維持する、カメラとフォーカスに置ける距離</returns>
		public float GetFollowingDistance()
		{
			// Abs guards against AddFollowingDistance having driven the value negative.
			return Mathf.Abs(followingDistance);
		}

		/// <summary>
		/// 追跡モードで維持する、カメラとフォーカスに置ける距離を追加
		/// </summary>
		/// <param name="_dtDistance">距離</param>
		public void AddFollowingDistance(float _dtDistance)
		{
			// Not clamped here; Calculate clamps the value each frame.
			followingDistance	+= _dtDistance;
		}

		/// <summary>
		/// 追跡モードかを返す
		/// </summary>
		/// <returns>追跡モードか</returns>
		public bool IsFollowingMode()
		{
			return followingMode;
		}



		/// <summary>
		/// WallHitモードを設定<br>
		/// ステージで、カメラが遮られる時、遮る箇所まで距離を寄せて、遮られない様にします
		/// </summary>
		/// <param name="_enable">有効にするか</param>
		public void SetWallHitMode(bool _enable)
		{
			wallHitMode	= _enable;
		}

		/// <summary>
		/// WallHitモードかを返す
		/// </summary>
		/// <returns>WallHitモードかを返す</returns>
		public bool IsWallHitMode()
		{
			return wallHitMode;
		}



		/// <summary>
		/// GroundHitモードを設定<br>
		/// ステージ床と接触する場合、カメラが床を貫通しない様に距離を縮めます
		/// </summary>
		/// <param name="_enable">有効にするか</param>
		public void SetGroundHitMode(bool _enable)
		{
			groundHitMode	= _enable;
		}

		/// <summary>
		/// GroundHitモードかを返す
		/// </summary>
		/// <returns>GroundHitモードか</returns>
		public bool IsGroundHitMode()
		{
			return groundHitMode;
		}



		/// <summary>
		/// 可動範囲制限を有効化する<br>
		/// 注視点が、ベース座標から一定距離離れた先に移動しないよう制限出録画、注視キャラが偏りすぎない様にします
		/// </summary>
		/// <param name="_enable">有効にするか</param>
		public void SetMoveLimitMode(bool _enable)
		{
			moveLimitMode	= _enable;
		}

		/// <summary>
		/// 可動範囲制限時に有効になる、可動範囲の中心座標
		/// </summary>
		/// <param name="_basePoint">中心座標</param>
		public void SetMoveLimitBasePoint(Vector3 _basePoint)
		{
			moveLimitBasePoint	= _basePoint;
		}

		/// <summary>
		/// 可動範囲制限時に有効になる、可動範囲の中心座標
		/// </summary>
		public void SetMoveLimitBasePoint()
		{
			moveLimitBasePoint	= focusPosition;
		}

		/// <summary>
		/// 可動範囲制限をいたした場合に有効になる、可動範囲の最大半径
		/// </summary>
		/// <param name="_radius">半径</param>
		public void SetMoveLimitRadius(float _radius)
		{
			moveLimitRadius	= _radius;
		}



		/// <summary>
		/// 状態をセットされたデフォルトの状態に戻す
		/// </summary>
		public void Reset()
		{
			// Reset also drops any focus target, because the position overload of SetFocus clears
			// it.
			SetFocus(defaultFocusPosition, Vector3.zero);
			SetPositionOffsets(Vector3.zero);
			SetRoll(0.0f);
			SetEulerAngle(defaultEulerAngle);
			SetFollowingDistance(defaultFollowingDistance);
		}
	}
}
