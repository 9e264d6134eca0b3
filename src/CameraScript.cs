/*
 * Drives a scripted camera: public calls either set position, look-at, roll or FOV at once, or
 * build timed commands that run in a shared container. Each command gets a destination record that
 * is also appended to the destinations list. Every Calculate first updates the container, then
 * copies each record's values into the current fields in list order, so later records win, and
 * writes the result to Posture. Commands are slotted by CmdTag, so registering one drops any
 * running command with the same tag, while DstTag says which fields a record drives.
 */
namespace Briletro
{
    using UnityEngine;
    using System.Collections.Generic;

    public class CameraScript: CameraBase
    {
        /// <summary>
        /// Slot keys for the command container: pan commands share the LookAt slot and orbit
        /// commands share the Position slot, so starting a pan replaces a running look-at move and
        /// vice versa, while Distance, Roll, Fov and Shake each have their own slot.
        /// </summary>
        private enum CmdTag
        {
            Position = 1,
            LookAt,
            Distance,
            Roll,
            Fov,
            Shake,
        }

        /// <summary>
        /// Says which current fields calculatePosture fills from a record; it is separate from
        /// CmdTag, e.g. a Distance-slot command writes a Position record.
        /// </summary>
        private enum DstTag
        {
            Position = 0,
            LookAt,
            Pan,
            Orbit,
            Roll,
            Fov,
            Shake,
        }

        private CommandContainer container;
        /// <summary>
        /// Records in creation order; order matters because calculatePosture applies them one after
        /// another and the last one touching a field sets it.
        /// </summary>
        private List<CameraScriptDestination> destinations;
        /// <summary>
        /// Ease handed to each command when it is registered; changing it later does not affect
        /// commands already running.
        /// </summary>
        private EasingFunction currentEase;

        /// <summary>
        /// Last applied camera values; new relative commands (MoveBy, PanBy, DistanceBy and so on)
        /// start from them, and records overwrite them on each Calculate.
        /// </summary>
        public Vector3 currentPosition;
        public Vector3 currentLookAt;
        /// <summary>
        /// Pan and orbit angles as Euler x and y in degrees, kept so PanBy and OrbitBy can add to
        /// the last angle; only the Set calls and Pan or Orbit records update them.
        /// </summary>
        private Vector2 currentPan;
        private Vector2 currentOrbit;
        private float currentRoll;
        private float currentFov;

        /// <summary>
        /// Keyframe curves filled by the Add animation calls and handed to commands by the Play
        /// calls; keys stay until the matching Clear call.
        /// </summary>
        private Vector3AnimationCurve curvePosition;
        private Vector3AnimationCurve curveLookAt;

        public CameraScript()
        {
            this.container = new CommandContainer();
            this.destinations = new List<CameraScriptDestination>();
            this.currentEase = EaseHelper.QuadEaseOut;
            this.currentPosition = Vector3.zero;
            // Look-at starts one unit ahead of the origin, so the view direction is non-zero
            // before any call.
            this.currentLookAt = Vector3.forward;
            this.currentPan = Vector2.zero;
            this.currentOrbit = Vector2.zero;
            this.currentRoll = 0.0f;
            this.currentFov = 40.0f;
            this.curvePosition = new Vector3AnimationCurve();
            this.curveLookAt = new Vector3AnimationCurve();
        }

        public override CameraType Type
        {
            get { return CameraType.Script; }
        }

        public override void Calculate()
        {
            // The container update runs before the posture pass so values advanced this frame are
            // applied in the same frame; records flagged Invalid are still read once before they
            // are removed below.
            this.container.Update();

            calculatePosture();

            // 削除フラグが立ってるのを消しておく
            this.destinations.RemoveAll(p => { return p.Invalid; });
        }

        /// <summary>
        /// Drops all commands and records but keeps the current values, so the camera holds its
        /// last posture.
        /// </summary>
        public void Stop()
        {
            this.container.RemoveAll();
            this.destinations.Clear();
        }

