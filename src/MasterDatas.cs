/*
 * Gathers one instance of every master table the program uses into a single object, each created
 * by its field initializer so no member starts out null. The tables are independent except for the
 * skill table, which the constructor links to the card table and the job skill passive table so
 * skills can be drawn from both. Several types appear more than once, such as hair, armor effect,
 * script event and housing room data. Each of those fields is a separate instance with its own
 * records, so callers must read the field that matches the part or context they need.
 */
using UnityEngine;
using Briletro;


using CelesMasterDatas = Briletro.MasterDatas;

namespace Briletro
{
	/// <summary>
	/// Public mutable fields only; nothing in this class loads data, so each table stays as its own
	/// constructor left it until it is loaded through its own methods.
	/// </summary>
	public class MasterDatas
	{
		/// <summary>
		/// The avatar tables come first: face, the hair parts, clothing, weapons, accessories,
		/// equipment sets and pets, followed by visual effects for weapons and armor.
		/// </summary>
		public MasterAvatarFaceData		masterAvatarFaceData		= new MasterAvatarFaceData();
		/// <summary>
		/// masterAvatarHairData and the front, back and Add hair fields are four instances of one
		/// type that share no records, so filling one does not fill the others.
		/// </summary>
		public MasterAvatarHairData		masterAvatarHairData		= new MasterAvatarHairData();
		public MasterAvatarHairData		masterAvatarFrontHairData   = new MasterAvatarHairData();
		public MasterAvatarHairData		masterAvatarBackHairData		= new MasterAvatarHairData();
		public MasterAvatarHairData		masterAvatarAddHairData		= new MasterAvatarHairData();
		public MasterAvatarTopData		masterAvatarTopData			= new MasterAvatarTopData();
		public MasterAvatarBottomData	masterAvatarBottomData		= new MasterAvatarBottomData();
		public MasterAvatarHeadData		masterAvatarHeadData		= new MasterAvatarHeadData();
		public MasterAvatarHandData		masterAvatarHandData		= new MasterAvatarHandData();
		public MasterAvatarWeaponData	masterAvatarWeaponData		= new MasterAvatarWeaponData();
		public MasterAvatarWeaponSetData	masterAvatarWeaponSetData	= new MasterAvatarWeaponSetData();
		public MasterAvatarAccessoryData	masterAvatarAccessoryData	= new MasterAvatarAccessoryData();
		public MasterAvatarEquipData		masterAvatarEquipData		= new MasterAvatarEquipData();
		/// <summary>
		/// Weapon effects have their own type, while the hand, top, bottom and head effect fields
		/// below are four separate instances of MasterAvatarArmorEffectData.
		/// </summary>
		public MasterAvatarWeaponEffectData	masterAvatarWeaponEffectData	= new MasterAvatarWeaponEffectData();
		public MasterAvatarArmorEffectData	masterAvatarHandEffectData	= new MasterAvatarArmorEffectData();
		public MasterAvatarArmorEffectData	masterAvatarTopEffectData		= new MasterAvatarArmorEffectData();
		public MasterAvatarArmorEffectData	masterAvatarBottomEffectData	= new MasterAvatarArmorEffectData();
		public MasterAvatarArmorEffectData	masterAvatarHeadEffectData	= new MasterAvatarArmorEffectData();
		public MasterAvatarPetData			masterAvatarPetData			= new MasterAvatarPetData();
		public MasterRideCoordinateData		masterRideCoordinateData		= new MasterRideCoordinateData();
		public MasterColorPaletteData masterColorPaletteData = new MasterColorPaletteData();
		public MasterCoordinateData masterCoordinateData = new MasterCoordinateData();
		/// <summary>
		/// Battle-related tables: enemies, consecutive battles, chains, skill actions and ability
		/// effects.
		/// </summary>
		public MasterEnemyData masterEnemyData = new MasterEnemyData();
		public MasterConsecutiveBattleData masterConsecutiveBattleData = new MasterConsecutiveBattleData();
		public MasterChainData masterChainData = new MasterChainData();
		public MasterSkillActionData masterSkillActionData = new MasterSkillActionData();
		public MasterAbilityEffect		masterAbilityEffectData	= new MasterAbilityEffect();
		public MasterEquipPassiveData	masterEquipPassiveData	= new MasterEquipPassiveData();
		/// <summary>
		/// masterSkillData gets its links to masterCardData and masterJobSkillPassiveData only
		/// once, in the constructor; this class does not pass on a new object assigned to either
		/// field later.
		/// </summary>
		public MasterSkillData			masterSkillData			= new MasterSkillData();
		public MasterCardData			masterCardData			= new MasterCardData();

