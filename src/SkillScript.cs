/*
 * Plays back one skill's presentation from a Lua script. `SkillScriptResource` turns a loaded text
 * resource into a `LuaScript` with the camera and skill command tables registered, and records
 * whether loading reached Ready or Failed. `SkillScriptPlayer` loads the skill's own script and a
 * fixed guard script, then runs named global functions such as SkillOnStart. During each of those
 * calls `SkillScriptSingleton.instance` points at the player. The player's queueing methods only
 * append command objects to a list, and `StackExecute` later runs, keeps or finalizes each one
 * against a time value. Characters are named by flag-encoded indices that `IndexToCharacter`
 * resolves against the attacker and target id lists given to `Init`.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// Holds the per-skill state shared by the queued commands: the id lists, the command queue,
	/// numbered effects and sounds, one-shot effect transform settings, the global move position
	/// and late-update bone tracers. `Init` must run before anything reads the id lists, and
	/// `Destroy` tears everything down.
	/// </summary>
	public class SkillScriptPlayer
	{
		public BattleMain							battle;
		/// <summary>
		/// Assigned by reference in `Init`, not copied, so `Destroy` clearing this list also
		/// empties the caller's list. Flag-encoded indices with `IDX_ATTACKER_FLG` select entries
		/// from it by position.
		/// </summary>
		public List<int>							attackerIds;
		/// <summary>
		/// Same ownership as `attackerIds`; indices carrying `IDX_TARGET_FLG` select entries from
		/// this list by position.
		/// </summary>
		public List<int>							targetIds;
		public Dictionary<int, SkillScriptTransform>	saveTransformList = new Dictionary<int, SkillScriptTransform>();
		/// <summary>
		/// Commands run in the order they were added. An entry leaves the list only when it reports
		/// erase without running in the background, or in `Destroy`.
		/// </summary>
		private List<SkillScriptBaseData>			skillScriptQueueList = new List<SkillScriptBaseData>();
		
		/// <summary>
		/// Filled by `LoadScript` from the caller's file name. Every callback except `GuardSuccess`
		/// runs in this script, and `IsScriptReady`/`IsScriptFailed` read only its state.
		/// </summary>
		private SkillScriptResource					executeScript;
		/// <summary>
		/// Loaded from the fixed name in `LoadScript` for every skill; only `GuardSuccess` runs it.
		/// </summary>
		private SkillScriptResource					guardExecuteScript;

		/// <summary>
		/// Pairs of (caller-chosen sound number, track id returned by `SoundManager`). Entries are
		/// appended and never removed here, so repeated numbers pile up and `StopSE` acts on the
		/// first.
		/// </summary>
		private List<KeyValuePair<int, int>>		soundList = new List<KeyValuePair<int, int>>(4);
		/// <summary>
		/// Only effects created with a number other than -1 land here, so `GetEffect` can find them
		/// and `Destroy` can force them gone. Duplicate numbers are kept, and lookups return the
		/// earliest.
		/// </summary>
		private List<KeyValuePair<int,IEffect>>		effectList = new List<KeyValuePair<int, IEffect>>(4);
		/// <summary>
		/// A one-shot setting: the next effect-play queueing method takes it through
		/// `GetEffectRotation` and resets it to identity, so it never carries over to a second
		/// effect.
		/// </summary>
		private Quaternion							effectRotation = Quaternion.identity;
		/// <summary>
		/// One-shot like `effectRotation`: consumed and reset to (1,1,1) by the next effect-play
		/// queueing method.
		/// </summary>
		private Vector3								effectScale = Vector3.one;

		private bool								globalPositionEnableFlag = false;	// GlobalPositionによるキャラ移動の設定が行われているかどうか？
		private Vector3								globalPosition = Vector3.zero;		// GlobalPositionによる移動先(※目的地X,Zはキャラクターの帰路時に使用する)

		/// <summary>
		/// Every updater here is also registered with `GameMain` for late update. Removing it from
		/// this list without unregistering it would leave it running after the skill ends.
		/// </summary>
		private List<SkillCharacterConstraintsUpdater>	characterTraceList = new List<SkillCharacterConstraintsUpdater>();		// キャラクターのLateUpdater追跡リスト

		/// <summary>
		/// An index with this bit set names `attackerIds[index &amp; ~0x100]`, so 0x101 is the
		/// second attacker. This bit is tested before `IDX_TARGET_FLG`, so an index with both bits
		/// goes down the attacker path.
		/// </summary>
		private const int							IDX_ATTACKER_FLG = 0x00000100;
		/// <summary>
		/// An index with this bit (and not `IDX_ATTACKER_FLG`) names `targetIds[index &amp;
		/// ~0x200]`, so 0x200 is the first target.
		/// </summary>
		private const int							IDX_TARGET_FLG = 0x00000200;

		/// <summary>
		/// Only stores the battle; the id lists stay null until `Init`, so nothing touching them
		/// may run before it.
		/// </summary>
		public SkillScriptPlayer(BattleMain battle)
		{
			this.battle = battle;
		}

		/// <summary>
		/// Replaces both lists without touching the queue, effects or sounds from an earlier use.
		/// </summary>
		public void Init(List<int> attackers, List<int> targets)
		{
			attackerIds = attackers;
			targetIds = targets;
		}

		/// <summary>
		/// Finalizes and drops every queued command, background ones included, then unregisters all
		/// bone tracers and destroys the numbered effects. It clears both id lists last, so `Init`
		/// must have run first.
		/// </summary>
		public void Destroy()
		{
			// 削除
			for (int i = 0, e = skillScriptQueueList.Count; i < e; i++)
			{
				// Each command gets `Finalization` exactly once here. Commands already removed by
				// `StackExecute` were finalized there and are no longer in the list.
				skillScriptQueueList[i].Finalization();
			}

			// 消去
			skillScriptQueueList.Clear();

			RemoveAllCharacterTrace();

			// エフェクトは強制消去
			EffectRemove();

			targetIds.Clear();
			attackerIds.Clear();
		}

		/// <summary>
		/// Both loads go through the same cache, but only the main script's result is returned; a
		/// failed guard-script load goes unreported. Readiness is checked separately through
		/// `IsScriptReady`/`IsScriptFailed` on the resource state.
		/// </summary>
		public bool LoadScript(SkillScriptCache skillScriptCache, string fileName)
		{
			skillScriptCache.LoadScript("skill_0_101",out guardExecuteScript);
			return skillScriptCache.LoadScript(fileName, out executeScript);
		}

		/// <summary>
		/// Advances the queue once for the given time. A command still waiting is skipped. Any
		/// other command is executed and then either kept, counted as an erased background command,
		/// or finalized and removed. The result is true while commands remain beyond the erased
		/// background ones counted in this pass. Example: three commands, one waiting, one erased
		/// foreground, one erased background leave two in the list with `count0` = 1, so 2 - 1 = 1
		/// and the call returns true.
		/// </summary>
		public bool StackExecute(ActionData actionData, float time)
		{
			int count0 = 0;

			for (int i = 0; i < skillScriptQueueList.Count; i++)
			{
				SkillScriptBaseData skillScriptBaseData = skillScriptQueueList[i];

				if (skillScriptBaseData.IsWait(time))
				{
					// 通過範囲外
					continue;
				}

				// Commands get the time passed to this call. A kept command, including an erased
				// background one, is executed again on every later call that reaches it.
				skillScriptBaseData.Execute(actionData, time);

				if (skillScriptBaseData.IsErase() == false)
				{
					// 続行
					continue;
				}

				if (skillScriptBaseData.IsRunBackground() == true)
				{
					// Background commands stay queued after reporting erase. They only stop
					// holding up the return value, and are finalized in `Destroy`.
					count0++;
				}
				else
				{
					// 削除
					skillScriptBaseData.Finalization();
					// Removing shifts the following command into slot i. Decrementing i makes the
					// loop visit that command this same pass instead of skipping it.
					skillScriptQueueList.RemoveAt(i);
					i--;
				}
			}

			// バックグラウンド実行以外のコマンドが残っているか
			if ((skillScriptQueueList.Count - count0) != 0)
			{
				return true;
			}
			return false;
		}

		public void EndBattleAction()
		{
		}

		public bool IsScriptFailed()
		{
			// Throws if `LoadScript` has not assigned `executeScript` yet. The guard script's
			// state is not consulted.
			return executeScript.state == SkillScriptResource.StateId.Failed;
		}

		public bool IsScriptReady()
		{
			return executeScript.state == SkillScriptResource.StateId.Ready;
		}

		public bool IsAttacker(int id)
		{
			// Compares raw character ids, not the flag-encoded indices used by `IndexToCharacter`.
			for (int i = 0, count = attackerIds.Count; i < count; i++)
			{
				if (attackerIds[i] == id)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsTarget(int id)
		{
			for (int i = 0, count = targetIds.Count; i < count; i++)
			{
				if (targetIds[i] == id)
				{
					return true;
				}
			}
			return false;
		}

		// エフェクト回転
		public void SetEffectRotation(Vector3 v)
		{
			// `Quaternion.Euler` takes degrees. The rotation is applied only to the next effect
			// queued by an effect-play method.
			effectRotation = Quaternion.Euler(v);
		}

		// エフェクト回転2
		public void SetEffectRotation(Quaternion q)
		{
			effectRotation = q;
		}

		// エフェクトスケール
		public void SetEffectScale(float s)
		{
			// Uniform scale: 2 gives (2,2,2). Like the rotation, it applies to the next queued
			// effect only.
			effectScale = new Vector3(s, s, s);
		}

		// 全体座標の移動位置を暫定的に指定
		public void SetGlobalPosition(Vector3 pos)
		{
			// Stores the position and raises the flag. `ResetGlobalPosition` lowers the flag but
			// leaves the position, so `GetGlobalPosition` still returns this value afterwards.
			globalPosition = pos;
			globalPositionEnableFlag = true;
		}

		// 全体座標の移動位置を取得
		public Vector3 GetGlobalPosition()
		{
			return globalPosition;
		}

		// 全体座標の移動位置の指定を解除
		public void ResetGlobalPosition()
		{
			globalPositionEnableFlag = false;
		}

		// GlobalPositionが設定されているかどうか
		public bool IsGlobalPositionEnable()
		{
			return globalPositionEnableFlag;
		}

		// エフェクトロード
		public IResource LoadEffect(string filename)
		{
			// Effect loading is delegated to the battle's effect controller; the player keeps no
			// handle to the resource.
			return battle.effectController.LoadEffect(filename);

		}

		// エフェクトをアンロード
		public void UnloadEffect(IResource resource)
		{
			;
		}

		// エフェクト生成
		public IEffect CreateEffect(IResource resource, int effectNo)
		{
			// An effect number of -1 hands the effect to the controller for automatic destruction,
			// and it can't be found by `GetEffect` or removed by `Destroy`. Any other number
			// stores it for lookup, duplicates included.
			IEffect ef = EffectManager.CreateEffect(resource.GetResource());

			if (effectNo == -1)
			{
				// 番号指定がないので、エフェクトコントローラで管理させる。
				battle.effectController.AddAutoDestroyEffect(ef);
			}
			else
			{
				effectList.Add(new KeyValuePair<int, IEffect>(effectNo, ef));
			}

			return ef;
		}

		public IEffect GetEffect(int effectNo)
		{
			// Linear search returning the first effect stored under the number, or null when none
			// matches.
			for (int i = 0; i < effectList.Count; i++)
			{
				KeyValuePair<int, IEffect> pair = effectList[i];
				if (pair.Key == effectNo)
				{
					return pair.Value;
				}
			}
			return null;
		}

		// SEをロード
		public IResource LoadSE(int seId)
		{
			return battle.soundCache.LoadSE(seId);
		}

		// SEをアンロード
		public void UnloadSE(IResource resource)
		{
			;
		}

		// SEを再生
		public void PlaySE(int seId, int soundNo)
		{
			// The track id from `SoundManager` is recorded under the caller's number so
			// `StopSE(int)` can find the track later.
			int trackid = SoundManager.PlaySE(seId);

			soundList.Add(new KeyValuePair<int, int>(soundNo, trackid));
		}

		// SEを停止
		public void StopSE(int soundNo)
		{
			// Stops only the first track recorded under this number and leaves the entry in the
			// list. A second call with the same number targets that same track again.
			for (int i = 0; i < soundList.Count; i++)
			{
				KeyValuePair<int, int> pair = soundList[i];
				if (pair.Key == soundNo)
				{
					SoundManager.StopTrack(pair.Value);
					break;
				}
			}
		}

		// 攻撃者の人数を取れます
		public int GetAttackerNum()
		{
			return attackerIds.Count;
		}

		// 防衛者の人数を取れます
		public int GetTargetNum()
		{
			return targetIds.Count;
		}

		// 指定した位置のキャラクターが、プレーヤーが操作しているキャラかどうか？
		public bool IsControllingCharacter(int id)
		{
			// The index uses the flag encoding of `IndexToCharacter`. An index that resolves to no
			// character gives null here.
			Character character = IndexToCharacter(id);
			return character.IsLeader;
		}

		// 指定した位置のキャラクターが、敵かどうか？
		public bool IsEnemy(int id)
		{
			Character character = IndexToCharacter(id);
			return character.IsEnemy;
		}

		// 2キャラクター間の距離を計算します
		public float CalcCharactersDistance(int index1, int index2)
		{
			Character character1 = IndexToCharacter(index1);
			Character character2 = IndexToCharacter(index2);

			// A missing or destroyed character yields a distance of 0, the same value as two
			// characters standing on one spot.
			if (Character.IsNullOrDestroy(character1) || Character.IsNullOrDestroy(character2))
			{
				return 0.0f;
			}

			Vector3 length = character1.Position - character2.Position;

			return length.magnitude;
		}

		public GenderType GetGender(int id)
		{
			Character character = IndexToCharacter(id);

			// Falls back to male when the index resolves to no live character.
			if ( Character.IsNullOrDestroy( character ) == true ) {
				// 取得に失敗した場合の暫定処置。
				return GenderType.Male;
			}

			return character.GetGender();
		}

		// 武器のモーションカテゴリタイプを取得
		public int GetWeaponMotionCategoryType(int id)
		{
			Character character = IndexToCharacter(id);
			
			// Falls back to category 0 when the index resolves to no live character.
			if ( Character.IsNullOrDestroy( character ) == true ) {
				// 取得に失敗した場合の暫定処置。
				return 0;
			}

			return character.weaponMotionCategoryType;
		}

		// インデックスをキャラクターに変換
		public Character IndexToCharacter(int index)
		{
			// Stays null when neither flag bit is set or the masked index is at or past the list's
			// count. Example: 0x203 with two targets gives idx 3, fails the bounds check, and
			// returns null. Negative indices have the sign bit set and are not bounds-checked
			// here.
			Character character = null;

			if ((index & IDX_ATTACKER_FLG) != 0)
			{
				int idx = index & ~IDX_ATTACKER_FLG;
				if (idx < attackerIds.Count)
				{
					character = battle.GetCharacterById(attackerIds[idx]);
				}

			}
			else if ((index & IDX_TARGET_FLG) != 0)
			{
				int idx = index & ~IDX_TARGET_FLG;
				if (idx < targetIds.Count)
				{
					character = battle.GetCharacterById(targetIds[idx]);
				}
			}
			return character;
		}

		// エフェクト工程などで使われる攻撃者や対象の中心地点を計算する
		public Vector3 GetEffectArea(SkillEffectArea area)
		{
			// Returns the mean position of the chosen characters. Two targets at (0,0,0) and
			// (2,0,4) give (1,0,2). The divisor is the list count, and `battle.GetCharacterById`
			// is expected to return a live character for every id.
			Vector3 cp = Vector3.zero;
			int count = 0;

			switch(area)
			{
			case SkillEffectArea.Targets:
				for (int i = 0, e = targetIds.Count; i < e; i++)
				{
					Character character = battle.GetCharacterById(targetIds[i]);
					cp += character.Position;
				}
				count = targetIds.Count;
				break;
			case SkillEffectArea.Attackers:
				for (int i = 0, e = attackerIds.Count; i < e; i++)
				{
					Character character = battle.GetCharacterById(attackerIds[i]);
					cp += character.Position;
				}
				count = attackerIds.Count;
				break;
			// Averages every attacker and target together, so three targets and one attacker weigh
			// 3:1; it is not the midpoint of the two groups' centres.
			case SkillEffectArea.All:
				for (int i = 0, e = targetIds.Count; i < e; i++)
				{
					Character character = battle.GetCharacterById(targetIds[i]);
					cp += character.Position;
				}
				for (int i = 0, e = attackerIds.Count; i < e; i++)
				{
					Character character = battle.GetCharacterById(attackerIds[i]);
					cp += character.Position;
				}
				count = attackerIds.Count + targetIds.Count;
				break;
			default:
				// Any other area uses the encounter position, with a count of 1 so the division
				// returns it unchanged.
				cp = battle.encountPosition;
				count = 1;
				break;
			}

			return (cp / count);
		}

		// スキル開始時にCall
		public void StartSkill()
		{
			// The singleton is set only for the length of the Lua call, giving code reached from
			// the script access to this player, and is cleared right after. The same pattern wraps
			// every callback below.
			SkillScriptSingleton.instance = this;
			executeScript.script.ExecuteGlobalFunction("SkillOnStart");
			SkillScriptSingleton.instance = null;
		}
		
		// 到達時にCall
		public void ArriveAll()
		{
			SkillScriptSingleton.instance = this;
			executeScript.script.ExecuteGlobalFunction("SkillOnArriveAll");
			SkillScriptSingleton.instance = null;
		}

		// エフェクトが到達したらCall
		public void ArriveEffect(int effectNo, float time)
		{
			SkillScriptSingleton.instance = this;
			// Arguments go to the Lua function as (time, effectNo), the reverse of this method's
			// parameter order.
			executeScript.script.ExecuteGlobalFunction("SkillOnArriveEffect",time, effectNo);
			SkillScriptSingleton.instance = null;
		}

		// スキルが防御された場合にCall
		public void GuardSuccess()
		{
			SkillScriptSingleton.instance = this;
			// Runs in the shared guard script, not the skill's own script.
			guardExecuteScript.script.ExecuteGlobalFunction("SkillOnGuardSuccess");
			SkillScriptSingleton.instance = null;
		}

		// スキルが回避された場合にCall
		public void AvoidSuccess()
		{
			SkillScriptSingleton.instance = this;
			executeScript.script.ExecuteGlobalFunction("SkillOnAvoidSuccess");
			SkillScriptSingleton.instance = null;
		}

		// ダメージを受けた時にCall
		public void SufferDamage()
		{
			SkillScriptSingleton.instance = this;
			executeScript.script.ExecuteGlobalFunction("SkillOnSufferDamage");
			SkillScriptSingleton.instance = null;
		}

		/// <summary> 指定したグローバル座標をセットします </summary>
		public void SetGlobalPosition(
				SkillGlobalPosition type,	// Character/Target
				int id						// CharacterId/TargetId
			)
		{
			// Like every queueing method below, this only appends a command object; its effect
			// happens when `StackExecute` reaches it.
			skillScriptQueueList.Add(new SkillSetGlobalPositionCmd(this, type, id));
		}

		/// <summary> スキルスクリプトの実行時間を指定します。 </summary>
		public void PlayScriptTime(
				float waitTime	// 指定した時間待ちます（秒）
			)
		{
			skillScriptQueueList.Add(new SkillPlayScriptTimeCmd(this, waitTime));
		}

		/// <summary> マップのレンダリングフラグを設定します </summary>
		public void SetMapRenderFlag(
				float waitTime,		// 指定した時間待ちます（秒）
				bool renderFlag		// Trueだと描画する
			)
		{
			skillScriptQueueList.Add(new SkillSetMapRenderFlagCmd(this, waitTime, renderFlag));
		}

		/// <summary> 一撃必殺時のレンダリングフラグを設定します </summary>
		public void SetOneShotKillRenderFlag(
				float waitTime,			// 指定した時間待ちます（秒）
				bool oneShotKillFlag	// Trueだと描画する(プレイヤーが操作しているキャラクター以外見えなくなる)
			)
		{
			skillScriptQueueList.Add(new SkillSetOneShotKillRenderFlagCmd(this, waitTime, oneShotKillFlag));
		}

		/// <summary> キャラクターの位置を指定します </summary>
		public void CharacterSetPosition(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterIndex,			// キャラクターのインデックス
				Vector3 position			// 位置
			)
		{
			skillScriptQueueList.Add(new SkillCharacterSetPositionCmd(this, waitTime, characterIndex, position));
		}

		/// <summary> キャラクターの位置を別のキャラクターのボーンに追従する </summary>
		public void CharacterSetPositionForCharaBone(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterIndex,			// キャラクターのインデックス
				int targetIndex,			// 対象となる敵キャラのインデックス
				SkillBoneId boneID,			// ボーンID
				Vector3 offset				// ボーンからのオフセット位置
			)
		{
			skillScriptQueueList.Add(new SkillCharacterSetPositionForCharaBoneCmd(this, waitTime, characterIndex, targetIndex, boneID, offset));
		}

		/// <summary> キャラクターの向きを指定します </summary>
		public void CharacterSetRotation(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterIndex,			// キャラクターのインデックス
				float rotationY				// 回転角度
			)
		{
			skillScriptQueueList.Add(new SkillCharacterSetRotationCmd(this, waitTime, characterIndex, rotationY));
		}

		/// <summary> キャラクターの位置を攻撃に適した近い距離に移動します </summary>
		public void CharacterMoveNearAttackPosition(
				float waitTime,				// 指定した時間待ちます（秒）
				int attackerIndex,			// キャラクターのインデックス
				int targetIndex				// 対象キャラクターのインデックス
			)
		{
			skillScriptQueueList.Add(new SkillCharacterMoveNearAttackPositionCmd(this, waitTime, attackerIndex, targetIndex));
		}

		/// <summary> キャラクターの位置を攻撃に適した遠い距離に移動します </summary>
		public void CharacterMoveFarAttackPosition(
				float waitTime,				// 指定した時間待ちます（秒）
				int attackerIndex,			// キャラクターのインデックス
				int targetIndex				// 対象キャラクターのインデックス
			)
		{
			skillScriptQueueList.Add(new SkillCharacterMoveFarAttackPositionCmd(this, waitTime, attackerIndex, targetIndex));
		}

		/// <summary> キャラクターを上下に移動させます </summary>
		public void CharacterMoveYAxisDirection(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterID,			// キャラクターのインデックス
				float procTime,				// 処理時間
				float initialVelecity,		// 初速
				float accelerator,			// 加速度
				bool gravityFlag			// 重力の影響を受ける/受けない
			)
		{
			skillScriptQueueList.Add(new SkillCharacterMoveYAxisDirectionCmd(
				this,
				waitTime,
				characterID,
				procTime,
				initialVelecity,
				accelerator,
				gravityFlag));
		}

		/// <summary> キャラクターを前後に移動させます </summary>
		public void CharacterMoveZAxisDirection(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterID,			// キャラクターのインデックス
				float procTime,				// 処理時間
				float angle,				// Y軸回転角度
				float initialVelecity,		// 初速
				float accelerator			// 加速度
			)
		{
			skillScriptQueueList.Add(new SkillCharacterMoveZAxisDirectionCmd(
				this,
				waitTime,
				characterID,
				procTime,
				angle,
				initialVelecity,
				accelerator));
		}

		/// <summary> キャラクターの位置を攻撃を避けるためにバックステップします </summary>
		public void CharacterStartBackStep(
				float waitTime,				// 指定した時間待ちます（秒）
				int attackerIndex			// キャラクターのインデックス
			)
		{
			skillScriptQueueList.Add(new SkillCharacterStartBackStepCmd(this, waitTime, attackerIndex));
		}

		/// <summary> キャラクターが指定した座標を向く </summary>
		public void CharacterLookAtGlobalPosition(
				float waitTime,				// 指定した時間待ちます（秒）
				int targetIndex,			// キャラクターのインデックス
				float angle					// 回転角度
			)
		{
			skillScriptQueueList.Add(new SkillCharacterLookAtGlobalPositionCmd(this, waitTime, targetIndex, angle));
		}

		/// <summary> 指定したキャラクターにダメージを受けさせます。 </summary>
		public void CharacterPlayDamage(
				float waitTime,			// 指定した時間待ちます（秒）
				int targetIndex			// キャラクターのインデックス
			)
		{
			skillScriptQueueList.Add(new SkillCharacterPlayDamageCmd(this, waitTime, targetIndex));
		}

		/// <summary> 指定したキャラクターにダメージを受けさせます（エフェクトをインデックスで選択）。 </summary>
		public void CharacterPlayDamageByIndex(
				float waitTime,			// 指定した時間待ちます（秒）
				int targetIndex,		// キャラクターのインデックス
				int effectIndex			// エフェクトのインデックス
			)
		{
			// The damage variants build the same command type and then set optional fields. Fields
			// left unset keep whatever defaults the command class gives them.
			SkillCharacterPlayDamageCmd damagecmd = new SkillCharacterPlayDamageCmd(this, waitTime, targetIndex);
			damagecmd.effectIndex = effectIndex;
			skillScriptQueueList.Add(damagecmd);
		}

		/// <summary> キャラクターが攻撃している最中、連続ダメージを受けているとき、指定したキャラクターにダメージ表示を受けさせます。 </summary>
		public void CharacterPlayDamageContinuous(
				float waitTime,			// 指定した時間待ちます（秒）
				int targetIndex,		// キャラクターのインデックス
				int continuous	// 表示する連撃数
			)
		{
			SkillCharacterPlayDamageCmd damagecmd = new SkillCharacterPlayDamageCmd(this, waitTime, targetIndex);
			// Sets only the hit count, so the effect index keeps the command's default.
			damagecmd.continuous = continuous;
			skillScriptQueueList.Add(damagecmd);
		}
		/// <summary> キャラクターが攻撃している最中、連続ダメージを受けているとき、指定したキャラクターにダメージ表示を受けさせます(エフェクトをインデックスで選択)。 </summary>
		public void CharacterPlayDamageContinuousByIndex(
				float waitTime,			// 指定した時間待ちます（秒）
				int targetIndex,		// キャラクターのインデックス
				int continuous,			// 表示する連撃数
				int effectIndex			// ダメージエフェクトのインデックス
			)
		{
			SkillCharacterPlayDamageCmd damagecmd = new SkillCharacterPlayDamageCmd(this, waitTime, targetIndex);
			damagecmd.continuous = continuous;
			damagecmd.effectIndex = effectIndex;
			skillScriptQueueList.Add(damagecmd);
		}
		
		/// <summary> 指定したキャラのモーションの再生を指定します。 </summary>
		public void CharacterPlayMotion(
				float waitTime,				// 指定した時間待ちます（秒）
				int targetIndex,			// キャラクターのインデックス
				SkillMotionState motionID,	// モーションID
				int groupID					// モーショングループ
			)
		{
			skillScriptQueueList.Add(new SkillCharacterPlayMotionCmd(this, waitTime, targetIndex, motionID, groupID));
		}
		
		/// <summary> 指定したキャラの現在再生中のモーションに、別のモーションを被せて再生を指定を行います。 </summary>
		public void CharacterOverrideMotion(
				float waitTime,				// 指定した時間待ちます（秒）
				int targetIndex,			// キャラクターのインデックス
				SkillMotionState motionID,	// モーションID
				int groupID					// モーショングループ
			)
		{
			skillScriptQueueList.Add(new SkillCharacterOverrideMotionCmd(this, waitTime, targetIndex, motionID, groupID));
		}
		
		/// <summary> キャラクターのレンダリングフラグを設定します </summary>
		public void CharacterSetRenderFlag(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterIndex,			// キャラクターのインデックス
				bool renderFlag				// Trueだと描画する
			)
		{
			skillScriptQueueList.Add(new SkillCharacterSetRenderFlagCmd(this, waitTime, characterIndex, renderFlag));
		}

		/// <summary> キャラクターのOneShotKillフラグを設定します </summary>
		public void CharacterSetOneShotKillFlag(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterIndex,			// キャラクターのインデックス
				bool oneShotKillFlag		// Trueだと描画する(プレイヤーが操作しているキャラクター以外見えなくなる)
			)
		{
			skillScriptQueueList.Add(new SkillCharacterSetOneShotKillFlagCmd(this, waitTime, characterIndex, oneShotKillFlag));
		}

		/// <summary> キャラクターに武器装備を指定します </summary>
		public void CharacterAttachWeapon(
				float waitTime,			// 指定した時間待ちます（秒）
				int characterIndex,		// キャラクターのインデックス
				int weaponIndex,		// キャラクターが装備する武器のインデックス
				bool attach				// 装備させたい場合は、true、削除する場合はfalse
			)
		{
			skillScriptQueueList.Add(new SkillCharacterAttachWeaponCmd(this, waitTime, characterIndex, weaponIndex, attach));
		}

		/// <summary> キャラクターの指定したボーンに、武器が追従する </summary>
		public void CharacterWeaponForCharaBoneTrace(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterIndex,			// キャラクターのインデックス
				SkillBoneId characterBoneId, // 追従先のボーン
				SkillBoneId weaponBoneId	 // 追従させるボーン
			)
		{
			skillScriptQueueList.Add(new SkillCharacterWeaponForCharaBoneTraceCmd(this, waitTime, characterIndex, characterBoneId, weaponBoneId));
		}
		
		/// <summary> キャラクターが指定する武器の追従をやめてデタッチする </summary>
		public void CharacterWeaponForCharaBoneDetrace(
				float waitTime,				// 指定した時間待ちます（秒）
				int characterIndex,			// キャラクターのインデックス
				SkillBoneId weaponBoneId	 // 追従させるボーン
			)
		{
			skillScriptQueueList.Add(new SkillCharacterWeaponForCharaBoneDetraceCmd(this, waitTime, characterIndex, weaponBoneId));
		}

		/// <summary> エフェクト再生してキャラのボーンに追従 </summary>
		public void EffectPlayForCharaBone(
				float waitTime, 			// 指定した時間待ちます（秒）
				string effectName, 			// エフェクト名
				int targetIndex, 			// キャラクターのインデックス
				SkillBoneId boneID, 		// ボーンID
				Vector3 offset,				// 再生するボーンに対してオフセット分位置を Vector3 でずらせます
				int effectNo				// 任意で設定できるエフェクト番号(-1は自動停止)
			)
		{
			Quaternion quaternion;
			// The pending rotation and scale are read and reset when the command is queued, not
			// when it runs. A rotation set after this call applies to the next effect-play method
			// instead.
			GetEffectRotation(out quaternion);
			
			Vector3 vector;
			GetEffectScale(out vector);

			skillScriptQueueList.Add(new SkillEffectPlayForCharaBoneCmd(this,
				waitTime, 
				effectName, 
				targetIndex, 
				boneID, 
				offset,
				quaternion,
				vector,
				effectNo));
		}

		/// <summary> エフェクト再生してキャラのボーンに追従（Lateupdater専用） </summary>
		public void EffectPlayForCharaBoneTrace(
				float waitTime, 			// 指定した時間待ちます（秒）
				string effectName, 			// エフェクト名
				int targetIndex, 			// キャラクターのインデックス
				SkillBoneId boneID, 		// ボーンID
				Vector3 offset,				// 再生するボーンに対してオフセット分位置を Vector3 でずらせます
				int effectNo				// 任意で設定できるエフェクト番号(-1は自動停止)
			)
		{
			Quaternion quaternion;
			// Consumes the one-shot rotation and scale exactly as the non-tracing variant does.
			GetEffectRotation(out quaternion);
			
			Vector3 vector;
			GetEffectScale(out vector);

			skillScriptQueueList.Add(new SkillEffectPlayForCharaBoneTraceCmd(this, 
				waitTime, 
				effectName, 
				targetIndex, 
				boneID, 
				offset, 
				quaternion,
				vector,
				effectNo));
		}

		/// <summary> エフェクト再生してキャラのボーンに追従（Lateupdater専用）(ボーンを名前で検索) </summary>
		public void EffectPlayForCharaBoneTraceByName(
				float waitTime, 			// 指定した時間待ちます（秒）
				string effectName, 			// エフェクト名
				int targetIndex, 			// キャラクターのインデックス
				string boneName, 			// ボーン名
				Vector3 offset,				// 再生するボーンに対してオフセット分位置を Vector3 でずらせます
				int effectNo				// 任意で設定できるエフェクト番号(-1は自動停止)
			)
		{
			Quaternion quaternion;
			// Consumes the one-shot rotation and scale here as well; only the bone is found by
			// name instead of by id.
			GetEffectRotation(out quaternion);
			
			Vector3 vector;
			GetEffectScale(out vector);

			skillScriptQueueList.Add(new SkillEffectPlayForCharaBoneTraceByNameCmd(this, 
				waitTime, 
				effectName, 
				targetIndex, 
				boneName, 
				offset, 
				quaternion,
				vector,
				effectNo));
		}

		/// <summary> エフェクト再生して場所を指定 </summary>
		public void EffectPlayForPresetPosition(
				float waitTime, 			// 指定した時間待ちます（秒）
				string effectName, 			// エフェクト名
				SkillEffectArea positionID,	// 座標IDを指定
				int effectNo				// 任意で設定できるエフェクト番号(-1は自動停止)
			)
		{
			Quaternion quaternion;
			// Consumes the one-shot rotation and scale; the position is chosen by `positionID`.
			GetEffectRotation(out quaternion);
			Vector3 vector;
			GetEffectScale(out vector);
			skillScriptQueueList.Add(new SkillEffectPlayForPresetPositionCmd(this, 
				waitTime, 
				effectName, 
				positionID, 
				quaternion,
				vector,
				effectNo));
		}

		/// <summary> エフェクト再生して全体座標を指定 </summary>
		public void EffectPlayForGlobalPosition(
				float waitTime, 			// 指定した時間待ちます（秒）
				string effectName, 			// エフェクト名
				int effectNo				// 任意で設定できるエフェクト番号(-1は自動停止)
			)
		{
			Quaternion quaternion;
			// Consumes the one-shot rotation and scale; this command is given no position
			// argument.
			GetEffectRotation(out quaternion);
			Vector3 vector;
			GetEffectScale(out vector);

			skillScriptQueueList.Add(new SkillEffectPlayForGlobalPositionCmd(this, 
				waitTime, 
				effectName, 
				quaternion,
				vector,
				effectNo));
		}

		/// <summary> エフェクトをキャラのボーンに移動する </summary>
		public void EffectMoveForCharaBone(
				float waitTime, 			// 指定した時間待ちます（秒）
				int effectNo,				// エフェクトインデックス
				int targetIndex, 			// キャラクターのインデックス
				SkillBoneId boneID, 		// ボーンID
				Vector3 offset,				// 再生するボーンに対してオフセット分位置を Vector3 でずらせます
				float speed					// エフェクトが移動する速度
			)
		{
			// Move commands do not read or reset the pending rotation or scale, so those still
			// wait for the next effect-play method.
			skillScriptQueueList.Add(new SkillEffectMoveForCharaBoneCmd(this, 
				waitTime, 
				effectNo, 
				targetIndex, 
				boneID, 
				offset, 
				speed));
		}

		/// <summary> エフェクトを指定した場所に移動する </summary>
		public void EffectMoveForPresetPosition(
				float waitTime, 			// 指定した時間待ちます（秒）
				int effectNo,				// エフェクトインデックス
				SkillEffectArea positionID,	// 座標IDを指定
				float speed					// エフェクトが移動する速度
			)
		{
			skillScriptQueueList.Add(new SkillEffectMoveForPresetPositionCmd(this, 
				waitTime, 
				effectNo, 
				positionID, 
				speed));
		}
		
		/// <summary> エフェクト再生を終了 </summary>
		public void EffectEnd(
				float waitTime, 			// 指定した時間待ちます（秒）
				int effectNo				// 任意で設定できるエフェクト番号
			)
		{
			// Takes a numbered effect only, so effects started with -1 are not reachable through
			// this command.
			skillScriptQueueList.Add(new SkillEffectEndCmd(this, waitTime, effectNo));
		}

		/// <summary> カメラの位置を指定 </summary>
		public void CameraSetPosition(
				float delay,				// 指定した時間待ちます（秒）
				int posId,					// 位置のPatchID
				SkillBoneId posBoneId,		// 位置のボーンID
				Vector3 pos,				// 位置の追加オフセット座標
				int lookId,					// 注視点のPatchID
				SkillBoneId lookBoneId,		// 注視点のボーンID
				Vector3 look				// 注視点の追加オフセット座標
			)
		{
			// Position and look target are each given as a PatchID, a bone and an extra offset.
			skillScriptQueueList.Add(new SkillCameraSetPositionCmd(this, delay, posId, posBoneId, pos, lookId, lookBoneId, look));
		}

		/// <summary> カメラの位置を引き継ぐ </summary>
		public void CameraSetInheritPosition(
				float delay					// 指定した時間待ちます（秒）
			)
		{
			skillScriptQueueList.Add(new SkillCameraSetInheritPositionCmd(this, delay));
		}

		/// <summary> カメラの位置を移動 </summary>
		public void CameraMoveTo(
				float delay,				// 指定した時間待ちます（秒）
				int posId,					// 移動先の位置のPatchID
				SkillBoneId posBoneId,		// 移動先の位置のボーンID
				Vector3 pos,				// 移動先の位置の追加オフセット座標
				int lookId,					// 移動先の注視点のPatchID
				SkillBoneId lookBoneId,		// 移動先の注視点のボーンID
				Vector3 look,				// 移動先の注視点の追加オフセット座標
				float duration,				// 補間時間
				EaseType type				// 補間方法
				)
		{
			// Same position and look description as `CameraSetPosition`, plus a duration and
			// easing type.
			skillScriptQueueList.Add(new SkillCameraMoveToCmd(
				this, 
				delay,
				posId,
				posBoneId,
				pos,
				lookId,
				lookBoneId,
				look,
				duration,
				type));
		}
		
		/// <summary> そのままの状態で注視点だけ追従する </summary>
		public void CameraMoveToFollow(
				float delay,				// 指定した時間待ちます（秒）
				int posId,					// 移動先の位置のPatchID
				Vector3 pos,				// 移動先の位置の追加オフセット座標
				int lookId,					// 移動先の注視点のPatchID
				Vector3 look,				// 移動先の注視点の追加オフセット座標
				float duration,				// 補間時間
				EaseType type				// 補間方法
				)
		{
			// Takes no bone ids, unlike `CameraMoveTo`.
			skillScriptQueueList.Add(new SkillCameraMoveToFollowCmd(
				this,
				delay,
				posId,
				pos,
				lookId,
				look,
				duration,
				type));
		}

		/// <summary> そのままの状態で注視点だけ追従したまま固定する </summary>
		public void CameraMoveToFollowAndMaintain(
				float delay,				// 指定した時間待ちます（秒）
				int posId,					// 移動先の位置のPatchID
				Vector3 pos,				// 移動先の位置の追加オフセット座標
				int lookId,					// 移動先の注視点のPatchID
				Vector3 look,				// 移動先の注視点の追加オフセット座標
				float duration,				// 補間時間
				EaseType type				// 補間方法
				)
		{
			skillScriptQueueList.Add(new SkillCameraMoveToFollowAndMaintainCmd(
				this,
				delay,
				posId,
				pos,
				lookId,
				look,
				duration,
				type));
		}

		/// <summary> カメラを通常状態に切り替えます </summary>
		public void CameraToNormal(
				float delay,				// 指定した時間待ちます（秒）
				bool flag					// true:on false:off
			)
		{
			skillScriptQueueList.Add(new SkillCameraToNormalCmd(
				this,
				delay,
				flag));
		}

		/// <summary> カメラをシェイクさせる </summary>
		public void CameraPlayShake(
				float delay,				// 指定した時間待ちます（秒）
				float dur,					// シェイクしている時間（秒）
				float ampX,					// X軸の揺れの強さ
				float freX,					// X軸の揺れの振動係数
				float ampY,					// Y軸の揺れの強さ
				float freY,					// Y軸の揺れの振動係数
				bool repeat,				// ループするか
				bool decay					// 減衰するか
				)
		{
			skillScriptQueueList.Add(new SkillCameraPlayShakeCmd(
				this,
				delay,
				dur,
				ampX,
				freX,
				ampY,
				freY,
				repeat,
				decay));
		}

		/// <summary> SEを再生 </summary>
		public void PlaySE(
				float waitTime,					// 指定した時間待ちます（秒）
				int seID,						// SEのID
				int soundNo						// SEインデックス（任意でつけられる/ループSEを止める時に使う）
			)
		{
			// Queues playback. The direct `PlaySE(int, int)` overload above starts the sound
			// immediately and records the track under `soundNo`.
			skillScriptQueueList.Add(new SkillPlaySECmd(this, waitTime, seID, soundNo));
		}

		/// <summary> SEを停止 </summary>
		public void StopSE(
				float waitTime,					// 指定した時間待ちます（秒）
				int soundNo						// SEインデックス
			)
		{
			// Queues a stop. The direct `StopSE(int)` overload above acts immediately on the first
			// track recorded under `soundNo`.
			skillScriptQueueList.Add(new SkillStopSECmd(this, waitTime, soundNo));
		}
		
		/// <summary> 背景色を変更 </summary>
		public void ImageColorTo(
				float waitTime,					// 指定した時間待ちます（秒）
				float duration,					// フェード時間
				Color to,						// 背景色
				int imageNo						// 適用するイメージ番号
			)
		{
			skillScriptQueueList.Add(new SkillImageColorToCmd(this,
				waitTime,
				duration,
				to,
				imageNo));
		}

		//-- キャラクターのLateUpdater追従のやつ --//
		public void AddCharacterTrace(int characterIndex, SkillBoneId weaponBoneId, Character character, Transform target, Transform parent)
		{
			// Each call makes a new updater even for a pair already traced, so duplicates are
			// possible. `RemoveCharacterTrace` removes only one of them per call.
			SkillCharacterConstraintsUpdater updater = new SkillCharacterConstraintsUpdater(characterIndex, weaponBoneId, character,target, parent);
			characterTraceList.Add(updater);

			// Registration makes `GameMain` drive the updater every late update until it is
			// unregistered by one of the removal methods.
			GameMain.Instance.AddBehaviourLateUpdateable(updater);
		}

		public void RemoveCharacterTrace(int characterIndex, SkillBoneId weaponBoneId )
		{
			// Only the first updater matching both the character index and the bone is removed.
			// The loop breaks right after `RemoveAt`, so the cached count never runs past the
			// shortened list.
			for (int i = 0, e= characterTraceList.Count; i < e; i++)
			{
				SkillCharacterConstraintsUpdater updater = characterTraceList[i];
				if (updater.characterIndex == characterIndex && updater.weaponBoneId == weaponBoneId)
				{
					characterTraceList.RemoveAt(i);
					// Unregistering as well as removing from the list is needed, or `GameMain`
					// would keep updating the updater after it is forgotten here.
					GameMain.Instance.RemoveBehaviourLateUpdateable(updater);
					break;
				}
			}
		}

		// エフェクト削除
		private void EffectRemove()
		{
			// Destroys every numbered effect, duplicates included, then empties the list. Effects
			// given to the controller with -1 are not touched.
			for (int i = effectList.Count - 1; i >= 0; i--)
			{
				IEffect ef = effectList[i].Value;
				EffectManager.DestroyEffect(ef);
			}
			effectList.Clear();
		}

		private void RemoveAllCharacterTrace()
		{
			// Unregisters every updater from `GameMain` before dropping the list, mirroring
			// `AddCharacterTrace`.
			for (int i = 0, e = characterTraceList.Count; i < e; i++)
			{
				SkillCharacterConstraintsUpdater updater = characterTraceList[i];
				GameMain.Instance.RemoveBehaviourLateUpdateable(updater);
			}
			characterTraceList.Clear();
		}

		/// <summary>
		/// Read-and-reset: returns the pending rotation and restores identity so the setting lasts
		/// for one effect.
		/// </summary>
		private void GetEffectRotation(out Quaternion q)
		{
			q = effectRotation;
			effectRotation = Quaternion.identity;
		}

		/// <summary>
		/// Read-and-reset for scale, restoring (1,1,1).
		/// </summary>
		private void GetEffectScale(out Vector3 s)
		{
			s = effectScale;
			effectScale = Vector3.one;
		}
	}

	/// <summary>
	/// Pairs a loaded text resource with the `LuaScript` built from it. `state` goes from None to
	/// Ready or Failed when `OnLoad` runs.
	/// </summary>
	public class SkillScriptResource
	{
		public enum StateId
		{
			None,
			Failed,
			Ready,
		}

		public		IResource		resource;
		public		LuaScript		script;
		/// <summary>
		/// Remains None until `OnLoad` runs, so callers polling readiness see neither Ready nor
		/// Failed before then.
		/// </summary>
		public		StateId			state = StateId.None;

		/// <summary>
		/// Load-completion callback. On success it builds the interpreter and registers the camera
		/// commands, then the skill commands, before executing the resource text. That order lets
		/// the script's top-level code call them. It reads the text from the `resource` field,
		/// which must already be assigned; any non-success code just marks the resource Failed.
		/// </summary>
		public void OnLoad(object param, Object res, Result result)
		{
			if (result.GetCode() == ResultCode.Success)
			{
				script = new LuaScript();
				script.Create();
				script.SetRegister(CameraScriptCommands.Commands);
				script.SetRegister(SkillScriptCommands.Commands);
				script.ExecuteString(resource.GetResource());
				state = StateId.Ready;
			}
			else
			{
				state = StateId.Failed;
			}
		}

		/// <summary>
		/// Destroys the interpreter only if one was created (a Failed load has none), then unloads
		/// the resource right away and drops both references.
		/// </summary>
		public void Destroy()
		{
			if (script != null)
			{
				script.Destroy();
				script = null;
			}

			ResourceManager.UnloadImmidiate(resource);
			resource = null;
		}
	}
}
