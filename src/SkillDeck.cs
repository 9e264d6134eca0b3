/*
 * Holds one skill deck, filled from a SkillDeckPacket; skillIds keeps the packet's array
 * reference.
 */
using UnityEngine;

namespace Briletro
{
	public class SkillDeck
	{
		public string deckName;
		public int autoSkillId;
		public int[] skillIds;

		public SkillDeck ()
		{
		}

		public void FromPacket (SkillDeckPacket packet)
		{
			this.deckName = packet.name;
			this.autoSkillId = packet.autoSkillId;
			this.skillIds = packet.skillIds;
		}
	}
}