		public MasterJobSkillPassiveData masterJobSkillPassiveData = new MasterJobSkillPassiveData();
		public MasterSkillLevelUpData masterSkillLevelUpData = new MasterSkillLevelUpData();

		// スキルはカードとジョブのパッシブの二つの表から引く
		public MasterDatas()
		{
			// Every field initializer in the class, including those declared after this
			// constructor such as masterJobData, runs before this body, so both objects handed
			// over here already exist.
			masterSkillData.masterCardData = masterCardData;
			masterSkillData.masterJobSkillPassiveData = masterJobSkillPassiveData;
		}

		/// <summary>
		/// Family relation tables for jobs, weapons and complex weapons, with no links set between
		/// them here.
		/// </summary>
		public MasterJobFamilyRelationData	masterJobFamilyRelationData	= new MasterJobFamilyRelationData();
		public MasterWeaponFamilyRelationData	masterWeaponFamilyRelationData	= new MasterWeaponFamilyRelationData();
		public MasterComplexWeaponFamilyData masterComplexWeaponFamilyData = new MasterComplexWeaponFamilyData();

		/// <summary>
		/// Job definitions, job status and job skill tables; unlike the job skill passive table
		/// above, none of these is linked to masterSkillData.
		/// </summary>
		public MasterJobData			masterJobData			= new MasterJobData();
		public MasterJobStatusData		masterJobStatusData		= new MasterJobStatusData();
		public MasterJobSkillData		masterJobSkillData		= new MasterJobSkillData();

		
		public MasterRarityBaseData		masterRarityBaseData		= new MasterRarityBaseData();

		/// <summary>
		/// Equipment growth tables for maximum state, level up, limit break and limit break tools.
		/// </summary>
		public MasterEquipMaxStateData	masterEquipMaxStateData	= new MasterEquipMaxStateData();
		public MasterEquipLevelupData	masterEquipLevelupData	= new MasterEquipLevelupData();
		public MasterEquipLimitBreakData	masterEquipLimitBreakData	= new MasterEquipLimitBreakData();
		public MasterEquipLimitBreakToolData	masterEquipLimitBreakToolData	= new MasterEquipLimitBreakToolData();
		
		public MasterItemData			masterItemData			= new MasterItemData();
		public MasterItemEffectData		masterItemEffectData 	= new MasterItemEffectData();
		
		public MasterPartnerLimitBreakData masterPartnerLimitbreakData = new MasterPartnerLimitBreakData();
		
		/// <summary>
		/// Field tables for maps, map positions, warps and the world map, then login bonus cards
		/// and tips.
		/// </summary>
		public MasterMapData			masterMapData			= new MasterMapData();
		public MasterMapPosData			masterMapPosData		= new MasterMapPosData();
		public MasterWarpData			masterWarpData			= new MasterWarpData();
		public MasterWorldMapData		masterWorldMapData		= new MasterWorldMapData();
		public MasterLoginBonusCardData		masterLoginBonusCardData		= new MasterLoginBonusCardData();
		public MasterTipsData masterTipsData = new MasterTipsData();
		/// <summary>
		/// The field name masterLoadingItemExplanationData differs from its type
		/// MasterItemInformationInLoadingData, so code that uses this table refers to it by the
		/// field name.
		/// </summary>
		public MasterItemInformationInLoadingData		masterLoadingItemExplanationData		=new MasterItemInformationInLoadingData();

