/*
 * Holds one reference for each field-mode scene, menu, tutorial and mini-game, and each stays null
 * until code elsewhere opens that scene and stores the instance here. The Is...Run queries read
 * these references. A null reference counts as not running; otherwise the answer comes from the
 * held object's IsFinished, or from IsRun for the cutscene player, so callers can poll a scene
 * without their own null checks. Destroy tears down each held object and nulls its field, and
 * after that every query returns false until new instances are assigned.
 */
using UnityEngine;



namespace Briletro
{
	/// <summary>
	/// A plain class, not a Unity component, so nothing here is torn down automatically; its owner
	/// has to call Destroy to release what it holds.
	/// </summary>
	public class FieldSceneList
	{
		/// <summary>
		/// These references are assigned from outside: the class never creates any of them, it only
		/// reads them in the queries and releases them in Destroy.
		/// </summary>
		public BattleMain battle;
		/// <summary>
		/// The only field whose query below uses IsRun instead of negating IsFinished.
		/// </summary>
		public CutscenePlayer cutscenePlayer;
		/// <summary>
		/// The two script players have no query here; Destroy is the only member that touches them.
		/// </summary>
		public ActorScriptPlayer actorScriptPlayer;
		public HousingScriptPlayer housingScriptPlayer;
		public CharacterCreateMain characterCreate;
		public StatusMenuMain statusMenu;
		public ScreenshotMain screenshot;
		/// <summary>
		/// Each tutorial from movementTutorial to gachaTutorial has a query below of the same
		/// null-then-IsFinished form.
		/// </summary>
		public MovementTutorialMain movementTutorial;
		public HarvestTutorialMain harvestTutorial;
		public ItemSynthesisTutorialMain itemSynthesisTutorial;
		public QuestMenuTutorialMain questMenuTutorial;
		public PresentTutorialMain presentTutorial;
		public FriendTutorialMain friendTutorial;
		public LikeTutorialMain likeTutorial;
		public AvatarTutorialFieldMain avatarTutorial;
		public GachaTutorialFieldMain gachaTutorial;
		public MarketMenuMain marketMenu;
		public WarehouseMenu warehouseMenu;
		public JobChangeMenuMain jobChangeMenu;
		public BondCreateMenu bondCreateMenu;
		public BondMenuMain bondMenu;
		public BlackSmithMenuMain blackSmith;
		public ItemSynthesisMenuMain itemSynthesisMenu;
		public QuestRewardMain questReward;
		/// <summary>
		/// Backs two queries: IsQuestMenuRun through IsFinished and IsGroupFinderMenuRun through
		/// IsGroupFinder.
		/// </summary>
		public QuestMenuMain questMenu;
		public PresentBoxMenuMain presentBoxMenu;
		/// <summary>
		/// Queried through IsWarpMenuRun.
		/// </summary>
		public WorldMapMenuMain worldMapMenu;
		public HelpMenuMain helpMenu;
		public TradeMenuMain tradeMenu;
		public TradeOPCMenuMain tradeOPCMenuMain;
		public FriendListMain friendListMenu;
		/// <summary>
		/// Released in Destroy through setDestroyImmediately rather than a Destroy method.
		/// </summary>
		public UIFriendRegist friendRegist;
		public BondInviteMenuMain bondInviteMenu;
		public BondAcceptInviteMenuMain bondAcceptInviteMenu;
		public NoticeBoardMain noticeBoard;
		public LoginBonusMain loginBonus;
		public ComebackCampainMain comebackCampain;
		public AdvertisingMain advertising;
		public WebShopMenu webShop;
		public ItemMenuMain itemMenu;
		public SkillMenuMain skillMenu;
		public NpcShopMain npcShopMenu;
		public TargetOPCMenuMain targetOPCMenu;
		public PartnerBuildUpMenuMain partnerBuildupMenu;
		public PartnerPresentMenuMain partnerPresentMenu;
		public ChannelChengeMenu channelChangetMenu;
		public ConfigMenuMain configMenu;
		public DungeonExitMenuMain dungeonExitMenu;
		public SetHomePointMenu homePointMenu;
		public ReceiveAssistantMenu receiveAssistantMenu;
		public VRSelectMenuMain vrSelectMenu;
		public AlbumMain albumMenu;
		public DuelMenuMain duelMenu;
		public PvPExitMenuMain pvpExitMenu;
		public HousingEditModeMain housingEditMode;
		public HousingMenuMain housingMenu;
		public HousingRoomMenuMain housingRoomMenu;
		public FishingMain fishing;
		public MiningScene mining;
		public DictionarySelectMain dictionarySelectMain;
		public RaidRewardMenuMain raidRewardMenu;
		public LogoutMenuMain logoutMenu;
		public ChangePlayModeMenuMain changePlayModeMenu;
		public LiveStreamingMenuMain liveStreamingMenu;
		public SurpriseItemPresentMenuMain surpriseItemPresentMenu;
		public BoxGachaMenuMain boxGachaMenu;
		public PartyMenuMain partyMenu;
		public PartyInviteMenuMain partyInviteMenu;
		public PartyJoinMenuMain partyJoinMenu;
		public BondAutoRecruitmentMenuMain bondAutoRecruitmentMenu;
		public LotteryShopMenuMain lotteryShopMenu;
		public SystemMenuMain systemMenu;
		public CommunityMenuMain communityMenu;
		public CommunityConfirm communityComfirm;
		public ScriptChoicesMenuMain scriptChoicesMenu;
		public DresserMenuMain dresserMenu;
		public GroupFinderPopupMain groupFinderPopupMenu;
		public GroupBattleRankingMain groupBattleRankingMenu;
		/// <summary>
		/// blackjack, roulette, numbersShopMenu and the four AlstCard fields each have a query near
		/// the end of the class.
		/// </summary>
		public BlackjackMain blackjack;
		public RouletteMain roulette;
		public NumbersShopMenuMain numbersShopMenu;
		public AlstCardBattleInviteMenuMain AlstCardBattleInviteMenu;
		public AlstCardBattleAcceptInviteMenuMain AlstCardBattleAcceptInviteMenu;
		public AlstCardBattleMain AlstCardBattle;
		public AlstCardMenuMain AlstCardMenu;
		public RideStartMain rideStart;
		public RideHarvestMain rideHarvest;

