/*
 * Declares the numeric vocabulary of script events: the kind of event, when it fires, which
 * condition it tests, which action it runs, and how conditions compare and combine. Timing and
 * execute values sit in explicit bands, while condition values follow declaration order from None
 * at 0. Each enum keeps a member at 0 (None, or Quest for the event type), which is the value an
 * unset field holds.
 */
namespace Briletro
{
	public enum ScriptEventType
	{
		Quest = 0,
		Map = 1,
		Actor = 2,
		Housing = 3
	}

	public enum ScriptEventTiming
	{
		/// <summary>
		/// None is written as 0x0000, but the other timings are plain numbers, not bits; 3 equals
		/// 1|2, so timings cannot be combined.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Timings are banded: 1–6 quest conditions, 11–22 events and requests, 101–103 map
		/// conditions, 111–113 map events, and 151–152 actor timings.
		/// </summary>
		QuestEnterMapTriggerCondition = 1,
		QuestEnterMapEventCondition   = 2,
		QuestTalkCondition            = 3,
		QuestStartBattleCondition     = 4,
		QuestPresentCondition         = 5,
		QuestEndBattleCondition       = 6,

		EnterMapTrigger               = 11,
		EnterMapEvent                 = 12,
		Talk                          = 13,
		BattleAfterResultRequest      = 14,
		BattleAfterResultEvent        = 15,
		PresentEvent                  = 16,
		BattleEndEvent                = 17,
		DropChestAfterResultRequest   = 18,
		HarvestAfterResultRequest     = 19,
		TreasureAfterResultRequest    = 20,
		FishingAfterResultRequest     = 21,
		MiningAfterResultRequest      = 22,
		MapGimmickCondition           = 101,
		MapNpcCondition               = 102,
		MapTriggerCondition           = 103,
		MapOnEnter                    = 111,
		MapOnRefresh                  = 112,
		MapTriggerEvent               = 113,

		ActorActivate                 = 151,
		ActorApproach                 = 152,
	}

	public enum ScriptEventConditionType
	{
		/// <summary>
		/// Values come only from order: AlwaysTrue is 1, GlobalFlagS8 is 31 and MiningId is 62, so
		/// inserting a member anywhere but the end renumbers every later one.
		/// </summary>
		None = 0,
		AlwaysTrue,
		
		QuestIsOffer,
		QuestIsNotOffer,
		QuestMainSequence,
		QuestIsComplete,
		QuestIsNotComplete,

		MapId,
		MapGameId,
		TriggerId,
		GimmickId,
		CharacterId,

		EnemyPartyId,
		BattleResultType,

		GlobalFlagOn,
		GlobalFlagOff,
		ItemBagCount,
		ItemBagIsFull,
		SubCount,
		PresentItemId,
		PresentNum,

		ChoiceTag,
		SubCountWithQuestId,
		NationWithCharacter,

		EquipItemCategoryWithCharacter,
		EquipItemMstIdWithCharacter,

		GoldAmount,
		GemAmount,
		KariGoldAmount,
		GachaTicketAmount,
		LikeAmount,

		GlobalFlagS8,
		GlobalFlagS16,
		GlobalFlagS32,
		GlobalFlagU8,
		GlobalFlagU16,
		GlobalFlagU32,

		EquipSkillMstIdWithCharacter,
		EquipAvatarItemCategoryWithCharacter,
		EquipAvatarItemMstIdWithCharacter,

		CurrentJobWithCharacter,
		CurrentJobLevelWithCharacter,

		ChannelType,
		ItemBagOverLimitCount,

		NetworkVersion,
		PartnerBuildCount,

		MapTempWork,

		ItemBagCountExclude,

		QuestIsNextDay,
		QuestIsNextDayWithQuestId,
		QuestIsNextWeek,
		QuestIsNextWeekWithQuestId,
		QuestIsNextMonth,
		QuestIsNextMonthWithQuestId,

		GroupFinderMatching,

		CompareQuestInterval,
		CompareStartQuestInterval,
		CompareEndQuestInterval,

		HasSubscription,
		HarvestId,
		TreasureId,
		FishingPointId,
		MiningId,
	}

