/*
 * Tracks a character's learned skills in an array in which only the first haveSkillNum entries are
 * live, plus the skill decks and the index of the current deck. FromPacket rebuilds the array with
 * spare capacity, and LearnSkillId appends after a duplicate check, growing the array when it is
 * full. The lookups scan only the live entries and match on uniqueId.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
	public partial class StatusSkill
	{
		public UniqueSkillData[] haveSkills;
		public int haveSkillNum;
		public SkillDeck[] skillDecks;
		public int currentSkillDeckIndex;
		public int maxSkillSetNum;
		public int maxDeckNum;

		public StatusSkill ()
		{
		}

		/// <summary>
		/// Nulls every slot, spare capacity included, and resets the count so that lookups find
		/// nothing.
		/// </summary>
		public void RemoveAllHaveSkills ()
		{ 
			for (int i = 0; i < haveSkills.Length; i++)
			{
				haveSkills [i] = null;
			}
			haveSkillNum = 0;
		}

		/// <summary>
		/// Returns CompletedSkill when the id is already present, leaving its level unchanged.
		/// uniqueId and skillId both take the id.
		/// </summary>
		public LearnSkillResult LearnSkillId (int learnSkillId, int learnSkillLevel)
		{
			if (ContainsLearnSkill (learnSkillId))
			{
				return LearnSkillResult.CompletedSkill;
			}

			if (haveSkillNum >= haveSkills.Length)
			{
				// Doubles from the live count once the array is full; for example, 1000 skills in
				// 1000 slots grow the array to 2000.
				ResizeHaveSkills (haveSkillNum * 2);
			}

			UniqueSkillData uniqueSkill = new UniqueSkillData ();
			uniqueSkill.uniqueId = learnSkillId;
			uniqueSkill.skillId = learnSkillId;
			uniqueSkill.level = learnSkillLevel;
			haveSkills [haveSkillNum++] = uniqueSkill;
			return LearnSkillResult.Success;
		}

		public LearnSkillResult LearnSkillId (int learnSkillId)
		{
			return LearnSkillId (learnSkillId, 1);
		}

		/// <summary>
		/// Adds addSkillLevel to the first skill whose uniqueId matches, with no cap, and returns
		/// false if none matches.
		/// </summary>
		public bool SkillLevelUp (int skillId, int addSkillLevel)
		{
			for (int i = 0; i < haveSkillNum; i++)
			{
				UniqueSkillData haveSkill = haveSkills [i];
				if (haveSkill.uniqueId == skillId)
				{
					haveSkill.level += addSkillLevel;
					return true;
				}
			}
			return false;
		}

		public bool ContainsLearnSkill (int skillId)
		{
			for (int i = 0; i < haveSkillNum; i++)
			{
				UniqueSkillData haveSkill = haveSkills [i];
				if (haveSkill.uniqueId == skillId)
				{
					return true;
				}
			}
			return false;
		}

		public UniqueSkillData GetSkill (int skillId)
		{
			for (int i = 0; i < haveSkillNum; i++)
			{
				UniqueSkillData haveSkill = haveSkills [i];
				if (haveSkill.uniqueId == skillId)
				{
					return haveSkill;
				}
			}
			return null;
		}

		public void FromPacket (HaveSkillPacket[] packets)
		{
			haveSkillNum = packets.Length;
			// Capacity is the larger of the packet count and 1000, so 12 skills leave 988 free
			// slots before any resize.
			haveSkills = new UniqueSkillData[Mathf.Max (haveSkillNum, 1000)];
			
			for (int i = 0, max = haveSkillNum; i < max; i++)
			{
				UniqueSkillData uniqueSkill = new UniqueSkillData ();
				uniqueSkill.FromPacket (packets [i]);
				haveSkills [i] = uniqueSkill;
			}
		}

		public SkillDeck GetCurrentSkillDeck ()
		{
			return skillDecks [currentSkillDeckIndex];
		}

		// Sizeを変更
		private void ResizeHaveSkills (int size)
		{
			UniqueSkillData[] newSkills = new UniqueSkillData[size];

			for (int i = 0; i < haveSkills.Length; i++)
			{
				newSkills [i] = haveSkills [i];
			}
			haveSkills = newSkills;
		}
	}
}