		/// <summary>
		/// No field is initialised here, so every reference starts null and each query returns
		/// false until something is assigned; the only work is registering the instance with
		/// DebugGCWatcher.
		/// </summary>
		public FieldSceneList()
		{
			DebugGCWatcher.Register(this);
		}

		/// <summary>
		/// Releases each held object and then nulls its field. The null check turns a scene that
		/// was never opened into a no-op. Nulling afterwards means a repeated Destroy call does
		/// nothing more, and every query then returns false. Example: with only battle and
		/// albumMenu set, exactly two teardown calls run, and IsBattleRun and IsAlbumRun both read
		/// false afterwards.
		/// </summary>
		public void Destroy()
		{
			if (scriptChoicesMenu != null) { scriptChoicesMenu.Destroy(); scriptChoicesMenu = null; }
			if (lotteryShopMenu != null) { lotteryShopMenu.Destroy(); lotteryShopMenu = null; }
			if (bondAutoRecruitmentMenu != null) { bondAutoRecruitmentMenu.Destroy(); bondAutoRecruitmentMenu = null; }
			if (partyJoinMenu != null) { partyJoinMenu.Destroy(); partyJoinMenu = null; }
			if (partyInviteMenu != null) { partyInviteMenu.Destroy(); partyInviteMenu = null; }
			if (partyMenu != null) { partyMenu.Destroy(); partyMenu = null; }
			if (boxGachaMenu != null) { boxGachaMenu.Destroy(); boxGachaMenu = null; }
			if (surpriseItemPresentMenu != null) { surpriseItemPresentMenu.Destroy(); surpriseItemPresentMenu = null; }
			if (liveStreamingMenu != null) { liveStreamingMenu.Destroy(); liveStreamingMenu = null; }
			if (changePlayModeMenu != null) { changePlayModeMenu.Destroy(); changePlayModeMenu = null; }
			if (logoutMenu != null) { logoutMenu.Destroy(); logoutMenu = null; }
			if (raidRewardMenu != null) { raidRewardMenu.Destroy(); raidRewardMenu = null; }
			if (dungeonExitMenu != null) { dungeonExitMenu.Destroy(); dungeonExitMenu = null; }
			if (configMenu != null) { configMenu.Destroy(); configMenu = null; }
			if (targetOPCMenu != null) { targetOPCMenu.Destroy(); targetOPCMenu = null; }
			if (webShop != null) { webShop.Destroy(); webShop = null; }
			if (loginBonus != null) { loginBonus.Destroy(); loginBonus = null; }
			if (noticeBoard != null) { noticeBoard.Destroy(); noticeBoard = null; }
			if (bondAcceptInviteMenu != null) { bondAcceptInviteMenu.Destroy(); bondAcceptInviteMenu = null; }
			if (bondInviteMenu != null) { bondInviteMenu.Destroy(); bondInviteMenu = null; }
			// The friend-registration object goes down through setDestroyImmediately, the only
			// entry here not using Destroy.
			if (friendRegist != null) { friendRegist.setDestroyImmediately(); friendRegist = null; }
			if (friendListMenu != null) { friendListMenu.Destroy(); friendListMenu = null; }
			if (tradeOPCMenuMain != null) { tradeOPCMenuMain.Destroy(); tradeOPCMenuMain = null; }
			if (tradeMenu != null) { tradeMenu.Destroy(); tradeMenu = null; }
			if (helpMenu != null) { helpMenu.Destroy(); helpMenu = null; }
			if (worldMapMenu != null) { worldMapMenu.Destroy(); worldMapMenu = null; }
			if (presentBoxMenu != null) { presentBoxMenu.Destroy(); presentBoxMenu = null; }
			if (questMenu != null) { questMenu.Destroy(); questMenu = null; }
			if (questReward != null) { questReward.Destroy(); questReward = null; }
			if (itemSynthesisMenu != null) { itemSynthesisMenu.Destroy(); itemSynthesisMenu = null; }
			if (blackSmith != null) { blackSmith.Destroy(); blackSmith = null; }
			if (bondMenu != null) { bondMenu.Destroy(); bondMenu = null; }
			if (bondCreateMenu != null) { bondCreateMenu.Destroy(); bondCreateMenu = null; }
			if (jobChangeMenu != null) { jobChangeMenu.Destroy(); jobChangeMenu = null; }
			if (marketMenu != null) { marketMenu.Destroy(); marketMenu = null; }
			if (warehouseMenu != null) { warehouseMenu.Destroy(); warehouseMenu = null; }
			if (npcShopMenu != null) { npcShopMenu.Destroy(); npcShopMenu = null; }
			if (likeTutorial != null) { likeTutorial.Destroy(); likeTutorial = null; }
			if (friendTutorial != null) { friendTutorial.Destroy(); friendTutorial = null; }
			if (presentTutorial != null) { presentTutorial.Destroy(); presentTutorial = null; }
			if (questMenuTutorial != null) { questMenuTutorial.Destroy(); questMenuTutorial = null; }
			if (itemSynthesisTutorial != null) { itemSynthesisTutorial.Destroy(); itemSynthesisTutorial = null; }
			if (harvestTutorial != null) { harvestTutorial.Destroy(); harvestTutorial = null; }
			if (movementTutorial != null) { movementTutorial.Destroy(); movementTutorial = null; }
			if (avatarTutorial != null) { avatarTutorial.Destroy(); avatarTutorial = null; }
			if (gachaTutorial != null) { gachaTutorial.Destroy(); gachaTutorial = null; }
			if (screenshot != null) { screenshot.Destroy(); screenshot = null; }
			if (statusMenu != null) { statusMenu.Destroy(); statusMenu = null; }
			if (characterCreate != null) { characterCreate.Destroy(); characterCreate = null; }
			// Each field is listed here, housingScriptPlayer included.
			if (housingScriptPlayer != null) { housingScriptPlayer.Destroy(); housingScriptPlayer = null; }
			if (actorScriptPlayer != null) { actorScriptPlayer.Destroy(); actorScriptPlayer = null; }
			if (cutscenePlayer != null) { cutscenePlayer.Destroy(); cutscenePlayer = null; }
			if (battle != null) { battle.Destroy(); battle = null; }
			if (itemMenu != null) { itemMenu.Destroy(); itemMenu = null; }
			if (skillMenu != null) { skillMenu.Destroy(); skillMenu = null; }
			if (partnerBuildupMenu != null) { partnerBuildupMenu.Destroy(); partnerBuildupMenu = null; }
			if (partnerPresentMenu != null) { partnerPresentMenu.Destroy(); partnerPresentMenu = null; }
			if (channelChangetMenu != null) { channelChangetMenu.Destroy(); channelChangetMenu = null; }
			if (homePointMenu != null) { homePointMenu.Destroy(); homePointMenu = null; }
			if (receiveAssistantMenu != null) { receiveAssistantMenu.Destroy(); receiveAssistantMenu = null; }
			if (vrSelectMenu != null) { vrSelectMenu.Destroy(); vrSelectMenu = null; }
			if (albumMenu != null) { albumMenu.Destroy(); albumMenu = null; }
			if (duelMenu != null) { duelMenu.Destroy(); duelMenu = null; }
			if (pvpExitMenu != null) { pvpExitMenu.Destroy(); pvpExitMenu = null; }
			if (housingMenu != null) { housingMenu.Destroy(); housingMenu = null; }
			if (housingEditMode != null) { housingEditMode.Destroy(); housingEditMode = null; }
			if (housingRoomMenu != null) { housingRoomMenu.Destroy(); housingRoomMenu = null; }
			if (comebackCampain != null) { comebackCampain.Destroy(); comebackCampain = null; }
			if (advertising != null) { advertising.Destroy(); advertising = null; }
			if (fishing != null) { fishing.Destroy(); fishing = null; }
			if (mining != null) { mining.Destroy(); mining = null; }
			if (dictionarySelectMain != null) { dictionarySelectMain.Destroy(); dictionarySelectMain = null; }
			if (systemMenu != null) { systemMenu.Destroy(); systemMenu = null; }
			if (communityMenu != null) { communityMenu.Destroy(); communityMenu = null; }
			if (communityComfirm != null) { communityComfirm.Destroy(); communityComfirm = null; }
			if (dresserMenu != null) { dresserMenu.Destroy(); dresserMenu = null; }
			if (groupFinderPopupMenu != null) { groupFinderPopupMenu.Destroy(); groupFinderPopupMenu = null; }
			if (groupBattleRankingMenu != null) { groupBattleRankingMenu.Destroy(); groupBattleRankingMenu = null; }
			if (blackjack != null) { blackjack.Destroy(); blackjack = null; }
			if (roulette != null) { roulette.Destroy(); roulette = null; }
			if (numbersShopMenu != null) { numbersShopMenu.Destroy(); numbersShopMenu = null; }
			if (AlstCardBattleInviteMenu != null) { AlstCardBattleInviteMenu.Destroy(); AlstCardBattleInviteMenu = null; }
			if (AlstCardBattleAcceptInviteMenu != null) { AlstCardBattleAcceptInviteMenu.Destroy(); AlstCardBattleAcceptInviteMenu = null; }
			if (AlstCardBattle != null) { AlstCardBattle.Destroy(); AlstCardBattle = null; }
			if (AlstCardMenu != null) { AlstCardMenu.Destroy(); AlstCardMenu = null; }
			if (rideStart != null) { rideStart.Destroy(); rideStart = null; }
			if (rideHarvest != null) { rideHarvest.Destroy(); rideHarvest = null; }
		}