        private void calculatePosture()
        {
            // ここで姿勢を計算しとく
            for (int i = 0; i < this.destinations.Count; ++i)
            {
                var p = this.destinations[i];

                // Example: if an older DistanceTo record and a newer MoveTo record are both
                // present, both are Position kind and the MoveTo value is what ends up in
                // currentPosition.
                switch ((DstTag)p.Id)
                {
                    case DstTag.Position: this.currentPosition = p.Destination;
                        break;

                    case DstTag.LookAt: this.currentLookAt = p.Destination;
                        break;

                    // Pan records carry the look-at in Destination and the pan angles in the x and
                    // y of Temporary.
                    case DstTag.Pan:
                        this.currentLookAt = p.Destination;
                        this.currentPan = (Vector2)p.Temporary;
                        break;

                    // Orbit records mirror Pan: the position in Destination and the orbit angles
                    // in Temporary.
                    case DstTag.Orbit:
                        this.currentPosition = p.Destination;
                        this.currentOrbit = (Vector2)p.Temporary;
                        break;

                    case DstTag.Roll: this.currentRoll = p.Destination.x;
                        break;

                    case DstTag.Fov: this.currentFov = p.Destination.x;
                        break;

                    // Shake records drive both points: position from Destination and look-at from
                    // Temporary.
                    case DstTag.Shake:
                        this.currentPosition = p.Destination;
                        this.currentLookAt = p.Temporary;
                        break;
                }
            }

            // 位置計算
            Posture.Position = this.currentPosition;
            Posture.LookAt = this.currentLookAt;
            Posture.Roll = this.currentRoll;
            Posture.Fov = this.currentFov;
        }

        /// <summary>
        /// Keeps the incoming posture so the SetInherit calls can return to it; isInherit is not
        /// read here.
        /// </summary>
        public override void OnActive(bool isInherit, ref CameraPosture posture)
        {
            // 継承情報を持っておく
            this.inheritPosture = posture;
        }

        /// <summary>
        /// Deactivation stops every command and drops all records.
        /// </summary>
        public override void OnDeactive()
        {
            Stop();
        }

        public bool IsRun()
        {
            return this.container.IsRun();
        }

        /// <summary>
        /// Affects only commands registered after this call.
        /// </summary>
        public void SetEaseType(EaseType easeType)
        {
            this.currentEase = EaseHelper.GetEasingFunction(easeType);
        }

        // 位置
        public void SetPosition(float x, float y, float z)
        {
            // Clears the Position slot (moves, orbits, follows, position animations) and drops
            // Position, Orbit and Shake records so none overwrites the new value on the next
            // Calculate; commands in the Distance and Shake slots stay in the container.
            this.container.RemoveByTag((int)CmdTag.Position);

            this.currentPosition = new Vector3(x, y, z);

            // 位置の計算情報を削除する
            for (int i = this.destinations.Count - 1; i >= 0; --i)
            {
                var tag = (DstTag)this.destinations[i].Id;
                if (tag == DstTag.Position || tag == DstTag.Orbit || tag == DstTag.Shake)
                {
                    this.destinations.RemoveAt(i);
                }
            }
        }

        // 継承位置指定
        public void SetInheritPosition()
        {
            SetPosition(inheritPosture.Position);
        }

        // 位置移動
        public void MoveTo(float duration, float x, float y, float z)
        {
            // Starts from the current position; registering replaces any Position-slot command,
            // including an orbit or a follow.
            Cmd_VLerp command = new Cmd_VLerp(duration, this.currentPosition,
                new Vector3(x, y, z), GetDestination(DstTag.Position));

            registerCommand(CmdTag.Position, command);
        }

        // オフセット移動
        public void MoveBy(float duration, float x, float y, float z)
        {
            // Target is current position plus offset, e.g. current (1,0,0) with offset (0,2,0)
            // ends at (1,2,0).
            Cmd_VLerp command = new Cmd_VLerp(duration, this.currentPosition,
                this.currentPosition + new Vector3(x, y, z), GetDestination(DstTag.Position));

            registerCommand(CmdTag.Position, command);
        }

        // 注視
        public void SetLookAtPosition(float x, float y, float z)
        {
            // Look-at counterpart of SetPosition: clears the LookAt slot, which also holds pans
            // and look-at follows, and drops LookAt, Pan and Shake records.
            container.RemoveByTag((int)CmdTag.LookAt);

            this.currentLookAt = new Vector3(x, y, z);

            // 注視の計算情報を削除する
            for (int i = this.destinations.Count - 1; i >= 0; --i)
            {
                var tag = (DstTag)this.destinations[i].Id;
                if (tag == DstTag.LookAt || tag == DstTag.Pan || tag == DstTag.Shake)
                {
                    this.destinations.RemoveAt(i);
                }
            }
        }

