/*
 * Holds one character's battle state and runs its per-frame battle logic. Init picks the nameplate
 * anchor and builds the idle action and spotter according to the character type. Update then
 * drives the approach toward a newly set target, the owner's movement, the stance buffs, look-at
 * targeting, the enemy charge effect and the popups. Targeting keeps two characters: the main
 * target, and an action target that replaces it while the owner runs a skill script. The two
 * Skill*AttackPosition methods are per-frame steps that queue rotation, position and motion, and
 * they return true once the step is finished or abandoned.
 */
using UnityEngine;
namespace Briletro
{
	public class CharacterBattleContext
	{
		/// <summary>
		/// SetTarget sets this for the local character. While it is set, Update steers toward the
		/// look-at target each frame and adds to moveNearTime, until SkillMoveNearAttackPosition
		/// reports that it is done.
		/// </summary>
		private bool isMoveNearTarget;
		private float moveNearTime;
		public Character owner;
		public BattleMain battle;
		public BattleStatus battleStatus = new BattleStatus();
		public CharacterModuleIdleAction battleIdleAction;
		public CharacterModuleBattleSpotter spotter;
		public float battleHitArea;
		public int battleStateSkillId = 0;
		public bool moveEnabled;
		public int nameIndex = 0;
		public IResource chargeEffectResource;
		public IEffect chargeEffect;
		public int syncActionRevision = 0;
		public BattlePopupReserveList popupReserveList;
		public float battleNameplateViewPositionY;
		public CharacterBattleNameplateViewPositionType battleNameplateViewPositionType;
		/// <summary>
		/// mainTarget is the battle target, and actionTarget is used instead while
		/// owner.skillScriptExecute is set. When actionLookAtFlag is set, movement heads for
		/// actionTargetPosition rather than the target's position.
		/// </summary>
		private Character mainTarget;
		private Character actionTarget;
		private Vector3 actionTargetPosition;
		private bool actionLookAtFlag = false;
		public CharacterBattleContext(Character owner)
		{
			this.owner = owner;
			this.popupReserveList = new BattlePopupReserveList();
		}
		/// <summary>
		/// Must run before Update or SetOrgPosition, because battleIdleAction and spotter are
		/// created only here. They are created only for the player-side types and Enemy; every
		/// other type leaves them null.
		/// </summary>
		public void Init()
		{
			switch (this.owner.characterType)
			{
			case CharacterType.Player:
			case CharacterType.Person:
			case CharacterType.FollowingCharacter:
				this.battleNameplateViewPositionType = CharacterBattleNameplateViewPositionType.Hips;
				this.battleIdleAction = new PlayerBattleIdleAction(this.owner);
				this.spotter = new CharacterModuleBattleSpotter(this.owner);
				break;
			case CharacterType.Enemy:
				this.battleNameplateViewPositionType = CharacterBattleNameplateViewPositionType.Head;
				this.battleIdleAction = new EnemyBattleIdleAction(this.owner);
				this.spotter = new CharacterModuleBattleSpotter(this.owner);
				break;
			}
			this.battleHitArea = 0.5f;
			this.moveEnabled = true;
		}
		public void Destroy()
		{
			this.DestroyChargeEffect();
		}
		/// <summary>
		/// The order matters. The approach runs first, then UpdateMove applies whatever was queued.
		/// Guard and avoid are sampled before battleStatus.Update, so a stance buff that expires
		/// during that update is detected and its end motion queued. This part is skipped while the
		/// battle is all-stopped and for a dead owner.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (this.isMoveNearTarget)
			{
				this.moveNearTime += deltaTime;
				// The approach pauses while a skill script runs, but moveNearTime keeps growing,
				// so that time still counts toward the 2-second limit.
				if (!this.owner.skillScriptExecute && this.SkillMoveNearAttackPosition(this.GetLookAtTarget(), this.moveNearTime))
				{
					this.isMoveNearTarget = false;
				}
			}
			this.owner.UpdateMove(deltaTime);
			if (!this.battle.IsAllStop())
			{
				bool flag = this.IsGuard();
				bool flag2 = this.IsAvoid();
				this.battleStatus.Update(deltaTime);
				if (!this.owner.isDead)
				{
					if (flag && !this.IsGuard())
					{
						this.owner.SetNextMotion(CharacterMotionStateType.DefenseEnd);
					}
					if (flag2 && !this.IsAvoid())
					{
						this.owner.SetNextMotion(CharacterMotionStateType.AvoidEnd);
					}
				}
			}
			switch (this.owner.characterType)
			{
			case CharacterType.Player:
			case CharacterType.Person:
			case CharacterType.FollowingCharacter:
				if (this.owner.state == CharacterStateId.Battle)
				{
					// Player-side characters and enemies pass different arguments to ChoiceTarget;
					// enemies pass their own scaled hit area.
					this.owner.lookAt.SetLookAtCharacter(this.spotter.ChoiceTarget(4, 2.5f));
					this.owner.lookAt.Update(deltaTime);
					this.battleIdleAction.Update(deltaTime);
				}
				break;
			case CharacterType.Enemy:
				if (this.owner.state == CharacterStateId.Battle)
				{
					this.owner.lookAt.SetLookAtCharacter(this.spotter.ChoiceTarget(24, this.GetBattleHitAreaAtScale()));
					this.owner.lookAt.Update(deltaTime);
					this.battleIdleAction.Update(deltaTime);
					// The charge effect is created once, on the first battle frame where its
					// resource is ready, and is placed at the owner's origin. DestroyChargeEffect
					// resets it.
					if (this.chargeEffect == null && this.chargeEffectResource != null && this.chargeEffectResource.IsReady())
					{
						this.chargeEffect = EffectManager.CreateEffect(this.chargeEffectResource.GetResource());
						this.chargeEffect.selfTransform.SetParent(this.owner.selfTransform, false);
						this.chargeEffect.selfTransform.localPosition = new Vector3(0f, 0f, 0f);
						this.chargeEffect.Play();
					}
				}
				break;
			}
			this.popupReserveList.Update();
		}
		/// <summary>
		/// Also unloads the resource, so the effect cannot be recreated until a new
		/// chargeEffectResource is assigned.
		/// </summary>
		public void DestroyChargeEffect()
		{
			if (this.chargeEffect != null)
			{
				EffectManager.DestroyEffect(this.chargeEffect);
				this.chargeEffect = null;
			}
			ResourceManager.Unload(this.chargeEffectResource);
			this.chargeEffectResource = null;
		}
		/// <summary>
		/// Forwards the position to the idle action only for the types that Init set one up for;
		/// any other type is ignored.
		/// </summary>
		public void SetOrgPosition(Vector3 pos)
		{
			CharacterType characterType = this.owner.characterType;
			switch (characterType)
			{
			case CharacterType.Player:
			case CharacterType.Person:
			case CharacterType.FollowingCharacter:
				this.battleIdleAction.SetOrgPosition(pos);
				return;
			default:
				if (characterType != CharacterType.Enemy)
				{
					return;
				}
				this.battleIdleAction.SetOrgPosition(pos);
				return;
			}
		}
		/// <summary>
		/// A null, destroyed or self target (same NetworkId) clears the main target. A valid target
		/// restarts the approach timer only when owner.IsMy, so characters that are not the owner's
		/// own are not steered here.
		/// </summary>
		public void SetTarget(Character t)
		{
			if (Character.IsNullOrDestroy(t))
			{
				this.mainTarget = null;
			}
			else if (t.NetworkId == this.owner.NetworkId)
			{
				this.mainTarget = null;
			}
			else
			{
				this.mainTarget = t;
				if (this.owner.IsMy)
				{
					this.StartMoveNearTarget();
				}
			}
		}
		public void SetActionTarget(Character t)
		{
			if (Character.IsNullOrDestroy(t))
			{
				this.actionTarget = null;
			}
			else if (t.NetworkId == this.owner.NetworkId)
			{
				this.actionTarget = null;
			}
			else
			{
				this.actionTarget = t;
			}
		}
		public bool IsLookAtReady()
		{
			if (this.owner.skillScriptExecute)
			{
				return !Character.IsNullOrDestroy(this.actionTarget);
			}
			return !Character.IsNullOrDestroy(this.mainTarget);
		}
		/// <summary>
		/// While set, both skill move methods head for this position instead of the target's,
		/// though the hit areas still come from the target. ResetLookAtPosition turns this off.
		/// </summary>
		public void SetLookAtPosition(Vector3 pos)
		{
			this.actionTargetPosition = pos;
			this.actionLookAtFlag = true;
		}
		public void ResetLookAtPosition()
		{
			this.actionLookAtFlag = false;
		}
		public Character GetLookAtTarget()
		{
			if (this.owner.skillScriptExecute)
			{
				return this.actionTarget;
			}
			return this.mainTarget;
		}
		public bool IsGuard()
		{
			return this.battleStatus.buffStatus.IsBuff(ParameterEffectType.DefenseStance);
		}
		public bool IsAvoid()
		{
			return this.battleStatus.buffStatus.IsBuff(ParameterEffectType.AvoidStance);
		}
		/// <summary>
		/// For example, a hit area of 0.5 at scale 2 gives 1.0.
		/// </summary>
		public float GetBattleHitAreaAtScale()
		{
			return this.battleHitArea * this.owner.GetScale();
		}
		/// <summary>
		/// Returns true when the approach is finished or abandoned: the owner is dead, more than 2
		/// seconds have passed (an idle motion is queued), or the target is within reach. A defense
		/// or avoid stance is wound down first, going Loop to End and then to IdleBattle once the
		/// End motion stops, and the method returns false meanwhile. A missing target also returns
		/// false, so the caller keeps trying until the timeout.
		/// </summary>
		public bool SkillMoveNearAttackPosition(Character target, float second)
		{
			if (this.owner.isDead)
			{
				return true;
			}
			if (second > 2f)
			{
				this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
				return true;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.DefenseEnd))
			{
				if (!this.owner.IsPlaying())
				{
					this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
				}
				return false;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.DefenseLoop))
			{
				this.owner.SetNextMotion(CharacterMotionStateType.DefenseEnd);
				return false;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.AvoidEnd))
			{
				if (!this.owner.IsPlaying())
				{
					this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
				}
				return false;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.AvoidLoop))
			{
				this.owner.SetNextMotion(CharacterMotionStateType.AvoidEnd);
				return false;
			}
			if (!Character.IsNullOrDestroy(target))
			{
				Vector3 a = this.actionLookAtFlag?this.actionTargetPosition:target.Position;
				Vector3 vector = a - this.owner.Position;
				float battleHitAreaAtScale = target.battleContext.GetBattleHitAreaAtScale();
				float battleHitAreaAtScale2 = this.GetBattleHitAreaAtScale();
				// Reach is the sum of both scaled hit areas, compared in squared form. For
				// example, two areas of 0.5 at scale 1 give a reach of 1, so the approach stops
				// once the horizontal distance is under 1.
				float num = battleHitAreaAtScale + battleHitAreaAtScale2;
				float num2 = num * num;
				// Zeroing the height keeps the rotation level and makes the distance horizontal,
				// while a keeps its y for SetNextPosition. A zero vector has no direction, so
				// identity is used instead.
				vector.y = 0f;
				Quaternion nextRotation;
				if (vector != Vector3.zero)
				{
					nextRotation = Quaternion.LookRotation(vector);
				}
				else
				{
					nextRotation = Quaternion.identity;
				}
				this.owner.SetNextRotation(nextRotation);
				if (vector.sqrMagnitude < num2)
				{
					this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
					return true;
				}
				this.owner.SetNextPosition(a);
				this.owner.SetNextMotion(CharacterMotionStateType.RunBattle);
			}
			return false;
		}
		/// <summary>
		/// Backs away from a target that is too close, with the same dead, timeout and stance
		/// handling as the near version. While StepBack is playing it waits, and when that motion
		/// ends it goes idle and returns true. It returns true at once if the target is already far
		/// enough away, or if a step would leave the field.
		/// </summary>
		public bool SkillMoveFarAttackPositionData(Character target, float second)
		{
			if (this.owner.isDead)
			{
				return true;
			}
			if (second > 2f)
			{
				this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
				return true;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.DefenseEnd))
			{
				if (!this.owner.IsPlaying())
				{
					this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
				}
				return false;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.DefenseLoop))
			{
				this.owner.SetNextMotion(CharacterMotionStateType.DefenseEnd);
				return false;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.AvoidEnd))
			{
				if (!this.owner.IsPlaying())
				{
					this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
				}
				return false;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.AvoidLoop))
			{
				this.owner.SetNextMotion(CharacterMotionStateType.AvoidEnd);
				return false;
			}
			if (this.owner.IsMotionState(CharacterMotionStateType.StepBack))
			{
				if (!this.owner.IsPlaying())
				{
					this.owner.SetNextMotion(CharacterMotionStateType.IdleBattle);
					return true;
				}
			}
			else if (!Character.IsNullOrDestroy(target))
			{
				Vector3 a = this.actionLookAtFlag?this.actionTargetPosition:target.Position;
				Vector3 vector = a - this.owner.Position;
				float battleHitAreaAtScale = target.battleContext.GetBattleHitAreaAtScale();
				float battleHitAreaAtScale2 = this.GetBattleHitAreaAtScale();
				float num = battleHitAreaAtScale + battleHitAreaAtScale2;
				// The retreat threshold is the smaller of the reach and max(reach − 3, 3). For
				// example, a reach of 1 gives min(1, 3) = 1, and a reach of 8 gives max(5, 3) = 5,
				// then min(8, 5) = 5, so it steps back only inside 5 units.
				float num2 = Mathf.Max(num - 3f, 3f);
				float num3 = num * num;
				vector.y = 0f;
				Quaternion nextRotation;
				if (vector != Vector3.zero)
				{
					nextRotation = Quaternion.LookRotation(vector);
				}
				else
				{
					nextRotation = Quaternion.identity;
				}
				this.owner.SetNextRotation(nextRotation);
				if (vector.sqrMagnitude < Mathf.Min(num3, num2 * num2))
				{
					// One step moves 3 units directly away from the target. If the landing point
					// would be farther than the battle field size + 3 from the encounter position,
					// no step is taken and the method reports done.
					Vector3 nextPos = this.owner.Position - vector.normalized * 3f;
					Vector3 encountPosition = this.battle.encountPosition;
					Vector3 vector2 = nextPos - encountPosition;
					float sqrMagnitude = vector2.sqrMagnitude;
					float num4 = this.battle.GetBattleFieldSize() + 3f;
					if (sqrMagnitude > num4 * num4)
					{
						return true;
					}
					this.owner.SetNextPosition(nextPos);
					this.owner.SetNextMotion(CharacterMotionStateType.StepBack);
				}
				else
				{
					return true;
				}
			}
			return false;
		}
		private void StartMoveNearTarget()
		{
			this.isMoveNearTarget = true;
			this.moveNearTime = 0f;
		}
	}
}
