/*
 * Static comparers for ordering UISkillListData entries. Each one subtracts one integer key from
 * another, and the Desc form swaps the operands. Their signature matches
 * Comparison<UISkillListData>, so they can be passed to List.Sort.
 */
namespace Briletro {

    public class UISkillListSort {
        public UISkillListSort() {
        }

        /// <summary>
        /// Example: ids 5 and 3 give 2, which places lhs after rhs; equal ids give 0.
        /// </summary>
        public static int CompareByIdAsc(UISkillListData lhs, UISkillListData rhs) {
            return lhs.masterData.id - rhs.masterData.id;
        }

        public static int CompareByIdDesc(UISkillListData lhs, UISkillListData rhs) {
            return rhs.masterData.id - lhs.masterData.id;
        }

        /// <summary>
        /// The key is cardIndex as set by the caller; nothing here reads a time value.
        /// </summary>
        public static int CompareByObtainedTimeAsc(UISkillListData lhs, UISkillListData rhs) {
            return lhs.cardIndex - rhs.cardIndex;
        }

        public static int CompareByObtainedTimeDesc(UISkillListData lhs, UISkillListData rhs) {
            return rhs.cardIndex - lhs.cardIndex;
        }

        public static int CompareByRareRankAsc(UISkillListData lhs, UISkillListData rhs) {
            return lhs.masterData.rareRank - rhs.masterData.rareRank;
        }

        public static int CompareByRareRankDesc(UISkillListData lhs, UISkillListData rhs) {
            return rhs.masterData.rareRank - lhs.masterData.rareRank;
        }

        /// <summary>
        /// Reads uniqueData, so every entry being sorted must have it set. The id and rare rank
        /// comparers read only masterData.
        /// </summary>
        public static int CompareByLevelAsc(UISkillListData lhs, UISkillListData rhs) {
            return lhs.uniqueData.level - rhs.uniqueData.level;
        }

        public static int CompareByLevelDesc(UISkillListData lhs, UISkillListData rhs) {
            return rhs.uniqueData.level - lhs.uniqueData.level;
        }

        public static int CompareByAttackAsc(UISkillListData lhs, UISkillListData rhs) {
            return lhs.attack - rhs.attack;
        }

        public static int CompareByAttackDesc(UISkillListData lhs, UISkillListData rhs) {
            return rhs.attack - lhs.attack;
        }

        public static int CompareByCostAsc(UISkillListData lhs, UISkillListData rhs) {
            return lhs.cost - rhs.cost;
        }

        public static int CompareByCostDesc(UISkillListData lhs, UISkillListData rhs) {
            return rhs.cost - lhs.cost;
        }
    }
}
