/*
 * Binds a character to a mount. AttachRide records the seat, speed and blend-tree data and takes
 * over the mount's gravity. InitUpdater builds the follow data from a mount bone, and
 * SetUpdateActive(true) registers the object for late updates and switches the character into
 * riding mode. Each Update copies the pose between rider and mount, with the main rider driving
 * the mount and other riders following it, and BehaviourLateUpdate computes the seat offset once,
 * then pins the character's model to the bone. DetachRide and Destroy undo these steps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 搭乗マウントアニメーション遷移部分抜き出した
/// アニメーションがおかしくなった場合はココを見ればだいたい分かる
/// </summary>
namespace Briletro {

public class CharacterRideController : IBehaviourLateUpdateable
{
    // 初期値取得
    const float DefaultBlendParamRange = 0.3f;

    Character character;
    /// <summary>
    /// True when this character steers the mount. It decides which side of TraceCharacterMove is
    /// the source in each Update and whether the mount's animation is also driven.
    /// </summary>
    bool isMainRider = false;
    Character rideMob;
    /// <summary>
    /// Follow data, which is null until InitUpdater succeeds and again after DetachRide or a mount
    /// change. Its presence gates late-update registration and IsRiding.
    /// </summary>
    TraceInfo info;
    RideSeatData rideSeatData;
    float moveSpeed;
    float cameraOffset;
    int blendTreeId;
    bool isUpdateActive = true;
    /// <summary>
    /// The time over which the ride speed ramps up. InitUpdater replaces it with the blend tree's
    /// last threshold, and a detach resets it to 0.3.
    /// </summary>
    float blendParamRange = DefaultBlendParamRange;


    public CharacterRideController(Character inCharacter) {
        character = inCharacter;
    }

    public int GetRideMobCharacterId() {
        if (rideMob != null) {
            // 0 is returned when there is no mount.
            return rideMob.NetworkId;
        }
        return 0;
    }

    public bool IsMainRider() {
        return isMainRider;
    }

    public float GetCameraOffset() {
        return cameraOffset;
    }

    public void AttachRide(Character inRideMob, RideCoordinateData rideCoordData, bool inIsMainRider, bool isMainSeat) {
        // 搭乗したマウントが変わった場合の処理(変化無い場合は通らない)
        if (rideMob != null && rideMob.NetworkId != inRideMob.NetworkId) {
            // 紐づけを解除
            if (info != null) {
                // Switching to a different mount: the old follow data is dropped, and the old
                // mount gets its gravity back and loses Y-axis movement, which undoes what the
                // lines below apply to the new mount. Re-attaching the same mount keeps info.
                GameMain.Instance.RemoveBehaviourLateUpdateable(this);
                info = null;
            }
            // 追従解除対象の重力とY軸移動の設定を戻す
            rideMob.SetGravityFlag(true);
            rideMob.SetYAxisMoveFlag(false);
        }

        // パラメータセット
            rideMob = inRideMob;
        // While ridden, the mount has gravity off and free Y movement on.
        rideMob.SetGravityFlag(false);
        rideMob.SetYAxisMoveFlag(true);
        // The main seat uses seats[0] and any other seat uses seats[1], so a passenger needs a
        // second seat entry.
        rideSeatData = rideCoordData.seats[isMainSeat ? 0 : 1];
        isMainRider = inIsMainRider;
        moveSpeed = rideCoordData.moveSpeed;
        cameraOffset = rideCoordData.cameraOffset;
        blendTreeId = rideCoordData.rideAnimBlendTreeId;
    }

    /// <summary>
    /// 乗り物に対して追従をやめる
    /// </summary>
    public void DetachRide() {
        // 追従をやめる
        if (info != null) {
            // Riding settings are undone only if they were applied, which is while updating is
            // active.
            if (IsUpdateActive()) {
                EndRideSetting();
            }
            GameMain.Instance.RemoveBehaviourLateUpdateable(this);
            info = null;
        }
        if (rideMob != null && isMainRider) {
            // Only the main rider owns the mount's animation list.
            rideMob.DestroyAnimPlayableList();
        }
        character.DestroyAnimPlayableList();
        if (character.IsModelReady()) ResetModelTransform();
        // rideMob stays set here, so IsRideAttached stays true until Destroy clears it.
        blendParamRange = DefaultBlendParamRange;
    }

    /// <summary>
    /// 騎乗追従情報の初期化
    /// </summary>
    /// <param name="animPlayableList">キャラクターのアニメータ</param>
    public void InitUpdater(AnimationPlayableList animPlayableList) {
		Quaternion boneRot;
		// Gets the seat bone and its inverse pose rotation; without the bone no follow data is
		// created and the model is never pinned.
		Transform parentTransform = rideMob.modelObject.GetBoneInverseQuaternion(rideSeatData.GetBoneName(), out boneRot);
        if (parentTransform == null) {
            return;
        }

        // アニメーション終了時間を取得
        List<AnimationPlayableData> animObjList = animPlayableList.GetListById(blendTreeId);
        if (animObjList != null) {
			// The ramp length becomes the last blend-tree threshold when that is positive:
			// thresholds ending at 1.2 mean full speed is reached after 1.2 of moveElapsedTime
			// instead of 0.3.
			float lastThreshold = animObjList[animObjList.Count - 1].threshold;
            if (lastThreshold > 0.0f) {
                blendParamRange = lastThreshold;
            }
        }

        // 追従情報作成(キャラクターのLateUpdateで使われる)
        info = new TraceInfo();
		info.parentTransform = parentTransform;
		info.invPoseRot = boneRot;
		// Forces CalcTraceOffset on the next late update.
		info.needCalc = true;
    }

    /// <summary>
    /// 騎乗設定開始
    /// </summary>
    void BeginRideSetting() {
        // 武器非表示
        character.SetWeaponVisible(false);

        // 移動速度計算
        character.anyMoveSpeed = moveSpeed * Mathf.Clamp01(character.moveElapsedTime / blendParamRange);

        if (character.footEffect != null) {
            character.footEffect.SetFootEffectEnabled(false);
        }
        if (character.shadow != null) {
            character.shadow.SetVisible(false);
        }

    }

    /// <summary>
    /// 騎乗設定終了
    /// </summary>
    void EndRideSetting() {
        // Clears the ride speed and brings the weapon and foot effect back to the user's config
        // values, not simply to true.
        character.anyMoveSpeed = 0.0f;
        character.SetWeaponVisible( GlobalData.saveData.configData.IsWeaponAvatarVisible() );

        if (character.footEffect != null) {
            character.footEffect.SetFootEffectEnabled(GlobalData.saveData.configData.IsFootEffectEnabled());
        }
        if (character.shadow != null) {
            character.shadow.SetVisible(true);
        }
    }
    
    /// <summary>
    /// 座標補正 元への戻し
    /// </summary>
    void ResetModelTransform() {
        // The resting model offset, which is the same height sum the Root control point adds in
        // GetControlPosition.
        float offset = character.modelObject.GetHeightOffset() + character.modelObject.GetAvatarHeightOffset();
        character.modelObject.transform.localPosition = new Vector3(0.0f, offset, 0.0f);
        character.modelObject.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    public void Destroy() {
        // Detaches first, while rideMob is still known, then forgets the mount and seat.
        DetachRide();
        rideMob = null;
        rideSeatData = null;
    }

    /// <summary>
    /// 更新位置計算
    /// </summary>
    public void Update()
    {
        // 消えるときのエラー
        if (Character.IsNullOrDestroy(rideMob)) {
            // With the mount gone there is nothing to follow, and the rider keeps its last pose.
            return;
        }
        if (isMainRider) {
            // Main rider: the mount is moved onto the rider's position and rotation, then its
            // animation graph is advanced.
            TraceCharacterMove(rideMob, character);

            if (info != null && isUpdateActive) {
                // Speed ramps linearly with movement time: moveSpeed 6 with range 0.3 gives 3 at
                // 0.15 and 6 from 0.3 on, and zero while not moving.
                character.anyMoveSpeed = moveSpeed * Mathf.Clamp01(character.moveElapsedTime / blendParamRange);
                rideMob.UpdatePlayableGraph();

            }
        } else {
            if (info != null && isUpdateActive) {
                // Passenger: the character takes the mount's pose and movement time, walks while
                // the mount moves and idles otherwise.
                TraceCharacterMove(character, rideMob);
                bool isMove = (character.moveElapsedTime > 0.0f);
                character.SetNextMotion(isMove ? CharacterMotionStateType.Walk : CharacterMotionStateType.Idle);

            }
        }
    }

    /// <summary>
    /// 騎乗時の位置計算
    /// </summary>
    public void BehaviourLateUpdate()
    {
		// Reached only while registered, which needs info. The offset is recomputed lazily after
		// InitUpdater or a reactivation.
		if (info.needCalc) {
			info.needCalc = false;
			CalcTraceOffset();
		}

		// The model position is corrected only while the mount exists and its model is loaded.
		if (!Character.IsNullOrDestroy(rideMob) && rideMob.IsModelReady ()) {
			if (info.parentTransform != null) {
				// 座標補正
				SkillScriptUtil.LocalFollowEffect(info.transform, info.parentTransform, info.offset, info.rotation);
            }
        }
    }

    // 追従対象の位置と回転を設定
    void TraceCharacterMove(Character traceCharacter, Character traceTarget) {
		// Copying moveElapsedTime keeps the speed ramp and the passenger's walk check in step with
		// the source.
		traceCharacter.moveElapsedTime = traceTarget.moveElapsedTime;

		Vector3 position = traceTarget.Position;
		Quaternion rotation = traceTarget.Rotation;
		// The setters run only when a value actually changes.
		if (position != traceCharacter.Position) {
			traceCharacter.Position = position;
		}
		if (rotation != traceCharacter.Rotation) {
			traceCharacter.Rotation = rotation;
		}
    }

    void CalcTraceOffset() {
        GenderType character_gender = character.GetGender();
        // The seat offset and rotation are chosen by the rider's gender, and the offset is shifted
        // by the seat's control point.
        Vector3 offset = GetControlPosition(rideSeatData.GetOffset(character_gender));
        Quaternion quaternion = Quaternion.Euler(rideSeatData.GetRotation(character_gender));
        // The seat offset is expressed through the bone's inverse pose rotation and then through
        // the conjugate of the combined rotation. This gives the offset and rotation that
        // LocalFollowEffect applies relative to the bone each frame.
        Quaternion invPoseRot = info.invPoseRot*quaternion;
        Vector3 invPosePos = info.invPoseRot * offset;
        Vector3 invOffset = invPoseRot.Conjugate() * invPosePos;
        Transform parentTransform = character.modelObject.transform;
        // The transform that gets moved is the rider's model, not the rider itself.
        info.transform = parentTransform;
        info.offset = invOffset;
        info.rotation = invPoseRot;
    }

    Vector3 GetControlPosition(Vector3 position) {
        // Root adds both height offsets and Hips adds only the model height offset; any other
        // control point keeps the seat offset as given.
        switch (rideSeatData.controlPoint) {
            case RideSeatControlPoint.Root:
                position.y += character.modelObject.GetHeightOffset() + character.modelObject.GetAvatarHeightOffset();
                break;
            case RideSeatControlPoint.Hips:
                position.y += character.modelObject.GetHeightOffset();
                break;
        }
        return position;
    }

    /// <summary>
    /// 騎乗対象が居るかどうかの結果を返す
    /// </summary>
    /// <returns>対象が居ないときは(false)</returns>
    public bool IsRideAttached() {
        if (Character.IsNullOrDestroy(rideMob)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 騎乗中かどうかの結果
    /// </summary>
    public bool IsRiding()
    {
        if (!IsRideAttached()) { // 対象が存在しないときはfalse
            return false;
        }

		if (info == null) { // 計算用が無いときもfalse
            return false;
        }

        // Riding requires a living mount, follow data and active updating.
        return isUpdateActive;
    }

    /// <summary>
    /// 更新稼働の状態設定
    /// </summary>
    public void SetUpdateActive(bool b) {
        isUpdateActive = b;
        // Only the main rider toggles the mount object and its blend tree.
        if (rideMob != null && isMainRider) {
			rideMob.SetActive(b);
            if (rideMob.animPlayableGraph != null) {
				rideMob.animPlayableGraph.SetEnabled(blendTreeId, b);
            }
        }
        if (info != null) {
            if (character.animPlayableGraph != null) {
                character.animPlayableGraph.SetEnabled(rideSeatData.animBlendTreeId, b);
            }
            if (b) {
				// Activation recomputes the offset, registers for late updates and enters riding
				// settings; deactivation unregisters, restores the model transform and leaves
				// riding settings.
				info.needCalc = true;
                GameMain.Instance.AddBehaviourLateUpdateable(this);
                BeginRideSetting();
            } else {
                GameMain.Instance.RemoveBehaviourLateUpdateable(this);
                ResetModelTransform();
                EndRideSetting();
            }
        }
    }

    /// <summary>
    /// IsUpdateActiveの設定の結果を返す
    /// </summary>
    public bool IsUpdateActive()
    {
        return isUpdateActive;
    }


    // 追従情報
    class TraceInfo
    {
		/// <summary>
		/// The rider's model transform, which is placed on the seat.
		/// </summary>
		public Transform transform;
		/// <summary>
		/// Offset relative to the seat bone, set by CalcTraceOffset.
		/// </summary>
		public Vector3 offset;
		/// <summary>
		/// Rotation relative to the seat bone, set by CalcTraceOffset.
		/// </summary>
		public Quaternion rotation;
		/// <summary>
		/// The seat bone on the mount.
		/// </summary>
		public Transform parentTransform;
		/// <summary>
		/// Inverse pose rotation of that bone.
		/// </summary>
		public Quaternion invPoseRot;
		public bool needCalc;
    }
}

}