		/// <summary>
		/// Shop and gacha tables; the two MasterGachaAvatarData fields below are separate
		/// instances, one for gacha avatars and one for the web shop.
		/// </summary>
		public MasterGemShopData masterGemShopData = new MasterGemShopData();
		public MasterSubscriptionShopData masterSubscriptionShopData = new MasterSubscriptionShopData();
		public MasterAlchemyStoneShopData masterAlchemyStoneShopData = new MasterAlchemyStoneShopData();
		public MasterTicketGachaData masterTicketGachaData = new MasterTicketGachaData();
		public MasterShopCommentData masterShopCommentData = new MasterShopCommentData();
		public MasterShopBannerData masterShopBannerData = new MasterShopBannerData();
		public MasterGachaAvatarData masterGachaAvatarData = new MasterGachaAvatarData();
		public MasterGachaAvatarData masterWebShopAvatarData = new MasterGachaAvatarData();
		public MasterNpcShopData		masterNpcShopData		= new MasterNpcShopData();

		public MasterChoiceData			masterChoiceData		= new MasterChoiceData();
		public MasterRankingData		masterRankingData		= new MasterRankingData();
		public MasterNoticeBoardData	masterNoticeBoardData	= new MasterNoticeBoardData();

		/// <summary>
		/// Quest tables for quests, interval quest events, quest events, progress and cutscenes.
		/// </summary>
		public MasterQuestData			masterQuestData		= new MasterQuestData();
		public MasterIntervalQuestEventData			masterIntervalQuestEventData		= new MasterIntervalQuestEventData();
		public MasterQuestEventData			masterQuestEventData		= new MasterQuestEventData();
		public MasterQuestProgressData	masterQuestProgressData		= new MasterQuestProgressData();
		public MasterCutsceneData		masterCutsceneData			= new MasterCutsceneData();

		/// <summary>
		/// Four MasterScriptEventData instances for quest, map, actor and housing scripts: same
		/// type, separate records, so a lookup must go through the field for the right context.
		/// </summary>
		public MasterScriptEventData	masterQuestScriptData		= new MasterScriptEventData();
		public MasterScriptEventData	masterMapScriptData			= new MasterScriptEventData();
		public MasterScriptEventData	masterActorScriptData		= new MasterScriptEventData();
		public MasterScriptEventData	masterHousingScriptData		= new MasterScriptEventData();

		/// <summary>
		/// Partner behaviour tables for actions, talk, big data, speech and answers, then stamps
		/// and emotions.
		/// </summary>
		public MasterPartnerActionData	masterPartnerActionData		= new MasterPartnerActionData();
		public MasterPartnerActionTalkData	masterPartnerTalkData	= new MasterPartnerActionTalkData();
		public MasterPartnerActionBigdataData masterPartnerActionBigdataData = new MasterPartnerActionBigdataData();
		public MasterPartnerSpeakData masterPartnerSpeakData = new MasterPartnerSpeakData();
		public MasterAnswerData masterAnswerData = new MasterAnswerData();
		public MasterPartnerBigdataData masterPartnerBigdataData = new MasterPartnerBigdataData();
		public MasterStampData		masterStampData = new MasterStampData();
		public MasterEmotionData	masterEmotionData = new MasterEmotionData();
		public MasterEmotionScriptData masterEmotionScriptData = new MasterEmotionScriptData();
		/// <summary>
		/// MasterFaceData and the four MasterHairData fields are types of their own, distinct from
		/// MasterAvatarFaceData and MasterAvatarHairData at the top of the class;
		/// masterPresetCharacterData sits between them.
		/// </summary>
		public MasterFaceData		masterFaceData = new MasterFaceData();
		public MasterHairData		masterHairData = new MasterHairData();
		public MasterPresetCharacterData masterPresetCharacterData = new MasterPresetCharacterData();
		public MasterHairData		masterFrontHairData = new MasterHairData();
		public MasterHairData		masterBackHairData = new MasterHairData();
		public MasterHairData		masterAddHairData = new MasterHairData();
		