		/// <summary>
		/// Polls the held battle: false when none is stored, and also false once a stored battle
		/// reports finished, even if Destroy has not run yet.
		/// </summary>
		public bool IsBattleRun()
		{
			if (battle != null) return !battle.IsFinished();
			return false;
		}

		/// <summary>
		/// Passes the player's own IsRun straight through, so what counts as running here is
		/// decided by the cutscene player, not by an IsFinished test.
		/// </summary>
		public bool IsCutsceneRun()
		{
			if (cutscenePlayer != null) return cutscenePlayer.IsRun();
			return false;
		}
		/// <summary>
		/// True only between the album being assigned and it reporting finished.
		/// </summary>
		public bool IsAlbumRun()
		{
			if (albumMenu != null) return !albumMenu.IsFinished();
			return false;
		}

		/// <summary>
		/// A null field here means character creation was never opened or has been destroyed; both
		/// read as not running.
		/// </summary>
		public bool IsCharacterCreateRun()
		{
			if (characterCreate != null) return !characterCreate.IsFinished();
			return false;
		}

		/// <summary>
		/// The tutorial queries from here to IsGachaTutorialRun all follow this shape, so a
		/// tutorial that has finished but is still held reads as not running.
		/// </summary>
		public bool IsMovementTutorialRun()
		{
			if (movementTutorial != null) return !movementTutorial.IsFinished();
			return false;
		}