        // 継承注視座標指定
        public void SetInheritLookAtPosition()
        {
            SetLookAtPosition(inheritPosture.LookAt);
        }

        // 位置移動
        public void LookAtMoveTo(float duration, float x, float y, float z)
        {
            Cmd_VLerp command = new Cmd_VLerp(duration, this.currentLookAt,
                new Vector3(x, y, z), GetDestination(DstTag.LookAt));

            registerCommand(CmdTag.LookAt, command);
        }

        // 位置オフセット移動
        public void LookAtMoveBy(float duration, float x, float y, float z)
        {
            Cmd_VLerp command = new Cmd_VLerp(duration, this.currentLookAt,
                this.currentLookAt + new Vector3(x, y, z), GetDestination(DstTag.LookAt));

            registerCommand(CmdTag.LookAt, command);
        }

        // 追従
        public void LookAtFollow(float duration, Character c, float x, float y, float z)
        {
            // Takes the character, the offset and the current look-at as start, and occupies the
            // LookAt slot.
            Cmd_Follow command = new Cmd_Follow(duration, c, new Vector3(x, y, z), this.currentLookAt,
                GetDestination(DstTag.LookAt));

            registerCommand(CmdTag.LookAt, command);
        }

        // パン
        public void SetPan(float rx, float ry, float dist)
        {
            // Look-at is placed dist ahead of the camera along the rotated forward axis; e.g.
            // position (0,0,0) with rx 0, ry 90, dist 10 gives look-at (10,0,0).
            Vector3 pos = this.currentPosition + Quaternion.Euler(rx, ry, 0.0f) * new Vector3(0.0f, 0.0f, dist);
            SetLookAtPosition(pos.x, pos.y, pos.z);

            // Stored after SetLookAtPosition, which leaves the pan angles alone, so PanBy later
            // starts from this angle.
            this.currentPan = new Vector2(rx, ry);
        }

        // パン
        public void PanTo(float duration, float rx, float ry, float dist)
        {
            // Pans around the current position from the last pan angle to the given one, writing a
            // Pan record; as a LookAt-slot command it replaces any look-at move.
            Cmd_PanOrbit command = new Cmd_PanOrbit(duration,
                this.currentPosition, this.currentPan, new Vector2(rx, ry), dist, GetDestination(DstTag.Pan));

            registerCommand(CmdTag.LookAt, command);
        }

        // パンオフセット
        public void PanBy(float duration, float rx, float ry, float dist)
        {
            // End angle is the last pan angle plus the offset, e.g. last (10,30) with offset
            // (0,15) ends at (10,45).
            Cmd_PanOrbit command = new Cmd_PanOrbit(duration,
                this.currentPosition, this.currentPan, this.currentPan + new Vector2(rx, ry), dist, GetDestination(DstTag.Pan));

            registerCommand(CmdTag.LookAt, command);
        }

        // 軌道
        public void SetOrbit(float rx, float ry, float dist)
        {
            // Camera is placed dist from the look-at along the rotated forward axis; e.g. look-at
            // (0,1,0) with rx 0, ry 180, dist 5 gives position (0,1,-5).
            Vector3 pos = this.currentLookAt + Quaternion.Euler(rx, ry, 0.0f) * new Vector3(0, 0, dist);
            SetPosition(pos.x, pos.y, pos.z);

            this.currentOrbit = new Vector2(rx, ry);
        }

        // 軌道
        public void OrbitTo(float duration, float rx, float ry, float dist)
        {
            // Orbits around the current look-at, writing an Orbit record from the Position slot,
            // so it replaces a running MoveTo.
            Cmd_PanOrbit command = new Cmd_PanOrbit(duration,
                this.currentLookAt, this.currentOrbit, new Vector2(rx, ry), dist, GetDestination(DstTag.Orbit));

            registerCommand(CmdTag.Position, command);
        }

        // 軌道
        public void OrbitBy(float duration, float rx, float ry, float dist)
        {
            Cmd_PanOrbit command = new Cmd_PanOrbit(duration,
                this.currentLookAt, this.currentOrbit, this.currentOrbit + new Vector2(rx, ry), dist, GetDestination(DstTag.Orbit));

            registerCommand(CmdTag.Position, command);
        }