		/// <summary>
		/// Reward and progression tables for recipes, quest rewards, achievements and mission
		/// achievements.
		/// </summary>
		public MasterRecipeData			masterRecipeData			= new MasterRecipeData();
		public MasterQuestRewardData	masterQuestRewardData		= new	MasterQuestRewardData();
		public MasterAchieveData		masterAchieveData			= new MasterAchieveData();
		public MasterAchievementIntervalData masterAchievementIntervalData = new MasterAchievementIntervalData();
		public MasterMissionAchievementData			masterMissionAchievementData		= new MasterMissionAchievementData();
		
		/// <summary>
		/// Random event tables and item boxes, followed by the housing tables.
		/// </summary>
		public MasterRandomEventData	masterRandomEventData		= new MasterRandomEventData();
		public MasterRandomEventEnemyData	masterRandomEventEnemyData		= new MasterRandomEventEnemyData();
		public MasterItemBoxData masterItemBoxData = new MasterItemBoxData();
		/// <summary>
		/// Wall, floor, ceiling and landscape share MasterHousingRoomData as four instances, and
		/// the grade and BGM choices share MasterHousingNpcuiChoiceData as two.
		/// </summary>
		public MasterHousingObjectData				masterHousingObjectData 	= new MasterHousingObjectData();
		public MasterHousingRoomData				masterHousingWallData		= new MasterHousingRoomData();
		public MasterHousingRoomData				masterHousingFloorData		= new MasterHousingRoomData();
		public MasterHousingRoomData				masterHousingCeilingData		= new MasterHousingRoomData();
		public MasterHousingRoomData				masterHousingLandscapeData		= new MasterHousingRoomData();
		public MasterHousingRoomBlueprintData		masterHousingRoomBlueprintData 	= new MasterHousingRoomBlueprintData();
		public MasterHousingRoomUnlockData			masterHousingRoomUnlockData 	= new MasterHousingRoomUnlockData();
		public MasterHousingNpcuiExpandData			masterHousingNpcuiExpandData = new MasterHousingNpcuiExpandData();
		public MasterHousingNpcuiChoiceData			masterHousingNpcuiGradeData = new MasterHousingNpcuiChoiceData();
		public MasterHousingNpcuiChoiceData			masterHousingNpcuiBgmData = new MasterHousingNpcuiChoiceData();
		/// <summary>
		/// Gathering content: the fishing tables come first, then the mining tables with their own
		/// drop, reward and tool data.
		/// </summary>
		public MasterFishingData		masterFishingData			= new MasterFishingData();
		public MasterFishingPointData	masterFishingPointData		= new MasterFishingPointData();
		public MasterFishingDropData	masterFishingDropData		= new MasterFishingDropData();
		public MasterFishingBaitData	masterFishingBaitData		= new MasterFishingBaitData();
		public MasterFishingRewardData	masterFishingRewardData		= new MasterFishingRewardData();
		public MasterFishData			masterFishData				= new MasterFishData();
		public MasterMiningData			masterMiningData			= new MasterMiningData();
		public MasterMiningDropData		masterMiningDropData		= new MasterMiningDropData();
		public MasterMiningRewardData	masterMiningRewardData		= new MasterMiningRewardData();
		public MasterMiningToolData		masterMiningToolData		= new MasterMiningToolData();
		public MasterGachaRewardIconData	masterGachaRewardIconData	= new MasterGachaRewardIconData();
        /// <summary>
        /// Equipment core tables: slot registration (EquipCoreSlotData records), core definitions
        /// (EquipCoreData), core level up costs (EquipCoreLevelupData) and slot expansion tools.
        /// </summary>
        public MasterEquipCoreSlotData masterEquipCoreSlotData = new MasterEquipCoreSlotData();
        public MasterEquipCoreData masterEquipCoreData = new MasterEquipCoreData();
        public MasterEquipCoreLevelupData masterEquipCoreLevelupData = new MasterEquipCoreLevelupData();
        public MasterEquipSlotExpandToolData masterEquipSlotExpandToolData = new MasterEquipSlotExpandToolData();