		public bool IsHarvestTutorialRun()
		{
			if (harvestTutorial != null) return !harvestTutorial.IsFinished();
			return false;
		}

		public bool IsItemSynthesisTutorialRun()
		{
			if (itemSynthesisTutorial != null) return !itemSynthesisTutorial.IsFinished();
			return false;
		}

		public bool IsQuestMenuTutorialRun()
		{
			if (questMenuTutorial != null) return !questMenuTutorial.IsFinished();
			return false;
		}

		public bool IsPresentTutorialRun()
		{
			if (presentTutorial != null) return !presentTutorial.IsFinished();
			return false;
		}

		public bool IsFriendTutorialRun()
		{
			if (friendTutorial != null) return !friendTutorial.IsFinished();
			return false;
		}

		public bool IsLikeTutorialRun()
		{
			if (likeTutorial != null) return !likeTutorial.IsFinished();
			return false;
		}

		public bool IsAvatarTutorialRun()
		{
			if( avatarTutorial != null ) return !avatarTutorial.IsFinished();
			return false;
		}

		/// <summary>
		/// Last of the tutorial queries; like the rest it returns false rather than failing when
		/// the tutorial was never created.
		/// </summary>
		public bool IsGachaTutorialRun()
		{
			if( gachaTutorial != null ) return !gachaTutorial.IsFinished();
			return false;
		}

