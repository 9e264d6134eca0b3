/*
 * Keeps a first-in, first-out queue of talk entries for each friend. PushData creates a friend's
 * queue on first use and appends to it, PopData takes the oldest entry, and ClearParamList drops
 * every queue at once.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// 会話画面を開いている間に届いたフレンドトークの受信待ち行列(フレンドごと、届いた順)。
	/// </summary>
	public class FriendTalkParamData
	{
		private Dictionary<int, Queue<FriendTalkParam>> _paramList = new Dictionary<int, Queue<FriendTalkParam>>();

		public void PushData(int friendId, FriendTalkParam param)
		{
			Queue<FriendTalkParam> queue;
			if (!_paramList.TryGetValue(friendId, out queue))
			{
				queue = new Queue<FriendTalkParam>();
				_paramList.Add(friendId, queue);
			}
			queue.Enqueue(param);
		}

		// 無ければ null
		public FriendTalkParam PopData(int friendId)
		{
			Queue<FriendTalkParam> queue;
			// A friend with no queue and a friend whose queue is drained both give null, so
			// callers can keep popping until null.
			if (!_paramList.TryGetValue(friendId, out queue) || queue.Count == 0)
			{
				return null;
			}
			return queue.Dequeue();
		}

		public void ClearParamList()
		{
			_paramList.Clear();
		}
	}
}
