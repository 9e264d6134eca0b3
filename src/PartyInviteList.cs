using UnityEngine;
using System.Collections.Generic;

namespace Briletro {
	/// <summary>
	/// Works as a FIFO queue: Add appends at the end, GetTop and Pop work from the front.
	/// </summary>
	public class PartyInviteList {		
		private List<PartyInviteInfo> _list = new List<PartyInviteInfo>();

		public PartyInviteList() {
			DebugGCWatcher.Register(this);
		}

		/// <summary>
		/// リストの最後に新規招待を追加
		/// </summary>
		/// <param name="characterId">Character identifier.</param>
		/// <param name="partyId">Party identifier.</param>
		public void Add(int characterId, string characterName, int partyId) {
			PartyInviteInfo p = new PartyInviteInfo();
			p.characterId = characterId;
			p.characterName = characterName;
			p.partyId = partyId;
			this._list.Add(p);
		}

		/// <summary>
		/// 先頭の招待を処理した場合に呼び出す
		/// </summary>
		public void Pop() {
			this._list.RemoveAt(0);
		}

		/// <summary>
		/// キューのサイズを返す
		/// </summary>
		/// <returns>The length.</returns>
		public int GetCount() {
			return this._list.Count;
		}

		/// <summary>
		/// 先頭のレコードを返す
		/// ※ 先頭のレコードを処理する場合は Pop() してキューから削除すること
		/// </summary>
		/// <returns>The top.</returns>
		public PartyInviteInfo GetTop() {
			return this._list[0];
		}
	}
}
