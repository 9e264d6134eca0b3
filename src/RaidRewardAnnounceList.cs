/*
 * Keeps raid ids waiting for a reward notice in insertion order. Adding an id that is already
 * present does nothing, so each id appears at most once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro {
	public class RaidRewardAnnounceList {		
		private List<long> _targets = new List<long>();

		/// <summary>
		/// リストの最後に報酬告知対象のレイドを追加（登録済みなら何もしない）
		/// </summary>
		/// <param name="raidId">Raid identifier.</param>
		public void AddRaidRewardAnnounce(long raidId) {
			int max = this._targets.Count;
			for(int i = 0; i < max; ++i){
				long tmp = this._targets[i];
				if(tmp == raidId){
					return;
				}
			}
			this._targets.Add(raidId);
		}

		/// <summary>
		/// Removes the single matching entry; an id not in the list is ignored.
		/// </summary>
		public void RemoveRaidRewardAnnounce(long raidId) {
			int max = this._targets.Count;
			for(int i = 0; i < max; ++i){
				long tmp = this._targets[i];
				if(tmp == raidId){
					this._targets.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// キューのサイズを返す
		/// </summary>
		/// <returns>The length.</returns>
		public int GetCount() {
			return this._targets.Count;
		}

		/// <summary>
		/// 先頭のレコードを返す
		/// </summary>
		/// <returns>The top.</returns>
		public long GetTop() {
			// 0 is returned for an empty list, so it can only be told apart from a raid id of 0 by
			// checking GetCount. GetLast works the same way.
			if(this._targets.Count > 0){
				return this._targets[0];
			}
			return 0;
		}
		public long GetLast(){
			if(this._targets.Count > 0){
				return this._targets[this._targets.Count-1];
			}
			return 0;
		}
	}
}
