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
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public void Destroy()
		{
			skillScriptCache.Destroy();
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
