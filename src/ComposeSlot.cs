/*
 * Holds one compose slot's recipe, finished item id and remaining time in seconds, converted from
 * a packet that gives the time in minutes.
 */
using UnityEngine;

namespace Briletro {
	public class ComposeSlot {
		// レシピID(0の場合はロック)
		public int recipeId;
		// 残り時間
		public float remainingTime;
		// 作ったときのアイテムID
		public int finishedItemId;

		public ComposeSlot () {
		}

		/// <summary>
		/// パケットから生成
		/// </summary>
		/// <param name="packet">パケット</param>
		public void FromPacket (ComposeSlotPacket packet) {
			recipeId       = packet.recipeId;
			remainingTime  = packet.remainingTimeMinute * 60;
			finishedItemId = packet.finishedItemId        ;
			if ( recipeId != 0 ) {
				// A slot with a recipe always keeps a small positive time, even at 0 minutes left.
				// ComposeSlotList.Update therefore still counts it down and reports its finish on
				// the next tick.
				remainingTime += 1/60.0f;
			}
		}
	}
}