		/// <summary>
		/// Shop, market, warehouse and the menus after them use the same test: the menu must be
		/// held and must not yet report IsFinished.
		/// </summary>
		public bool IsNpcShopRun()
		{
			if (npcShopMenu != null) return !npcShopMenu.IsFinished();
			return false;
		}

		/// <summary>
		/// Market query; a market menu that has finished but is not yet destroyed reads false.
		/// </summary>
		public bool IsMarketRun()
		{
			if (marketMenu != null) return !marketMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Warehouse query, false while warehouseMenu is null.
		/// </summary>
		public bool IsWarehouseRun()
		{
			if (warehouseMenu != null) return !warehouseMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Job change query; only IsFinished on the held menu decides a non-null case.
		/// </summary>
		public bool IsJobChangeMenuRun()
		{
			if (jobChangeMenu != null) return !jobChangeMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Bond creation query; bondMenu itself has no query in this class.
		/// </summary>
		public bool IsBondCreateMenuRun()
		{
			if (bondCreateMenu != null) return !bondCreateMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Reads the blackSmith field; false both before the smith menu exists and after it
		/// finishes.
		/// </summary>
		public bool IsBlacksmithRun()
		{
			if (blackSmith != null) return !blackSmith.IsFinished();
			return false;
		}
		/// <summary>
		/// Checks the synthesis menu, not itemSynthesisTutorial, which has its own query above.
		/// </summary>
		public bool IsItemSynthesisRun()
		{
			if (itemSynthesisMenu != null) return !itemSynthesisMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Quest reward query, separate from the quest menu's two queries.
		/// </summary>
		public bool IsQuestRewardRun()
		{
			if (questReward != null) return !questReward.IsFinished();
			return false;
		}

		public bool IsQuestMenuRun()
		{
			if (questMenu != null) return !questMenu.IsFinished();
			return false;
		}

		/// <summary>
		/// Ignores IsFinished: the answer is just the held quest menu's IsGroupFinder result,
		/// because comparing with != false leaves that value unchanged; it is false when no quest
		/// menu is held.
		/// </summary>
		public bool IsGroupFinderMenuRun()
		{
			if( questMenu != null ) return questMenu.IsGroupFinder() != false;
			return false;
		}
		/// <summary>
		/// Queries the ranking menu's finished state; groupFinderPopupMenu has no query of its own
		/// in this class.
		/// </summary>
		public bool IsGroupBattleRankingMenuRun()
		{
			if( groupBattleRankingMenu != null ) return ! groupBattleRankingMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// blackjack, roulette and numbersShopMenu each get the same null-then-IsFinished check in
		/// turn.
		/// </summary>
		public bool IsBlackjackRun()
		{
			if( blackjack != null ) return ! blackjack.IsFinished();
			return false;
		}
		public bool IsRouletteRun()
		{
			if( roulette != null ) return ! roulette.IsFinished();
			return false;
		}
		public bool IsNumbersRun()
		{
			if( numbersShopMenu != null ) return ! numbersShopMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// The four card-battle queries below test their own objects separately, so an invite menu
		/// and the battle can both read as running at once.
		/// </summary>
		public bool IsAlstCardBattleInviteMenuRun()
		{
			if( AlstCardBattleInviteMenu != null ) return ! AlstCardBattleInviteMenu.IsFinished();
			return false;
		}
		public bool IsAlstCardBattleAcceptInviteMenuRun()
		{
			if( AlstCardBattleAcceptInviteMenu != null ) return ! AlstCardBattleAcceptInviteMenu.IsFinished();
			return false;
		}
		public bool IsAlstCardBattleRun()
		{
			if( AlstCardBattle != null ) return ! AlstCardBattle.IsFinished();
			return false;
		}
		public bool IsAlstCardMenuRun()
		{
			if( AlstCardMenu != null ) return ! AlstCardMenu.IsFinished();
			return false;
		}


		/// <summary>
		/// Present box query: running while the menu is held and IsFinished is still false.
		/// </summary>
		public bool IsPresentBoxRun()
		{
			if( presentBoxMenu != null ) return ! presentBoxMenu.IsFinished();
			return false;
		}

		/// <summary>
		/// Backed by worldMapMenu; a held world map that has finished reads false just like a
		/// missing one.
		/// </summary>
		public bool IsWarpMenuRun()
		{
			if (worldMapMenu != null) return !worldMapMenu.IsFinished();
			return false;
		}
		public bool IsNoticeBoardRun()
		{
			if( noticeBoard != null ) return !noticeBoard.IsFinished();
			return false;
		}
		public bool IsLoginBonusRun()
		{
			if (loginBonus != null) return !loginBonus.IsFinished();
			return false;
		}
		/// <summary>
		/// Partner present query; partnerBuildupMenu has no matching query.
		/// </summary>
		public bool IsPartnerPresentRun()
		{
			if( partnerPresentMenu != null ) return !partnerPresentMenu.IsFinished();
			return false;
		}
		public bool IsChannelChangeRun()
		{
			if( channelChangetMenu != null ) return !channelChangetMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Home point query, backed by homePointMenu.
		/// </summary>
		public bool IsSetHomePointRun()
		{
			if( homePointMenu != null ) return !homePointMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Receive-assistant query: false when no menu is held, otherwise the negated IsFinished
		/// result.
		/// </summary>
		public bool IsReceiveAssistantRun()
		{
			if( receiveAssistantMenu != null ) return ! receiveAssistantMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// The three housing queries below check their menus independently; none of them looks at
		/// housingScriptPlayer.
		/// </summary>
		public bool IsHousingMenuRun()
		{
			if( housingMenu != null ) return !housingMenu.IsFinished();
			return false;
		}

		public bool IsHousingEditModeRun()
		{
			if( housingEditMode != null ) return !housingEditMode.IsFinished();
			return false;
		}

		public bool IsHousingRoomMenuRun()
		{
			if( housingRoomMenu != null ) return !housingRoomMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Duel query; pvpExitMenu, though related by type name, is not consulted.
		/// </summary>
		public bool IsDuelMenuRun()
		{
			if( duelMenu != null ) return !duelMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// System and community queries follow; each depends only on its own field.
		/// </summary>
		public bool IsSystemMenuRun()
		{
			if( systemMenu != null ) return !systemMenu.IsFinished();
			return false;
		}
		public bool IsCommunityMenuRun()
		{
			if( communityMenu != null ) return !communityMenu.IsFinished();
			return false;
		}
		public bool IsCommunityConfirmRun()
		{
			if( communityComfirm != null ) return !communityComfirm.IsFinished();
			return false;
		}
		/// <summary>
		/// Box gacha query; like all queries it only reads and never clears the field, so a
		/// finished menu stays held until Destroy.
		/// </summary>
		public bool IsBoxGachaMenuRun()
		{
			if (boxGachaMenu != null) return !boxGachaMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Auto-recruitment query, false while bondAutoRecruitmentMenu is null.
		/// </summary>
		public bool IsBondAutoRecruitmentMenuRun()
		{
			if( bondAutoRecruitmentMenu != null ) return !bondAutoRecruitmentMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Lottery shop query of the same form.
		/// </summary>
		public bool IsLotteryShopMenuRun()
		{
			if (lotteryShopMenu != null) return !lotteryShopMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Script choices query; its field is also the first one Destroy releases.
		/// </summary>
		public bool IsScriptChoicesMenuRun()
		{
			if( scriptChoicesMenu != null ) return !scriptChoicesMenu.IsFinished();
			return false;
		}
		/// <summary>
		/// Dresser query, last in the class; the same null-means-false rule applies.
		/// </summary>
		public bool IsDresserMenuRun()
		{
			if( dresserMenu != null ) return !dresserMenu.IsFinished();
			return false;
		}
	}
}
