/*
 * Drives one character through an action event as a per-frame state machine. Initialization places
 * or routes the character and switches the leader's input to action. Update advances MoveToStart,
 * StartMotion, LoopMotion, EndMotion and Finish, and returns false one call after Finish is
 * reached. Finalization restores gravity, idle, field input and the brain's root node. A motion id
 * of 0 means that motion is skipped; with no loop motion, the end motion follows the start motion
 * directly.
 */
using UnityEngine;

namespace Briletro
{
	// アクションイベントの優先行動: 開始位置へ向かい、開始→ループ→終了モーションを演じて終了位置へ出る
	// ループはリーダーの移動入力で終わる (ループモーションが無ければ開始モーションの後すぐ終わる)
	public class CharacterActionEventDecision : MoveDecisionBase
	{
		private enum StateId
		{
			MoveToStart,
			StartMotion,
			LoopMotion,
			EndMotion,
			Finish,
		}

		private Character _character;
		private CharacterBrain _brain;
		private CharacterInput _input;
		private MapActionEventData _data;
		private MasterEmotionScriptData _masterEmotionScriptData;
		private StateId _state;

		public CharacterActionEventDecision(Character character, CharacterBrain brain, CharacterInput input, MapActionEventData data, MapActionPoint actionPoint, FieldMain field, EmotionController emotionController, MasterEmotionScriptData masterEmotionScriptData)
		{
			_character = character;
			_brain = brain;
			_input = input;
			_data = data;
			_masterEmotionScriptData = masterEmotionScriptData;
		}

		public void Initialization()
		{
			_character.isActionEvent = true;
			_state = StateId.MoveToStart;
			if (_character.IsLeader && _input != null)
			{
				_input.SetInputType(CharacterInputType.Action);
			}
			// Three ways to reach the start: warp there now, act where the character stands, or
			// walk to startPosition, which MoveToStart waits for.
			if (_data.warpToStart)
			{
				_character.Position = _data.startPosition;
			}
			else if (_data.actionHere)
			{
				_character.SetNextPosition(_character.Position);
			}
			else
			{
				_character.SetNextPosition(_data.startPosition);
			}
		}

		public void Finalization()
		{
			_character.isActionEvent = false;
			_character.SetGravityFlag(true);
			// Setting the target to the current position stops any walk left over from the event.
			_character.SetNextPosition(_character.Position);
			_character.SetNextMotion(CharacterMotionStateType.Idle);
			if (_character.IsLeader && _input != null)
			{
				_input.SetInputType(CharacterInputType.Field);
			}
			if (_brain != null)
			{
				// Sends a partner back to waiting, so it decides anew from the distance to the
				// leader.
				_brain.SetRootNode();
			}
		}

		// 終了モーションを終えると false
		public bool Update()
		{
			if (_character.IsLeader && _input != null)
			{
				// Runs the leader's input first, so moveVector is current when LoopMotion checks
				// it in this same update.
				_input.Execute(_character);
			}
			switch (_state)
			{
				case StateId.MoveToStart:
					if (!_character.IsArrivedNextPosition())
					{
						_character.SetNextMotion(CharacterMotionStateType.Walk);
						break;
					}
					// Facing (startRotationY degrees about y) and gravity are set only on arrival,
					// not while walking.
					_character.SetNextRotation(Quaternion.Euler(0.0f, _data.startRotationY, 0.0f));
					_character.SetGravityFlag(_data.actionGravityFlag);
					if (_data.startMotionId != 0)
					{
						_character.PlayActionEventEmotion(_data.startMotionId);
					}
					PlayEmotionScriptSE();
					_state = StateId.StartMotion;
					break;
				case StateId.StartMotion:
					// IsMotionDone is true at once when startMotionId is 0, so a missing start
					// motion passes on the next update.
					if (!IsMotionDone(_data.startMotionId))
					{
						break;
					}
					if (_data.loopMotionId == 0)
					{
						StartEndMotion();
						break;
					}
					_character.SetNextMotion(CharacterMotionStateType.ActionEvent, _data.loopMotionId, false);
					if (_data.actionMoveFlag)
					{
						_character.SetNextPosition(_data.actionPosition);
					}
					_state = StateId.LoopMotion;
					break;
				case StateId.LoopMotion:
					// Only nonzero movement input ends the loop. With no input object, nothing
					// here ends it.
					if (_input != null && _input.moveVector != Vector2.zero)
					{
						StartEndMotion();
					}
					break;
				case StateId.EndMotion:
					if (!IsMotionDone(_data.endMotionId))
					{
						break;
					}
					// Snaps to endPosition. This update still returns true, and the next call, in
					// Finish, returns false.
					_character.Position = _data.endPosition;
					_state = StateId.Finish;
					break;
				case StateId.Finish:
					return false;
			}
			return true;
		}

		// 始まらなかったモーション (アクションイベント状態にならなかった) も終わったとみなす
		private bool IsMotionDone(int groupId)
		{
			// Also true when the character is no longer in an action-event motion, so the event
			// cannot hang on a motion that never started.
			if (groupId == 0 || !_character.IsActionEventMotion())
			{
				return true;
			}
			// Done once the character's motion is this group and playback has stopped.
			return _character.IsMotion(groupId) && !_character.IsPlaying();
		}

		private void StartEndMotion()
		{
			// Stops the walk toward actionPosition that a moving loop may have started, then plays
			// the end motion.
			_character.SetNextPosition(_character.Position);
			_character.SetNextMotion(CharacterMotionStateType.ActionEvent, _data.endMotionId, true);
			_state = StateId.EndMotion;
		}

		// エモーションスクリプトの SE を開始時に鳴らす
		private void PlayEmotionScriptSE()
		{
			if (_data.emotionScriptId == 0 || _masterEmotionScriptData == null)
			{
				return;
			}
			EmotionScriptData script = _masterEmotionScriptData.GetById(_data.emotionScriptId);
			if (script == null || script.executeDatas == null)
			{
				return;
			}
			foreach (EmotionScriptExecuteData execute in script.executeDatas)
			{
				if (execute.executeType == EmotionScriptExecuteType.PlaySE)
				{
					int cueId;
					// The cue id comes from the entry's stack slot 0. Every PlaySE entry plays in
					// this one frame, in list order.
					EmotionScriptData.FromStack(execute, out cueId, 0);
					SoundManager.PlaySE(cueId);
				}
			}
		}
	}
}
