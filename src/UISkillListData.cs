/*
 * Holds the state of one entry in a skill list UI: its UniqueSkillData and SkillData, and the
 * fields that callers set for display and sorting. All fields are public, and each constructor
 * fills in only the data references.
 */
namespace Briletro {
    using UnityEngine;

    public class UISkillListData {
        public UISkillListData(int allIndex, UniqueSkillData uniqueSkillData, SkillData skillData) {
            this.allIndex = allIndex;
            this.uniqueData = uniqueSkillData;
            this.masterData = skillData;
        }

        /// <summary>
        /// Leaves allIndex at its default of zero, so entries built this way cannot be told apart
        /// by it.
        /// </summary>
        public UISkillListData(UniqueSkillData uniqueSkillData, SkillData skillData) {
            this.uniqueData = uniqueSkillData;
            this.masterData = skillData;
        }

        public void SetPosition(float x, float y) {
            this.pos = new Vector2(x, y);
        }

        // Fields
        public int allIndex;
        public int buttonIndex;

        public UniqueSkillData uniqueData;
        public SkillData masterData;
        public SkillData[] comboTrigger;

        public bool isEquip;
        public int cardIndex;
        public int attack;
        public int cost;
        public bool canLevelUp;
        public bool cantUse;
        public bool isNew;

        public bool selected;
        public Vector2 pos;
        public bool isEquipMode;
    }
}