        // トラック
        public void SetTruck(float x, float y, float z)
        {
            // Offset is in view space: z moves along the view direction, x and y across it; e.g.
            // looking along +x, (0,0,2) moves both points by (2,0,0).
            Quaternion rot = Quaternion.LookRotation(this.currentLookAt - this.currentPosition);
            Vector3 offset = rot * new Vector3(x, y, z);

            // Both points move by the same offset, so view direction and distance are kept.
            SetPosition(this.currentPosition + offset);
            SetLookAtPosition(this.currentLookAt + offset);
        }

        // トラック
        public void TruckTo(float duration, float x, float y, float z)
        {
            // Offset is chosen so the camera lands on the given point; e.g. position (0,0,0),
            // look-at (0,0,10), target (5,0,0) moves the look-at to (5,0,10).
            Vector3 offset = new Vector3(x, y, z) - this.currentPosition;

            MoveTo(duration, this.currentPosition + offset);
            LookAtMoveTo(duration, this.currentLookAt + offset);
        }

        // トラック
        public void TruckBy(float duration, float x, float y, float z)
        {
            // Unlike SetTruck, the offset here is in world space, not view space.
            Vector3 offset = new Vector3(x, y, z);

            MoveTo(duration, this.currentPosition + offset);
            LookAtMoveTo(duration, this.currentLookAt + offset);
        }

        // 距離
        public void SetDistance(float distance)
        {
            // Keeps the direction from look-at to camera and sets only the length; e.g. look-at
            // origin, position (0,0,-4), distance 10 gives (0,0,-10). If both points coincide,
            // Unity's Normalize gives zero and the camera lands on the look-at.
            Vector3 vec = this.currentLookAt + Vector3.Normalize(this.currentPosition - this.currentLookAt) * distance;

            SetPosition(vec.x, vec.y, vec.z);
        }

        //距離
        public void DistanceTo(float duration, float distance)
        {
            // Start distance and direction are fixed now; the command writes a Position record but
            // runs in its own Distance slot, so it does not replace a MoveTo.
            float initDist = Vector3.Distance(this.currentPosition, this.currentLookAt);
            Vector3 normal = Vector3.Normalize(this.currentPosition - this.currentLookAt);

            Cmd_Distance command = new Cmd_Distance(duration, this.currentLookAt,
                initDist, distance, normal, GetDestination(DstTag.Position));

            registerCommand(CmdTag.Distance, command);
        }

        // 距離
        public void DistanceBy(float duration, float distance)
        {
            float initDist = Vector3.Distance(this.currentPosition, this.currentLookAt);
            Vector3 normal = Vector3.Normalize(this.currentPosition - this.currentLookAt);

            // End distance is relative, e.g. start 4 with distance 2 ends at 6.
            Cmd_Distance command = new Cmd_Distance(duration, this.currentLookAt,
                initDist, initDist + distance, normal, GetDestination(DstTag.Position));

            registerCommand(CmdTag.Distance, command);
        }

        // 回転
        public void SetRoll(float z)
        {
            // Only the field changes; Roll records already in the list stay, so calculatePosture
            // keeps copying their value over this one while they remain.
            this.currentRoll = z;
        }

        // 回転
        public void RollTo(float duration, float z)
        {
            // The record carries the roll in Destination.x.
            Cmd_FLerp command = new Cmd_FLerp(duration, this.currentRoll,
                z, GetDestination(DstTag.Roll));

            registerCommand(CmdTag.Roll, command);
        }

        // 回転
        public void RollBy(float duration, float z)
        {
            Cmd_FLerp command = new Cmd_FLerp(duration, this.currentRoll,
                this.currentRoll + z, GetDestination(DstTag.Roll));

            registerCommand(CmdTag.Roll, command);
        }

        // FOV
        public void SetFov(float fov)
        {
            // Like SetRoll, existing Fov records are left in the list and still override this
            // value.
            this.currentFov = fov;
        }

        // FOV
        public void FovTo(float duration, float fov)
        {
            Cmd_FLerp command = new Cmd_FLerp(duration, this.currentFov, fov, GetDestination(DstTag.Fov));

            registerCommand(CmdTag.Fov, command);
        }

        // FOV
        public void FovBy(float duration, float fov)
        {
            Cmd_FLerp command = new Cmd_FLerp(duration, this.currentFov,
                this.currentFov + fov, GetDestination(DstTag.Fov));

            registerCommand(CmdTag.Fov, command);
        }

