/*
 * Queues bond talk entries first in, first out. PopData returns null on an empty queue where
 * Dequeue would throw, and ClearParamList drops anything still waiting.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// 通信簿を開いている間に届いた絆トークの受信待ち行列(届いた順)。
	/// </summary>
	public class BondTalkParamData
	{
		private Queue<BondTalkParam> _paramList = new Queue<BondTalkParam>();

		public void PushData(BondTalkParam param)
		{
			_paramList.Enqueue(param);
		}

		// 無ければ null
		public BondTalkParam PopData()
		{
			if (_paramList.Count == 0)
			{
				return null;
			}
			return _paramList.Dequeue();
		}

		public void ClearParamList()
		{
			_paramList.Clear();
		}
	}
}
