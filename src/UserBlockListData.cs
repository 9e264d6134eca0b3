/*
 * Holds the blocked partners as elements keyed by PartnerId, together with the upper limit from
 * the server. SetList replaces the whole list from a server list, while Add and Remove change it
 * locally. Add skips an id that is already present.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// ブロックしている相手の一覧と、ブロックできる上限(サーバーから届く)。
	/// </summary>
	public class UserBlockListData
	{
		public List<BlockListDataElement> blockList = new List<BlockListDataElement>();
		public int BlockUpperLimit;

		// CommunityContactBlockEvent(BlockListInfo)の内容で入れ替える
		public void SetList(CommunityContactBlockParameter[] list, int upperLimit)
		{
			blockList.Clear();
			BlockUpperLimit = upperLimit;
			// A null list leaves the list empty, but the limit is still stored.
			if (list == null)
			{
				return;
			}
			for (int i = 0; i < list.Length; i++)
			{
				blockList.Add(new BlockListDataElement(list[i].characterId, list[i].characterName));
			}
		}

		public bool IsContains(int characterId)
		{
			return blockList.Exists(e => e.PartnerId == characterId);
		}

		public void Add(int characterId, string name)
		{
			if (!IsContains(characterId))
			{
				blockList.Add(new BlockListDataElement(characterId, name));
			}
		}

		public void Remove(int characterId)
		{
			// Removes every element with that id; an id that is absent changes nothing.
			blockList.RemoveAll(e => e.PartnerId == characterId);
		}
	}
}
