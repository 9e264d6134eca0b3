/*
 * Static helpers that turn targets, stick input and physics queries into a next position, facing
 * and motion state for a character. The motion-state methods take the current
 * CharacterMotionStateType by ref and return it updated, so the caller must pass back the previous
 * result each frame for the walk/run hysteresis to work. Distance thresholds are compared against
 * squared horizontal distances, so constants such as 100 and 81 stand for 10 and 9 units. The
 * ground and wall routines wrap Unity raycasts, sphere casts and capsule casts, raising their
 * origins by fixed step offsets before casting.
 */
namespace Briletro
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// キャラクター移動計算ヘルパー.
	/// </summary>
	public static class CharacterMoveCalculator
	{
		//------------------------------------------------------------
		/// <summary>停止差分値.</summary>
		private const float	stopDifference			= 1.0f;
		/// <summary>走る差分値.</summary>
		private const float	runDifference			= 1.0f;
		/// <summary>護衛の長さ.</summary>
		private const float	escortLength			= 10.0f;
		/// <summary>近づくと止まる距離.</summary>
		public	const float	changeEscortStandLength	= 100.0f;
		/// <summary>近づくと走るようになる距離.</summary>
		private const float	changeEscortRunLength	= 81.0f;
		/// <summary>護衛の目的値距離.</summary>
		public	const float	escortGoalLength		= 4.0f;
		/// <summary>ナビゲート一時停止距離.</summary>
		public	const float	navigateSuspendLegnth	= 144.0f;	// 12m
		/// <summary>ナビゲート再開距離.</summary>
		public	const float	navigateResumeLegnth	= 64.0f;	// 8m
		/// <summary>ルート検索レイマスク.</summary>
		public	const int	routeSearchMask			= 7 << 8;
		/// <summary>地上オフセットY.</summary>
		public	const float	GroundOffsetY			= 0.02f;
		/// <summary>地面への段差許容値.</summary>
		public	const float	GroundStepOffset		= 2.5f;
		/// <summary>壁への段差許容値.</summary>
		public	const float	WallStepOffset			= 0.15f;
		/// <summary>重力加速度.</summary>
		public	const float	GravitationalAcceleration = 9.8f;
		/// <summary>通信補間開始値.</summary>
		private	const float InterpolationStart		= 10.0f;
		/// <summary>経由地ブロックサイズ.</summary>
		private const float WayPointSize			= 5.0f;
		/// <summary>キャラクター間接続オフセット</summary>
		private static readonly Vector3 characterConnectedOffset = new Vector3(0.0f, 1.0f, 0.0f);


		/// <summary>
		/// 目的地の範囲まで近づく.
		/// </summary>
		/// <param name="nextPosition">計算後の位置のベクトル.</param>
		/// <param name="nextRotation">計算後の回転のベクトル.</param>
		/// <param name="target">目的値のベクトル.</param>
		/// <param name="from">計算時のベクトル.</param>
		/// <param name="type">移動状態タイプ.</param>
		/// <param name="length">範囲距離(負の値で常に走る).</param>
		public static bool ApproachToTargetArea(out Vector3 nextPosition, out Quaternion nextRotation, ref CharacterMotionStateType type, Vector3 target, Vector3 from, float length)
		{
			// 方向ベクトル計算(yは見ない)
			Vector3 direction = target - from;
			// Flattening to the ground plane means height differences are ignored, both for the
			// range checks and for the facing built at the end.
			direction.y = 0.0f;
			float sqLength = direction.sqrMagnitude;

			// The target is always reported as the next position; only the state and facing vary,
			// and the boolean tells the caller whether to keep moving toward it.
			nextPosition = target;
			nextRotation = Quaternion.identity;

			// A negative range forces Run with no arrival check, so this path returns true even
			// when standing on the target.
			if(length < 0.0f){
				type = CharacterMotionStateType.Run;
			}else{
				// とまる範囲
				float lengthMin = (length - stopDifference) * (length - stopDifference);
				// Squared distances are compared with squared ranges to avoid a square root. With
				// length 3 the character stops below 2 units (sq 4), may walk above 3 (sq 9) and
				// may run above 4 (sq 16).
				if(sqLength < lengthMin){
					type = CharacterMotionStateType.Idle;
					return false; // 到着判定
				}
				// あるく範囲
				float walkLength = length * length;
				float runLength = (length + runDifference) * (length + runDifference);
				// The thresholds depend on the previous state to give hysteresis: an idle
				// character 5 units away runs, keeps running down to 3 units, walks from there and
				// stops inside 2, while a walker must exceed 4 again to run. Dash, None and any
				// other state pass through unchanged.
				switch(type){
					case CharacterMotionStateType.Idle:{
						if(runLength < sqLength){
							type = CharacterMotionStateType.Run;
						}else if(walkLength < sqLength){
							type = CharacterMotionStateType.Walk;
						}else{
							// Idle and within the walk range: the state stays idle and arrival is
							// reported without building a rotation, so nextRotation stays
							// identity.
							return false; // 到着判定
						}
					}break;
					case CharacterMotionStateType.Run:{
						if(sqLength < walkLength){
							type = CharacterMotionStateType.Walk;
						}
					}break;
					case CharacterMotionStateType.Walk:{
						if(runLength < sqLength){
							type = CharacterMotionStateType.Run;
						}
					}break;
				}
			}
			// 向きだけ回転を作る.
			if (direction != Vector3.zero) {
				// The guard leaves nextRotation at identity when the target is straight above or
				// below, or exactly here.
				nextRotation = Quaternion.LookRotation(direction);
			}
			return true;
		}

		/// <summary>
		///	リーダーキャラクターの護衛計算.
		/// </summary>
		/// <returns><c>true</c>,移動発生、<c>false</c>,移動なし.</returns>
		/// <param name="nextPosition">計算後の移動ベクトル.</param>
		/// <param name="nextRotation">計算後の回転ベクトル.</param>
		/// <param name="type">移動状態タイプ.</param>
		/// <param name="follow">キャラクター.</param>
		/// <param name="lead">リーダー.</param>
		/// <param name="waypoints">ウェイポイント.</param>
		public static bool CalcEscortMove
		(
			out Vector3 nextPosition,
			out Quaternion nextRotation,
			ref CharacterMotionStateType type,
			Character			follow,
			Character			lead,
			List<Vector3> 		waypoints
		){
			Vector3 leadPos		= lead.Position;
			Vector3 followPos	= follow.Position;
			// Direction points from the lead to the follower and is flattened, so length holds the
			// squared horizontal gap between them.
			Vector3 direction	= followPos - leadPos;
			direction.y			= 0.0f;
			// The waypoint branch below opens only for Run or Dash within 10 units (squared 100),
			// or None within 9 units (squared 81); every other case falls to the final branches.
			float length		= direction.sqrMagnitude;

			// 向かうニュートラルポジションが近づいた.
			if((type == CharacterMotionStateType.Run			&& length <  changeEscortStandLength)
			||	(type == CharacterMotionStateType.Dash			&& length <  changeEscortStandLength)
			||	(type == CharacterMotionStateType.None	&& length <  changeEscortRunLength)
			){
				// ルートの終端かどうかチェック
				if(lead.IsArrivedNextPosition()){
					// 終端ならさらに近づいたら止まるようにする.
					if(waypoints.Count > 1){
						// The caller's list is consumed here: when the lead has arrived and more
						// than one point remains, the first point is dropped and the follower runs
						// to the next. Every branch that reads waypoints[0] needs at least one
						// entry.
						waypoints.RemoveAt(0);
						type			= CharacterMotionStateType.Run;
						// Facing is taken from the lead's position toward the waypoint, not from
						// the follower's.
						Vector3 nextDir	= waypoints[0] - leadPos;
						nextDir.y		= 0.0f;
						nextPosition	= waypoints[0];
						nextRotation	= Quaternion.LookRotation(nextDir);
					}else{
						// On the last waypoint the follower becomes Idle but is still sent to that
						// point, facing away from the lead.
						type			= CharacterMotionStateType.Idle;
						nextPosition	= waypoints[0];
						nextRotation	= Quaternion.LookRotation(direction);
					}
				}else{
					// 走る.
					type					= CharacterMotionStateType.Run;
					// The lead has not reached its next position yet, so the follower keeps
					// running to the current first waypoint.
					Vector3	nextDir			= waypoints[0] - leadPos;
					nextDir.y				= 0.0f;
					nextPosition			= waypoints[0];
					nextRotation			= Quaternion.LookRotation(nextDir);
				}
			}else if(length <= changeEscortStandLength){
				// Both remaining branches hold the follower in place as Idle, turned away from the
				// lead along the line between them. Because only Run, Dash and None can reach the
				// waypoint branch, a follower that is already Idle or Walk always ends here.
				type						= CharacterMotionStateType.Idle;
				nextPosition				= followPos;
				nextRotation				= Quaternion.LookRotation(direction);
			}else{
				type						= CharacterMotionStateType.Idle;
				nextPosition				= followPos;
				nextRotation				= Quaternion.LookRotation(direction);
			}
			// The result is true in every case, including the Idle ones, so it cannot be used to
			// detect a stop.
			return true;
		}


		/// <summary>
		/// 入力による移動計算.
		/// </summary>
		/// <returns><c>true</c>,座標を更新した、<c>false</c>,更新なし.</returns>
		/// <param name="nextPosition">次のポジション.</param>
		/// <param name="nextRotation">次の回転.</param>
		/// <param name="input">入力情報(GetAxis(Horizontal,Vertical)).</param>
		/// <param name="type">移動状態の情報.</param>
		/// <param name="isAutoRun">オートランかどうか.</param>
		/// <param name="character">キャラクター.</param>
		/// <param name="currentCamera">現在のカメラ.</param>
		public static bool CalcInputMove
		(out Vector3 nextPosition,
			out Quaternion nextRotation,
			ref CharacterMotionStateType type,
			Vector3 input,
			bool isAutoRun,
			Character character,
			Camera currentCamera,
			ConfigData configData
		){
			bool isUpdatePosition = false;

			// とりあえず今の座標で計算.
			nextPosition = character.Position;
			// These defaults keep the current pose; the no-input branch leaves them untouched and
			// returns false.
			nextRotation = character.Rotation;

			if (isAutoRun)
			{
				// オートラン
				Vector3 forward = currentCamera.transform.forward;
				// The camera's forward is flattened so the run direction stays horizontal whatever
				// the camera pitch.
				forward.y = 0.0f;
				Quaternion rotation = Quaternion.LookRotation(forward);

				nextPosition	= nextPosition + forward * 1000.0f;	// 方向に接続が目的なので大きな数値.
				nextRotation 	= rotation;
				isUpdatePosition			= true;
				// Auto-run ignores stick input and riding state and always reports Run.
				type			= CharacterMotionStateType.Run;
			}
			else if(input != Vector3.zero)
			{
				// 歩く、走る
				if(character.IsRiding()){
					// While riding, any non-zero input becomes Dash and skips the walk/run
					// threshold.
					type = CharacterMotionStateType.Dash;
				}else{
					// 判定
					float threshold = configData.GetMoveWalkPadThreshold();	// スティックしきい値
					// The squared threshold is compared with the squared stick magnitude. With a
					// threshold of 0.5, input (0.6, 0, 0) gives 0.36 > 0.25 and runs, while (0.4,
					// 0, 0) gives 0.16 and walks.
					float thresholdLength = threshold * threshold;
					float inputLength = Mathf.Clamp(input.sqrMagnitude, 0f, 10000f);

					// スティックの入力値で歩く　走る->入力が強いと走る.
					if(inputLength > thresholdLength){
						type = CharacterMotionStateType.Run;
					}else{
						type = CharacterMotionStateType.Walk;
					}
				}
				// インプット情報とカメラの情報を使って方向ベクトル計算.
				Quaternion q	= Quaternion.Euler(0.0f, currentCamera.transform.localRotation.eulerAngles.y, 0.0f);
				// The input is normalized first and then turned by the camera's yaw only, so the
				// next position is always one unit from the character in the camera-relative stick
				// direction, whatever the stick strength.
				input			= q * input.normalized;
				nextPosition	= nextPosition + input;
				nextRotation	= Quaternion.LookRotation(input);
				isUpdatePosition			= true;
			}
			else
			{
				// With no input, an emote or fishing sets None instead of Idle, and position and
				// rotation stay at the current pose.
				if (character.IsEmotion() || character.IsFishing())
				{
					type = CharacterMotionStateType.None;
				}
				else
				{
					// 見ている向きに座標を整理する.
					type = CharacterMotionStateType.Idle;
				}
			}
			return isUpdatePosition;
		}

		/// <summary>
		/// 球が地面スキャンさせて通れるかどうか.
		/// </summary>
		/// <returns><c>true</c>,true、<c>false</c>,false.</returns>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="r">radius value</param>
		public static bool IsSphereCastConnected(Vector3 from, Vector3 to, float r, int mask)
		{
			RaycastHit d;
			// Delegates to the overload below and discards the hit data.
			return IsSphereCastConnected(from, to, r, mask, out d);
		}


		/// <summary>
		/// 球が地面をスキャンさせて通れるかどうか.
		/// RaycastHitの取得ができるもの.
		/// </summary>
		/// <returns><c>true</c>, スフィアキャストで接続できるとき.</returns>
		/// <param name="from">起点.</param>
		/// <param name="to">経由.</param>
		/// <param name="r">半径.</param>
		/// <param name="hit">当たり情報を取得.</param>
		/// <param name="mask">マスク.</param>
		public static bool IsSphereCastConnected(Vector3 from, Vector3 to, float r, int mask, out RaycastHit hit)
		{
			// Both ends are raised by one unit, so the sweep runs one unit above the given points.
			from += characterConnectedOffset;
			to += characterConnectedOffset;

			Vector3 direction = to - from;
			float directionDistance = direction.magnitude;
			// A unit direction plus the length lets SphereCast sweep exactly from the start to the
			// end.
			Vector3 directionNormal = direction / directionDistance;
			// Connected means the sweep hit nothing in the mask.
			return Physics.SphereCast(from, r, directionNormal, out hit, directionDistance, mask) == false;
		}

		/// <summary>
		/// 地面に接地しているかどうか.
		/// </summary>
		/// <returns><c>true</c>, if grounded was ised, <c>false</c> otherwise.</returns>
		/// <param name="position">Position.</param>
		/// <param name="speed">Speed.</param>
		/// <param name="hit">Hit.</param>
		public static bool IsGrounded(ref Vector3 position, float speed, out RaycastHit hit, float ground_step_offset)
		{
            // キャラクターの足元から地面への補正値
            // この値が大きすぎると見ためと位置がズレるが、小さすぎると斜面で登れなくなる.
            // こちらの設定値＝登ることのできる段差と斜面の高さ
            const float WallSlopeOffset = 0.2f;
			// The ray starts ground_step_offset above the position and reaches speed +
			// ground_step_offset + 0.2 downward, which is speed + 0.2 below the feet. With
			// GetGroundedY's values (speed 150, offset 2.5) it finds ground from 2.5 above down to
			// 150.2 below.
			float length						= ground_step_offset + WallSlopeOffset;	// 少し長めに
			Vector3 originPosition				= new Vector3(position.x, position.y + ground_step_offset, position.z);
			// position is only read here; the ref does not change it.
			if (Physics.Raycast(originPosition, Vector3.down, out hit, speed + length, 8448))
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// 地面の高さを計算して返す.
		/// </summary>
		public static float GetGroundedY(ref Vector3 position)
		{
			RaycastHit hit;
			if (IsGrounded(ref position, 150f, out hit, GroundStepOffset)) {
				// The returned height is lifted 0.02 above the hit point; with no ground in range
				// the input Y is returned unchanged.
				return hit.point.y + GroundOffsetY;
			}
			return position.y;
		}


		/// <summary>
		/// ポリゴンのエッジで引っかからないように球のポリゴン調査をして壁との衝突補正を計算する.
		/// 
		/// 障害物がない場合は、to座標の値がセットされる.
		/// </summary>
		/// <returns><c>true</c> 障害物がある場合.</returns>
		/// <param name="r">半径.</param>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="result">Result.</param>
		public static bool CollisionDetectionWall(float r, ref Vector3 from, ref Vector3 to, out Vector3 result)
		{
			// 更新がない場合はtoをそのまま返す.
			if(from == to){
				// Zero movement returns at once, which also keeps a zero vector from being
				// normalized below.
				result = to;
				return false;
			}

			// The casts reach 0.01 past the target and stops are pulled back by 0.01, so the
			// sphere does not end up touching the wall.
			float rayOffset = 0.01f;

			// 1.まず範囲チェック
			Vector3 direction	= to - from;
			float distance		= direction.magnitude;
			Vector3 directionN	= direction.normalized;

			Vector3 hit_from = from;
			// Casts start 0.15 above from, while the computed positions stay at from's own height.
			hit_from.y += WallStepOffset;

			RaycastHit hit;
			// Nothing lies along the whole move plus the margin, so to is taken as is and no
			// obstacle is reported.
			if(!Physics.SphereCast(hit_from, r, directionN, out hit, distance + rayOffset, 9728)){
				result = to;
				return false;
			}

			Vector3 normal	= hit.normal;
			float distance2	= hit.distance - rayOffset;
			// pos1 is the farthest point before the first wall, measured from the unraised from.
			Vector3 pos1	= from + directionN * distance2;

			Vector3 directionP = direction;

			// The unused remainder of the move is projected onto the wall plane so the character
			// slides along it. Example: moving from the origin by (1,0,1) (about 1.414) against a
			// wall with normal (-1,0,0) hit at 0.71 puts pos1 near (0.495,0,0.495). The remainder
			// (0.505,0,0.505) loses its x component, becomes (0,0,0.505) and ends near
			// (0.495,0,1.0).
			direction	= directionN * (distance - distance2);
			direction	-= Vector3.Dot(direction, normal) * normal;
			directionN	= direction.normalized;

			hit_from = pos1;
			hit_from.y += WallStepOffset;
			// A second cast checks the slide path from pos1 for another obstacle.
			bool collision2 = Physics.SphereCast(hit_from, r, directionN, out hit, direction.magnitude + rayOffset, 9728);

			if(collision2){
				// Crossing the original move with each wall normal shows which side of the path
				// each wall faces. A negative dot means the two walls face from opposite sides, as
				// in a wedge, so the character stays at from.
				Vector3 i1 = Vector3.Cross(directionP, normal);
				Vector3 i2 = Vector3.Cross(directionP, hit.normal);
				if(Vector3.Dot(i1, i2) < 0){
					result = from;
					return true;
				}
				// Otherwise the slide stops just short of the second wall.
				result = pos1 + directionN * (hit.distance - rayOffset);
				return true;
			}
			// The slide is clear, so a third cast starts at from without the step offset and
			// follows the move's slide direction over the full move length. It looks for a wall
			// the first probe missed and applies the same opposite-side test.
			Vector3 direction2 = directionP - Vector3.Dot(directionP, normal) * normal;
			bool collision3 = Physics.SphereCast(from, r, direction2.normalized, out hit, distance + rayOffset, 9728);
			if(collision3){
				Vector3 i1 = Vector3.Cross(directionP, normal);
				Vector3 i2 = Vector3.Cross(directionP, hit.normal);
				if(Vector3.Dot(i1, i2) < 0){
					result = from;
					return true;
				}
			}

			// All probes are clear, so the result is the first stop plus the slid remainder.
			result = pos1 + direction;
			return true;
		}

		/// <summary>
		/// 住宅ポリゴンのエッジで引っかからないように球のポリゴン調査をして壁との衝突補正を計算する.
		/// 
		/// 障害物がない場合は、to座標の値がセットされる.
		/// </summary>
		/// <returns><c>true</c> 障害物がある場合.</returns>
		/// <param name="r">半径.</param>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="result">Result.</param>
		public static bool CollisionDetectionHousingWall(float r, ref Vector3 from, ref Vector3 to, out Vector3 result)
		{
			// 更新がない場合はtoをそのまま返す.
			if(from == to){
				result = to;
				return false;
			}

            // キャラクターのカプセル形状として使っている半径も0.25に限定しているので同様に半径の制限を入れている
			if (r >= 0.3f) {
				// Radii of 0.3 or more are replaced with 0.25; smaller radii, including those from
				// 0.25 to 0.3, are kept.
				r = 0.25f;
			}

			float rayOffset = 0.01f;

			// The target's height is stored so that every result below can be set back to it.
			float backUpY = to.y;
			// 1.まず範囲チェック
			Vector3 direction	= to - from;
			float distance		= direction.magnitude;
			Vector3 directionN	= direction.normalized;

			Vector3 hit_from = from;
			hit_from.y += WallStepOffset;

			RaycastHit hit;
			// The same three-probe scheme as CollisionDetectionWall, but it sweeps a capsule from
			// 0.75 to 2.25 above the start, whatever the radius, so objects lower than 0.75 are
			// not hit.
			if(!Physics.CapsuleCast
			( CalcHousingCapsuleBottomPoint(hit_from, r)
			, CalcHousingCapsuleTopPoint(hit_from, r)
			, r
			, directionN, out hit, distance + rayOffset, 9728)){
				result = to;
				return false;
			}

			Vector3 normal	= hit.normal;
			float distance2	= hit.distance - rayOffset;
			Vector3 pos1	= from + directionN * distance2;

			Vector3 directionP = direction;

			direction	= directionN * (distance - distance2);
			direction	-= Vector3.Dot(direction, normal) * normal;
			// Unlike the plain wall version, the slide is flattened, so a sloped wall normal
			// cannot push the character up or down.
			direction.y = 0.0f;
			directionN	= direction.normalized;

			hit_from = pos1;
			hit_from.y += WallStepOffset;
			bool collision2 = Physics.CapsuleCast
			( CalcHousingCapsuleBottomPoint(hit_from, r)
			, CalcHousingCapsuleTopPoint(hit_from, r)
			, r
			, directionN, out hit, direction.magnitude, 9728);

			if(collision2){
				Vector3 i1 = Vector3.Cross(directionP, normal);
				Vector3 i2 = Vector3.Cross(directionP, hit.normal);
				// Wedged between opposite walls: the character stays at from horizontally but
				// takes the target's height.
				if(Vector3.Dot(i1, i2) < 0){
					result = from;
					result.y = backUpY;
					return true;
				}
				result = pos1 + directionN * (hit.distance - rayOffset);
				// If the slide moved the result 0.0001 or more horizontally from pos1, its Y is
				// not allowed to fall below the target height.
				float diffX = MathHelper.Abs(hit_from.x - result.x);
				float diffZ = MathHelper.Abs(hit_from.z - result.z);
				if ((diffX >= 0.0001f) || (diffZ >= 0.0001f)) {
					if (result.y <= backUpY) {
						result.y = backUpY;
					}
				}

				return true;
			}

			Vector3 direction2 = directionP - Vector3.Dot(directionP, normal) * normal;
			// The third probe starts at from itself, without the step offset, and adds no margin
			// to its length.
			bool collision3 = Physics.CapsuleCast
			( CalcHousingCapsuleBottomPoint(from,	r)
			, CalcHousingCapsuleTopPoint(from, r)
			, r
			, direction2.normalized, out hit, distance, 9728);
			if(collision3){
				Vector3 i1 = Vector3.Cross(directionP, normal);
				Vector3 i2 = Vector3.Cross(directionP, hit.normal);
				if(Vector3.Dot(i1, i2) < 0){
					result = from;
					result.y = backUpY;
					return true;
				}
			}
			// A purely vertical move only has its Y clamped up to the target height; any
			// horizontal move ends exactly at the target height.
			Vector3 backUpDirection = to - from;
			result = pos1 + direction;
			if(backUpDirection.x == 0.0f && backUpDirection.z == 0.0f){
				if (result.y <= backUpY) {
					result.y = backUpY;
				}
			}else{
				result.y = backUpY;
			}

			return true;
		}

		/// <summary>
		/// ハウジング用カプセルキャストの底の座標を計算する.
		/// </summary>
		/// <returns>計算したカプセルキャストの底の座標.</returns>
		/// <param name="base_pos">キャラクター座標.</param>
		/// <param name="r">半径.</param>
		private static Vector3 CalcHousingCapsuleBottomPoint(Vector3 base_pos, float r)
		{
			Vector3 point = base_pos;
			// Callers have already added the 0.15 step, so with r = 0.25 the bottom sphere centre
			// sits 1.0 above from and its lowest point at 0.75; that lowest point is 0.75 for any
			// r.
			point.y += 0.6f + r; // キャラクターの腰下(カプセルキャスト底面上部)
			return point;
		}
		/// <summary>
		/// ハウジング用カプセルキャストの上の座標を計算する.
		/// </summary>
		/// <returns>計算したカプセルキャストの上の座標.</returns>
		/// <param name="base_pos">キャラクター座標.</param>
		/// <param name="r">半径.</param>
		private static Vector3 CalcHousingCapsuleTopPoint(Vector3 base_pos, float r)
		{
			Vector3 point = base_pos;
			// With r = 0.25 the top sphere centre sits 0.15 + 2.1 - 0.25 = 2.0 above from, and the
			// capsule's top is at 2.25 for any r.
			point.y += 1.1f + 1.0f -r; // キャラクターの胸上(カプセルキャスト上面下部)
			return point;
		}
	}
}