	public enum ScriptEventExecuteType
	{
		None = 0,
		ScriptEnd,
		MoveLabel,
		/// <summary>
		/// SetTrigger restarts the count at 11, so this run continues unbroken to NumbersExchange
		/// at 114.
		/// </summary>
		SetTrigger = 11,
		EnterMapCondition,
		NpcTalkCondition,
		BattleStartCondition,

		MapNpcCondition,
		MapGimmickCondition,
		CreateMapInQuestEvent,
		CreateNoOfferQuestTrigger,
		CreateOfferQuestTrigger,
		BattleEndCondition,
		CharacterCreate,
		JoinPartner,
		LoginBonusTutorial,
		JobChange,
		Bond,
		WarpMenu,
		Noticeboard,
		Market,
		LeavePartner,
		BlackSmith,
		BattleTutorial,
		ItemSynthesisTutorial,
		MovementTutorial,
		HarvestTutorial,
		QuestMenuTutorial,
		PresentTutorial,
		FriendTutorial,
		LikeTutorial,
		QuestAutoRunTutorial,
		QuestAutoRunTutorialEnd,
		BuildUp,
		OverLimit,
		AvatarTutorial,
		SetNavigate,
		GachaTutorial,
		NpcShop,
		Warehouse,
		Housing,
		BoxGacha,
		BondAutoRecruitment,
		CutScene,

		QuestSetOffer,
		QuestSetComplete,
		QuestSetMainSequence,
		PlayerWarp,
		StartBattle,
		BattlePosition,
		BattleBgm,
		AddKillNum,
		SetSubCount,
		AddSubCount,
		FadeIn,
		FadeOut,
		QuestReward,
		SetGlobalFlagOn,
		QuestBalloonTalk,
		QuestBalloonTalkOutSideScreen,
		ActorBalloonTalk,
		AddTalkChoice,
		AddCanselChoice,
		AddQuestChoice,
		AddFieldMessageChoice,
		AddCharacterMessageChoice,
		ShowChoices,
		Wait,
		ActorPlayMotion,
		ActorSetCollisionEnabled,
		ActorSetActivate,
		ActorRemove,
		ActorSetLookAtIKEnabled,
		SetGlobalFlagS8,
		SetGlobalFlagS16,
		SetGlobalFlagS32,
		SetChoicesTitleByFieldMessageId,
		SetChoicesTitleByCharacterMessageId,
		SetChoicesMessageByFieldMessageId,
		SetChoicesMessageByCharacterMessageId,
		CreateAlertWithOK,
		CreateAlertWithNoYes,
		SetTriggerEnabled,
		HideDungeonExitButton,
		SetMapTmpWork,
		SetGlobalFlagOff,
		PlayerWarpForHomePoint,
		ShowChoicesColumn2,
		ShowNumberSelect,
		ShowListSelect,
		SetButtonTextByFieldMessageId,
		ShowListChoicesFromMaster,
		SetHomePoint,
		ReceiveAssistant,
		AddQuestMessageChoice,
		SetChoicesTitleByQuestMessageId,
		SetChoicesMessageByQuestMessageId,
		SetButtonTextByCharacterMessageId,
		SetButtonTextByQuestMessageId,
		QuestSetNowDate,
		DresserMenu,
		LotteryShop,
		ActorPlayClockHandMotion,
		Blackjack,
		Roulette,
		NumbersBuy,
		NumbersExchange,

		/// <summary>
		/// Camera actions restart at 201, leaving 115 to 200 free for new entries above.
		/// </summary>
		CameraToTalk = 201,
		CameraToNormal,
		CameraShakeS,
		CameraShakeM,
		CameraShakeL,
	}

	public enum ScriptEventComparisonOperator
	{
		/// <summary>
		/// Comparison operators run from Equal at 1 through Less at 6, with None at 0.
		/// </summary>
		None = 0,
		Equal,
		NotEqual,
		GEqual,
		LEqual,
		Greater,
		Less
	}
	public enum ScriptEventLogicalOperator
	{
		/// <summary>
		/// And is 1 and Or is 2; None at 0 is the value an unset field holds.
		/// </summary>
		None = 0,
		And,
		Or
	}
}