        // アニメーション
        public void ClearMoveAnimation()
        {
            this.curvePosition.Clear();
        }

        // アニメーション
        public void AddMoveAnimation(float time, float x, float y, float z)
        {
            this.curvePosition.Add(time, x, y, z);
        }

        // アニメーション
        public void PlayMoveToAnimation()
        {
            // Passes Vector3.zero as the first argument, where PlayMoveByAnimation passes the
            // current position.
            Cmd_Anim command = new Cmd_Anim(Vector3.zero, this.curvePosition,
                GetDestination(DstTag.Position));

            registerCommand(CmdTag.Position, command);
        }

        // アニメーション
        public void PlayMoveByAnimation()
        {
            Cmd_Anim command = new Cmd_Anim(this.currentPosition, this.curvePosition,
                GetDestination(DstTag.Position));

            registerCommand(CmdTag.Position, command);
        }

        // アニメーション
        public void ClearLookAtMoveAnimation()
        {
            this.curveLookAt.Clear();
        }

        // アニメーション
        public void AddLookAtMoveAnimation(float time, float x, float y, float z)
        {
            this.curveLookAt.Add(time, x, y, z);
        }

        // アニメーション
        public void PlayLookAtMoveToAnimation()
        {
            // Passes Vector3.zero as the first argument, where PlayLookAtMoveByAnimation passes
            // the current look-at.
            Cmd_Anim command = new Cmd_Anim(Vector3.zero, this.curveLookAt,
                GetDestination(DstTag.LookAt));

            registerCommand(CmdTag.LookAt, command);
        }

        // アニメーション
        public void PlayLookAtMoveByAnimation()
        {
            Cmd_Anim command = new Cmd_Anim(this.currentLookAt, this.curveLookAt,
                GetDestination(DstTag.LookAt));

            registerCommand(CmdTag.LookAt, command);
        }

        // シェイク
        public void PlayShake(float duration, float amplitudeX, float frequencyX,
            float amplitudeY, float frequencyY, bool repeat, bool decay)
        {
            // Swaps in QuartEaseIn only for this registration, since registerCommand reads
            // currentEase.
            EasingFunction tmp = this.currentEase;
            this.currentEase = EaseHelper.GetEasingFunction(EaseType.QuartEaseIn);

            Cmd_Shake command = new Cmd_Shake(duration, this.currentPosition, this.currentLookAt,
                this.currentRoll, new Vector2(amplitudeX, amplitudeY),
                new Vector2(frequencyX, frequencyY), decay, GetDestination(DstTag.Shake));

            // With repeat the command is wrapped to run forever; decay is passed to the command
            // itself.
            registerCommand(CmdTag.Shake, command, repeat);

            // Restored so later commands get the ease chosen through SetEaseType.
            this.currentEase = tmp;
        }

        // カメラ位置とは関係ないシェイク（オフセット）
        public void PlayShakeOffs(float duration, float amplitudeX, float frequencyX,
            float amplitudeY, float frequencyY, bool repeat, bool decay)
        {
            // 現在の位置退避
            Vector3 tmpPos = this.currentPosition;
            Vector3 tmpLookAt = this.currentLookAt;

            // 位置要素を除去
            this.currentPosition = Vector3.zero;
            this.currentLookAt = Vector3.zero;

            // PlayShake reads the zeroed fields, so the command starts from the origin rather than
            // from the camera's posture.
            PlayShake(duration, amplitudeX, frequencyX, amplitudeY, frequencyY, repeat, decay);

            // 位置情報の復元
            this.currentPosition = tmpPos;
            // Restored at once, so only the shake command sees the zeros.
            this.currentLookAt = tmpLookAt;
        }

        // シェイク
        public void StopShake()
        {
            // Removes only the Shake-slot command; Shake records already in the list are left to
            // calculatePosture.
            this.container.RemoveByTag((int)CmdTag.Shake);
        }

        // 位置
        public void SetPosition(Vector3 pos)
        {
            // Vector overloads forward to the float versions.
            SetPosition(pos.x, pos.y, pos.z);
        }

        // 位置移動
        public void MoveTo(float duration, Vector3 pos)
        {
            MoveTo(duration, pos.x, pos.y, pos.z);
        }

        // オフセット移動
        public void MoveBy(float duration, Vector3 offs)
        {
            MoveBy(duration, offs.x, offs.y, offs.z);
        }

