/*
 * Event kinds that trigger partner actions, numbered in blocks: session and navigation 1 to 9, job
 * and present 21 to 22, growth 31 to 45, item pickups 51 to 54, equipment 61 to 62, quests and
 * random events 71 to 75, battle 101 to 112.
 */
namespace Briletro {
    public enum PartnerActionTrigger {
        /// <summary>
        /// No member is zero, so default(PartnerActionTrigger) is an unnamed value.
        /// </summary>
        Login = 1,
        Logout = 2,
        Neglect = 3,
        ChangeMap = 4,
        Emotion = 5,
        TouchNavi = 6,
        NaviTalkMode = 7,
        NaviTouchPartner = 8,
        TargetEnemy = 9,

        ChangeJob = 21,
        PresentPartner = 22,

        /// <summary>
        /// Player and partner growth triggers sit 10 apart, e.g. PlayerLevel 31 and PartnerLevel
        /// 41, and PlayerLearningSkill 33 and PartnerLearningSkill 43.
        /// </summary>
        PlayerLevel = 31,
        PlayerJobLevel = 32,
        PlayerLearningSkill = 33,
        PartnerLevel = 41,
        PartnerJobLevel = 42,
        PartnerLearningSkill = 43,
        ComposeFinish = 45,

        GetItemDropChest = 51,
        GetItemSuccessChest = 52,
        GetItemHarvest = 53,
        GetItemTreasure = 54,

        ChangeEquipPlayer = 61,
        ChangeEquipPartner = 62,

        QuestOffer = 71,
        QuestComplete = 72,
        RandomEventOffer = 73,
        RandomEventComplete = 74,
        RandomEventKillEnemy = 75,

        /// <summary>
        /// Player and partner battle triggers are adjacent, player first: 101/102 and 103/104.
        /// </summary>
        BattleHpChangePlayer = 101,
        BattleHpChangePartner = 102,
        BattleUsePlayerSkill = 103,
        BattleUsePartnerSkill = 104,
        BattleUseEnemySkill = 105,
        BattleReadyDefense = 106,
        BattleReadyAvoid = 107,
        BattleReadyCombo = 108,
        BattleReadyComboWithPartner = 109,
        BattleAfterCombo = 110,
        BattleAfterComboWithPartner = 111,
        BattleAfterComboOtherPlayer = 112,
    }
}
