/*
 * Keeps one character's runtime state (role, hit points, model, motion state machine, movement
 * target and physics) and advances it each frame. Callers first set characterType and call Create,
 * which allocates the settings and command container and picks per-type collision and helpers;
 * InitModel then supplies the model whose animation the motion code drives. Update dispatches on
 * state: the field state runs decision logic (priority process, else brain, else brainFeature) and
 * then UpdateMove, the battle-loading states run UpdateMove alone, and the battle states run the
 * priority process and battleContext. Decisions only request motions through SetNextMotion and
 * targets through SetNextPosition and SetNextRotation; UpdateMove later commits them by stepping
 * toward the target, applying wall and gravity correction, and switching animation groups in
 * ChangeMotion.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
    /// <summary>
    /// Holds both data fields set by callers and the private motion and movement state; all
    /// per-frame work goes through Update, so field writes made between frames take effect on the
    /// next Update.
    /// </summary>
    public class Character
    {
        /// <summary>
        /// Default animation group id for each motion state, indexed by the integer value of
        /// CharacterMotionStateType in GetMotionGroupId; the entry order must follow the enum
        /// order, because inserting an entry shifts every later state onto another group. Its
        /// length also sizes overrideMotionGroupIds.
        /// </summary>
        private static readonly int[] MotionGroupIds = new int[]
        {
            10101,
            10102,
            10103,

            10104,
            10105,
            10106,
            10107,

            10201,
            10202,

            10301,
            10302,
            10303,

            10401,
            10402,

            10501,
            10502,
            10503,
            10504,

            10511,
            10512,
            10513,
            10514,

            10601,
            10602,
            10603,
            10701,
            10801,
            10802,
            10803,
        };

        /// <summary>
        /// Player, Person and FollowingCharacter count as users; this gates the save-data identity
        /// checks below and keeps users' move speed unscaled in GetMoveSpeed.
        /// </summary>
        public bool IsUser
        {
            get { return ((characterType == CharacterType.Player) || (characterType == CharacterType.Person) || (characterType == CharacterType.FollowingCharacter)); }
        }

        public bool IsEnemy
        {
            get { return (characterType == CharacterType.Enemy); }
        }

        /// <summary>
        /// Non-users return false without reading save data; for users the result compares
        /// NetworkId with the saved player's id, so GlobalData.saveData must be loaded before this
        /// is read.
        /// </summary>
        public bool IsMy
        {
            get
            {
                if (IsUser == false)
                {
                    return false;
                }

                return (NetworkId == GlobalData.saveData.GetPlayer().id);
            }
        }

        /// <summary>
        /// Same pattern as IsMy, but against the saved leader's id; UpdateBattleExecute uses this
        /// to run the priority process only for the leader.
        /// </summary>
        public bool IsLeader
        {
            get
            {
                if (IsUser == false)
                {
                    return false;
                }

                return (NetworkId == GlobalData.saveData.GetLeader().id);
            }
        }

        /// <summary>
        /// Compared against the saved partner's id; the visibility config methods combine this with
        /// IsMy to decide the party case.
        /// </summary>
        public bool IsPartner
        {
            get
            {
                if (IsUser == false)
                {
                    return false;
                }

                return (NetworkId == GlobalData.saveData.GetPartner().id);
            }
        }

        /// <summary>
        /// Checks the id, not characterType, so it can differ from characterType ==
        /// FollowingCharacter.
        /// </summary>
        public bool IsFollowingCharacter
        {
            get
            {
                if (IsUser == false)
                {
                    return false;
                }

                return (NetworkId == GlobalData.saveData.GetFollowingCharacter().id);
            }
        }

        public bool IsPerson
        {
            get { return (characterType == CharacterType.Person); }
        }

        public bool IsNonPlayer
        {
            get { return (characterType == CharacterType.NonPlayer); }
        }

        public bool IsGimmick
        {
            get { return (characterType == CharacterType.Gimmick); }
        }

        public bool IsHousingGimmick
        {
            get { return (characterType == CharacterType.HousingGimmick); }
        }

        public bool IsPet
        {
            get { return (characterType == CharacterType.Pet); }
        }

        public GameObject selfObject;
        public Transform selfTransform;
        public CharacterSetting characterSetting;
        public CharacterBattleContext battleContext;
        public CharacterStatus characterStatus;
        /// <summary>
        /// Kept inside [0, maxHitPoint] by SetHitPoint and mirrored into characterStatus; direct
        /// writes skip both the clamp and the mirror.
        /// </summary>
        public int hitPoint;
        public int maxHitPoint;
        public int level;
        public ICharacterAvatarData avatarData;
        /// <summary>
        /// Must be set before Create, whose switch picks collision, look-at, foot effect and touch
        /// area from it.
        /// </summary>
        public CharacterType characterType;
        public int eventBattleId;
        public QuestOutsideOption outsideOption;
        public MiniMapIconType minimapIcon;
        public CharacterFootEffect footEffect;
        public CharacterShadow shadow;
        public AnimationSystem animation;
        public ModelObject modelObject;
        public Vector3 groundNormal;
        public bool isAutoRun;
        public bool isGm;
        public bool isNpcPc;
        public bool isNpcPcModel;
        public bool isDead;
        public bool isActionEvent;
        public bool inBattleForSymbol;
        /// <summary>
        /// Create sets this to true.
        /// </summary>
        public bool useModelObject;
        public bool displayNameVisible;
        public bool skillScriptExecute;
        public CharacterLayerMask bodyHitLayer;
        public bool isActive;
        public Vector3 centerPostion;
        /// <summary>
        /// DestroyModel resets this to 0.
        /// </summary>
        public float modelLifeTime;

        /// <summary>
        /// Set only at the end of Destroy; IsNullOrDestroy reads it so callers can treat a
        /// destroyed character like a null one.
        /// </summary>
        private bool destroy;
        private int networkId;

        /// <summary>
        /// The setter also calls SetNextPosition, so teleporting through Position retargets
        /// movement to the new spot instead of letting UpdateMove walk back to an old target; the
        /// movement code itself writes through MovePosition to avoid that.
        /// </summary>
        public Vector3 Position
        {
            get { return selfTransform.localPosition; }
            set
            {
                selfTransform.localPosition = value;
                SetNextPosition(value);
            }
        }
        /// <summary>
        /// As with Position, the setter also sets the rotation target so UpdateTransformRotation
        /// does not turn the character back toward the previous target.
        /// </summary>
        public Quaternion Rotation
        {
            get { return selfTransform.localRotation; }
            set
            {
                selfTransform.localRotation = value;
                SetNextRotation(value);
            }
        }

        /// <summary>
        /// Drives the dispatch in Update and the result of IsBattle; SetField and SetBattle are the
        /// setters shown here.
        /// </summary>
        public CharacterStateId state;
        /// <summary>
        /// When non-zero, GetMoveSpeed uses it as units per second for every motion, ignoring
        /// moveSpeedRate, scale and the per-motion settings.
        /// </summary>
        public float anyMoveSpeed;
        /// <summary>
        /// Multiplies walk, run, dash and action-event speeds only; the battle speeds in
        /// GetMoveSpeed are not scaled by it.
        /// </summary>
        public float moveSpeedRate;
        /// <summary>
        /// Grows while Run, Dash or ActionEvent is requested and is reset otherwise; once it
        /// reaches 2 seconds in Run it promotes to Dash, and it is passed to the playable graph as
        /// a blend parameter.
        /// </summary>
        public float moveElapsedTime;
        public float encountDistance;
        /// <summary>
        /// Scaled by GetScale in GetBodySizeAtScale and passed to the wall collision checks.
        /// </summary>
        public float bodySize;
        public float bodyWeight;
        /// <summary>
        /// Prefix for the battle and one-shot-kill motion paths built in LoadBattleMotion.
        /// </summary>
        public string motionPath;
        public int weaponMotionCategoryType;
        public string weaponMotionCategoryName;
        /// <summary>
        /// An empty string means no message; LoadMessage and HasMessage read Length, so the field
        /// must be non-null, which Create ensures by setting it to an empty string.
        /// </summary>
        public string scriptPath;
        /// <summary>
        /// CanActivate requires this to be non-zero.
        /// </summary>
        public int scriptId;
        /// <summary>
        /// IsRaid treats any non-zero value as raid.
        /// </summary>
        public long limitedTick;
        public int parentCharacterId;
        public int partyId;

        /// <summary>
        /// Takes precedence over brain and brainFeature in the field update; SetPriorityProcess
        /// finalizes the old one and initializes the new one, and the update loops drop it once its
        /// Update returns false.
        /// </summary>
        private MoveDecisionBase priorityProcess;
        private CharacterBrain brain;
        /// <summary>
        /// Used only when both priorityProcess and brain are null, so a brain that exists but is
        /// disabled still blocks it.
        /// </summary>
        private ICharacterBrain brainFeature;
        /// <summary>
        /// Created in Create and updated on every Update call in every state.
        /// </summary>
        private CommandContainer commandContainer;
        /// <summary>
        /// Set by LoadBattleMotion and cleared only by SetField; while set, IsMotionReady also
        /// waits for the battle and one-shot-kill motions, and further LoadBattleMotion calls do
        /// nothing.
        /// </summary>
        private bool isBattleDisplay;
        private bool activated;

        /// <summary>
        /// Turned on and off by IgnoreMove animation-event keys and cleared on every ChangeMotion;
        /// while set, GetMoveSpeed returns 0 so the body stays put.
        /// </summary>
        private bool ignoreMovement;
        private bool ignoreLookAt;
        /// <summary>
        /// While set, motion blending and look-at blending are off and gravity clamps the body at y
        /// 0.02 instead of ray-testing the ground.
        /// </summary>
        private bool oneShotKillFlag;

        /// <summary>
        /// Loaded by LoadMessage and polled in Update, which turns it into message and unloads it
        /// once it is ready, only for NonPlayer and Gimmick characters.
        /// </summary>
        private IResource messageResource;
        public Message message;

        /// <summary>
        /// The motion currently applied to the animation; nextMotionState holds the requested one,
        /// and UpdateAnimation calls ChangeMotion when they differ.
        /// </summary>
        private CharacterMotionStateType motionState;
        public int voiceType;
        private string displayName;

        public CharacterModuleLookAtIK lookAt;

        /// <summary>
        /// Chooses between the two branches of UpdatePosition.
        /// </summary>
        private bool     _useCapsuleCast = false;

        public bool talkEnabled = true;

        public bool ableToEnterBattle;
        public IEffect combatEffect;
        public IEffect questAnnounceEffect;
        public CharacterAnimationResource animationResource;
        public IEffect effect;

        /// <summary>
        /// Computed in ChangeMotionState when StepBack starts and returned by GetMoveSpeed during
        /// StepBack.
        /// </summary>
        private float battleStepBackSpeed;
        /// <summary>
        /// Created only for FollowingCharacter in Create; ContainsTouchArea returns false without
        /// it.
        /// </summary>
        private CharacterTouchArea touchArea;

        /// <summary>
        /// These flags are stored even while no model exists and are re-applied by SetVisible and
        /// SetActiveModel when the model is shown or reactivated.
        /// </summary>
        private bool _weaponVisible = true;
        private bool _visibleMotionWeapon = true;
        private bool _visibleMotionAccessory = true;
        private bool _visibleMotionHead = true;

        public int NetworkId { get { return this.networkId; } }
        /// <summary>
        /// True only for the two loading states, BattleReady, Battle and BattleResultDead;
        /// CanEmotion and CanActionEvent refuse to run while this holds.
        /// </summary>
        public bool IsBattle() { switch(state){ case CharacterStateId.LoadBattleModel: case CharacterStateId.LoadBattleMotion: case CharacterStateId.BattleReady: case CharacterStateId.Battle: case CharacterStateId.BattleResultDead: return true; default: return false; }    }
        /// <summary>
        /// Counts a pending fishing request as well, so it turns true as soon as PlayFishing runs,
        /// before ChangeMotion commits it.
        /// </summary>
        public bool IsFishing() { return (IsMotionState(CharacterMotionStateType.Fishing) || IsNextMotionState(CharacterMotionStateType.Fishing)); }
        public bool IsActionEventMotion() { return (IsMotionState(CharacterMotionStateType.ActionEvent) || IsNextMotionState(CharacterMotionStateType.ActionEvent)); }

        public MoveDecisionBase GetPriorityProcess() { return priorityProcess; }
        /// <summary>
        /// False when no ride controller exists, so callers need no null check.
        /// </summary>
        public bool IsRideAttached()
        {
            if (rideController == null) { return false; }
            if (!rideController.IsRideAttached()) { return false; }
            return true;
        }

        public bool IsRiding()
        {
            if(rideController == null) { return false;}
            if(!rideController.IsRiding()) { return false; }
            return true;
        }

        public GenderType GetGender() {
            return avatarData.GetGender();
        }

        public CharacterMotionStateType GetMotionState()
        {
            return motionState;
        }

        /// <summary>
        /// A null name keeps the existing GameObject name but still stores null as the display
        /// name.
        /// </summary>
        public void CreateDisplayName(string displayName)
        {
            this.displayName = displayName;
            selfObject.name = displayName ?? selfObject.name;
        }
        public int GetAnimationGroupId()
        {
            return animation.GetPlayingGroupId();
        }
        /// <summary>
        /// Short-circuit order means userData is only read when inBattleForSymbol is true; a
        /// character already in a symbol battle refuses encounters only in solo mode.
        /// </summary>
        public bool IsValidSymbolEncounter(UserData userData)
        {
            if (ableToEnterBattle == false)
            {
                return false;
            }

            if (inBattleForSymbol == true && userData.IsSoloMode() == true)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Unity's eulerAngles yields the yaw in degrees within 0 to 360.
        /// </summary>
        public float GetRotationY()
        {
            return Rotation.eulerAngles.y;
        }

        /// <summary>
        /// Only checks for a model object; most visual methods below use this guard, so calls made
        /// before InitModel only update their remembered flags.
        /// </summary>
        public bool IsModelReady()
        {
            return modelObject != null;
        }
        
        public bool IsModelAndMotionReady()
        {
            if(!IsModelReady())
            {
                return false;
            }
            return IsMotionReady();
        }
        /// <summary>
        /// Requires animationResource to be non-null; outside battle display only the common
        /// motions must be loaded, inside it the battle and one-shot-kill motions too.
        /// </summary>
        public bool IsMotionReady()
        {
            if(!animationResource.IsReady())
            {
                return false;
            }
        
            if(isBattleDisplay)
            {
                if(!animationResource.IsBattleReady())
                {
                    return false;
                }
                if(!animationResource.IsOneShotKillReady())
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Order: shadow, then ride detachment while the model still exists, then materials and the
        /// GameObject, then the animation reference and resource; clearing animation makes
        /// UpdateMove skip all animation work afterwards.
        /// </summary>
        public void DestroyModel()
        {
            if (shadow != null)
            {
                shadow.Destroy();
            }
            if(rideController != null) { rideController.DetachRide();}
            
            if (IsModelReady())
            {
                modelObject.DestroyMaterials();
                // DestroyImmediate removes the object at once rather than at the end of the frame,
                // so IsModelReady is false right after this call returns.
                GameObject.DestroyImmediate(modelObject.gameObject);
                modelObject = null;
            }
        
            animation = null;
            animationResource.Destroy();
        
            modelLifeTime = 0;
        }
        /// <summary>
        /// Nulls the field after destruction, so repeated calls, as from Destroy, do nothing.
        /// </summary>
        public void DestroyCombatEffect()
        {
            if (combatEffect != null)
            {
                EffectManager.DestroyEffect(combatEffect);
                combatEffect = null;
            }
        }
        public void DestroyQuestAnnounceEffect()
        {
            if (questAnnounceEffect != null)
            {
                EffectManager.DestroyEffect(questAnnounceEffect);
                questAnnounceEffect = null;
            }
        }
        public bool IsHitPointEmpty()
        {
            return (hitPoint <= 0);
        }
        /// <summary>
        /// Clamps to [0, maxHitPoint]; with maxHitPoint 100, a value of 150 becomes 100 and -5
        /// becomes 0. The status copy is updated only when characterStatus exists.
        /// </summary>
        public void SetHitPoint(int value)
        {
            hitPoint = Mathf.Clamp(value, 0, maxHitPoint);

            if (characterStatus != null)
            {
                characterStatus.hitPoint = hitPoint;
            }
        }
        /// <summary>
        /// Caps the increment so the sum cannot pass int.MaxValue: hitPoint 90 plus int.MaxValue
        /// gives int.MaxValue - 90 + 90 = int.MaxValue, which SetHitPoint then clamps to
        /// maxHitPoint. Negative values pass through and cannot underflow while hitPoint is
        /// non-negative.
        /// </summary>
        public void AddHitPoint(int value)
        {
            SetHitPoint(hitPoint + Mathf.Min(value, int.MaxValue - hitPoint));
        }
        /// <summary>
        /// A zero maximum returns 0 before Percent is called with a zero divisor.
        /// </summary>
        public int GetHitPointPercentage()
        {
            if (maxHitPoint == 0)
            {
                return 0;
            }

            return MathHelper.Percent(hitPoint, maxHitPoint);
        }
        /// <summary>
        /// characterStatus is the source when present; without it the character is reset to full.
        /// The value is copied without clamping.
        /// </summary>
        public void RefreshParameter()
        {
            if (characterStatus != null)
            {
                hitPoint = characterStatus.hitPoint;
            }
            else
            {
                hitPoint = maxHitPoint;
            }
        }

        /// <summary>
        /// Caches the model's animation system, which the motion state machine uses every frame;
        /// AlwaysAnimate keeps it running when off-screen. The look-at locator is initialized here
        /// because it needs the model.
        /// </summary>
        public void InitModel(ModelObject modelObject)
        {
            this.modelObject = modelObject;
            animation = modelObject.GetAnimation();
            animation.SetCullingType(AnimationCullingMode.AlwaysAnimate);

            if (lookAt != null)
            {
                lookAt.InitLookAtLocator();
            }
        }

        /// <summary>
        /// Unlike InitModel this does not fetch animation, so animation stays null, UpdateMove
        /// skips animation work and CanEmotion returns false.
        /// </summary>
        public void InitGimmickModel(ModelObject modelObject)
        {
            this.modelObject = modelObject;
        }

        public void SetScriptPath(string path)
        {
            scriptPath = path;
        }

        /// <summary>
        /// An empty script path loads nothing; otherwise the language-specific .msg resource is
        /// requested, and Update turns it into message once IsReady reports true.
        /// </summary>
        public void LoadMessage()
        {
            if (scriptPath.Length > 0)
            {
                messageResource = ResourceManager.Load(GlobalData.saveData.GetLanguagePath("messages/", scriptPath + ".msg"));
            }
        }

        public bool HasMessage()
        {
            return (scriptPath.Length > 0);
        }

        /// <summary>
        /// Stays false until Update has built message from the loaded resource.
        /// </summary>
        public bool IsMessageReady()
        {
            if (message != null)
            {
                return message.IsReady();
            }
            return false;
        }

        public void SetMotionPath(string motionPath)
        {
            this.motionPath = motionPath;
        }

        /// <summary>
        /// Runs only once per battle display; SetField must clear isBattleDisplay before it loads
        /// again. The stored name gets a leading underscore while load paths do not: motionPath
        /// "m/" and name "sword" load "m/sword" and "m/osk" and store "_sword".
        /// </summary>
        public void LoadBattleMotion(int motionCategoryType, string motionCategoryName)
        {
            if (isBattleDisplay)
            {
                return;
            }

            isBattleDisplay = true;

            weaponMotionCategoryType = motionCategoryType;
            weaponMotionCategoryName = "_" + motionCategoryName;

            animationResource.LoadBattleMotion(motionPath + motionCategoryName);
            animationResource.LoadOneShotKillMotion(motionPath + "osk");
        }

        public void ApplyCommonMotion()
        {
            animationResource.ApplyCommonMotion(animation);
        }

        public void ApplyAnimationGroup()
        {
            animationResource.ApplyAnimGroup(animation);
        }

        /// <summary>
        /// Applies both the battle set and the one-shot-kill set that LoadBattleMotion requested.
        /// </summary>
        public void ApplyBattleMotion()
        {
            animationResource.ApplyBattleMotion(animation);
            animationResource.ApplyOneShotKillMotion(animation);
        }

        /// <summary>
        /// Resets the weapon category but leaves isBattleDisplay set, so IsMotionReady still checks
        /// the battle resources afterwards.
        /// </summary>
        public void DestroyBattleMotion()
        {
            animationResource.DestroyBattleMotion(animation);

            weaponMotionCategoryType = 0;
            weaponMotionCategoryName = "";
        }

        public void ApplyMapActionMotion()
        {
            animationResource.ApplyMapActionMotion(animation);
        }

        public void ApplyPetCommonMotion()
        {
            animationResource.ApplyPetCommonMotion(animation);
        }

        public void DestroyPetCommonMotion()
        {
            animationResource.DestroyPetCommonMotion(animation);
        }

        /// <summary>
        /// Builds a new graph over the cached animation and stores it; UpdateMove drives it each
        /// frame through UpdatePlayableGraph.
        /// </summary>
        public void ApplyAnimPlayableList(AnimationPlayableList animPlayableList)
        {
            animPlayableGraph = new AnimationPlaybleGraph();
            animPlayableGraph.Create(animPlayableList, animation);
        }

        /// <summary>
        /// The graph is destroyed only while a model exists; without one the reference is just
        /// dropped.
        /// </summary>
        public void DestroyAnimPlayableList()
        {
            if (animPlayableGraph != null)
            {
                if (IsModelReady())
                {
                    animPlayableGraph.Destroy();
                }
                animPlayableGraph = null;
            }
        }

        public void DrawWeapon()
        {
            if (IsModelReady())
            {
                modelObject.SetWeaponVisible(true);
                modelObject.SetBodyPartsVisible(BodyPartsType.RightHand, true);
                modelObject.SetBodyPartsVisible(BodyPartsType.LeftHand, true);
            }
            _weaponVisible = true;
        }

        /// <summary>
        /// Detaches weapon slots 0 and 1 before applying visibility to the weapons and both hands;
        /// the flag is stored even without a model.
        /// </summary>
        public void SheatheWeapon(bool visible)
        {
            if (IsModelReady())
            {
                modelObject.AttachWeapon(0, false);
                modelObject.AttachWeapon(1, false);
                modelObject.SetWeaponVisible(visible);
                modelObject.SetBodyPartsVisible(BodyPartsType.RightHand, visible);
                modelObject.SetBodyPartsVisible(BodyPartsType.LeftHand, visible);
            }
            _weaponVisible = visible;
        }

        /// <summary>
        /// Applies the same visibility to weapons and both hand parts and stores it for SetVisible
        /// to re-apply.
        /// </summary>
        public void SetWeaponVisible(bool b)
        {
            if (IsModelReady())
            {
                modelObject.SetWeaponVisible(b);
                modelObject.SetBodyPartsVisible(BodyPartsType.RightHand, b);
                modelObject.SetBodyPartsVisible(BodyPartsType.LeftHand, b);
            }
            _weaponVisible = b;
        }

        public bool IsWeaponVisible()
        {
            return _weaponVisible;
        }

        /// <summary>
        /// Unlike the weapon setters, no flag is stored, so this state is not restored when the
        /// model is shown again.
        /// </summary>
        public void SetHeadVisible(bool b)
        {
            if (IsModelReady())
            {
                ModelAccessoryData headAccessory = modelObject.GetHeadAccessory();
                if (headAccessory != null && headAccessory.model != null)
                {
                    headAccessory.model.SetVisible(b);
                }
            }
        }

        /// <summary>
        /// Non-users are left untouched. VisiblePartner shows the head accessory on everyone except
        /// the own character, VisiblePlayer on everyone except the partner, and other values show
        /// it only for Visible.
        /// </summary>
        public void SetHeadVisibleByConfig(VisibleHeadAccessoryType type)
        {
            if (IsUser == false)
            {
                return;
            }

            bool visible;
            if (type == VisibleHeadAccessoryType.VisiblePartner)
            {
                visible = !IsMy;
            }
            else if (type == VisibleHeadAccessoryType.VisiblePlayer)
            {
                visible = !IsPartner;
            }
            else
            {
                visible = (type == VisibleHeadAccessoryType.Visible);
            }

            SetHeadVisible(visible);
        }

        /// <summary>
        /// Plays or stops the equipment idle clip on each weapon model only while weapons are
        /// visible; missing weapons are skipped, and the flag is stored regardless so
        /// SetActiveModel can re-apply it.
        /// </summary>
        public void SetVisibleMotionWeapon(bool b)
        {
            if (IsModelReady() && IsWeaponVisible())
            {
                foreach (ModelWeaponData weapon in modelObject.GetWeapons())
                {
                    if (weapon == null || weapon.model == null)
                    {
                        continue;
                    }

                    AnimationSystem weaponAnimation = weapon.model.GetAnimation();
                    if (b)
                    {
                        weaponAnimation.Play(EquipmentAnimIdleName);
                    }
                    else
                    {
                        weaponAnimation.Stop(EquipmentAnimIdleName);
                    }
                }
            }
            _visibleMotionWeapon = b;
        }

        /// <summary>
        /// VisibleParty enables the weapon idle motion only for the own character and the partner;
        /// other values enable it only for Visible.
        /// </summary>
        public void SetVisibleMotionWeaponByConfig(VisibleMotionWeaponType type)
        {
            if (IsUser == false)
            {
                return;
            }

            bool visible;
            if (type == VisibleMotionWeaponType.VisibleParty)
            {
                visible = (IsMy || IsPartner);
            }
            else
            {
                visible = (type == VisibleMotionWeaponType.Visible);
            }

            SetVisibleMotionWeapon(visible);
        }

        public bool IsVisibleMotionWeapon()
        {
            return _visibleMotionWeapon;
        }

        /// <summary>
        /// Hidden accessories are skipped, so accessories shown later do not start their idle clip
        /// until this is called again.
        /// </summary>
        public void SetVisibleMotionAccessory(bool b)
        {
            if (IsModelReady())
            {
                foreach (ModelAccessoryData accessory in modelObject.GetAccessorys())
                {
                    if (accessory == null || accessory.model == null || !accessory.model.IsVisible())
                    {
                        continue;
                    }

                    AnimationSystem accessoryAnimation = accessory.model.GetAnimation();
                    if (b)
                    {
                        accessoryAnimation.Play(EquipmentAnimIdleName);
                    }
                    else
                    {
                        accessoryAnimation.Stop(EquipmentAnimIdleName);
                    }
                }
            }
            _visibleMotionAccessory = b;
        }

        /// <summary>
        /// Same mapping as the weapon config: VisibleParty means own character or partner only.
        /// </summary>
        public void SetVisibleMotionAccessoryByConfig(VisibleMotionAccessoryType type)
        {
            if (IsUser == false)
            {
                return;
            }

            bool visible;
            if (type == VisibleMotionAccessoryType.VisibleParty)
            {
                visible = (IsMy || IsPartner);
            }
            else
            {
                visible = (type == VisibleMotionAccessoryType.Visible);
            }

            SetVisibleMotionAccessory(visible);
        }

        public bool IsVisibleMotionAccessory()
        {
            return _visibleMotionAccessory;
        }

        /// <summary>
        /// Acts only on a visible head accessory; the flag is stored either way.
        /// </summary>
        public void SetVisibleMotionHead(bool b)
        {
            if (IsModelReady())
            {
                ModelAccessoryData headAccessory = modelObject.GetHeadAccessory();
                if (headAccessory != null && headAccessory.model != null && headAccessory.model.IsVisible())
                {
                    AnimationSystem headAnimation = headAccessory.model.GetAnimation();
                    if (b)
                    {
                        headAnimation.Play(EquipmentAnimIdleName);
                    }
                    else
                    {
                        headAnimation.Stop(EquipmentAnimIdleName);
                    }
                }
            }
            _visibleMotionHead = b;
        }

        public void SetVisibleMotionHeadByConfig(VisibleMotionHeadType type)
        {
            if (IsUser == false)
            {
                return;
            }

            bool visible;
            if (type == VisibleMotionHeadType.VisibleParty)
            {
                visible = (IsMy || IsPartner);
            }
            else
            {
                visible = (type == VisibleMotionHeadType.Visible);
            }

            SetVisibleMotionHead(visible);
        }

        public bool IsVisibleMotionHead()
        {
            return _visibleMotionHead;
        }

        /// <summary>
        /// Scale is uniform and GetScale reads only x; the model is told so it can react, and the
        /// new scale changes body size and non-user move speed.
        /// </summary>
        public void SetScale(float s)
        {
            selfTransform.localScale = new Vector3(s, s, s);

            if (IsModelReady())
            {
                modelObject.SetScaleChanged();
            }
        }

        public float GetScale()
        {
            return selfTransform.localScale.x;
        }

        /// <summary>
        /// Sets both targets without touching the transform; UpdateMove moves and turns toward them
        /// over the next frames.
        /// </summary>
        public void InputNextStatus(Vector3 nextPosition, Quaternion nextRotation)
        {
            SetNextPosition(nextPosition);
            SetNextRotation(nextRotation);
        }

        /// <summary>
        /// The direction is recomputed only when the target changes or the character has moved
        /// since the last call. It is horizontal and normalized: from (0,0,0) toward (3,5,4) it is
        /// (0.6,0,0.8); a target at the current position gives a zero vector.
        /// </summary>
        public void SetNextPosition(Vector3 pos)
        {
            Vector3 currentPosition = Position;
            if (nextPosition != pos || characterPosition != currentPosition)
            {
                nextPosition = pos;

                Vector3 direction = pos - currentPosition;
                direction.y = 0;
                moveDirection = direction.normalized;

                // Records where the character stood when the target was set, so a later call with
                // the same target still refreshes the direction after the character has moved.
                characterPosition = currentPosition;
            }
        }

        /// <summary>
        /// Flattens the vector to the horizontal plane; a zero result, as from (0,1,0), falls back
        /// to the identity rotation instead of calling LookRotation with a zero vector.
        /// </summary>
        public void SetNextRotation(Vector3 vec)
        {
            vec.y = 0;

            Quaternion rot;
            if (vec != Vector3.zero)
            {
                rot = Quaternion.LookRotation(vec);
            }
            else
            {
                rot = Quaternion.identity;
            }

            SetNextRotation(rot);
        }

        public void SetNextRotation(Quaternion rot)
        {
            nextRotation = rot;
        }

        /// <summary>
        /// The rotation is held back and applied once by the Person branch of the field update when
        /// the character arrives; clearing the flag arms that one-time application.
        /// </summary>
        public void SetSyncNextRotation(Quaternion rot)
        {
            syncNextRotation = rot;
            syncArrivedNextPosition = false;
        }

        /// <summary>
        /// Distance is horizontal. With no move direction the character counts as arrived within
        /// 0.5 units; otherwise within one frame's step: speed 4 per second at a 0.05 second frame
        /// gives 0.2. When GetMoveSpeed is 0 with a non-zero direction, the threshold is 0 and this
        /// stays false.
        /// </summary>
        public bool IsArrivedNextPosition()
        {
            Vector3 diff = nextPosition - Position;
            diff.y = 0;
            float sqrDistance = diff.sqrMagnitude;

            if (moveDirection == Vector3.zero)
            {
                return (sqrDistance < 0.25f);
            }

            float moveSpeed = GetMoveSpeed(Time.deltaTime);
            return (sqrDistance < moveSpeed * moveSpeed);
        }

        /// <summary>
        /// Horizontal and strict: a waypoint exactly distance away is not arrived.
        /// </summary>
        public bool IsArrivedPosition(Vector3 wayPoint, float distance)
        {
            Vector3 diff = wayPoint - Position;
            diff.y = 0;

            return (diff.sqrMagnitude < distance * distance);
        }

        /// <summary>
        /// When the transform rotation differs from the target, the forward vectors must reach a
        /// dot product of exactly 1; UpdateTransformRotation snaps to the target once the dot
        /// passes 0.999, after which the rotations are equal and this returns true.
        /// </summary>
        public bool IsArrivedNextRotation()
        {
            if (MoveRotation != nextRotation)
            {
                float dot = Vector3.Dot(Rotation * Vector3.forward, nextRotation * Vector3.forward);
                if (dot < 1.0f)
                {
                    return false;
                }
            }
            return true;
        }

        // 初期化 ==============================================================================

        public const string EquipmentAnimIdleName = "idle1";

        /// <summary>
        /// Must run before Update or any motion call, since it allocates characterSetting and
        /// commandContainer; characterType must already be set. The Idle request made here is
        /// committed by the first UpdateAnimation once a model exists.
        /// </summary>
        public void Create()
        {
            this.characterSetting = new CharacterSetting();
            this.characterSetting.SetDefault();

            isActive = true;

            isInterpolateRotation = true;

            collisionMaskType = CharacterCollisionMaskType.None;

            // Used as the per-second slerp factor in UpdateTransformRotation: a 0.016 second frame
            // moves 0.16 of the remaining angle.
            rotateSlerpRatio = 10f;

            gravityFlag = true;
            SetFieldMotion();

            // Clears every override so GetMotionGroupId falls back to the default table.
            for (int i = 0; i < overrideMotionGroupIds.Length; i++)
            {
                overrideMotionGroupIds[i] = 0;
            }

            motionPath = "";

            weaponMotionCategoryType = 0;
            weaponMotionCategoryName = "";

            commandContainer = new CommandContainer();

            bodyWeight = 0.0f;
            moveSpeedRate = 1.0f;
            encountDistance = 2.0f;
            bodySize = 0.35f;
            bodyHitLayer = CharacterLayerMask.None;
            groundNormal = Vector3.up;
            useModelObject = true;
            displayNameVisible = true;
            scriptPath = "";

            priorityProcess = null;
            brain = null;

            // Types not listed, Gimmick included, keep collision None, so gravity never moves them
            // because the gravity code requires the Ground bit.
            switch (characterType)
            {
                case CharacterType.Player:
                    CreateLookAtIK();
                    CreateFootEffect();

                    // Only the Player gets a body hit layer; the foot effect starts enabled or
                    // disabled from the saved config.
                    bodyHitLayer = CharacterLayerMask.NonPlayer;
                    collisionMaskType = CharacterCollisionMaskType.GroundAndWall;

                    footEffect.SetFootEffectEnabled(GlobalData.saveData.configData.IsFootEffectEnabled());
                    break;

                case CharacterType.Person:
                    CreateLookAtIK();

                    collisionMaskType = CharacterCollisionMaskType.Ground;
                    break;

                case CharacterType.FollowingCharacter:
                    CreateLookAtIK();

                    // Only this type gets a touch area, which the field update refreshes every
                    // frame.
                    touchArea = new CharacterTouchArea(this);

                    collisionMaskType = CharacterCollisionMaskType.GroundAndWall;
                    break;

                case CharacterType.Enemy:
                    CreateLookAtIK();

                    collisionMaskType = CharacterCollisionMaskType.Ground;
                    break;

                case CharacterType.NonPlayer:
                    CreateLookAtIK();

                    collisionMaskType = CharacterCollisionMaskType.Ground;
                    break;

                case CharacterType.Gimmick:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Tears down in dependency order: battle context, then the priority process through
        /// SetPriorityProcess so it is finalized, then ride, effects and model, then message data.
        /// The object stays usable as a reference, but IsNullOrDestroy reports it gone.
        /// </summary>
        public void Destroy()
        {
            if (battleContext != null)
            {
                battleContext.Destroy();
                battleContext = null;
            }

            SetPriorityProcess(null);

            //  騎乗設定
            if (rideController != null)
            {
                rideController.Destroy();
                rideController = null;
            }

            DestroyCombatEffect();
            DestroyQuestAnnounceEffect();
            DestroyModel();

            if (footEffect != null)
            {
                footEffect.DestroyFootEffect();
                footEffect = null;
            }

            ResourceManager.UnloadImmidiate(messageResource);
            messageResource = null;

            if (message != null)
            {
                message.Destroy();
                message = null;
            }

            destroy = true;
        }

        /// <summary>
        /// Lets callers test null and destroyed characters in one call.
        /// </summary>
        public static bool IsNullOrDestroy(Character character)
        {
            return (character == null) || character.destroy;
        }

        public void SetNetworkId(int id)
        {
            networkId = id;
        }

        public void CreateLookAtIK()
        {
            // Creates the module with the flag true; it is first given its locator by InitModel.
            lookAt = new CharacterModuleLookAtIK(this, true);
        }

        /// <summary>
        /// Only drops the reference; the module is not shut down here.
        /// </summary>
        public void DestroyLookAtIK()
        {
            lookAt = null;
        }
        
        public void CreateFootEffect()
        {
            footEffect = new CharacterFootEffect(this);
        }

        public void DestroyFootEffect()
        {
            footEffect = null;
        }

        // 更新 ==============================================================================

        public void Update(float deltaTime)
        {
            // The loading states run movement and animation but no decisions; the battle states
            // run the priority process and battleContext but do not call UpdateMove; any other
            // state, such as BattleResultDead, only updates commands.
            switch (state)
            {
                case CharacterStateId.Field:
                    {
                        UpdateFieldExecute(deltaTime);
                    }
                    break;

                case CharacterStateId.LoadBattleModel:
                case CharacterStateId.LoadBattleMotion:
                    {
                        UpdateMove(deltaTime);
                    }
                    break;

                case CharacterStateId.BattleReady:
                case CharacterStateId.Battle:
                    {
                        UpdateBattleExecute(deltaTime);

                        // battleContext must exist in these states; InitBattleContext creates it.
                        battleContext.Update(deltaTime);
                    }
                    break;
            }

            // Runs in every state after the state-specific work.
            commandContainer.Update();

            //  NonPlayer 用
            if (characterType == CharacterType.NonPlayer || characterType == CharacterType.Gimmick)
            {
                // Converts the loaded message resource exactly once, then unloads it, so message
                // becomes non-null from the frame it is ready.
                if (messageResource != null && messageResource.IsReady())
                {
                    this.message = new Message();
                    this.message.Load(messageResource.GetResource());

                    ResourceManager.UnloadImmidiate(messageResource);
                    messageResource = null;
                }
            }
        }

        /// <summary>
        /// Covers the current Dead and DeadLoop states plus a pending Dead request, so it turns
        /// true in the frame death is requested.
        /// </summary>
        public bool IsDeadState()
        {
            return ((IsMotionState(CharacterMotionStateType.DeadLoop) || IsMotionState(CharacterMotionStateType.Dead)) || IsNextMotionState(CharacterMotionStateType.Dead));
        }
        /// <summary>
        /// Tests whether animation group 10602 is the one currently playing.
        /// </summary>
        public bool IsDeadMotionLoop()
        {
            return IsMotion(10602);
        }

        public bool IsDamage()
        {
            return (IsMotionState(CharacterMotionStateType.Damage) || IsMotionState(CharacterMotionStateType.DamageBig));
        }
        /// <summary>
        /// The emotion methods use the Max state as the emotion state, so a current or pending Max
        /// motion counts as an emotion.
        /// </summary>
        public bool IsEmotion()
        {
            return (IsMotionState(CharacterMotionStateType.Max) || IsNextMotionState(CharacterMotionStateType.Max));
        }

        public bool IsRaid()
        {
            return (limitedTick != 0);
        }
        /// <summary>
        /// Look-at applies only in field or battle idle.
        /// </summary>
        public bool IsLookAtForMotion()
        {
            if (IsMotionState(CharacterMotionStateType.Idle) || IsMotionState(CharacterMotionStateType.IdleBattle))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks are ordered by precedence; any one of one-shot kill, an animation-event look-at
        /// block or riding disables the blend.
        /// </summary>
        public bool IsLookAtBlend()
        {
            if (oneShotKillFlag)    //  ワンキル中は無効
            { return false; }

            if(ignoreLookAt)    //  アニメーションでON/OFFを切り替え
            { return false; }

            if(IsRiding())  //  騎乗中
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The shadow follows even without a model; on showing, the stored weapon flag is
        /// re-applied so weapons and hands follow _weaponVisible rather than the model-wide
        /// setting.
        /// </summary>
        public void SetVisible(bool b)
        {
            if (shadow != null)
            {
                shadow.SetVisible(b);
            }

            if (IsModelReady())
            {
                modelObject.SetVisible(b);

                if (b)
                {
                    SetWeaponVisible(IsWeaponVisible());
                }
            }
        }

        public bool IsVisible()
        {
            if (!IsModelReady())
            {
                return false;
            }
            return modelObject.IsVisible();
        }

        /// <summary>
        /// On reactivation the three remembered idle-motion flags are re-applied to the equipment;
        /// the ride controller is toggled only when its state differs.
        /// </summary>
        public void SetActiveModel(bool b)
        {
            if (shadow != null)
            {
                shadow.SetVisible(b);
            }

            if (IsModelReady())
            {
                modelObject.SetActive(b);

                if (b)
                {
                    SetVisibleMotionWeapon(IsVisibleMotionWeapon());
                    SetVisibleMotionAccessory(IsVisibleMotionAccessory());
                    SetVisibleMotionHead(IsVisibleMotionHead());
                }
            }

            if (IsRideAttached() && rideController.IsUpdateActive() != b)
            {
                rideController.SetUpdateActive(b);
            }
        }

        public bool IsActiveModel()
        {
            if (!IsModelReady())
            {
                return false;
            }
            return modelObject.gameObject.activeSelf;
        }

        /// <summary>
        /// The quest announce effect follows the active flag too.
        /// </summary>
        public void SetActive(bool b)
        {
            SetActiveModel(b);
            isActive = b;

            if (questAnnounceEffect != null)
            {
                questAnnounceEffect.SetEnabled(b);
            }
        }

        public void SetLookAtEnabled(bool b)
        {
            lookAt.Enable = b;
        }

        /// <summary>
        /// Without a model the fallback is one unit above the root position.
        /// </summary>
        public Vector3 GetHeadPosition()
        {
            if (!IsModelReady())
            {
                Vector3 pos = Position;
                pos.y++;
                return pos;
            }

            return modelObject.GetHeadPosition();
        }
        /// <summary>
        /// Prefers the bone named in the avatar's coordinate data, else the spine bone, and falls
        /// back to the root transform when there is no model or the bone is not found.
        /// </summary>
        public Transform GetHitBoneTransform()
        {
            if (!IsModelReady())
            {
                return selfTransform;
            }
            Transform bone;

            CoordinateData coordinateData = avatarData.GetCoordinate();
            if (coordinateData != null)
            {
                bone = modelObject.GetBone(coordinateData.hitBoneName);
            }
            else
            {
                bone = modelObject.GetSpine1Bone();
            }
            if (bone == null)
            {
                bone = selfTransform;
            }
            return bone;
        }

        public Vector3 GetHitBonePosition()
        {
            return GetHitBoneTransform().position;
        }

        /// <summary>
        /// Leaving one-shot kill schedules a face reset 0.4 seconds later through RequestResetFace.
        /// </summary>
        public void SetOneShotKill(bool b)
        {
            oneShotKillFlag = b;

            if(!oneShotKillFlag)
            {
                RequestResetFace();
            }
        }

        /// <summary>
        /// Starts an upward speed of 5; with gravity 9.8 it peaks after about 0.51 seconds near
        /// 1.28 units, but only while the Ground collision bit is set, since gravity is skipped
        /// otherwise.
        /// </summary>
        public void BeginFieldJump()
        {
            yAxisSpeed = 5.0f;
            gravityFlag = true;
        }

        public void BeginSkillScriptJump(float speed, bool gravityFlag)
        {
            yAxisSpeed = speed;
            this.gravityFlag = gravityFlag;
        }

        public void SetGravityFlag(bool isGravity)
        {
            gravityFlag = isGravity;
        }

        public void SetYAxisMoveFlag(bool move)
        {
            yAxisMoveFlag = move;
        }

        /// <summary>
        /// The old process is finalized before the new one is initialized; passing the current
        /// instance again finalizes and re-initializes it, and null just ends the current one.
        /// </summary>
        public void SetPriorityProcess(MoveDecisionBase proc)
        {
            if (priorityProcess != null)
            {
                priorityProcess.Finalization();
            }

            if (proc != null)
            {
                proc.Initialization();
            }

            priorityProcess = proc;
        }

        /// <summary>
        /// The tag is stored on the command so RemoveCommandByTag can remove every command with
        /// that tag at once.
        /// </summary>
        public void AddCommand(ICommand command, CharacterCommandTag tag)
        {
            command.SetTag((int)tag);

            commandContainer.Add(command);
        }

        public void RemoveCommandByTag(CharacterCommandTag tag)
        {
            commandContainer.RemoveByTag((int)tag);
        }

        /// <summary>
        /// Only requests Idle; the motion switches on the next UpdateAnimation.
        /// </summary>
        public void SetIdle()
        {
            SetNextMotion(CharacterMotionStateType.Idle);
            isAutoRun = false;
        }

        public void ResetFace()
        {
            if (modelObject != null && modelObject.humanFacialAnimation != null)
            {
                modelObject.humanFacialAnimation.ResetFace();
            }
        }
        /// <summary>
        /// Starts a 0.4 second countdown in UpdateMove; the countdown only runs while animation is
        /// non-null.
        /// </summary>
        public void RequestResetFace()
        {
            resetFaceTime = 0.4f;
        }

        public Vector3 GetPosition()
        {
            return Position;
        }

        public string GetDisplayName()
        {
            return this.displayName;
        }

        /// <summary>
        /// True only for characters with a script id that are not already activated; Activated and
        /// Deactivated toggle the second condition.
        /// </summary>
        public bool CanActivate()
        {
            return (scriptId != 0 && !activated);
        }
        public void Activated()
        {
            activated = true;
        }
        public void Deactivated()
        {
            activated = false;
        }

        /// <summary>
        /// Replaces any current priority process, finalizing it first.
        /// </summary>
        public void SetNavigate(Character target, Vector3 goal, NavigateTargetDecision.NavigateType type, NavigateManager navigateManager, WayPointManager wayPointManager, FieldMain field)
        {
            SetPriorityProcess(new NavigateTargetDecision(this, target, goal, type, navigateManager, wayPointManager, field));
        }

        public void SetNavigate(Character target, Vector3 goal, NavigateManager navigateManager, WayPointManager wayPointManager, FieldMain field)
        {
            SetPriorityProcess(new NavigateTargetDecision(this, target, goal, NavigateTargetDecision.NavigateType.Normal, navigateManager, wayPointManager, field));
        }

        /// <summary>
        /// Passes the current brain, which may be null, to the new decision; the two overloads
        /// differ only in whether an action point is given.
        /// </summary>
        public void SetCharacterActionEvent(MapActionEventData data, MapActionPoint actionPoint, FieldMain field)
        {
            EmotionController emotionController = field.emotionController;
            MasterEmotionScriptData masterEmotionScriptData = field.masterDatas.masterEmotionScriptData;

            SetPriorityProcess(new CharacterActionEventDecision(this, brain, field.leaderInput, data, actionPoint, field, emotionController, masterEmotionScriptData));
        }
        public void SetCharacterActionEvent(MapActionEventData data, FieldMain field)
        {
            EmotionController emotionController = field.emotionController;
            MasterEmotionScriptData masterEmotionScriptData = field.masterDatas.masterEmotionScriptData;

            SetPriorityProcess(new CharacterActionEventDecision(this, brain, field.leaderInput, data, null, field, emotionController, masterEmotionScriptData));
        }

        /// <summary>
        /// Uses the model's animation directly rather than the motion state machine, and leaves the
        /// blend flag and time set for later plays; a playing animation is cross-faded, an idle one
        /// started directly.
        /// </summary>
        public void PlayAnimationByNameWithBlendTime(string name, float blendTime)
        {
            AnimationSystem anim = modelObject.GetAnimation();
            anim.blendFlag = true;
            anim.blendTime = blendTime;
        
            if(anim.IsPlaying())
            {
                anim.CrossFade(name);
            }
            else
            {
                anim.Play(name);
            }
        }
        public void PlayAnimationByName(string name)
        {
            PlayAnimationByNameWithBlendTime(name, 0.1f);
        }

        /// <summary>
        /// Field updates run this brain only while brain.enabled is true, and its presence blocks
        /// brainFeature.
        /// </summary>
        public void CreatePartnerBrain(Object res, FieldMain field)
        {
            brain = new CharacterBrain();
            brain.Create(res, this, field);
        }

        public void SetBrainRootNode()
        {
            if (brain != null)
            {
                brain.SetRootNode();
            }
        }

        public void SetBrainEnabled(bool b)
        {
            if (brain != null)
            {
                brain.enabled = b;
            }
        }

        /// <summary>
        /// Does nothing when a brainFeature already exists, so a second call with a new range is
        /// ignored.
        /// </summary>
        public void StartMoveRamble(float r)
        {
            if (brainFeature == null)
            {
                CharacterBrain2 brain2 = new CharacterBrain2();
                brain2.Start(this);
                brain2.SetMoveRange(r);
                brainFeature = brain2;
            }
        }
        public void SetBrain(ICharacterBrain brain)
        {
            brainFeature = brain;
        }

        /// <summary>
        /// Called by ChangeMotion before motionState is updated, with the old and new states;
        /// nothing happens when they are equal, so repeating a motion keeps the foot timings and
        /// step-back speed.
        /// </summary>
        public void ChangeMotionState(CharacterMotionStateType prev, CharacterMotionStateType next)
        {
            if (footEffect != null)
            {
                if (prev != next)
                {
                    switch (next)
                    {
                        case CharacterMotionStateType.Walk:
                            footEffect.SetFootEffectTime(0.13333334f);
                            footEffect.SetFootEffectPulseTime(0.6666667f);
                            break;

                        case CharacterMotionStateType.Run:
                            footEffect.SetFootEffectTime(0.26666668f);
                            footEffect.SetFootEffectPulseTime(0.4f);
                            break;

                        case CharacterMotionStateType.Dash:
                            footEffect.SetFootEffectTime(0.06666667f);
                            footEffect.SetFootEffectPulseTime(0.33333334f);
                            break;

                        default:
                            // Any state other than walk, run and dash sets the foot effect time to
                            // 0.
                            footEffect.SetFootEffectTime(0);
                            break;
                    }
                }
            }

            if (prev != next)
            {
                switch (next)
                {
                    case CharacterMotionStateType.StepBack:
                        // Uses full 3D distance to the movement target.
                        Vector3 stepBack = nextPosition - Position;
                        float distance = stepBack.magnitude;

                        float waitTime = 0.2833333f;
                        int setMoveStartKeyIndex = -1;
                        // Uses the event data that ChangeMotion loaded just before this call. The
                        // wait time runs from the first IgnoreMove key that turns movement
                        // off-state 0 to the next key with a non-zero state; without such a pair
                        // it stays 0.2833333.
                        if (currentAnimationEventData != null)
                        {
                            for (int i = 0; i < currentAnimationEventData.keys.Length; i++)
                            {
                                AnimationEventKey key = currentAnimationEventData.keys[i];
                                if (key.eventType == AnimationEventType.IgnoreMove)
                                {
                                    if (key.ignoreMoveState == 0)
                                    {
                                        setMoveStartKeyIndex = i;
                                    }
                                    else if (key.ignoreMoveState != 0 && setMoveStartKeyIndex != -1)
                                    {
                                        waitTime = key.time - currentAnimationEventData.keys[setMoveStartKeyIndex].time;
                                        break;
                                    }
                                }
                            }
                        }

                        // The step is spread over the wait time: 1.7 units over the default
                        // 0.2833333 seconds gives 6 units per second.
                        battleStepBackSpeed = distance * (1.0f / waitTime);
                        break;
                }
            }
        }

        /// <summary>
        /// Sets or clears only the Ground bit, leaving the Wall bit alone.
        /// </summary>
        public void SetGroundCollisionEnabled(bool b)
        {
            if(b)
            {
                collisionMaskType |= CharacterCollisionMaskType.Ground;
            }
            else
            {
                collisionMaskType &= (~CharacterCollisionMaskType.Ground);
            }
        }
        public bool IsGroundCollisionEnabled()
        {
            return ((collisionMaskType & CharacterCollisionMaskType.Ground) != 0);
        }

        /// <summary>
        /// Same bit operation for the Wall bit.
        /// </summary>
        public void SetWallCollisionEnabled(bool b)
        {
            if(b)
            {
                collisionMaskType |= CharacterCollisionMaskType.Wall;
            }
            else
            {
                collisionMaskType &= (~CharacterCollisionMaskType.Wall);
            }
        }
        public bool IsWallCollisionEnabled()
        {
            return ((collisionMaskType & CharacterCollisionMaskType.Wall) != 0);
        }

        public float GetBodySizeAtScale()
        {
            return bodySize * GetScale();
        }

        public Vector3 GetTransformUp()
        {
            return (Rotation * Vector3.up);
        }

        public Vector3 GetTransformForward()
        {
            return (Rotation * Vector3.forward);
        }

        public Vector3 GetTransformBack()
        {
            return (Rotation * Vector3.back);
        }

        /// <summary>
        /// Does nothing when a context already exists, so repeated calls keep the current one.
        /// </summary>
        public void InitBattleContext()
        {
            if (battleContext != null)
            {
                return;
            }

            battleContext = new CharacterBattleContext(this);
            battleContext.Init();
        }

        // 挙動 ==============================================================================

        public void SetBattle()
        {
            // The forced Idle request from SetFieldMotion restarts the motion even when Idle is
            // already playing; battle characters collide with both ground and walls.
            state = CharacterStateId.LoadBattleModel;

            SetIdle();      //  通常時はIdle
            SetFieldMotion();

            collisionMaskType = CharacterCollisionMaskType.GroundAndWall;
        }

        public void SetField()
        {
            // Clearing isBattleDisplay lets the next LoadBattleMotion load again and stops
            // IsMotionReady from waiting on battle resources. The switch below changes nothing for
            // any type.
            state = CharacterStateId.Field;
            isBattleDisplay = false;

            //  通常時はIdle
            SetFieldMotion();

            switch (characterType)
            {
                case CharacterType.Player:
                    break;

                case CharacterType.Person:
                    break;

                case CharacterType.FollowingCharacter:
                    break;

                case CharacterType.NonPlayer:
                case CharacterType.Enemy:
                    break;
            }
        }
        /// <summary>
        /// The force flag is set after SetNextMotion because SetNextMotion clears it.
        /// </summary>
        private void SetFieldMotion()
        {
            SetNextMotion(CharacterMotionStateType.Idle);

            forcedToMotionRestart = true;
        }

        /// <summary>
        /// Only the leader's process runs here, so other characters' processes neither advance nor
        /// finish during battle.
        /// </summary>
        private void UpdateBattleExecute(float deltaTime)
        {
            //  優先行動
            if (priorityProcess != null)
            {
                if (IsLeader)   //  自キャラだけ回す
                {
                    if (priorityProcess.Update() == false)
                    {
                        priorityProcess.Finalization();
                        priorityProcess = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one decision source per frame, updates motion timers, then moves, so targets and
        /// motions set by decisions this frame are applied in the same frame.
        /// </summary>
        private void UpdateFieldExecute(float deltaTime)
        {
            //  優先行動
            if (priorityProcess != null)
            {
                if (priorityProcess.Update() == false)
                {
                    priorityProcess.Finalization();
                    priorityProcess = null;
                }
            }
            else if (brain != null)
            {
                if (brain.enabled)
                {
                    brain.Update(deltaTime);
                }
            }
            else if (brainFeature != null)
            {
                brainFeature.Update(deltaTime);
            }

            // ActionEvent counts time for the playable graph but never promotes to Dash.
            if (nextMotionState == CharacterMotionStateType.ActionEvent)
            {
                moveElapsedTime += deltaTime;
            }
            else if (nextMotionState == CharacterMotionStateType.Run || nextMotionState == CharacterMotionStateType.Dash)
            {
                moveElapsedTime += deltaTime;

                // At 60 frames per second, continuous running reaches 2 seconds after about 120
                // frames; from then the Dash request repeats each frame, which is harmless because
                // the state is already Dash.
                if (moveElapsedTime >= 2.0f)
                {
                    bool canDash = true;
                    switch (characterType)
                    {
                        case CharacterType.Player:
                        case CharacterType.FollowingCharacter:
                            // Player and FollowingCharacter stay at Run while VR mode is on.
                            if (CameraManager.VRModeEnabled)
                            {
                                canDash = false;
                            }
                            break;
                    }

                    if (canDash)
                    {
                        SetNextMotion(CharacterMotionStateType.Dash);
                    }
                }
            }
            else
            {
                moveElapsedTime = 0;
            }

            UpdateMove(deltaTime);

            if (touchArea != null)
            {
                touchArea.Update();
            }

            switch (characterType)
            {
                case CharacterType.Player:
                    {
                        // Outside solid mode the Player's look-at target is cleared every frame.
                        if(CameraManager.SolidModeEnabled)
                        { }
                        else
                        {
                            lookAt.SetLookAtCharacter(null);
                        }
                    }
                    break;

                case CharacterType.Person:
                    {
                        //  移動が完了したらIdleにする
                        if (IsArrivedNextPosition())
                        {
                            if (isActionEvent == false)
                            {
                                if (!syncArrivedNextPosition)
                                {
                                    SetNextRotation(syncNextRotation);

                                    syncArrivedNextPosition = true;
                                }
                                if (!IsEmotion())
                                {
                                    SetNextMotion(CharacterMotionStateType.Idle);
                                }
                            }
                        }

                        // A Person's model is hidden while it is in a symbol battle and shown
                        // again afterwards; the active check avoids redundant toggles.
                        if (inBattleForSymbol && IsActiveModel())
                        {
                            SetActiveModel(false);
                        }
                        else if (!inBattleForSymbol && !IsActiveModel())
                        {
                            SetActiveModel(true);
                        }
                    }
                    break;

                case CharacterType.FollowingCharacter:
                    {
                    }
                    break;

                case CharacterType.Enemy:
                    {
                        //  移動が完了したらIdleにする
                        if (IsArrivedNextPosition())
                        {
                            // Only moving motions fall back to Idle, so attacks and other motions
                            // finish on their own.
                            if (IsMotionState(CharacterMotionStateType.Walk) ||
                                IsMotionState(CharacterMotionStateType.Run) || 
                                IsMotionState(CharacterMotionStateType.Dash))
                            {
                                SetNextMotion(CharacterMotionStateType.Idle);
                            }
                        }
                    }
                    break;

                case CharacterType.NonPlayer:
                    {

                    }
                    break;
            }

            if(lookAt != null)
            {
                lookAt.Update(deltaTime);
            }

            if (footEffect != null)
            {
                footEffect.UpdateFootEffect(deltaTime);
            }
        }

        // 移動 ========================================================================
        private bool isInterpolateRotation;

        private Vector3 nextPosition;
        /// <summary>
        /// Position at the last target change; compared in SetNextPosition to detect movement since
        /// then.
        /// </summary>
        private Vector3 characterPosition;
        private Quaternion nextRotation;
        private Quaternion syncNextRotation;
        /// <summary>
        /// Starts true so no sync rotation is applied until SetSyncNextRotation clears it.
        /// </summary>
        private bool syncArrivedNextPosition = true;

        private float rotateSlerpRatio;
        /// <summary>
        /// Vertical speed in units per second; gravity lowers it each frame and landing resets it
        /// to 0.
        /// </summary>
        private float yAxisSpeed;
        private bool gravityFlag;

        /// <summary>
        /// Requested motion; UpdateAnimation commits it through ChangeMotion.
        /// </summary>
        private CharacterMotionStateType nextMotionState = CharacterMotionStateType.None;

        /// <summary>
        /// Zero until the first SetNextPosition; IsArrivedNextPosition uses the zero case for its
        /// fixed 0.5 unit radius.
        /// </summary>
        private Vector3 moveDirection = Vector3.zero;
        /// <summary>
        /// Bit flags read by the collision and gravity code; None disables both.
        /// </summary>
        private CharacterCollisionMaskType collisionMaskType;

        public bool IsNextMotionState(CharacterMotionStateType type)
        {
            return nextMotionState == type;
        }

        public CharacterRideController  rideController; //  騎乗設定

        /// <summary>
        /// Writes the transform without touching the movement target, unlike Position.
        /// </summary>
        private Vector3    MovePosition
        {
            get { return selfTransform.localPosition; }
            set { selfTransform.localPosition = value; }
        }
        private Quaternion MoveRotation
        {
            get { return selfTransform.localRotation; }
            set { selfTransform.localRotation = value; }
        }

        /// <summary>
        /// Resolves the group, sets blending, plays it, and then resets per-motion data. Blend time
        /// must be read before PlayAnimGroup because it looks up the pair of the still-playing
        /// group and the new one.
        /// </summary>
        private void ChangeMotion()
        {
            //  モーション切り替え処理
            int groupId = GetMotionGroupId();

            animation.blendFlag = IsAnimationBlend(nextMotionState);
            animation.blendTime = GetAnimationBlendTime(groupId);

            animation.PlayAnimGroup(groupId);

            // Set when leaving an emotion, action event or fishing motion, which schedules a face
            // reset.
            bool deadCheck = false;
            if(IsMotionState(CharacterMotionStateType.Max))
            {
                //  感情モーションならステートチェックしない
                if(nextMotionState != CharacterMotionStateType.Max)
                {
                    deadCheck = true;
                }
            }
            else if(IsMotionState(CharacterMotionStateType.ActionEvent))
            {
                //  アクションイベントステートならステートチェックしない
                if (nextMotionState != CharacterMotionStateType.ActionEvent)
                {
                    deadCheck = true;
                }
            }
            else if(IsMotionState(CharacterMotionStateType.Fishing))
            {
                if( nextMotionState != CharacterMotionStateType.Fishing )
                {
                    deadCheck = true;
                }
            }


            if (deadCheck)
            {
                RequestResetFace();
            }
            // Both animation-event flags are per motion, so they clear here and only the new
            // motion's event keys can set them again.
            ignoreMovement = false;
            ignoreLookAt = false;
            currentAnimationEventData = null;
            if(animationResource.animEventList != null)
            {
                currentAnimationEventData = animationResource.animEventList.GetById(groupId);
            }
            ChangeMotionState(motionState, nextMotionState);
            motionState = nextMotionState;

            // Clearing the explicit group makes later switches use the override or default table
            // unless a new group is requested.
            nextMotionGroupId = 0;
        }

        /// <summary>
        /// Order: turn, remember the start position, step toward the target, correct that step for
        /// walls and ground, then drive animation and the ride. The collision step needs the start
        /// position captured before the move.
        /// </summary>
        public void UpdateMove(float deltaTime)
        {
            UpdateTransformRotation(deltaTime);

            //  Y軸以外は、移動量が小さくなるまでそのまま進むようにしておく
            Vector3 beforePosition = MovePosition;

            //  位置の更新は、今と次に来る位置を「絶対に」補完すると以下の問題が
            //      移動中にIdleが割り込む → この時点で位置計算がIdle状態なので、Idleアニメが再生されて、Idleモーションがある場合は、モーションに位置の移動情報があるので、Idleが終わるまで移動システムにある情報だけで移動する
            //      リアルタイムでの移動でブレーキが悪くて別の場所に留まると、計算は補正をかけすぎて、キャラが妙に緩慢な動きになる。
            UpdateTransformPosition(deltaTime);

            UpdatePosition(beforePosition, deltaTime);

            if(animation != null)
            {
                UpdateAnimation();
                UpdatePlayableGraph();

                // The face reset countdown advances only here, so it pauses while animation is
                // null or UpdateMove is not called.
                if(resetFaceTime > 0)
                {
                    resetFaceTime -= deltaTime;
                    if(resetFaceTime <= 0)
                    {
                        ResetFace();
                    }
                }

                //  アニメイベントデータ
                if(currentAnimationEventData != null)
                {
                    UpdateAnimationEvent(deltaTime);
                }
            }

            if(IsRideAttached())
            {
                rideController.Update();
            }
        }

        //  回転
        void UpdateTransformRotation(float deltaTime)
        {
            // Each frame slerps by deltaTime times rotateSlerpRatio: a 0.02 second frame with
            // ratio 10 moves 0.2 of the way. Unity clamps the fraction, so frames over 0.1 seconds
            // land on the target; a forward dot above 0.999, about 2.6 degrees, snaps the rest.
            if (MoveRotation != this.nextRotation)
            {
                if (isInterpolateRotation == true)
                {
                    this.MoveRotation = Quaternion.Slerp(MoveRotation, nextRotation, deltaTime * rotateSlerpRatio);

                    // 内積が0.999を超えたら終了
                    //  内積が1だと同じ方向ベクトル、０だと水平方向、-1だと逆方向ベクトル
                    float dot = Vector3.Dot(this.Rotation * Vector3.forward, nextRotation * Vector3.forward);
                    if (dot > 0.999f)
                    {
                        this.MoveRotation = nextRotation;
                    }
                }
                else
                {
                    this.MoveRotation = nextRotation;
                }
            }
        }

        //移動速度取得
        private float GetMoveSpeed(float deltaTime)
        {
            // Returns distance per frame, not per second. Example: run speed 5, rate 1.2, a
            // non-user at scale 2 and a 0.02 second frame give 5 × 1.2 × 2 × 0.02 = 0.24. Users
            // skip the scale; motions not listed give 0.
            if (ignoreMovement) { return 0; }   //  アニメイベントで「移動をしない」場合
            if (anyMoveSpeed != 0)
            {
                return anyMoveSpeed * deltaTime;
            }

            float speed = 0;
            switch (nextMotionState)
            {
                case CharacterMotionStateType.Walk: speed = (characterSetting.walkSpeed * moveSpeedRate); break;
                case CharacterMotionStateType.Run: speed = (characterSetting.runSpeed * moveSpeedRate); break;
                case CharacterMotionStateType.Dash: speed = (characterSetting.dashSpeed * moveSpeedRate); break;
                case CharacterMotionStateType.RunBattle: speed = characterSetting.battleRunSpeed; break;
                case CharacterMotionStateType.StepBack: speed = battleStepBackSpeed; break;
                case CharacterMotionStateType.StepRight:
                case CharacterMotionStateType.StepLeft: speed = characterSetting.battleStepLeftRightSpeed; break;
                case CharacterMotionStateType.Damage: 
                case CharacterMotionStateType.DamageBig: speed = characterSetting.battleDamageMoveSpeed; break;
                // Emotions (the Max state) move only during an action event, at run speed.
                case CharacterMotionStateType.Max:
                    {
                        if (isActionEvent)
                            speed = (characterSetting.runSpeed * moveSpeedRate);
                        break;
                    }
                case CharacterMotionStateType.ActionEvent: speed = (characterSetting.walkSpeed * moveSpeedRate); break;
            } // switch

            if (IsUser == false)
            {
                speed = speed * GetScale();
            }

            return speed * deltaTime;
        }

        //位置更新
        bool yAxisMoveFlag;
        /// <summary>
        /// Steps toward the target by at most one frame's distance; when less remains the full
        /// remainder is applied, so the character lands on the target without overshoot. With
        /// yAxisMoveFlag off, height is left to gravity.
        /// </summary>
        void UpdateTransformPosition(float deltaTime)
        {
            // 本体の移動
            float moveSpeed = GetMoveSpeed(deltaTime);
            if (moveSpeed == 0) { return; }

            Vector3 moveVec = nextPosition - MovePosition;
            if (yAxisMoveFlag == false)
            {
                moveVec.y = 0;
            }

            if (moveVec.sqrMagnitude >= moveSpeed * moveSpeed)
            {
                // 本体速度
                moveVec.Normalize();
                moveVec = moveVec * moveSpeed;
            }

            MovePosition = MovePosition + moveVec;
        }

        //　カプセルキャスト使用有無
        public void SetUseCapsuleCast(bool b)
        {
            // Only changes the flag, which UpdatePosition reads next frame.
            if(this._useCapsuleCast == b)
            { return; }

            this._useCapsuleCast = b;
        }

        //  地面との当たり判定と物理挙動をつける
        void UpdatePosition(Vector3 beforePosition, float deltaTime)
        {
            // The capsule branch applies gravity before the wall check and probes the ground from
            // the pre-gravity height with a 1.2 offset; the other branch corrects walls first and
            // then runs AddGravityPos with a 2.5 offset.
            Vector3 movePosition = MovePosition;

            if(this._useCapsuleCast)
            {
                //  安定性を高めるために本物のカプセルで計算する
                float gravityPositionAddY = 0;
                float y = movePosition.y;
                if (gravityFlag)
                {
                    if((collisionMaskType & CharacterCollisionMaskType.Ground) != 0)
                    {
                        float gravity = -9.8f * deltaTime;

                        yAxisSpeed = yAxisSpeed + gravity;
                        gravityPositionAddY = yAxisSpeed * deltaTime;

                        movePosition.y += gravityPositionAddY;
                    }
                }
                //  壁の判定補正
                if((collisionMaskType & CharacterCollisionMaskType.Wall) != 0)
                {
                    CharacterMoveCalculator.CollisionDetectionHousingWall(GetBodySizeAtScale(), ref beforePosition, ref movePosition, out movePosition);
                }

                if (gravityFlag)
                {
                    // Wall-corrected horizontal position at the pre-gravity height, so the ground
                    // probe starts from where the body was vertically this frame.
                    Vector3 updatedFinalGravityAddition = movePosition;
                    updatedFinalGravityAddition.y = y;

                    if(oneShotKillFlag)
                    {
                        // During one-shot kill the ground is not ray-tested; the body is held at y
                        // 0.02 once it would fall below that.
                        if (yAxisSpeed < 0f && updatedFinalGravityAddition.y + gravityPositionAddY < 0.02f)
                        {
                            movePosition.y = 0.02f;
                            yAxisSpeed = 0.0f;
                        }

                        groundNormal = Vector3.up;
                    }
                    else
                    {
                        RaycastHit hitResult;
                        // Landing is only tested while falling; a hit sets the body 0.02 above the
                        // hit point and zeroes vertical speed, otherwise the ground normal resets
                        // to up.
                        if (yAxisSpeed < 0f && CharacterMoveCalculator.IsGrounded(ref updatedFinalGravityAddition, -gravityPositionAddY, out hitResult, 1.2f))
                        {
                            movePosition.y = hitResult.point.y + 0.02f;
                            groundNormal = hitResult.normal;
                            yAxisSpeed = 0.0f;
                        }
                        else
                        {
                            groundNormal = Vector3.up;
                        }
                    }
                }
            }
            else
            {
                //  壁の判定補正
                if((collisionMaskType & CharacterCollisionMaskType.Wall) != 0)
                {
                    CharacterMoveCalculator.CollisionDetectionWall(GetBodySizeAtScale(), ref beforePosition, ref movePosition, out movePosition);
                }

                //  重力
                if (gravityFlag)
                {
                    movePosition = AddGravityPos(movePosition, deltaTime, 2.5f);
                }
            }

            MovePosition = movePosition;
        }

        /// <summary>
        /// Does nothing without the Ground bit, leaving both y and yAxisSpeed unchanged. Example:
        /// at rest with a 0.02 second frame, speed becomes -0.196 and the body moves -0.00392
        /// unless ground is found within the probe.
        /// </summary>
        Vector3 AddGravityPos(Vector3 move_pos, float deltaTime, float ground_step_offset)
        {
            if((collisionMaskType & CharacterCollisionMaskType.Ground) != 0)
            {
                // 重力加速度
                float    gravity = -9.8f * deltaTime;

                yAxisSpeed = yAxisSpeed + gravity;
                float gravity_position_add_y = yAxisSpeed * deltaTime;

                //  ワンキル中は地面判定はあてにならないので、地面判定は切る
                //  地潜り防止として無理矢理地面位置以下にならないよう引っ掛かるようにする
                if (oneShotKillFlag)
                {
                    // Falling below 0.02 clamps the body there and stops it; otherwise the fall is
                    // applied in full.
                    if (yAxisSpeed < 0f && move_pos.y + gravity_position_add_y < 0.02f)
                    {
                        move_pos.y = 0.02f;
                        yAxisSpeed = 0.0f;
                    }
                    else
                    {
                        move_pos.y += gravity_position_add_y;
                    }
                    groundNormal = Vector3.up;
                }
                else
                {
                    // 地面に当たってるかチェック.
                    RaycastHit hitresult;
                    // The probe distance is the fall amount this frame; a hit places the body 0.02
                    // above the hit point.
                    if (yAxisSpeed < 0f && CharacterMoveCalculator.IsGrounded(ref move_pos, -gravity_position_add_y, out hitresult, ground_step_offset))
                    {
                        move_pos.y = hitresult.point.y + 0.02f;
                        groundNormal = hitresult.normal;

                        yAxisSpeed = 0.0f;
                    }
                    else
                    {
                        move_pos.y += gravity_position_add_y;

                        groundNormal = Vector3.up;
                    }
                }
            }

            return move_pos;
        }

        /// <summary>
        /// A motion switch happens in three cases: a forced restart, a changed request, or the
        /// current animation finishing, in which case a successor is chosen from the table below.
        /// </summary>
        void UpdateAnimation()
        {
            if (forcedToMotionRestart)
            {
                ChangeMotion();
                forcedToMotionRestart = false;
            }
            else if (motionState != nextMotionState)
            {
                ChangeMotion();
            }
            else if (IsPlaying() == false)
            {
                CharacterMotionStateType servicedNextMotionState;
                switch (motionState)
                {
                    case CharacterMotionStateType.Idle: servicedNextMotionState = CharacterMotionStateType.Idle; break;
                    case CharacterMotionStateType.Walk:
                    case CharacterMotionStateType.Run:
                    case CharacterMotionStateType.Dash:
                        servicedNextMotionState = motionState; break;
                    // Start clips lead into their loop, loops repeat, and end clips return to the
                    // matching idle.
                    case CharacterMotionStateType.SitStart: servicedNextMotionState = CharacterMotionStateType.SitLoop; break;
                    case CharacterMotionStateType.SitLoop: servicedNextMotionState = CharacterMotionStateType.SitLoop; break;
                    case CharacterMotionStateType.SitEnd: servicedNextMotionState = CharacterMotionStateType.Idle; break;

                    //  バトル
                    case CharacterMotionStateType.IdleBattle: servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;
                    case CharacterMotionStateType.RunBattle: servicedNextMotionState = motionState; break;
                    case CharacterMotionStateType.StepRight:
                    case CharacterMotionStateType.StepLeft: servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;
                    case CharacterMotionStateType.StepBack: servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;
                    // A queued next group continues the attack chain in the same state;
                    // ChangeMotion runs directly and returns so the queued group is not replaced
                    // by the table default.
                    case CharacterMotionStateType.Attack:
                        {
                            if (animation.IsNextGroup() == false)
                            {
                                servicedNextMotionState = CharacterMotionStateType.IdleBattle;
                            }
                            else
                            {
                                nextMotionGroupId = animation.GetNextGroupId();
                                servicedNextMotionState = motionState;

                                ChangeMotion();
                                return;
                            }
                        }
                        break;

                    case CharacterMotionStateType.AriaStart: servicedNextMotionState = CharacterMotionStateType.AriaLoop; break;
                    case CharacterMotionStateType.AriaLoop: servicedNextMotionState = CharacterMotionStateType.AriaLoop; break;
                    case CharacterMotionStateType.AriaEnd: servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;

                    case CharacterMotionStateType.Damage:
                    case CharacterMotionStateType.DamageBig:
                        servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;

                    case CharacterMotionStateType.DefenseStart: servicedNextMotionState = CharacterMotionStateType.DefenseLoop; break;
                    case CharacterMotionStateType.DefenseLoop: servicedNextMotionState = CharacterMotionStateType.DefenseLoop; break;
                    case CharacterMotionStateType.DefenseEnd: servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;
                    case CharacterMotionStateType.DefenseSuccess: servicedNextMotionState = CharacterMotionStateType.DefenseLoop; break;

                    case CharacterMotionStateType.AvoidStart: servicedNextMotionState = CharacterMotionStateType.AvoidLoop; break;
                    case CharacterMotionStateType.AvoidLoop: servicedNextMotionState = CharacterMotionStateType.AvoidLoop; break;
                    case CharacterMotionStateType.AvoidEnd: servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;
                    case CharacterMotionStateType.AvoidSuccess: servicedNextMotionState = CharacterMotionStateType.AvoidLoop; break;

                    case CharacterMotionStateType.Dead: servicedNextMotionState = CharacterMotionStateType.DeadLoop; break;
                    case CharacterMotionStateType.DeadLoop: servicedNextMotionState = CharacterMotionStateType.DeadLoop; break;
                    case CharacterMotionStateType.DeadEnd: servicedNextMotionState = CharacterMotionStateType.IdleBattle; break;

                    // A non-looping emotion returns to Idle when it ends; a looping one continues
                    // only through a queued group.
                    case CharacterMotionStateType.Max:
                        {
                            if (animation.IsLoop() == false)
                            {
                                servicedNextMotionState = CharacterMotionStateType.Idle;
                            }
                            else
                            {
                                if (animation.IsNextGroup() == false)
                                {
                                    servicedNextMotionState = CharacterMotionStateType.Idle;
                                }
                                else
                                {
                                    nextMotionGroupId = animation.GetNextGroupId();
                                    servicedNextMotionState = motionState;

                                    ChangeMotion();
                                    return;
                                }
                            }
                        }
                        break;

                    case CharacterMotionStateType.ActionEvent:
                        {
                            if (animation.IsNextGroup() == false)
                            {
                                servicedNextMotionState = CharacterMotionStateType.Idle;
                            }
                            else
                            {
                                nextMotionGroupId = animation.GetNextGroupId();
                                servicedNextMotionState = motionState;

                                ChangeMotion();
                                return;
                            }
                        }
                        break;
                        
                        
                    case CharacterMotionStateType.Fishing:
                        {
                            if (animation.IsNextGroup() == false)
                            {
                                servicedNextMotionState = CharacterMotionStateType.Idle;
                            }
                            else
                            {
                                nextMotionGroupId = animation.GetNextGroupId();
                                servicedNextMotionState = motionState;

                                ChangeMotion();
                                return;
                            }
                        }
                        break;
                        
                    // Any finished state not listed returns to Idle.
                    default: servicedNextMotionState = CharacterMotionStateType.Idle; break;
                } // switch

                // SetNextMotion resolves the table or override group and clears any explicit
                // group, and ChangeMotion applies it this frame without waiting for the next
                // UpdateAnimation.
                SetNextMotion(servicedNextMotionState);
                ChangeMotion();
            }
        }

        /// <summary>
        /// Feeds the movement timer to the graph before updating it, so the graph sees this frame's
        /// value.
        /// </summary>
        public void UpdatePlayableGraph()
        {
            if(animPlayableGraph == null)
            {
                return;
            }
            animPlayableGraph.SetBlendParam(AnimationBlendParameterType.MoveElapsedTime, moveElapsedTime);
            animPlayableGraph.Update();
        }

        public AnimationPlaybleGraph    animPlayableGraph;

        public Vector3 GetNextPosition()
        {
            return this.nextPosition;
        }

        /// <summary>
        /// The group is resolved now, so an override set after this call but before ChangeMotion
        /// does not apply to this request.
        /// </summary>
        public void SetNextMotion(CharacterMotionStateType type)
        {
            int groupId = GetMotionGroupId(type);
            SetNextMotion(type, groupId);
        }
        void SetNextMotion(CharacterMotionStateType type, int groupId)
        {
            SetNextMotion(type, groupId, false);
        }

        bool forcedToMotionRestart;

        /// <summary>
        /// Each call overwrites the force flag, so a later non-forced request in the same frame
        /// cancels a pending forced restart.
        /// </summary>
        public void SetNextMotion(CharacterMotionStateType type, int groupId, bool force)
        {
            forcedToMotionRestart = force;

	        nextMotionState = type;
	        nextMotionGroupId = groupId;
        }

        /// <summary>
        /// Refused during an action event; otherwise returns whatever PlayEmotionByGroupId reports.
        /// </summary>
        public bool PlayEmotion(int groupId)
        {
            if (isActionEvent) { return false; }
            return PlayEmotionByGroupId(groupId);
        }

        /// <summary>
        /// Emotions need a loaded animation, no battle state and no attached ride.
        /// </summary>
        bool CanEmotion() {
            if (IsBattle()) {
                return false;
            }
            if(IsRideAttached()) { return false; }

            if (animation == null) {
                return false;
            }

            return true;
        }

        bool CanActionEvent()
        {
            if (IsBattle())
            {
                return false;
            }
            if (IsRideAttached()) { return false; }

            if (animation == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// False without an animation system rather than throwing.
        /// </summary>
        public bool IsMotion(int groupId) {
            if (animation == null) {
                return false;
            }
            return (animation.IsAnimGroup(groupId));
        }

        public void PlayActionEventEmotion(int groupId)
        {
            PlayActionEventMotionByGroupId(groupId);
        }

        /// <summary>
        /// Group 10101 is requested in the Idle state with a face reset; every other group uses the
        /// Fishing state. Both requests are forced, so the same group restarts even when already
        /// playing.
        /// </summary>
        public void PlayFishing(int groupId)
        {
            switch(groupId)
            {
                case 10101:
                    this.RequestResetFace();
                    SetNextMotion(CharacterMotionStateType.Idle, groupId, true);
                    break;
                default:        SetNextMotion(CharacterMotionStateType.Fishing, groupId, true);     break;
            }
        }

        /// <summary>
        /// Not in an emotion: request the Max state. In an emotion with another group: reset the
        /// face and switch at once. Same group still playing: replay it. Same group finished:
        /// nothing here, UpdateAnimation handles it. Returns true whenever the emotion is allowed.
        /// </summary>
        bool PlayEmotionByGroupId(int groupId) {
            if(!CanEmotion())
                return false;

            if (!IsEmotion()) {
                SetNextMotion(CharacterMotionStateType.Max, groupId, false);
            } else if (animation.GetPlayingGroupId() != groupId) {
                RequestResetFace();
                nextMotionGroupId = groupId;
                ChangeMotion();
            } else if (animation.IsPlaying()) {
                animation.ReplayAnimGroup();
            }

            return true;
        }

        /// <summary>
        /// Outside an emotion the group is requested in the ActionEvent state; during an emotion it
        /// only requests Idle when a looping emotion plays another group or a non-looping one has
        /// finished, and ignores the call otherwise.
        /// </summary>
        void PlayActionEventMotionByGroupId(int groupId) {
            if (!CanActionEvent())
                return;

            if (!IsEmotion()) {
                SetNextMotion(CharacterMotionStateType.ActionEvent, groupId, false);
            } else if (animation.IsLoop()) {
                if (animation.GetPlayingGroupId() != groupId) {
                    SetNextMotion(CharacterMotionStateType.Idle);
                }
            } else if (!animation.IsPlaying()) {
                SetNextMotion(CharacterMotionStateType.Idle);
            }

            return;
        }

        /// <summary>
        /// Queues a group that UpdateAnimation picks up through IsNextGroup when the current one
        /// ends; requires animation to be non-null.
        /// </summary>
        public void AddNextPlayMotionGroupId(int id)
        {
            animation.AddNextGroupId(id);
        }

        /// <summary>
        /// One slot per entry of MotionGroupIds; 0 means use the default group.
        /// </summary>
        private int[] overrideMotionGroupIds = new int[MotionGroupIds.Length];
        /// <summary>
        /// No range check: a type whose integer value is outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetOverrideMotion(CharacterMotionStateType type, int groupId)
        {
            overrideMotionGroupIds[(int)type] = groupId;
        }

        public bool IsMotionState(CharacterMotionStateType type)
        {
            return (motionState == type);
        }

        public bool IsPlaying()
        {
            return animation.IsPlaying();
        }

        /// <summary>
        /// A type outside the table's index range gets slot 0's override, which is 0 unless it has
        /// been set. A non-zero override wins over the default table.
        /// </summary>
        int GetMotionGroupId(CharacterMotionStateType type)
        {
            if ((int)type < 0 || overrideMotionGroupIds.Length <= (int)type)
            {
                return overrideMotionGroupIds[0];
            }

            if (overrideMotionGroupIds[(int)type] != 0)
            {
                return overrideMotionGroupIds[(int)type];
            }

            return MotionGroupIds[(int)type];
        }

        int nextMotionGroupId;

        /// <summary>
        /// An explicit group from SetNextMotion or a queued chain wins; otherwise the state's
        /// override or default is used.
        /// </summary>
        int GetMotionGroupId()
        {
            if (nextMotionGroupId != 0)
            {
                return nextMotionGroupId;
            }

            return GetMotionGroupId(nextMotionState);
        }

        /// <summary>
        /// One-shot kill disables blending; attack, aria start, damage, defense start and avoid
        /// start cut in hard; StepBack blends only when coming from Attack; everything else blends.
        /// </summary>
        bool IsAnimationBlend(CharacterMotionStateType type)
        {
            if (oneShotKillFlag)    //  ワンキル中はブレンドオフ
            {
                return false;
            }

            if (type == CharacterMotionStateType.Attack ||
                type == CharacterMotionStateType.AriaStart ||
                type == CharacterMotionStateType.Damage ||
                type == CharacterMotionStateType.DamageBig ||
                type == CharacterMotionStateType.DefenseStart ||
                type == CharacterMotionStateType.AvoidStart)
            {
                return false;
            }
            if(type == CharacterMotionStateType.StepBack)
            {
                if(this.motionState == CharacterMotionStateType.Attack)
                {
                    return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks up the blend time for the pair from the playing group to animId; if the list is
        /// missing or holds no matching pair, 0.1 seconds is used.
        /// </summary>
        float GetAnimationBlendTime(int animId)
        {
            if(animationResource.animBlendList != null)
            {
                int playingAnimId = animation.GetPlayingGroupId();

                List<AnimationBlendData> blendList = animationResource.animBlendList.GetListByAnimId(playingAnimId);
                if(blendList != null)
                {
                    for(int i=0, max=blendList.Count; i<max; i++)
                    {
                        AnimationBlendData blendData = blendList[i];

                        if(blendData.nextAnimGroupId == animId)
                        {
                            return blendData.blendTime;
                        }
                    }
                }
            }
            return 0.1f;
        }

        AnimationEventData currentAnimationEventData;

        float resetFaceTime;

        /// <summary>
        /// Fires every key whose time lies in this frame's window, from the current time to the
        /// current time plus deltaTime times playback speed, using the first clip of the playing
        /// group; the time is wrapped by clip length so looping clips compare correctly.
        /// </summary>
        void UpdateAnimationEvent(float deltaTime)
        {
            AnimationGroupData group = animation.GetPlayingGroup();   //  getで取得するたびに作ってたらパフォーマンスの低下の原因になる可能性がある
            if (group == null)
            {
                return;
            }

            //  data
            int animNameHash = group.animNameHashes[0];
            AnimationData animData = animation.GetData(animNameHash);

            float length = animData.state.length;
            float currentTime = animData.state.time % length;
            float speed = animData.state.speed;
            float shiftTime = deltaTime * speed;
            float nextTime = currentTime + shiftTime;

            for(int i=0;i<currentAnimationEventData.keys.Length;i++)
            {
                AnimationEventKey key = currentAnimationEventData.keys[i];

                if( currentTime <= key.time && key.time <= nextTime)
                {
                    switch(key.eventType)
                    {
                        case AnimationEventType.Loop:
                        {
                            float	portion = 0.0f;
                            float	seektime = 0.0f;

                            float	ktime = key.time;
                            // Jumping back: the overshoot past the key is kept, and shiftTime is
                            // subtracted so that advancing by it lands on loop start plus
                            // overshoot. Example: key 2.0, loop start 0.5, current 1.95, shift 0.1
                            // gives next 2.05, overshoot 0.05, and a set time of 0.45.
                            if(nextTime >= ktime)
                            {
                                portion = nextTime - ktime;
                                seektime = key.loopStartTime;
                            }
                            else if( nextTime < key.loopStartTime )
                            {
                                portion = nextTime - key.loopStartTime;
                                seektime = ktime;
                            }
                            else
                            {
                                break;
                            }
                            
                            currentTime = seektime + portion - shiftTime;
                            animation.SetTime(animNameHash, currentTime);
                            break;
                        }

                        case AnimationEventType.Effect:
                        {
                            break;
                        }

                        case AnimationEventType.SE:
                        {
                            // Plays the key's sound effect id.
                            SoundManager.PlaySE(key.seId);
                            break;
                        }

                        case AnimationEventType.FootPrint:
                        {
                            // Footprints play only when the foot effect exists and is enabled; the
                            // ambient sound id comes from the map manager.
                            if(this.footEffect != null)
                            {
                                if(footEffect.IsFootEffectEnabled())
                                {
                                    SoundManager.PlayAmbient(MapManager.GetInstance().footAmbientId);
                                    footEffect.PlayFootEffect();
                                    footEffect.PlayFootPrint();
                                }
                            }
                            break;
                        }

                        case AnimationEventType.IgnoreMove:
                        {
                            // Stays in force until another IgnoreMove key or the next
                            // ChangeMotion.
                            ignoreMovement = key.ignoreMoveState != 0;
                            break;
                        }
                        
                        case AnimationEventType.IgnoreLookAt:
                        {
                            // Read by IsLookAtBlend; cleared on each ChangeMotion.
                            ignoreLookAt = key.ignoreLookAtState != 0;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always false for characters without a touch area, which Create gives only to
        /// FollowingCharacter.
        /// </summary>
        public bool ContainsTouchArea(Vector3 touchPos)
        {
            bool isContains = false;

            if(touchArea != null)
            {
                isContains = touchArea.Contains(touchPos);
            }

            return isContains;
        }
    }
}