		/// <summary>
		/// Box gacha headers and their item lists are held as two separate tables.
		/// </summary>
		public MasterBoxGachaData		masterBoxGachaData = new MasterBoxGachaData();
		public MasterBoxGachaItemData		masterBoxGachaItemData = new MasterBoxGachaItemData();

        /// <summary>
        /// Bond tables for level up, points and point buffs.
        /// </summary>
        public MasterBondLevelupData masterBondLevelupData = new MasterBondLevelupData();
        public MasterBondPointData masterBondPointData = new MasterBondPointData();
        public MasterBondPointBuffData masterBondPointBuffData = new MasterBondPointBuffData();
		
		/// <summary>
		/// Group finder tables with their conditions and intervals, plus group battle intervals.
		/// </summary>
		public MasterGroupFinderData masterGroupFinderData = new MasterGroupFinderData();

		public MasterGroupFinderConditionData masterGroupFinderConditionData = new MasterGroupFinderConditionData();
		public MasterGroupFinderIntervalData masterGroupFinderIntervalData = new MasterGroupFinderIntervalData();
		public MasterGroupBattleIntervalData masterGroupBattleIntervalData = new MasterGroupBattleIntervalData();
		
		/// <summary>
		/// Lottery shop headers and their items are held as two separate tables.
		/// </summary>
		public MasterLotteryShopData masterLotteryShopData = new MasterLotteryShopData();
		public MasterLotteryShopItemData masterLotteryShopItemData = new MasterLotteryShopItemData();

        // 武器派生解放
        public MasterEquipAwakenData masterEquipAwakenData = new MasterEquipAwakenData();

		/// <summary>
		/// masterAlstCardData is a different table from masterCardData and is not linked to
		/// masterSkillData.
		/// </summary>
		public MasterAlstCardData masterAlstCardData = new MasterAlstCardData();
        /// <summary>
        /// The only member whose type is not a Master table; it is created by its initializer like
        /// the rest.
        /// </summary>
        public AnimationPlayableList animPlayableList = new AnimationPlayableList();

        // ライド系処理の更新..
        public MasterRideCharacterData masterRideCharacterData = new MasterRideCharacterData();
        /// <summary>
        /// Ride tables for opening looks, passive buffs, skill passives, level up, limit break and
        /// rarity.
        /// </summary>
        public MasterRideOpenLookData masterRideOpenLookData = new MasterRideOpenLookData();
        public MasterRidePassiveBuffData masterRidePassiveBuffData = new MasterRidePassiveBuffData();
        public MasterRideSkillPassiveData masterRideSkillPassiveData = new MasterRideSkillPassiveData();
        public MasterRideLevelUpData masterRideLevelUpData = new MasterRideLevelUpData();
        public MasterRideLimitBreakData masterRideLimitBreakData = new MasterRideLimitBreakData();
        public MasterRideRarityData masterRideRarityData = new MasterRideRarityData();

        // カジノにて.
        public MasterCasinoNumbersShopData masterCasinoNumbersShopData = new MasterCasinoNumbersShopData();
        /// <summary>
        /// Casino numbers tables for the shop, rewards and bonuses.
        /// </summary>
        public MasterCasinoNumbersRewardData masterCasinoNumbersRewardData = new MasterCasinoNumbersRewardData();
        public MasterCasinoNumbersBonusData masterCasinoNumbersBonusData = new MasterCasinoNumbersBonusData();
	}
}
