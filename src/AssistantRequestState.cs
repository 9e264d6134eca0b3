/*
 * A value type holding the supporter-request phase and an isMove flag. Clear resets them to None
 * and false, and because it is a struct, each copy keeps its own state.
 */
using UnityEngine;

namespace Briletro
{
	public struct AssistantRequestState
	{
		public enum StateId : int
		{
			None = 0,			// 何もしていない
			RequestConfilm,		// サポーターに呼びかけるか確認中
			Request,			// サポーターに呼びかけ中
			Rejection,			// サポーターの呼びかけ拒否
			Receive,			// サポーターを受け入れ決定中
			Received,			// サポーターの受け入れ決定
			targetFinished,		// 対戦相手の戦闘終了
		}

		StateId _state;
		bool _isMove;

		public bool isMove
		{
			get { return _isMove; }
			set { _isMove = value; }
		}

		public void Clear()
		{
			_isMove = false;
			_state = StateId.None;
		}

		public StateId GetState()
		{
			return _state;
		}
		public void SetState(StateId state)
		{
			_state = state;
		}
	}
}
