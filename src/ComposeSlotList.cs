/*
 * Keeps the compose slots rebuilt from a list event and counts their timers down by frame time.
 * Update reports whether any running slot reached zero during that call. FromPacket replaces the
 * whole array, so references to old slots stop being updated.
 */
using UnityEngine;

namespace Briletro {
	public class ComposeSlotList {
		// スロット個数
		public int composeSlotNum = 0;
		// スロットの最大個数
		public int composeSlotMax = 0;
		// スロットリスト
		public ComposeSlot[] composeSlotList = new ComposeSlot[ 0 ];

		public ComposeSlotList () {
		}

		public void FromPacket ( ComposeListEvent packet ) {
			composeSlotNum = packet.slots.Length;
			composeSlotMax = packet.slotMax;
			composeSlotList = new ComposeSlot[composeSlotNum];
			for ( int i = 0; i < composeSlotNum; i++ ) {
				ComposeSlot composeSlot = new ComposeSlot ();
				composeSlot.FromPacket ( packet.slots [ i ] );
				composeSlotList [ i ] = composeSlot;
			}
		}

		/// <summary>
		/// Update the specified deltaTime.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public bool Update(float deltaTime) {
			bool result = false;
			for (int i = 0; i < composeSlotList.Length; i++) {
				ComposeSlot composeSlot = composeSlotList [i];
				// Slots already at or below zero are skipped, so each countdown makes Update
				// return true only once. Example: 0.5 left with delta 0.6 → −0.1 and true, and
				// later calls ignore that slot.
				if (composeSlot.remainingTime > 0f) {
					composeSlot.remainingTime -= deltaTime;
					if (composeSlot.remainingTime <= 0f) {
						result = true;
					}
				}
			}
			return result;
		}
	}
}