        // 位置の関係性維持
        public void MoveAtMaintain(float duration, Character c, Vector3 offs)
        {
            MoveAtMaintain(duration, c, offs.x, offs.y, offs.z);
        }

        // 位置の関係性維持
        public void MoveAtMaintain(float duration, Character c, float x, float y, float z)
        {
            // ターゲットとの距離を保つ
            Cmd_Follow command = new Cmd_Follow(duration, c, new Vector3(x, y, z), this.currentPosition,
                GetDestination(DstTag.Position));

            // Keeps the camera tied to the character with the given offset; uses the Position
            // slot, so it replaces a MoveTo, orbit or position animation.
            registerCommand(CmdTag.Position, command);
        }

        // 注視点座標
        public void SetLookAtPosition(Vector3 pos)
        {
            SetLookAtPosition(pos.x, pos.y, pos.z);
        }

        // 位置移動
        public void LookAtMoveTo(float duration, Vector3 pos)
        {
            LookAtMoveTo(duration, pos.x, pos.y, pos.z);
        }

        // 位置オフセット移動
        public void LookAtMoveBy(float duration, Vector3 offs)
        {
            LookAtMoveBy(duration, offs.x, offs.y, offs.z);
        }

        // 追従
        public void LookAtFollow(float duration, Character c, Vector3 offs)
        {
            LookAtFollow(duration, c, offs.x, offs.y, offs.z);
        }

        // パン回転
        public void SetPan(Vector2 rot, float dist)
        {
            SetPan(rot.x, rot.y, dist);
        }

        // パン回転
        public void PanTo(float duration, Vector2 rot, float dist)
        {
            PanTo(duration, rot.x, rot.y, dist);
        }
        
        // パン回転
        public void PanBy(float duration, Vector2 rot, float dist)
        {
            PanBy(duration, rot.x, rot.y, dist);
        }

        // 軌道
        public void SetOrbit(Vector2 rot, float dist)
        {
            SetOrbit(rot.x, rot.y, dist);
        }

        // 軌道
        public void OrbitTo(float duration, Vector2 rot, float dist)
        {
            OrbitTo(duration, rot.x, rot.y, dist);
        }

        // 軌道
        public void OrbitBy(float duration, Vector2 rot, float dist)
        {
            OrbitBy(duration, rot.x, rot.y, dist);
        }

        // トラック
        public void SetTruck(Vector3 vec)
        {
            SetTruck(vec.x, vec.y, vec.z);
        }

        // トラック
        public void TruckTo(float duration, Vector3 vec)
        {
            TruckTo(duration, vec.x, vec.y, vec.z);
        }

        // トラック
        public void TruckBy(float duration, Vector3 offs)
        {
            TruckBy(duration, offs.x, offs.y, offs.z);
        }

        // 座標計算クラスを新規登録
        private CameraScriptDestination GetDestination(DstTag tag)
        {
            // The record joins the list at once, before its command is registered; since
            // calculatePosture works in list order, a newer record overrides an older one of the
            // same kind.
            var d = new CameraScriptDestination();
            d.Id = (int)tag;

            this.destinations.Add(d);

            return d;
        }
        
        // コマンドの登録
        private void registerCommand(CmdTag tag, DurationCommand commnad, bool repeat)
        {
            // Picks the plain or the repeat-forever registration.
            if (repeat)
            {
                registerRepeatCommand(tag, commnad);
            }
            else
            {
                registerCommand(tag, commnad);
            }
        }

        // コマンドの登録
        private void registerCommand(CmdTag tag, DurationCommand commnad)
        {
            // Tag and ease go on the command before the old command with this tag is removed, so
            // the new one takes over its slot.
            commnad.SetTag((int)tag);
            commnad.Ease = this.currentEase;

            // 既存のタグを削除
            this.container.RemoveByTag((int)tag);

            // 差し替え
            this.container.Add(commnad);
        }

        // コマンドの登録
        private void registerRepeatCommand(CmdTag tag, DurationCommand commnad)
        {
            // Same as registerCommand, but tag and ease are set on the inner command and the
            // container receives the RepeatForeverCommand wrapper.
            commnad.SetTag((int)tag);
            commnad.Ease = this.currentEase;

            // 既存のタグを削除
            this.container.RemoveByTag((int)tag);

            // 差し替え
            this.container.Add(new RepeatForeverCommand(commnad));
        }
    }
}
