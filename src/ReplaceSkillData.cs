/*
 * Pairs the id of a skill to remove with the id of a skill to add in its place.
 */
using UnityEngine;

namespace Briletro {
	public class ReplaceSkillData {
		public int usedSkillId;
		public int addSkillId;
		public ReplaceSkillData(int removeSkillId, int addSkillId) {
			this.usedSkillId = removeSkillId;
			this.addSkillId = addSkillId;
		}
	}
}
