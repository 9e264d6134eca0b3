// Stands in for the missing BattleMain: the battle scene run from the field (FieldMain state Battle); holds the fighters taken from the
// server's battle events, the current (player's) fighter, the encounter point and the result the field reads afterwards.
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The expected call order is as follows. Start runs once and Update runs every frame. The
	/// OnRecv methods, Finish and character add or remove run as server events arrive. IsFinished
	/// is polled until true, and then GetResult and Destroy are called.
	/// </summary>
	public class BattleMain
	{
		private const float BattleFieldSize = 8.0f;	// 遭遇地点からの戦闘範囲 (半径)

		private FieldMain _field;
		private BattleResource _battleResource;
		private List<Character> _characters = new List<Character>();
		/// <summary>
		/// Set to the field leader's NetworkId at Start, and stays 0 when Start found no leader.
		/// </summary>
		private int _currentCharacterId;
		private int _enemyPartyId;
		private float _allStopTime;				// スキル演出中など全員停止している残り時間
		private bool _finished;
		private BattleResult _result;
		private int[] _skillIds;
		private UIBattleDamageList _damageList;	// ダメージ数値などのポップアップ (戦闘画面ができたら)
		// 届いた行動の演出待ち: 行動、そのスキルの演出スクリプト (無ければ null)、攻撃者と狙い
		private List<(ActionData action, SkillScriptPlayer script, Character attacker, Character target)> _actions = new List<(ActionData, SkillScriptPlayer, Character, Character)>();
		/// <summary>
		/// Reset when the head action's script begins, and advanced by frame time while it runs.
		/// </summary>
		private float _scriptTime;				// 演出中のスクリプトが始まってからの秒数

		/// <summary>
		/// Both encounter positions are set to the leader's position at Start.
		/// </summary>
		public Vector3 encountPosition;
		public Vector3 encountPlayerPosition;
		public BattleTutorialContext tutorialContext;
		public EncountInfo encountInfo;
		public SkillScriptCache skillScriptCache = new SkillScriptCache();
		public BattleEffectController effectController = new BattleEffectController();
		public BattleSoundCache soundCache = new BattleSoundCache();
		public UIBattle uiBattle;
		public BattleRegulationFlag regulation;
		public FieldMain field { get { return _field; } }

		public void Start(FieldMain field, int enemyPartyId, int tutorialId, EncountInfo encountInfo, BattleResource battleResource)
		{
			_field = field;
			_enemyPartyId = enemyPartyId;
			this.encountInfo = encountInfo;
			_battleResource = battleResource;
			_finished = false;
			// Until Finish runs, GetResult reports None with no enemy IDs.
			_result = new BattleResult { resultType = BattleResultType.None, enemyIds = new int[0] };
			Character leader = field.GetLeaderCharacter();
			if (leader != null)
			{
				_currentCharacterId = leader.NetworkId;
				encountPlayerPosition = leader.Position;
				encountPosition = leader.Position;
				AddCharacter(leader);
			}
			// スキルパネルのエフェクトを読み、入場をサーバーへ知らせる (戦闘画面は読み終えてから出す)
			if (battleResource.uiSkillDecideEffectResource == null)
			{
				// Runs only while the decide effect handle is unset, so a BattleResource reused by
				// a later battle keeps the handles it already holds.
				battleResource.uiSkillDecideEffectResource = ResourceManager.Load("effects/ui_battle_skill_decide");
				battleResource.uiSkillVanishingEffectResource = ResourceManager.Load("effects/ui_battle_skill_vanishing");
				battleResource.uiAvoidDefenseEffectResource = ResourceManager.Load("effects/ui_battle_avoid_defense");
				battleResource.uiChangeComboEffectResource = ResourceManager.Load("effects/ui_battle_change_combo");
				battleResource.uiSkillCriticalDecideEffectResource = ResourceManager.Load("effects/ui_battle_skill_critical_decide");
				battleResource.uiSkillCooldownEffectResource = ResourceManager.Load("effects/ui_battle_skill_cooldown");
				battleResource.uiSkillChargeEffectResource = ResourceManager.Load("effects/ui_battle_skill_charge");
				battleResource.uiSkillUsingEffectResource = ResourceManager.Load("effects/ui_battle_skill_using");
			}
			field.fieldContext.sendBuffer.SendEnterBattleAck();
		}

		// 入場 (EnterBattleEvent) で届いた使えるスキル: 戦闘画面ができたらパネルに並べる
		public void SetSkills(int[] skillIds)
		{
			_skillIds = skillIds;
		}

		/// <summary>
		/// Builds the battle screen once the effects are ready. It makes one skill panel per
		/// received skill ID, up to the number of panels, each left READY and checked for pushing.
		/// Then it links every participant to the damage popups and shows enemy statuses, because
		/// characters added before the screen existed got a null damage list and no status.
		/// </summary>
		private void CreateUI()
		{
			uiBattle = new UIBattle(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D), _battleResource);
			UIGlobal.uiManager.instantiateAndAdd(uiBattle);
			_damageList = new UIBattleDamageList(16, uiBattle, UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D));
			UIBattleSkillPanel[] panels = uiBattle.uiControlPanel.uiSkillPanel;
			for (int i = 0; i < panels.Length && _skillIds != null && i < _skillIds.Length; i++)
			{
				SkillData skill = _field.masterDatas.masterSkillData.GetById(_skillIds[i]);
				panels[i].eachBattleInit();
				panels[i].setSkillData(this, new BattleSkillData(_skillIds[i], skill), _field.saveData);
				panels[i].setPanelStep(UIBattleSkillPanel.SKILLPANEL_STEP.READY);
				panels[i].checkEnablePush(this);
				// スキルの演出スクリプトは先に読み始める (使ったときに読めていれば演出する)
				new SkillScriptPlayer(this).LoadScript(skillScriptCache, skill.effectScriptName);
			}
			for (int i = 0; i < _characters.Count; i++)
			{
				_characters[i].battleContext.popupReserveList.uiDamageList = _damageList;
				ShowEnemyStatus(_characters[i]);
			}
			// 逃走パネル: そのスキルは逃走コマンド (逃走できない戦闘では押せない)
			UIBattleEscapePanel escape = uiBattle.uiControlPanel.uiEscapePanel;
			escape.setSkill(new BattleSkillData(SkillConstant.SKILL_COMMAND_ESCAPE, null));
			escape.setEnableEscapeMode((regulation & BattleRegulationFlag.EscapeDisabled) == 0);
			escape.setPosition(0, 0);
			escape.startOpenAnimation();
		}

		// 敵の頭上ステータス (名前と体力): 空いている枠に付け、上に横並びにする
		private void ShowEnemyStatus(Character character)
		{
			// Uses the first slot that is empty (ID 0) or already shows this character. It shows
			// nothing when other characters take every slot.
			if (uiBattle == null || Character.IsNullOrDestroy(character) || !character.IsEnemy) return;
			UIBattleCharacterStatus[] statuses = uiBattle.uiEnemyStatusOnHead;
			for (int i = 0; i < statuses.Length; i++)
			{
				if (statuses[i].getCharacterId() != 0 && statuses[i].getCharacterId() != character.NetworkId) continue;
				// Slots are spread evenly across the canvas: with 3 slots on a 1200-wide canvas,
				// slots 0, 1 and 2 sit at x = 300, 600 and 900.
				statuses[i].setPosition(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D).getWidth() * (i + 1) / (statuses.Length + 1), UIBattleCharacterStatus.Height * 3);
				statuses[i].setCharacter(character);
				statuses[i].resume();
				return;
			}
		}

		/// <summary>
		/// Each frame, this counts down the all-stop time and updates every live participant and
		/// the effects. It then presents queued actions, builds the screen once its effects are
		/// ready, and reads escape and skill panel presses. Input handling is skipped until the
		/// screen exists and after Finish.
		/// </summary>
		public void Update()
		{
			if (_allStopTime > 0f)
			{
				_allStopTime = Mathf.Max(0f, _allStopTime - Time.deltaTime);
			}
			for (int i = 0; i < _characters.Count; i++)
			{
				if (!Character.IsNullOrDestroy(_characters[i]))
				{
					_characters[i].battleContext.Update(Time.deltaTime);
				}
			}
			effectController.Update();
			// 届いた行動を順に演出する: スクリプトのあるものはそのコマンドが終わるまで (その間攻撃者はスクリプトで動く)、無いものはダメージの表示だけ
			while (_actions.Count > 0)
			{
				// All actions without a script are drained in the same frame. A running script
				// ends the loop with break, so every later action waits behind it.
				var show = _actions[0];
				if (show.script != null)
				{
					// The attacker's skillScriptExecute flag marks the first frame of this action:
					// the attacker gets its target and the script clock starts from zero.
					if (!show.attacker.skillScriptExecute)
					{
						show.attacker.skillScriptExecute = true;
						show.attacker.battleContext.SetActionTarget(show.target);
						_scriptTime = 0f;
					}
					_scriptTime += Time.deltaTime;
					// True keeps the action at the head for the next frame.
					if (show.script.StackExecute(show.action, _scriptTime)) break;
					show.attacker.skillScriptExecute = false;
					show.script.EndBattleAction();
					show.script.Destroy();
				}
				else
				{
					ShowDamage(show.action);
				}
				// 操作キャラの行動の演出が済んだ: 使ったパネルは置き換えを待ち、置き換えの無いものはまた選べる
				UIBattleSkillPanel used = show.attacker != null && show.attacker.NetworkId == _currentCharacterId ? UsingPanel(show.action.actionId) : null;
				if (used != null)
				{
					used.finishUsingSkillAnimation();
					used.cancelUsingSkillAnimation();
				}
				_actions.RemoveAt(0);
			}
			// The uiBattle null check makes this run once. Start has already requested both
			// effects.
			if (uiBattle == null && _battleResource.uiSkillUsingEffectResource.IsReady() && _battleResource.uiSkillDecideEffectResource.IsReady())
			{
				CreateUI();
			}
			if (uiBattle == null || _finished) return;
			// 逃走パネルが押されたらそのスキル (逃走コマンド) を送る: サーバーが戦闘を終える
			UIBattleEscapePanel escape = uiBattle.uiControlPanel.uiEscapePanel;
			if (escape.getPushedFlag())
			{
				// The escape skill's ID is sent as the skill, with target 0.
				_field.fieldContext.sendBuffer.SendBattleSelect(_currentCharacterId, escape.getSkill().uniqueId, 0, 0, 0, false, false);
				escape.startCloseAnimation();
			}
			// 押されたパネルのスキルを狙いの敵へ使う (結果はサーバーの行動イベントで届く)
			UIBattleSkillPanel[] panels = uiBattle.uiControlPanel.uiSkillPanel;
			for (int i = 0; i < panels.Length; i++)
			{
				// Every panel gets its per-frame update, pushed or not, before the push is
				// checked.
				panels[i].calledEveryFrame(this, _field.masterDatas, _field.saveData, _field.userData);
				if (!panels[i].getPushedFlag() || panels[i].getSkillId() == 0) continue;
				panels[i].setDecidedFlag(false);
				// 使用中 (詠唱から置き換えまで) のパネルは押されても使わない
				if (panels[i].getPanelStep() != UIBattleSkillPanel.SKILLPANEL_STEP.SELECTABLE) continue;
				Character current = GetCurrentCharacter();
				// Re-targets first so that a fallen target is replaced. With no living opponent
				// the target is null and the press does nothing further.
				InitTarget();
				Character target = current == null ? null : current.battleContext.GetLookAtTarget();
				if (target == null) continue;
				// 戦闘カメラは操作キャラから狙いの敵を見る (スキルの演出が終わるとこのカメラに戻る)
				CameraManager.SetBattleCameraTarget(current, target);
				_field.fieldContext.sendBuffer.SendBattleSelect(current.NetworkId, panels[i].getSkillId(), target.NetworkId, 0, 0, false, false);
				// Moves the panel out of SELECTABLE, so the check above ignores further presses
				// while the skill is in use.
				panels[i].changeStepUsing();
			}
		}

		// 行動 (ActionEvent): 対象ごとのダメージを体力から引き、演出を順番待ちに積む。スキルの演出スクリプトは届いたときに
		// 始める (そのコマンドはこのとき戦闘にいる攻撃者と対象を取る。進めるのは順番が来てから)
		public void OnRecvAction(ActionEvent packet)
		{
			// Damage is applied when the action arrives, before it is presented. Hit points and
			// isDead therefore already hold the outcome while the animation is still queued.
			var action = new ActionData();
			action.FromPacket(packet);
			var targetIds = new List<int>();
			for (int i = 0; i < action.results.Length; i++)
			{
				Character target = GetCharacterById(action.results[i].targetId);
				// Targets not in this battle are skipped, both for damage and for the target list.
				if (target == null) continue;
				targetIds.Add(target.NetworkId);
				foreach (ParameterEffectInfo effect in action.results[i].effectInfos)
				{
					if (effect.type == ParameterEffectType.Damage)
					{
						target.AddHitPoint(-effect.value1);
					}
				}
				target.isDead = target.IsHitPointEmpty();
			}
			Character attacker = GetCharacterById(action.attackerId);
			SkillData skill = _field.masterDatas.masterSkillData.GetById(action.actionId);
			SkillScriptPlayer script = null;
			// A script is used only when the attacker, the skill and at least one target are known
			// and the script is loaded and ready now. Otherwise the action falls back to plain
			// damage popups.
			if (attacker != null && skill != null && targetIds.Count > 0)
			{
				script = new SkillScriptPlayer(this);
				script.Init(new List<int> { attacker.NetworkId }, targetIds);
				if (script.LoadScript(skillScriptCache, skill.effectScriptName) && script.IsScriptReady())
				{
					script.StartSkill();
				}
				else
				{
					script = null;
				}
			}
			// The stored target is the first known target, or null when none was found.
			_actions.Add((action, script, attacker, targetIds.Count > 0 ? GetCharacterById(targetIds[0]) : null));
			// 操作キャラの使ったスキルの置き換え先: パネルはクールダウンの後それに替わる
			for (int i = 0; attacker != null && attacker.NetworkId == _currentCharacterId && i < action.replaceSkills.Length; i++)
			{
				UIBattleSkillPanel panel = UsingPanel(action.replaceSkills[i].usedSkillId);
				if (panel != null) panel.setReplaceSkill(action.replaceSkills[i]);
			}
		}

		// そのスキルを使用中 (詠唱・使用・クールダウン) のパネル
		private UIBattleSkillPanel UsingPanel(int skillId)
		{
			// Relies on every in-use step ordering after SELECTABLE in the enum. Returns the first
			// match, or null when the screen does not exist.
			for (int i = 0; uiBattle != null && i < uiBattle.uiControlPanel.uiSkillPanel.Length; i++)
			{
				UIBattleSkillPanel panel = uiBattle.uiControlPanel.uiSkillPanel[i];
				if (panel.getSkillId() == skillId && panel.getPanelStep() > UIBattleSkillPanel.SKILLPANEL_STEP.SELECTABLE) return panel;
			}
			return null;
		}

		// スクリプトの無い行動 (敵の反撃など) のダメージを対象の上に出す
		private void ShowDamage(ActionData action)
		{
			Character attacker = GetCharacterById(action.attackerId);
			for (int i = 0; i < action.results.Length; i++)
			{
				Character target = GetCharacterById(action.results[i].targetId);
				// Nothing is shown when the attacker or target is gone or the damage list does not
				// exist yet. Hit points were already changed when the action arrived.
				if (target == null || attacker == null || _damageList == null) continue;
				foreach (ParameterEffectInfo effect in action.results[i].effectInfos)
				{
					if (effect.type == ParameterEffectType.Damage)
					{
						_damageList.createNewPopupDamage(UIBattle_DAMAGE_DISPLAY_TYPE.Number, attacker, target, effect.value1, 0, target.IsEnemy, effect.critical, effect.weak);
					}
				}
			}
		}

		// 戦闘の終わりの報酬 (ActionFinishedEvent): お金は財布へ、経験値は操作キャラへ
		public void OnRecvActionFinished(ActionFinishedEvent packet)
		{
			// Each call adds to the wallet and to the current character's base experience, while
			// the result keeps only the last amounts.
			_result.gold = packet.gold;
			_result.baseExp = packet.baseExp;
			_field.userData.inventory.gold.money += packet.gold;
			_field.saveData.GetCharacterStatus(_currentCharacterId).growth.baseExp += packet.baseExp;
		}

		// 終わっても届いた行動の演出が済むまでは戦闘のまま
		public bool IsFinished()
		{
			return _finished && _actions.Count == 0;
		}

		/// <summary>
		/// Tears down the screen, caches, effects and sounds, and returns the camera to the field.
		/// Participants are only dropped from the list, not destroyed.
		/// </summary>
		public void Destroy()
		{
			if (uiBattle != null)
			{
				uiBattle.setDestroyImmediately();
				UIGlobal.uiManager.delete(uiBattle);
				uiBattle = null;
			}
			skillScriptCache.Destroy();
			CameraManager.SetFieldCamera(false);
			effectController.Destroy();
			soundCache.Destroy();
			_characters.Clear();
		}

		// ---- 参加者 (サーバのイベントから) ----
		public void AddCharacter(Character character)
		{
			// A character already present is ignored, so its battle context is set up only on the
			// first add. Before the screen exists the damage list set here is null, and CreateUI
			// fills it in.
			if (_characters.Contains(character)) return;
			character.InitBattleContext();
			character.battleContext.battle = this;
			_characters.Add(character);
			character.battleContext.popupReserveList.uiDamageList = _damageList;
			ShowEnemyStatus(character);
		}

		public void RemoveCharacter(Character character)
		{
			_characters.Remove(character);
			for (int i = 0; uiBattle != null && i < uiBattle.uiEnemyStatusOnHead.Length; i++)
			{
				if (uiBattle.uiEnemyStatusOnHead[i].getCharacter() == character)
				{
					uiBattle.uiEnemyStatusOnHead[i].setCharacter(null);
					uiBattle.uiEnemyStatusOnHead[i].setSuspend();
				}
			}
		}

		// バトル終了 (ExitBattleEvent): 結果を残してフィールドへ戻る
		public void Finish(BattleResultType resultType)
		{
			// Records the enemies still in the list and not destroyed, including ones whose isDead
			// is set.
			var enemyIds = new List<int>();
			for (int i = 0; i < _characters.Count; i++)
			{
				if (!Character.IsNullOrDestroy(_characters[i]) && _characters[i].IsEnemy)
				{
					enemyIds.Add(_characters[i].NetworkId);
				}
			}
			_result.resultType = resultType;
			_result.enemyIds = enemyIds.ToArray();
			_finished = true;
		}

		public void GetResult(out BattleResult result)
		{
			result = _result;
		}

		public Character GetCharacterById(int id)
		{
			// Linear search by NetworkId that returns null when the ID is absent.
			for (int i = 0; i < _characters.Count; i++)
			{
				if (_characters[i].NetworkId == id) return _characters[i];
			}
			return null;
		}

		public int GetCharacterCount()
		{
			return _characters.Count;
		}

		public Character GetCharacterByIndex(int index)
		{
			// The index must lie within 0 to GetCharacterCount()-1.
			return _characters[index];
		}

		public int GetCurrentCharacterId()
		{
			return _currentCharacterId;
		}

		public Character GetCurrentCharacter()
		{
			return GetCharacterById(_currentCharacterId);
		}

		public Vector3 GetEncountPosition()
		{
			return encountPosition;
		}

		public float GetBattleFieldSize()
		{
			return BattleFieldSize;
		}

		// スキル選択の前: 操作キャラの狙いが倒れていれば、近い生きている敵に付け直す
		public void InitTarget()
		{
			Character current = GetCurrentCharacter();
			if (current == null || current.battleContext.IsLookAtReady()) return;
			Character nearest = null;
			float nearestDistance = float.MaxValue;
			for (int i = 0; i < _characters.Count; i++)
			{
				Character c = _characters[i];
				// 決闘 (PvPBattle) では自分以外の相手を狙う
				if (Character.IsNullOrDestroy(c) || c.isDead || c == current || ((regulation & BattleRegulationFlag.PvPBattle) == 0 && c.IsEnemy == current.IsEnemy)) continue;
				float distance = (c.Position - current.Position).sqrMagnitude;
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearest = c;
				}
			}
			current.battleContext.SetTarget(nearest);
		}

		// 手札のパッシブが変わったときなどに能力値を計算し直す
		public void CalculateCharacterStatus(int characterId)
		{
			// Recomputes that character's stored status from master data, save data and the bag.
			_field.saveData.GetCharacterStatus(characterId).CalculateParameterAll(_field.masterDatas, _field.saveData, _field.userData.inventory.bag);
		}

		// 使ったスキルのパネルを置き換え先のスキルにする
		public void OnReplaceSkillPanel(ReplaceSkillData replaceSkill)
		{
			if (uiBattle == null) return;
			UIBattleSkillPanel[] panels = uiBattle.uiControlPanel.uiSkillPanel;
			for (int i = 0; i < panels.Length; i++)
			{
				// Only the first panel showing the used skill is replaced. If no panel matches, or
				// there is no screen, nothing happens.
				if (panels[i].getSkillId() == replaceSkill.usedSkillId)
				{
					panels[i].setSkillData(this, new BattleSkillData(replaceSkill.addSkillId, _field.masterDatas.masterSkillData.GetById(replaceSkill.addSkillId)), _field.saveData);
					break;
				}
			}
		}

		// 戦闘中のパートナーの会話は吹き出しの文だけ ({0} {1} に置き換え値)
		public void PlayPartnerTalk(PartnerSpeakData data, string value1, string value2)
		{
			Character partner = _field.fieldContext.characterManager.GetPartner();
			if (Character.IsNullOrDestroy(partner)) return;
			// Any gender other than Female uses the male text. {0} and {1} are replaced literally
			// with the given values.
			string message = partner.GetGender() == GenderType.Female ? data.femaleMsg : data.maleMsg;
			_field.uiCommon.uiPopupMessageManager.setReservedDefault(partner, message.Replace("{0}", value1).Replace("{1}", value2));
		}

		// スキルの全体停止 (allStopMsTime) の間は誰も動かない
		public void SetAllStop(float time)
		{
			// Keeps the longer stop: with 0.5 s left, a new 0.3 s request leaves 0.5 s.
			_allStopTime = Mathf.Max(_allStopTime, time);
		}

		public bool IsAllStop()
		{
			return _allStopTime > 0f;
		}

		public bool IsWaitMode()
		{
			return IsAllStop();
		}

		public bool IsUIBattleControlEnabled()
		{
			// Controls stay off after Finish and during an all-stop.
			return !_finished && !IsAllStop();
		}
	}
}
