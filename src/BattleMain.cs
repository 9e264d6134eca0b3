// Stands in for the missing BattleMain: the battle scene run from the field (FieldMain state Battle); holds the fighters taken from the
// server's battle events, the current (player's) fighter, the encounter point and the result the field reads afterwards.
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class BattleMain
	{
		private const float BattleFieldSize = 8.0f;	// 遭遇地点からの戦闘範囲 (半径)

		private FieldMain _field;
		private BattleResource _battleResource;
		private List<Character> _characters = new List<Character>();
		private int _currentCharacterId;
		private int _enemyPartyId;
		private float _allStopTime;				// スキル演出中など全員停止している残り時間
		private bool _finished;
		private BattleResult _result;

		public Vector3 encountPosition;
		public Vector3 encountPlayerPosition;
		public BattleTutorialContext tutorialContext;
		public EncountInfo encountInfo;
		public SkillScriptCache skillScriptCache = new SkillScriptCache();
		public BattleEffectController effectController = new BattleEffectController();
		public BattleSoundCache soundCache = new BattleSoundCache();
		public UIBattle uiBattle;
		public FieldMain field { get { return _field; } }

		public void Start(FieldMain field, int enemyPartyId, int tutorialId, EncountInfo encountInfo, BattleResource battleResource)
		{
			_field = field;
			_enemyPartyId = enemyPartyId;
			this.encountInfo = encountInfo;
			_battleResource = battleResource;
			_finished = false;
			_result = new BattleResult { resultType = BattleResultType.None, enemyIds = new int[0] };
			Character leader = field.GetLeaderCharacter();
			if (leader != null)
			{
				_currentCharacterId = leader.NetworkId;
				encountPlayerPosition = leader.Position;
				encountPosition = leader.Position;
				AddCharacter(leader);
			}
		}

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
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public void Destroy()
		{
			skillScriptCache.Destroy();
			effectController.Destroy();
			soundCache.Destroy();
			_characters.Clear();
		}

		// ---- 参加者 (サーバのイベントから) ----
		public void AddCharacter(Character character)
		{
			if (_characters.Contains(character)) return;
			character.battleContext.battle = this;
			_characters.Add(character);
		}

		public void RemoveCharacter(Character character)
		{
			_characters.Remove(character);
		}

		// バトル終了 (ExitBattleEvent): 結果を残してフィールドへ戻る
		public void Finish(BattleResultType resultType)
		{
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
				if (Character.IsNullOrDestroy(c) || c.isDead || c.IsEnemy == current.IsEnemy) continue;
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
			_field.saveData.GetCharacterStatus(characterId).CalculateParameterAll(_field.masterDatas, _field.saveData, _field.userData.inventory.bag);
		}

		// 使ったスキルのパネルを置き換え先のスキルにする
		public void OnReplaceSkillPanel(ReplaceSkillData replaceSkill)
		{
			if (uiBattle == null) return;
			UIBattleSkillPanel[] panels = uiBattle.uiControlPanel.uiSkillPanel;
			for (int i = 0; i < panels.Length; i++)
			{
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
			string message = partner.GetGender() == GenderType.Female ? data.femaleMsg : data.maleMsg;
			_field.uiCommon.uiPopupMessageManager.setReservedDefault(partner, message.Replace("{0}", value1).Replace("{1}", value2));
		}

		// スキルの全体停止 (allStopMsTime) の間は誰も動かない
		public void SetAllStop(float time)
		{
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
			return !_finished && !IsAllStop();
		}
	}
}
