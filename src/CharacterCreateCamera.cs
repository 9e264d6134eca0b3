/*
 * Drives a Unity camera for a character-creation screen from its position, a separately held
 * look-at point, a roll angle and the field of view. The Set methods write a value at once. The
 * To, By and Play methods build a small timed command, give it the current easing function and
 * usually a tag, remove queued commands with that tag, and add the new one to a shared container.
 * Each command reads its start value in Start and writes an interpolated value in OnUpdate through
 * the internal setters. The rotation is written only in Update, after the container has advanced,
 * so Update has to run for any change to show on screen.
 */
using System;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// キャラメイクのカメラ周りの処理
	/// </summary>
	public class CharacterCreateCamera
	{
		/// <summary>
		/// カメラのタグ
		/// </summary>
		enum CommandTag
		{
			/// <summary>
			/// ポジションのリソースがかぶってるコマンド群のタグ
			/// </summary>
			Position = 1,
			/// <summary>
			/// 注視対象の位置のリソースがかぶってるコマンド群のタグ
			/// </summary>
			LookAt,
			/// <summary>
			/// 距離のリソースがかぶってるコマンド群のタグ
			/// </summary>
			Distance,
			/// <summary>
			/// 傾きのリソースがかぶってるコマンド群のタグ
			/// </summary>
			Roll,
			/// <summary>
			/// Fovのリソースがかぶってるコマンド群のタグ
			/// </summary>
			Fov,
			/// <summary>
			/// Shakeのリソースがかぶってるコマンド群のタグ
			/// </summary>
			Shake,
		}

		/// <summary>
		/// Writes the transform's local position without touching the command container. The
		/// commands call this from OnUpdate. Going through SetPosition instead would remove the
		/// Position-tagged command that is doing the writing.
		/// </summary>
		void SetPositionInternal(Vector3 v)
		{
			_cameraTransform.localPosition = v;
		}
		/// <summary>
		/// Counterpart of SetPositionInternal for the look-at point, which is only a stored vector.
		/// It reaches the camera only when Update rebuilds the rotation from it.
		/// </summary>
		void SetLookAtPositionInternal(Vector3 v)
		{
			_lookAtPosition = v;
		}

		/// <summary>
		/// The Unity camera given to the constructor; besides its transform, only its field of view
		/// is read and written directly.
		/// </summary>
		Camera _camera;
		/// <summary>
		/// Cached transform of the camera. Positions here are local, so the look-at point and every
		/// direction derived from it are in the parent's space too.
		/// </summary>
		Transform _cameraTransform;
		/// <summary>
		/// The point the camera aims at. GetDirection, GetDistance and GetRotation all measure from
		/// the position to this value.
		/// </summary>
		Vector3 _lookAtPosition;
		/// <summary>
		/// Roll in degrees about the viewing axis. It is kept apart from the look rotation, and
		/// Update multiplies it in.
		/// </summary>
		float _roll;

		/// <summary>
		/// Easing handed to each command when it is created. SetEaseType replaces only this field,
		/// so commands already queued keep the function they were given.
		/// </summary>
		EasingFunction _ease = new EasingFunction(EaseHelper.QuadEaseOut);
		/// <summary>
		/// Holds the running commands. Each adder that sets a tag calls RemoveByTag with that tag
		/// before Add. MoveTo, MoveBy, OrbitTo, OrbitBy and the move animations share the Position
		/// tag. LookAtMoveTo, LookAtMoveBy, PanTo, PanBy and the look-at animations share the
		/// LookAt tag.
		/// </summary>
		CommandContainer _commandContainer = new CommandContainer();
		/// <summary>
		/// Keys added by AddMoveAnimation. The move animation commands read it through the outer
		/// instance, which nested classes may do with private fields.
		/// </summary>
		Vector3AnimationCurve _positionCurve = new Vector3AnimationCurve();
		/// <summary>
		/// Keys for the look-at point, added by AddLookAtMoveAnimation and read the same way by the
		/// look-at animation commands.
		/// </summary>
		Vector3AnimationCurve _lookAtPositionCurve = new Vector3AnimationCurve();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="camera">操作したいカメラのインスタンス</param>
		public CharacterCreateCamera(Camera camera)
		{
			this._camera = camera;
			this._cameraTransform = _camera.transform;
			// Starts the look-at point 5 units along +z in the parent's space. Field initializers
			// run before the constructor body, so the container already exists for the RemoveByTag
			// inside SetLookAtPosition.
			this.SetLookAtPosition(0, 0, 5);
		}

		/// <summary>
		/// カメラのインスタンスを取得
		/// </summary>
		public Camera GetCamera()
		{
			return _camera;
		}

		/// <summary>
		/// 位置求め
		/// </summary>
		public Vector3 GetPosition()
		{
			// Local position, in the same space as the look-at point.
			return _cameraTransform.localPosition;
		}

		/// <summary>
		/// 位置をセット
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <param name="z">z</param>
		public void SetPosition(float x, float y, float z)
		{
			SetPosition(new Vector3(x, y, z));
		}

		/// <summary>
		/// 位置をセット
		/// </summary>
		/// <param name="v">位置</param>
		public void SetPosition(Vector3 v)
		{
			// Removing Position-tagged commands first keeps a running MoveTo, OrbitTo or move
			// animation from writing over this value on a later Update.
			this._commandContainer.RemoveByTag((int)CommandTag.Position);
			SetPositionInternal(v);
		}
		
		/// <summary>
		/// 指定位置へ移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">後のx座標</param>
		/// <param name="y">後のy座標</param>
		/// <param name="z">後のz座標</param>
		public void MoveTo(float duration, float x, float y, float z)
		{
			// Unlike the look-at and angle commands, which receive this instance, MoveToCommand is
			// handed the camera transform directly.
			MoveToCommand command = new MoveToCommand(duration, new Vector3(x, y, z), this._cameraTransform);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Position);

			// Clearing the tag before Add means the latest MoveTo, MoveBy, OrbitTo, OrbitBy or
			// move animation call is the one left queued under Position.
			this._commandContainer.RemoveByTag((int)CommandTag.Position);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 指定値移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">x座標が増える増加値</param>
		/// <param name="y">y座標が増える増加値</param>
		/// <param name="z">z座標が増える増加値</param>
		public void MoveBy(float duration, float x, float y, float z)
		{
			// Same setup as MoveTo, with the vector taken as an offset instead of a target.
			MoveByCommand command = new MoveByCommand(duration, new Vector3(x, y, z), this._cameraTransform);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Position);

			this._commandContainer.RemoveByTag((int)CommandTag.Position);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 注視位置求め
		/// </summary>
		/// <returns>位置</returns>
		public Vector3 GetLookAtPosition()
		{
			return _lookAtPosition;
		}

		/// <summary>
		/// 注視位置をセット
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <param name="z">z</param>
		public void SetLookAtPosition(float x, float y, float z)
		{
			SetLookAtPosition(new Vector3(x, y, z));
		}

		/// <summary>
		/// 注視位置をセット
		/// </summary>
		/// <param name="v">位置</param>
		public void SetLookAtPosition(Vector3 v)
		{
			// The pan commands also carry the LookAt tag, so this cancels a running PanTo or PanBy
			// as well as look-at moves and animations.
			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
			SetLookAtPositionInternal(v);
		}

		/// <summary>
		/// 指定位置へ移動(LookAt)
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">後のx座標</param>
		/// <param name="y">後のy座標</param>
		/// <param name="z">後のz座標</param>
		public void LookAtMoveTo(float duration, float x, float y, float z)
		{
			// Receives this instance so the command can call the private
			// SetLookAtPositionInternal.
			LookAtMoveToCommand command = new LookAtMoveToCommand(duration, new Vector3(x, y, z), this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.LookAt);

			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 指定値移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">x座標が増える増加値</param>
		/// <param name="y">y座標が増える増加値</param>
		/// <param name="z">z座標が増える増加値</param>
		public void LookAtMoveBy(float duration, float x, float y, float z)
		{
			LookAtMoveByCommand command = new LookAtMoveByCommand(duration, new Vector3(x, y, z), this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.LookAt);

			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 向き求め
		/// </summary>
		/// <returns>向きのクオータニオン</returns>
		public Quaternion GetRotation()
		{
			// Uses LookRotation with its default up vector, so this value carries no roll; Update
			// applies the roll on top.
			return Quaternion.LookRotation(GetDirection());
		}
		
		/// <summary>
		/// パン角度セット
		/// </summary>
		/// <param name="x">x方向の角度</param>
		/// <param name="y">y方向の角度</param>
		public void SetPan(float x, float y)
		{
			// The distance is read before the look-at point moves, so the pan keeps the look-at
			// point at the same range while the camera stays put. Example: with distance 5 and
			// angles (0, 90), Euler(0,90,0)*(0,0,5) = (5,0,0), so the look-at point lands 5 units
			// along +x from the camera.
			float distance = GetDistance();
			// 角度から初期の方向に距離を掛け、新しい注視点を算出してセット
			Vector3 v = Quaternion.Euler(x, y, 0) * new Vector3(0, 0, distance);
			// Writes through the internal setter without removing LookAt commands. PanToCommand
			// and PanByCommand call SetPan on every update and would otherwise remove themselves.
			SetLookAtPositionInternal(GetPosition() + v);
		}
		/// <summary>
		/// パン角度セット
		/// </summary>
		/// <param name="v">x,y方向の角度</param>
		public void SetPan(Vector2 v)
		{
			SetPan(v.x, v.y);
		}

		/// <summary>
		/// パン指定位置へ移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">後〜x行く時の角度</param>
		/// <param name="y">後〜y行く時の角度</param>
		public void PanTo(float duration, float x, float y)
		{
			// Tagged LookAt because panning moves the look-at point. It therefore displaces any
			// queued LookAtMoveTo or look-at animation, and they displace it.
			PanToCommand command = new PanToCommand(duration, new Vector2(x, y), this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.LookAt);

			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// パン指定移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">x行く時の角度が増える増加値</param>
		/// <param name="y">y行く時の角度が増える増加値</param>
		public void PanBy(float duration, float x, float y)
		{
			// Same as PanTo, but the angles are offsets added to the current pan.
			PanByCommand command = new PanByCommand(duration, new Vector2(x, y), this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.LookAt);

			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// オービット角度セット
		/// </summary>
		/// <param name="x">x方向の角度</param>
		/// <param name="y">y方向の角度</param>
		public void SetOrbit(float x, float y)
		{
			// Orbit keeps the look-at point fixed and puts the camera on the far side of it at the
			// same range. Example: distance 5 and angles (0,0) give v = (0,0,5), so the camera
			// moves to lookAt - (0,0,5), looking along +z.
			float distance = GetDistance();
			// 角度から初期の方向に距離を掛け、新しい座標を算出してセット
			Vector3 v = Quaternion.Euler(x, y, 0) * new Vector3(0, 0, distance);
			// The camera ends at lookAt - Euler(x,y,0)*(0,0,d), so its direction is
			// Euler(x,y,0)*forward. The eulerAngles the orbit commands read in Start therefore
			// describe the same orientation these angles do.
			SetPositionInternal(GetLookAtPosition() + -v);
		}
		/// <summary>
		/// オービット角度セット
		/// </summary>
		/// <param name="v">x,y方向の角度</param>
		public void SetOrbit(Vector2 v)
		{
			SetOrbit(v.x, v.y);
		}

		/// <summary>
		/// オービット指定位置へ移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">後〜x行く時の角度</param>
		/// <param name="y">後〜y行く時の角度</param>
		public void OrbitTo(float duration, float x, float y)
		{
			OrbitToCommand command = new OrbitToCommand(duration, new Vector2(x, y), this);
			command.Ease = this._ease;
			// Tagged Position because orbiting moves the camera, not the look-at point.
			command.SetTag((int)CommandTag.Position);

			this._commandContainer.RemoveByTag((int)CommandTag.Position);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// オービット指定移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">x行く時の角度が増える増加値</param>
		/// <param name="y">y行く時の角度が増える増加値</param>
		public void OrbitBy(float duration, float x, float y)
		{
			OrbitByCommand command = new OrbitByCommand(duration, new Vector2(x, y), this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Position);

			this._commandContainer.RemoveByTag((int)CommandTag.Position);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// Truck量セット
		/// </summary>
		/// <param name="x">x方向の数値</param>
		/// <param name="y">y方向の数値</param>
		/// <param name="z">z方向の数値</param>
		public void SetTruck(float x, float y, float z)
		{
			SetTruck(new Vector3(x, y, z));
		}
		/// <summary>
		/// Truck量セット
		/// </summary>
		/// <param name="v">セットするベクトル</param>
		public void SetTruck(Vector3 v)
		{
			// v is taken in the camera's rotated frame and turned into a point in the parent's
			// space.
			Vector3 truck = GetRotation() * v;	// ローカル座標系から世界座標系に変換
			truck = GetPosition() - truck;	// 現在位置との差分を求める
			// The net effect is that the position becomes GetRotation()*v and the look-at point
			// moves by the same offset, so the direction and rotation are unchanged. Example with
			// identity rotation, position (1,2,3) and v (0,0,5): truck = (1,2,3)-(0,0,5) =
			// (1,2,-2), the position becomes (0,0,5), and the look-at point shifts by (-1,-2,2).
			SetPositionInternal(GetPosition() - truck);
			SetLookAtPositionInternal(GetLookAtPosition() - truck);
		}

		/// <summary>
		/// Truck量求め
		/// </summary>
		/// <returns>Truck量</returns>
		public Vector3 GetTruck()
		{
			// Truck量は、カメラ座標系に変換した座標
			return GetRotation().Conjugate() * GetPosition();
		}

		/// <summary>
		/// Truck指定位置へ移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">後〜x行く時の数値</param>
		/// <param name="y">後〜y行く時の数値</param>
		/// <param name="z">後〜z行く時の数値</param>
		public void TruckTo(float duration, float x, float y, float z)
		{
			// No tag is set here and nothing is removed before Add, unlike the other timed setters
			// in this class.
			TruckToCommand command = new TruckToCommand(duration, new Vector3(x, y, z), this);
			command.Ease = this._ease;

			this._commandContainer.Add(command);
		}

		/// <summary>
		/// Truck指定移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="x">x行く時の増加値</param>
		/// <param name="y">y行く時の増加値</param>
		/// <param name="z">z行く時の増加値</param>
		public void TruckBy(float duration, float x, float y, float z)
		{
			// Same as TruckTo, with the vector added to the truck value read at start.
			TruckByCommand command = new TruckByCommand(duration, new Vector3(x, y, z), this);
			command.Ease = this._ease;

			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 距離求め
		/// </summary>
		/// <returns>距離</returns>
		public float GetDistance()
		{
			// Zero when the camera sits on the look-at point.
			return Vector3.Distance(GetLookAtPosition(), GetPosition());
		}

		/// <summary>
		/// 距離セット
		/// </summary>
		/// <param name="distance">距離</param>
		public void SetDistance(float distance)
		{
			// Direction from the look-at point out to the camera; only its length is replaced.
			Vector3 v = GetPosition() - GetLookAtPosition();
			// When the position equals the look-at point, Unity's Normalize leaves a zero vector,
			// so the camera stays on that point whatever distance is asked for.
			v.Normalize();
			// Example: position (0,0,0), look-at (0,0,5), distance 10. v = (0,0,-5) normalizes to
			// (0,0,-1), so the camera moves to (0,0,-5).
			SetPositionInternal(GetLookAtPosition() + v * distance);
		}

		/// <summary>
		/// Roll（傾き）をセット
		/// </summary>
		/// <param name="z">Roll値</param>
		public void SetRoll(float z)
		{
			// Unlike SetPosition, this removes no Roll-tagged command, so a running RollTo or
			// RollBy goes on writing its own value on later updates. RollToCommand and
			// RollByCommand depend on that when they call this.
			this._roll = z;
		}

		/// <summary>
		/// Roll（傾き）を取得
		/// </summary>
		public float GetRoll()
		{
			return _roll;
		}

		/// <summary>
		/// 指定距離へ移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="distance">セットする距離</param>
		public void DistanceTo(float duration, float distance)
		{
			DistanceToCommand command = new DistanceToCommand(duration, distance, this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Distance);

			this._commandContainer.RemoveByTag((int)CommandTag.Distance);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 指定距離移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="distance">増加する距離</param>
		public void DistanceBy(float duration, float distance)
		{
			DistanceByCommand command = new DistanceByCommand(duration, distance, this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Distance);

			this._commandContainer.RemoveByTag((int)CommandTag.Distance);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 指定Rollへ移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="z">セットするRoll</param>
		public void RollTo(float duration, float z)
		{
			RollToCommand command = new RollToCommand(duration, z, this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Roll);

			this._commandContainer.RemoveByTag((int)CommandTag.Roll);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 指定Roll移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="z">増加するRoll</param>
		public void RollBy(float duration, float z)
		{
			RollByCommand command = new RollByCommand(duration, z, this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Roll);

			this._commandContainer.RemoveByTag((int)CommandTag.Roll);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// Fovをセット
		/// </summary>
		/// <param name="fov">セットするFov</param>
		public void SetFov(float fov)
		{
			// Like SetRoll, this leaves Fov-tagged commands queued, since FovToCommand and
			// FovByCommand call it each update.
			_camera.fieldOfView = fov;
		}

		/// <summary>
		/// Fovを取得
		/// </summary>
		public float GetFov()
		{
			return _camera.fieldOfView;
		}

		/// <summary>
		/// 指定Fovへ移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="fov">セットするFov</param>
		public void FovTo(float duration, float fov)
		{
			FovToCommand command = new FovToCommand(duration, fov, this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Fov);

			this._commandContainer.RemoveByTag((int)CommandTag.Fov);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 指定Fov移動
		/// </summary>
		/// <param name="duration">所要時間</param>
		/// <param name="fov">増加するFov</param>
		public void FovBy(float duration, float fov)
		{
			FovByCommand command = new FovByCommand(duration, fov, this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Fov);

			this._commandContainer.RemoveByTag((int)CommandTag.Fov);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 速度カーブのEaseTypeセット
		/// </summary>
		/// <param name="easeType">セットするEaseType</param>
		public void SetEaseType(EaseType easeType)
		{
			// Only commands created after this call pick up the new function.
			_ease = EaseHelper.GetEasingFunction(easeType);
		}

		/// <summary>
		/// カメラ位置アニメーションを追加
		/// </summary>
		/// <param name="time">アニメーションの終了までの時間</param>
		/// <param name="x">後のx右標</param>
		/// <param name="y">後のy右標</param>
		/// <param name="z">後のz右標</param>
		public void AddMoveAnimation(float time, float x, float y, float z)
		{
			// The length of a move animation is read from this curve when the Play command is
			// built, so keys added after that do not change it.
			_positionCurve.Add(time, x, y, z);
		}

		/// <summary>
		/// カメラ位置アニメーションをクリア
		/// </summary>
		public void ClearMoveAnimation()
		{
			_positionCurve.Clear();
		}

		/// <summary>
		/// MoveToアニメーションの再生
		/// </summary>
		public void PlayMoveToAnimation()
		{
			// The command reads the curve's duration in its constructor, so the curve should be
			// filled before this call.
			MoveToAnimationCommand command = new MoveToAnimationCommand(this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Position);

			this._commandContainer.RemoveByTag((int)CommandTag.Position);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// MoveByアニメーションの再生
		/// </summary>
		public void PlayMoveByAnimation()
		{
			MoveByAnimationCommand command = new MoveByAnimationCommand(this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Position);

			this._commandContainer.RemoveByTag((int)CommandTag.Position);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// LookAt位置アニメーションを追加
		/// </summary>
		/// <param name="time">アニメーションの終了までの時間</param>
		/// <param name="x">後のx右標</param>
		/// <param name="y">後のy右標</param>
		/// <param name="z">後のz右標</param>
		public void AddLookAtMoveAnimation(float time, float x, float y, float z)
		{
			_lookAtPositionCurve.Add(time, x, y, z);
		}

		/// <summary>
		/// 注視するLookAt位置アニメーションアニメーションをクリア
		/// </summary>
		public void ClearLookAtMoveAnimation()
		{
			_lookAtPositionCurve.Clear();
		}

		/// <summary>
		/// LookAtMoveToアニメーションの再生
		/// </summary>
		public void PlayLookAtMoveToAnimation()
		{
			LookAtMoveToAnimationCommand command = new LookAtMoveToAnimationCommand(this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.LookAt);

			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// 注視するLookAtMoveByアニメーションの再生
		/// </summary>
		public void PlayLookAtMoveByAnimation()
		{
			LookAtMoveByAnimationCommand command = new LookAtMoveByAnimationCommand(this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.LookAt);

			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
			this._commandContainer.Add(command);
		}

		/// <summary>
		/// カメラをシェイクさせるコマンド
		/// </summary>
		/// <param name="duration">時間。-1で永遠に</param>
		/// <param name="posXAmplitude">posX方向の振幅</param>
		/// <param name="posXFrequency">posX方向の周波数</param>
		/// <param name="posYAmplitude">posY方向の振幅</param>
		/// <param name="posYFrequency">posY方向の周波数</param>
		public void PlayShake(float duration, float posXAmplitude, float posXFrequency, float posYAmplitude, float posYFrequency)
		{
			// A negative duration asks for an endless shake. For example, PlayShake(-1, 0.1, 2,
			// 0.1, 2) takes the permanent branch below.
			bool isPermanent = (duration < 0);
			// A struct local can be used once every field is assigned, so both fields are set
			// instead of calling a constructor.
			ShakeOscillation posX;
			posX.amplitude = posXAmplitude;
			posX.frequency = posXFrequency;
			ShakeOscillation posY;
			posY.amplitude = posYAmplitude;
			posY.frequency = posYFrequency;

			// An endless shake runs in 10-second passes without decay, so each repeat keeps full
			// strength. A finite shake decays to nothing by its end.
			ShakeCommand command = new ShakeCommand(isPermanent ? 10.0f : duration, ref posX, ref posY, !isPermanent, this);
			command.Ease = this._ease;
			command.SetTag((int)CommandTag.Shake);

			// Any earlier shake is removed before the new command or its wrapper is added.
			this._commandContainer.RemoveByTag((int)CommandTag.Shake);

			// 永続の場合
			if (isPermanent)
			{
				RepeatForeverCommand et = new RepeatForeverCommand(command);
				// The wrapper also gets the Shake tag, so StopShake and a later PlayShake can
				// remove it.
				et.SetTag((int)CommandTag.Shake);
				this._commandContainer.Add(et);
			}
			else
			{
				this._commandContainer.Add(command);
			}
		}

		/// <summary>
		/// シェイク停止
		/// </summary>
		public void StopShake()
		{
			// Removes the shake from the container.
			this._commandContainer.RemoveByTag((int)CommandTag.Shake);
		}

		/// <summary>
		/// MoveTo,MoveBy,MoveToAnimation,MoveByAnimation再生を停止
		/// </summary>
		public void StopPositionCommand()
		{
			this._commandContainer.RemoveByTag((int)CommandTag.Position);
		}

		/// <summary>
		/// LookAtMoveTo,LookAtMoveBy,LookAtMoveToAnimation,LookAtMoveByAnimation再生を停止
		/// </summary>
		public void StopLookAtCommnad()
		{
			this._commandContainer.RemoveByTag((int)CommandTag.LookAt);
		}

		/// <summary>
		/// 向きを求める
		/// </summary>
		/// <returns>向き</returns>
		public Vector3 GetDirection()
		{
			// The vector from the camera to the look-at point, unnormalized; its length is the
			// distance.
			return GetLookAtPosition() - GetPosition();
		}

		/// <summary>
		/// カメラアニメーション中かどうかを判定する
		/// </summary>
		public bool IsPlayAnimation()
		{
			// Reports the container's IsRun result, which covers every kind of command queued
			// here, truck commands included.
			return this._commandContainer.IsRun();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update(float deltaTime)
		{
			// Commands run first, so the rotation built next reflects the position and look-at
			// point they set this frame.
			this._commandContainer.Update();
			// Roll is applied about the camera's own forward axis after the look rotation. For
			// example, a roll of 15 tilts the view by 15 degrees without moving where it points.
			_cameraTransform.localRotation = GetRotation() * Quaternion.Euler(0, 0, GetRoll());
		}

		/// <summary>
		/// 指定位置へ移動（LookAt）
		/// </summary>
		class LookAtMoveToCommand : DurationCommand
		{
			/// <summary>
			/// Captured in Start rather than the constructor, so the tween begins from the look-at
			/// point as it is when the command starts.
			/// </summary>
			Vector3 _startPosition;
			Vector3 _endPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="endPosition">後のカメラ注視位置</param>
			/// <param name="camera">対象のカメラ</param>
			public LookAtMoveToCommand(float duration, Vector3 endPosition, CharacterCreateCamera camera)
				: base(duration)
			{
				this._endPosition = endPosition;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startPosition = this._camera.GetLookAtPosition();
			}

			protected override void OnUpdate(float t)
			{
				// A straight lerp: t = 0 gives the start, t = 1 the end. For example, start
				// (0,0,5), end (0,0,10) and t = 0.5 give (0,0,7.5).
				this._camera.SetLookAtPositionInternal(this._startPosition + (this._endPosition - this._startPosition) * t);
			}
		}

		/// <summary>
		/// 指定値移動（LookAt）
		/// </summary>
		class LookAtMoveByCommand : DurationCommand
		{
			Vector3 _startPosition;
			Vector3 _deltaPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="deltaPosition">カメラ位置が増える増加値</param>
			/// <param name="camera">対象のカメラ</param>
			public LookAtMoveByCommand(float duration, Vector3 deltaPosition, CharacterCreateCamera camera)
				: base(duration)
			{
				this._deltaPosition = deltaPosition;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startPosition = this._camera.GetLookAtPosition();
			}

			protected override void OnUpdate(float t)
			{
				// At t = 1 the look-at point has moved by the whole delta from where it was at
				// Start.
				this._camera.SetLookAtPositionInternal(this._startPosition + this._deltaPosition * t);
			}
		}
		
		/// <summary>
		/// 指定角度へ移動（Pan）
		/// </summary>
		class PanToCommand : DurationCommand
		{
			Vector2 _startPan;
			Vector2 _endPan;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="endPan">後のパンの角度</param>
			/// <param name="camera">対象のカメラ</param>
			public PanToCommand(float duration, Vector2 endPan, CharacterCreateCamera camera)
				: base(duration)
			{
				this._endPan = endPan;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// eulerAngles gives degrees in 0 to 360. The conversion to Vector2 keeps x (pitch)
				// and y (yaw) and drops z.
				_startPan = _camera.GetRotation().eulerAngles;
				// Shifts the start by whole turns so the motion takes the shorter way to the end.
				_startPan.x = _endPan.x - Mathf.DeltaAngle(_startPan.x, _endPan.x);
				// Example: start yaw 350 and end yaw 10. DeltaAngle(350,10) = 20, so the start
				// becomes -10 and the pan turns 20 degrees instead of 340.
				_startPan.y = _endPan.y - Mathf.DeltaAngle(_startPan.y, _endPan.y);
			}

			protected override void OnUpdate(float t)
			{
				// Only the look-at point moves; SetPan keeps the camera position and the current
				// distance.
				this._camera.SetPan(this._startPan + (this._endPan - this._startPan) * t);
			}
		}

		/// <summary>
		/// 指定パン移動
		/// </summary>
		class PanByCommand : DurationCommand
		{
			Vector2 _startPan;
			Vector2 _deltaPan;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="deltaPan">パン角度が増える増加値</param>
			/// <param name="camera">対象のカメラ</param>
			public PanByCommand(float duration, Vector2 deltaPan, CharacterCreateCamera camera)
				: base(duration)
			{
				this._deltaPan = deltaPan;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// No wrapping is needed here because the delta is only added. For example, 350 +
				// 20 = 370 gives the same yaw as 10.
				_startPan = _camera.GetRotation().eulerAngles;
			}

			protected override void OnUpdate(float t)
			{
				// At t = 1 the pan angles are the start angles plus the full delta.
				this._camera.SetPan(this._startPan + this._deltaPan * t);
			}
		}

		/// <summary>
		/// 指定角度へ移動（Orbit）
		/// </summary>
		class OrbitToCommand : DurationCommand
		{
			Vector2 _startOrbit;
			Vector2 _endOrbit;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="endOrbit">後のオービットの角度</param>
			/// <param name="camera">対象のカメラ</param>
			public OrbitToCommand(float duration, Vector2 endOrbit, CharacterCreateCamera camera)
				: base(duration)
			{
				this._endOrbit = endOrbit;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// Read from the rotation, which SetOrbit keeps equal to its angles, so the orbit
				// continues from where the camera is.
				_startOrbit = _camera.GetRotation().eulerAngles;
				// Shifts the start by whole turns so the motion takes the shorter way to the end.
				_startOrbit.x = _endOrbit.x - Mathf.DeltaAngle(_startOrbit.x, _endOrbit.x);
				// Example: start pitch 300 and end pitch 20. DeltaAngle(300,20) = 80, so the start
				// becomes -60 and the orbit sweeps from -60 to 20.
				_startOrbit.y = _endOrbit.y - Mathf.DeltaAngle(_startOrbit.y, _endOrbit.y);
			}

			protected override void OnUpdate(float t)
			{
				// Each update calls SetOrbit, which keeps the look-at point fixed and recomputes
				// the camera position at the current distance.
				this._camera.SetOrbit(this._startOrbit + (this._endOrbit - this._startOrbit) * t);
			}
		}

		/// <summary>
		/// 指定オービット移動
		/// </summary>
		class OrbitByCommand : DurationCommand
		{
			Vector2 _startOrbit;
			Vector2 _deltaOrbit;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="deltaOrbit">オービット角度が増える増加値</param>
			/// <param name="camera">対象のカメラ</param>
			public OrbitByCommand(float duration, Vector2 deltaOrbit, CharacterCreateCamera camera)
				: base(duration)
			{
				this._deltaOrbit = deltaOrbit;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				_startOrbit = _camera.GetRotation().eulerAngles;
			}

			protected override void OnUpdate(float t)
			{
				// At t = 1 the orbit angles are the start angles plus the full delta.
				this._camera.SetOrbit(this._startOrbit + this._deltaOrbit * t);
			}
		}

		/// <summary>
		/// 指定位置へ移動（Truck）
		/// </summary>
		class TruckToCommand : DurationCommand
		{
			Vector3 _startPosition;
			Vector3 _endPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="endPosition">後のTruckの数値</param>
			/// <param name="camera">対象のカメラ</param>
			public TruckToCommand(float duration, Vector3 endPosition, CharacterCreateCamera camera)
				: base(duration)
			{
				this._endPosition = endPosition;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// The start is read with GetTruck, so the interpolation uses the same camera-frame
				// values SetTruck takes.
				_startPosition = this._camera.GetTruck();
			}

			protected override void OnUpdate(float t)
			{
				// Each call also shifts the look-at point by the same offset as the camera.
				this._camera.SetTruck(this._startPosition + (this._endPosition - this._startPosition) * t);
			}
		}

		/// <summary>
		/// 指定Truck移動
		/// </summary>
		class TruckByCommand : DurationCommand
		{
			Vector3 _startPosition;
			Vector3 _deltaPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="deltaPosition">Truckの数値が増える増加値</param>
			/// <param name="camera">対象のカメラ</param>
			public TruckByCommand(float duration, Vector3 deltaPosition, CharacterCreateCamera camera)
				: base(duration)
			{
				this._deltaPosition = deltaPosition;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				_startPosition = this._camera.GetTruck();
			}

			protected override void OnUpdate(float t)
			{
				// At t = 1 the truck value is the start value plus the full delta.
				this._camera.SetTruck(this._startPosition + this._deltaPosition * t);
			}
		}

		/// <summary>
		/// 指定距離へ移動
		/// </summary>
		class DistanceToCommand : DurationCommand
		{
			float _startDistance;
			float _endDistance;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="endDistance">後の距離</param>
			/// <param name="camera">対象のカメラ</param>
			public DistanceToCommand(float duration, float endDistance, CharacterCreateCamera camera)
				: base(duration)
			{
				this._endDistance = endDistance;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// Read at Start so the tween begins from the current range.
				this._startDistance = this._camera.GetDistance();
			}

			protected override void OnUpdate(float t)
			{
				// Example: start 5, end 10 and t = 0.2 give SetDistance(6), along the current
				// direction.
				this._camera.SetDistance(this._startDistance + (this._endDistance - this._startDistance) * t);
			}
		}

		/// <summary>
		/// 指定距離移動
		/// </summary>
		class DistanceByCommand : DurationCommand
		{
			float _startDistance;
			float _deltaDistance;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="deltaDistance">距離が増える増加値</param>
			/// <param name="camera">対象のカメラ</param>
			public DistanceByCommand(float duration, float deltaDistance, CharacterCreateCamera camera)
				: base(duration)
			{
				this._deltaDistance = deltaDistance;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startDistance = this._camera.GetDistance();
			}

			protected override void OnUpdate(float t)
			{
				// Example: start 5, delta -2: the range ends at 3 when t = 1.
				this._camera.SetDistance(this._startDistance + this._deltaDistance * t);
			}
		}

		/// <summary>
		/// 指定Rollへ移動
		/// </summary>
		class RollToCommand : DurationCommand
		{
			float _startRoll;
			float _endRoll;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="endRoll">後のRoll</param>
			/// <param name="camera">対象のカメラ</param>
			public RollToCommand(float duration, float endRoll, CharacterCreateCamera camera)
				: base(duration)
			{
				this._endRoll = endRoll;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// Read at Start so the tween begins from the current roll.
				this._startRoll = this._camera.GetRoll();
			}

			protected override void OnUpdate(float t)
			{
				// Example: start 0, end 30 and t = 0.5 give a roll of 15.
				this._camera.SetRoll(this._startRoll + (this._endRoll - this._startRoll) * t);
			}
		}

		/// <summary>
		/// 指定Roll移動
		/// </summary>
		class RollByCommand : DurationCommand
		{
			float _startRoll;
			float _deltaRoll;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="deltaRoll">Rollが増える増加値</param>
			/// <param name="camera">対象のカメラ</param>
			public RollByCommand(float duration, float deltaRoll, CharacterCreateCamera camera)
				: base(duration)
			{
				this._deltaRoll = deltaRoll;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startRoll = this._camera.GetRoll();
			}

			protected override void OnUpdate(float t)
			{
				// At t = 1 the roll is the start roll plus the full delta.
				this._camera.SetRoll(this._startRoll + this._deltaRoll * t);
			}
		}

		/// <summary>
		/// 指定Fovへ移動
		/// </summary>
		class FovToCommand : DurationCommand
		{
			float _startFov;
			float _endFov;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="endFov">後のFov</param>
			/// <param name="camera">対象のカメラ</param>
			public FovToCommand(float duration, float endFov, CharacterCreateCamera camera)
				: base(duration)
			{
				this._endFov = endFov;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// Read at Start so the tween begins from the camera's current field of view.
				this._startFov = this._camera.GetFov();
			}

			protected override void OnUpdate(float t)
			{
				// Example: start 60, end 30 and t = 0.5 give 45.
				this._camera.SetFov(this._startFov + (this._endFov - this._startFov) * t);
			}
		}

		/// <summary>
		/// 指定Fov移動
		/// </summary>
		class FovByCommand : DurationCommand
		{
			float _startFov;
			float _deltaFov;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="deltaFov">Fovが増える増加値</param>
			/// <param name="camera">対象のカメラ</param>
			public FovByCommand(float duration, float deltaFov, CharacterCreateCamera camera)
				: base(duration)
			{
				this._deltaFov = deltaFov;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startFov = this._camera.GetFov();
			}

			protected override void OnUpdate(float t)
			{
				// At t = 1 the field of view is the start value plus the full delta.
				this._camera.SetFov(this._startFov + this._deltaFov * t);
			}
		}

		/// <summary>
		/// MoveToアニメーション
		/// </summary>
		class MoveToAnimationCommand : DurationCommand
		{
			Vector3 _startPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="camera">アニメーションするカメラ</param>
			public MoveToAnimationCommand(CharacterCreateCamera camera)
				: base(camera._positionCurve.GetDuration())
			{
				// The length passed to the base is the curve's duration at the moment this command
				// was built.
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startPosition = this._camera.GetPosition();
			}

			protected override void OnUpdate(float t)
			{
				// The curve is sampled at the elapsed time rather than at t, so the curve's own
				// key times set the timing.
				Vector3 v = _camera._positionCurve.Evaluate(GetElapsedTime());
				// start + (v - start) equals v, so the camera follows the curve's values as
				// absolute positions and the captured start does not shift them.
				this._camera.SetPositionInternal(this._startPosition + (v - this._startPosition));
			}
		}

		/// <summary>
		/// MoveByアニメーション
		/// </summary>
		class MoveByAnimationCommand : DurationCommand
		{
			Vector3 _startPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="camera">アニメーションするカメラ</param>
			public MoveByAnimationCommand(CharacterCreateCamera camera)
				: base(camera._positionCurve.GetDuration())
			{
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startPosition = this._camera.GetPosition();
			}

			protected override void OnUpdate(float t)
			{
				Vector3 v = _camera._positionCurve.Evaluate(GetElapsedTime());
				// The curve's values are offsets from the start. For example, start (1,0,0) and
				// curve value (0,2,0) put the camera at (1,2,0).
				this._camera.SetPositionInternal(this._startPosition + v);
			}
		}

		/// <summary>
		/// LookAtMoveToアニメーション
		/// </summary>
		class LookAtMoveToAnimationCommand : DurationCommand
		{
			Vector3 _startPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="camera">アニメーションするカメラ</param>
			public LookAtMoveToAnimationCommand(CharacterCreateCamera camera)
				: base(camera._lookAtPositionCurve.GetDuration())
			{
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startPosition = this._camera.GetLookAtPosition();
			}

			protected override void OnUpdate(float t)
			{
				Vector3 v = _camera._lookAtPositionCurve.Evaluate(GetElapsedTime());
				// As in MoveToAnimationCommand, the sum reduces to v, so the look-at point follows
				// the curve's absolute values.
				this._camera.SetLookAtPositionInternal(this._startPosition + (v - this._startPosition));
			}
		}

		/// <summary>
		/// LookAtMoveByアニメーション
		/// </summary>
		class LookAtMoveByAnimationCommand : DurationCommand
		{
			Vector3 _startPosition;
			CharacterCreateCamera _camera;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="camera">アニメーションするカメラ</param>
			public LookAtMoveByAnimationCommand(CharacterCreateCamera camera)
				: base(camera._lookAtPositionCurve.GetDuration())
			{
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				this._startPosition = this._camera.GetLookAtPosition();
			}

			protected override void OnUpdate(float t)
			{
				Vector3 v = _camera._lookAtPositionCurve.Evaluate(GetElapsedTime());
				// Curve values are offsets added to the look-at point captured at Start.
				this._camera.SetLookAtPositionInternal(this._startPosition + v);
			}
		}

		/// <summary>
		/// カメラのシェイクをするコマンド
		/// </summary>
		class ShakeCommand : DurationCommand
		{
			Vector3 _startPosition;
			Vector3 _startLookAtPosition;
			/// <summary>
			/// Kept so the shake axes stay those of the starting view: x along the camera's right
			/// and y along its up.
			/// </summary>
			Quaternion _startRotation;
			ShakeOscillation _posX;
			ShakeOscillation _posY;
			CharacterCreateCamera _camera;
			/// <summary>
			/// True only for finite shakes; when true, OnUpdate scales the offset by 1 - t.
			/// </summary>
			bool _decay;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="duration">所要時間</param>
			/// <param name="posX">座標Xのオシレーション値</param>
			/// <param name="posY">座標Yのオシレーション値</param>
			/// <param name="decay">時間と供にシェイクの強さを弱めるかどうか</param>
			/// <param name="camera">対象のカメラ</param>
			public ShakeCommand(float duration, ref ShakeOscillation posX, ref ShakeOscillation posY, bool decay, CharacterCreateCamera camera)
				: base(duration)
			{
				this._posX = posX;
				this._posY = posY;
				this._decay = decay;
				this._camera = camera;
			}

			public override void Start()
			{
				base.Start();
				// Position and look-at point are captured once, and every offset is measured from
				// them.
				this._startPosition = _camera.GetPosition();
				this._startLookAtPosition = _camera.GetLookAtPosition();
				this._startRotation = _camera.GetRotation();
			}

			/// <summary>
			/// 停止
			/// </summary>
			public override void Stop()
			{
				// Putting both points back undoes the last offset.
				base.Stop();
				// もとに戻す
				this._camera.SetPositionInternal(this._startPosition);
				this._camera.SetLookAtPositionInternal(this._startLookAtPosition);
			}

			protected override void OnUpdate(float t)
			{
				float time = GetElapsedTime();

				// 波を使用してシェイクを求める
				Vector3 shake;
				// Example: amplitude 0.1, frequency 2 and time 0.125 give sin(2π*2*0.125) =
				// sin(π/2) = 1, so the offset is 0.1.
				shake.x = _posX.amplitude * Mathf.Sin(_posX.frequency * Mathf.PI * 2 * time);
				shake.y = _posY.amplitude * Mathf.Sin(_posY.frequency * Mathf.PI * 2 * time);
				shake.z = 0;
				// シェイクの構造がローカル座標系で展開
				shake = _startRotation * shake;	// ワールド座標系に変換

				// シェイクが減衰する動きを入れる場合は、時間と供に減衰
				if (_decay)
				{
					// Example: at t = 0.5 the offset is halved, and at t = 1 it is zero.
					shake *= 1 - t;
				}

				// 座標を動かす
				this._camera.SetPositionInternal(this._startPosition + shake);
				// Both points get the same offset, so the direction, and with it the rotation,
				// stays the same. The view only slides sideways and up or down.
				this._camera.SetLookAtPositionInternal(this._startLookAtPosition + shake);
			}
		}

		/// <summary>
		/// シェイク用の波
		/// </summary>
		struct ShakeOscillation
		{
			/// <summary>
			/// 振幅
			/// </summary>
			public float amplitude;
			/// <summary>
			/// 周波数
			/// </summary>
			public float frequency;
		}
	}
}
