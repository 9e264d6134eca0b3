/*
 * Runs script events from master data: for each timing there is a list of commands, each with an
 * optional condition joined to a running result by And or Or, and an optional action. After
 * StartScript, Update dispatches on _state. In Run it resumes at _scriptEventIndex. Actions that
 * open a menu, tutorial, cutscene, dialog or wait return a stop code and park the player in a
 * state that polls _sceneList or a timer until it can resume at the next command.
 * ExecuteQuestEvent, ExecuteMapEvent and ExecuteActorEvent run a list once from the start without
 * saving a resume point. CheckExecuteActorEvent only tests whether an action would fire.
 */
namespace Briletro
{
	using System.Collections.Generic;
	using UnityEngine;

	public class ScriptEventPlayer
	{
		/// <summary>
		/// Selects what Update does. Run executes commands, Wait counts down _waitTime, and the
		/// three Wait* choice states poll _select. Most other values wait for the matching
		/// scene-list mode to stop running and then return to Run. None does nothing, which keeps a
		/// finished or destroyed player idle.
		/// </summary>
		private enum StateId
		{
			None,
			Run,
			Wait,
			WaitChoice,
			WaitSelectList,
			WaitNumber,

			MovementTutorial,
			HarvestTutorial,
			ItemSynthesisTutorial,
			QuestMenuTutorial,

			QuestAutoRunTutorial,

			PresentTutorial,
			FriendTutorial,
			LikeTutorial,

			AvatarTutorial,
			GachaTutorial,

			Cutscene,
			CharacterCreate,
			
			Market,
			NpcShop,
			Blacksmith,
			QuestReward,
			BondCreate,
			JobChange,
			NoticeBoard,
			WarpMenu,
			LoginBonusTutorial,

			SetHomePoint,
			RecieveAssistant,
			Warehouse,
			HousingMenu,
			BoxGachaMenu,
            BondAutoRecruitmentMenu,
            DresserMenu,
            LotteryShopMenu,
            Blackjack,
            Roulette,
            NumbersBuy,
			NumbersExchange,
		}

		/// <summary>
		/// Return codes from ScriptEventExecute: End finishes the script and Stop pauses after the
		/// current command. Positive returns are collected as results, so these two must stay
		/// non-positive and distinct from each other.
		/// </summary>
		const int ScriptEventResultEnd  = -1;
		const int ScriptEventResultStop = -2;
		/// <summary>
		/// Value of _scriptEventIndex meaning no command is left to run; StateRun finishes the
		/// script on any negative index.
		/// </summary>
		const int ScriptEventIndexEnd   = -1;

		ScriptEventType _scriptType;

		StateId _state = StateId.None;

		/// <summary>
		/// Seconds left in the Wait state; StateWait lowers it by Time.deltaTime on each update.
		/// </summary>
		float _waitTime;

		/// <summary>
		/// Message set used by SetSystemServerMessage to resolve its id; it is assigned through
		/// SetMessage.
		/// </summary>
		Message _message;

		/// <summary>
		/// Choice dialog being built or on screen. The CreateAlert* methods create it lazily and
		/// DestroySelect releases it after the player answers, so each dialog starts empty.
		/// </summary>
		UIScriptChoices _select = null;
		UIPopupMessageManager _uiPopupMessageManager;
		Message _fieldMessage;

		CharacterManager _characterManager;
		MapManager       _mapManager;
		QuestManager     _questManager;
		FieldSceneList   _sceneList;
		FieldMain        _field;
		LegacyUICreator  _uiCreator;
		MasterDatas      _masterDatas;
		SaveData         _saveData;
		UserData         _userData;

		/// <summary>
		/// Last answer from a choice, list or number dialog, read by the ChoiceTag condition. It is
		/// never reset, so a later script sees the previous answer until a new dialog runs.
		/// </summary>
		int  _choiceResult            = 0;
		/// <summary>
		/// Command index where the resumable run continues, or ScriptEventIndexEnd when nothing
		/// remains.
		/// </summary>
		int  _scriptEventIndex        = ScriptEventIndexEnd;
		/// <summary>
		/// Label the command loop is jumping forward to after MoveLabel. The value 0 means no jump,
		/// so label 0 can never be a jump target.
		/// </summary>
		int  _scriptEventNextLabel    = 0;
		/// <summary>
		/// Script id, timing and the two arguments captured by StartScript and replayed on every
		/// resumed step, so a paused script sees the same arguments when it continues.
		/// </summary>
		int  _scriptEventId           = 0;
		ScriptEventTiming _scriptEventTiming;
		int  _scriptEventArg1;
		int  _scriptEventArg2;
		/// <summary>
		/// Running condition result carried across pauses, so actions after a stop still obey the
		/// conditions evaluated before it.
		/// </summary>
		bool _condResult              = false;
		/// <summary>
		/// Starts true so IsRun reports false before any StartScript; StateRun sets it again when
		/// the index runs out.
		/// </summary>
		bool _isEnd                   = true;
		/// <summary>
		/// Shared result buffer. It is cleared at the start of every ExecuteScriptEvent call and
		/// returned directly, so a caller that keeps the list sees it overwritten by the next call.
		/// </summary>
		List<int> _scriptEventResultList = new List<int>();

		public ScriptEventPlayer(UIPopupMessageManager uiPopupMessageManager, Message fieldMessage, CharacterManager characterManager, MapManager mapManager, QuestManager questManager, FieldSceneList sceneList, FieldMain field, LegacyUICreator uiCreator, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			_uiPopupMessageManager = uiPopupMessageManager;
			_fieldMessage          = fieldMessage;
			_characterManager      = characterManager;
			_mapManager            = mapManager;
			_questManager          = questManager;
			_sceneList             = sceneList;
			_field                 = field;
			_uiCreator             = uiCreator;
			_masterDatas           = masterDatas;
			_saveData              = saveData;
			_userData              = userData;
		}

		/// <summary>
		/// Releases any open dialog and drops to None, which stops Update from doing anything. It
		/// leaves _isEnd unchanged; StateRun sets that flag itself before calling here.
		/// </summary>
		public void Destroy()
		{
			DestroySelect();

			if(_state == StateId.None)	{
				return;
			}
			_state = StateId.None;
		}

		/// <summary>
		/// Each call performs one step for the current state, so nothing advances unless this is
		/// called repeatedly. NumbersBuy and NumbersExchange share one poll because both wait on
		/// IsNumbersRun.
		/// </summary>
		public void Update()
		{
			switch(_state) {
			case StateId.Run:
				StateRun();
				break;
			case StateId.Wait:
				StateWait();
				break;
			case StateId.WaitChoice:
				StateWaitChoice();
				break;
			case StateId.WaitSelectList:
				StateWaitSelectList();
				break;
			case StateId.WaitNumber:
				StateWaitNumber();
				break;
			case StateId.Cutscene:
				StateCutscene();
				break;
			case StateId.MovementTutorial:
				StateMovementTutorial();
				break;
			case StateId.HarvestTutorial:
				StateHarvestTutorial();
				break;
			case StateId.ItemSynthesisTutorial:
				StateItemSynthesisTutorial();
				break;
			case StateId.QuestMenuTutorial:
				StateQuestMenuTutorial();
				break;
			case StateId.PresentTutorial:
				StatePresentTutorial();
				break;
			case StateId.FriendTutorial:
				StateFriendTutorial();
				break;
			case StateId.LikeTutorial:
				StateLikeTutorial();
				break;
			case StateId.CharacterCreate:
				StateCharacterCreate();
				break;
			case StateId.Market:
				StateMarket();
				break;
			case StateId.Warehouse:
				StateWarehouse();
				break;
			case StateId.Blacksmith:
				StateBlacksmith();
				break;
			case StateId.QuestReward:
				StateQuestReward();
				break;
			case StateId.BondCreate:
				StateBond();
				break;
			case StateId.JobChange:
				StateJobChange();
				break;
			case StateId.NoticeBoard:
				StateNoticeBoard();
				break;
			case StateId.WarpMenu:
				StateWarpMenu();
				break;
			case StateId.LoginBonusTutorial:
				StateLoginBonusTutorial();
				break;
			case StateId.SetHomePoint:
				StateSetHomePoint();
				break;
			case StateId.RecieveAssistant:
				StateAssistantQuest();
				break;
			case StateId.AvatarTutorial:
				StateAvatarTutorial();
				break;
			case StateId.GachaTutorial:
				StateGachaTutorial();
				break;
			case StateId.NpcShop:
				StateNpcShop();
				break;
			case StateId.HousingMenu:
				StateHousingMenu();
				break;
            case StateId.BoxGachaMenu:
                StateBoxGachaMenu();
                break;
            case StateId.BondAutoRecruitmentMenu:
                StateBondAutoRecruitmentMenu();
                break;
            case StateId.DresserMenu:
                StateDresserMenu();
                break;
            case StateId.LotteryShopMenu:
                StateLotteryShopMenu();
                break;
            case StateId.Blackjack:
                StateBlackjack();
                break;
			case StateId.Roulette:
				StateRoulette();
				break;			
            case StateId.NumbersBuy:
            case StateId.NumbersExchange:
                StateNumbers();
                break;
            }
		}

		/// <summary>
		/// True from StartScript until StateRun finds the index past the end.
		/// </summary>
		public bool IsRun()
		{
			return !_isEnd;
		}

		void FadeIn(float duration)
		{
			_field.fade.ColorTo(duration, Color.clear);
		}

		void FadeOut(float duration, Color to)
		{
			_field.fade.ColorTo(duration, to);
		}

		void SetGlobalFlag(int bit, bool b)
		{
			_saveData.SetGlobalFlag(bit, b);
		}

		bool IsGlobalFlag(int bit)
		{
			return _saveData.IsGlobalFlag(bit);
		}

		bool QuestSetOffer(int id)
		{
			return _questManager.SetOffer(id);
		}

		bool QuestIsOffer(int id)
		{
			return _saveData.IsQuestOffer(id);
		}

		/// <summary>
		/// A quest id missing from master data counts as complete, so the QuestIsComplete condition
		/// passes and QuestIsNotComplete fails for it. Completion is looked up by the quest's
		/// clearBitNum, not by its id.
		/// </summary>
		bool QuestIsComplete(int id)
		{
			var data = _masterDatas.masterQuestData.GetById(id);
			if (data == null) {
				return true;
			}
			return _saveData.IsQuestComplete(data.clearBitNum);
		}

		/// <summary>
		/// Packs the server's current date into one int stored in an extension slot. The year goes
		/// in bits 0-15, the month in bits 16-23 and the day in bits 24-31. For example, a day of 5
		/// becomes 5 &lt;&lt; 24 = 0x05000000, which is OR-ed with the month shifted by 16 and the
		/// year. QuestGetDate reverses the packing.
		/// </summary>
		void QuestSetNowDate(int id, int extensionIndex)
		{
			var serverDateTime = _field.fieldContext.serverDateTime.Date;
			int year = serverDateTime.Year;
			int month = serverDateTime.Month;
			int day = serverDateTime.Day;
			int date = (year << 0) | (month << 16) | (day << 24);
			_questManager.SetExtensionValue(id, extensionIndex, date);
		}

		/// <summary>
		/// Unpacks the value written by QuestSetNowDate. A slot never written reads as 0, so year,
		/// month and day are all 0. In that case the method returns DateTime.MinValue rather than
		/// reaching the DateTime constructor with out-of-range parts.
		/// </summary>
		System.DateTime QuestGetDate(int id, int extensionIndex)
		{
			int date = _questManager.GetExtensionValue(id, extensionIndex);
			short year = (short)((date >> 0) & 0xFFFF);
			sbyte month = (sbyte)((date >> 16) & 0xFF);
			sbyte day = (sbyte)((date >> 24) & 0xFF);

			if ((1 > year) || (1 > month) || (1 > day)) {
				return System.DateTime.MinValue;
			}

			return new System.DateTime(year, month, day);
		}

		/// <summary>
		/// True whenever the stored date differs from TimeUtil.GetDaily for the current server
		/// time. This includes the unset case that decodes to MinValue, so an unset slot counts as
		/// a new day.
		/// </summary>
		bool QuestIsNextDay(int id, int extensionIndex)
		{
			var date = QuestGetDate(id, extensionIndex);
			var serverDateTime = _field.fieldContext.serverDateTime;
			var daily = TimeUtil.GetDaily(serverDateTime);
			return date != daily;
		}

		/// <summary>
		/// True when the stored date is earlier than TimeUtil.MondayOfThisWeek for the server time.
		/// An unset slot decodes to MinValue and therefore counts as a new week.
		/// </summary>
		bool QuestIsNextWeek(int id, int extensionIndex)
		{
			var date = QuestGetDate(id, extensionIndex);
			var serverDateTime = _field.fieldContext.serverDateTime;
			var monday = TimeUtil.MondayOfThisWeek(serverDateTime);
			return monday > date;
		}

		/// <summary>
		/// Same test against the first day of the current month from TimeUtil.MonthFirstDay.
		/// </summary>
		bool QuestIsNextMonth(int id, int extensionIndex)
		{
			var date = QuestGetDate(id, extensionIndex);
			var serverDateTime = _field.fieldContext.serverDateTime;
			var monthFirst = TimeUtil.MonthFirstDay(serverDateTime);
			return monthFirst > date;
		}

		/// <summary>
		/// Returns -1 before the interval's start, 1 after its end, and 0 inside the range with
		/// both ends inclusive. It compares server ticks with the start and end values of element 0
		/// only. A missing list also yields -1, which looks the same as "not started yet".
		/// </summary>
		int CompareQuestInterval(int intervalId)
		{
			var intervalQuestEventData = _masterDatas.masterIntervalQuestEventData.GetListById(intervalId);
			if (null == intervalQuestEventData) {
				return -1;
			}

			var nowTicks = _field.fieldContext.serverDateTime.Ticks;
			if (nowTicks < intervalQuestEventData[0].GetStartTime()) {
				return -1;
			}
			else if (nowTicks > intervalQuestEventData[0].GetEndTime()) {
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Three-way result against the start value alone. It returns 0 only on an exact tick
		/// match, and a missing list again yields -1.
		/// </summary>
		int CompareStartQuestInterval(int id)
		{
			var data = _masterDatas.masterIntervalQuestEventData.GetListById(id);
			if (null == data) {
				return -1;
			}

			var nowTicks = _field.fieldContext.serverDateTime.Ticks;
			var startTicks = data[0].GetStartTime();
			if (nowTicks < startTicks) {
				return -1;
			}
			else if (nowTicks > startTicks) {
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Three-way result against the end value alone, with the same -1 for a missing list.
		/// </summary>
		int CompareEndQuestInterval(int id)
		{
			var data = _masterDatas.masterIntervalQuestEventData.GetListById(id);
			if (null == data) {
				return -1;
			}

			var nowTicks = _field.fieldContext.serverDateTime.Ticks;
			var endTicks = data[0].GetEndTime();
			if (nowTicks < endTicks) {
				return -1;
			}
			else if (nowTicks > endTicks) {
				return 1;
			}
			return 0;
		}

		bool GetItemBagIsFull()
		{
			return _userData.inventory.bag.IsFull(_masterDatas);
		}

		/// <summary>
		/// Per-item counter passed to CheckExistCountByMstId for the ItemBagCountExclude condition.
		/// A stack counts in full only if no character has it equipped (charaId 0), it is not
		/// attached to an equip slot, and it is not locked; otherwise it contributes 0.
		/// </summary>
		int GetBagExistCount(UniqueItemData item)
		{
			int charaId = _saveData.GetEquipCharacterId(item.uniqueId);
			if (0 != charaId) {
				return 0;
			}
			if (item.IsAttachEquipSlot()) {
				return 0;
			}
			if (item.locked) {
				return 0;
			}
			return item.stack;
		}

		int GetMapId()
		{
			return _field.startFieldId;
		}

		void WarpPlayer(int mapId, Vector3 position, float rotationY)
		{
			_field.WarpPlayer(mapId, position, rotationY);
		}

		int QuestGetMainSequence(int questId)
		{
			return _questManager.GetMainSequence(questId);
		}

		/// <summary>
		/// Both battle helpers re-read the last battle result from the battle scene on each call.
		/// GetBattleEnemyId expects an index below this count.
		/// </summary>
		int GetBattleEnemyCount()
		{
			_sceneList.battle.GetResult(out var result);
			return result.enemyIds.Length;
		}

		int GetBattleEnemyId(int index)
		{
			_sceneList.battle.GetResult(out var result);
			return result.enemyIds[index];
		}

		EnemyCategory GetEnemyCategory(int enemyId)
		{
			var data = _masterDatas.masterEnemyData.GetById(enemyId);
			return data.category;
		}

		EnemyFamily GetEnemyFamily(int enemyId)
		{
			var data = _masterDatas.masterEnemyData.GetById(enemyId);
			return data.family;
		}

		void PlayVoice(string filename)
		{
			var path = _saveData.GetLanguagePath("sounds/voice/", filename, Language.Japanese);
			SoundManager.PlayVoice(path);
		}

		void SetSystemServerMessage(int messageId)
		{
			_field.serverMessenger.setServerMessageForClientSystem(_message.GetMessage(messageId));
		}

		void ClearSystemServerMessage()
		{
			_field.serverMessenger.setServerMessageForClientSystem(string.Empty);
		}

		void StartBattle(int enemyPartyId)
		{
			_field.StartBattle(enemyPartyId);
		}

		void StartBattleTutorial(int enemyPartyId, int tutorialId)
		{
			_field.StartBattleTutorial(enemyPartyId, tutorialId);
		}

		/// <summary>
		/// Sets both the encounter position and the flag that makes it fixed, so the next encounter
		/// uses this exact spot.
		/// </summary>
		void SetBattlePosition(Vector3 pos)
		{
			_field.encountInfo.encountEnemyPosition = pos;
			_field.encountInfo.encountFixedPositionFlag = true;
		}

		void SetBattleBgm(int bgmId)
		{
			_field.encountInfo.battleBgmId = bgmId;
		}

		void AddPartyMember(int charaId)
		{
			_saveData.AddPartyMemberId(charaId);
		}

		void AddPartyMemberForPartner()
		{
			AddPartyMember(_saveData.GetPartner().id);
		}

		void RemovePartyMember(int charaId)
		{
			_saveData.RemovePartyMemberId(charaId);
		}

		void RemovePartyMemberForPartner()
		{
			RemovePartyMember(_saveData.GetPartner().id);
		}

		void CameraToTalk(int characterId, CameraTalkType talkType)
		{
			var c = _characterManager.GetActorById(characterId);
			CameraManager.CameraToTalk(0.5f, talkType, c);
		}

		/// <summary>
		/// Plays only the first animation name in the group; any further names in the group are not
		/// used here.
		/// </summary>
		void ActorPlayMotion(int characterId, int groupId)
		{
			var group  = GlobalData.animGroupList.GetGroup(groupId);
			var c = _characterManager.GetActorById(characterId);
			c.PlayAnimationByName(group.animNames[0]);
		}

		void ActorSetCollisionEnabled(int characterId, bool b)
		{
			var c = _characterManager.GetActorById(characterId);
			var collider = c.selfObject.GetComponentInChildren<Collider>();
			collider.enabled = b;
		}

		void ActorSetLookAtIKEnabled(int characterId, bool b)
		{
			var c = _characterManager.GetActorById(characterId);
			c.SetLookAtEnabled(b);
		}

		void ActorSetActivate(int characterId, bool b)
		{
			var c = _characterManager.GetActorById(characterId);
			if (b) {
				c.Deactivated();
			} else {
				c.Activated();
			}
		}

		void ActorRemove(int characterId)
		{
			var c = _characterManager.GetActorById(characterId);
			_characterManager.RemoveCharacter(c);
		}

		/// <summary>
		/// Shows nothing if the actor has no message set or the set is not ready yet. Otherwise
		/// field message 921 is filled with the actor's display name and the actor's own message,
		/// and the popup manager shows the text after the given delay.
		/// </summary>
		void ActorBalloonTalkInField(int characterId, int messageId, float delay)
		{
			var c = _characterManager.GetActorById(characterId);
			if (null != c.message && c.message.IsReady()) {
				var talkText = TextUtil.Replace(_fieldMessage.GetMessage(921), c.GetDisplayName(), c.message.GetMessage(messageId));
				_uiPopupMessageManager.setReservedMapMessage(c, talkText, delay);
			}
		}

		/// <summary>
		/// handType 1 attaches an hour-hand command, 2 attaches a minute-hand command, and any
		/// other value does nothing. Removing ClockHand-tagged commands first replaces an existing
		/// clock-hand command instead of stacking a second one.
		/// </summary>
		void ActorPlayClockHandMotion(int characterId, int handType)
		{
			if (1 == handType) {
				var c = _characterManager.GetActorById(characterId);
				var command = new CharacterClockHourHandCommand(c, _field.fieldContext);
				c.RemoveCommandByTag(CharacterCommandTag.ClockHand);
				c.AddCommand(command, CharacterCommandTag.ClockHand);
			}
			else if (2 == handType) {
				var c = _characterManager.GetActorById(characterId);
				var command = new CharacterClockMinuteHandCommand(c, _field.fieldContext);
				c.RemoveCommandByTag(CharacterCommandTag.ClockHand);
				c.AddCommand(command, CharacterCommandTag.ClockHand);
			}
		}

		void SetTriggerEnabled(int triggerId, bool b)
		{
			_field.fieldContext.triggerManager.SetEnabled(triggerId, b);
		}

		void HideDungeonExitButton()
		{
			_field.HideDungeonExitButton();
		}

		/// <summary>
		/// Parks the player in Wait; StateWait returns to Run once the time reaches zero, so the
		/// script resumes after about waitTime seconds.
		/// </summary>
		void Wait(float waitTime)
		{
			_state = StateId.Wait;
			_waitTime = waitTime;
		}

		/// <summary>
		/// Adds field message 913 as a choice carrying the given tag.
		/// </summary>
		void AddTalkChoice(int tag)
		{
			AddChoiceByFieldMessageId(913, tag);			
		}
		
		void AddCancelChoice(int tag)
		{
			AddCancelChoice(_field.fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), tag);
		}
		
		/// <summary>
		/// The choice text is the quest's title from master data.
		/// </summary>
		void AddQuestChoice(int questId, int tag)
		{
			var quest = _masterDatas.masterQuestData.GetById(questId);
			AddChoice(quest.questTitleName, tag);
		}

		void AddChoiceByFieldMessageId(int messageId, int tag)
		{
			string filedsMessage = _fieldMessage.GetMessage(messageId);
			AddChoice(filedsMessage, tag);
		}
		
		void AddChoiceByCharacterMessageId(int charaId, int messageId, int tag)
		{
			var chara = _characterManager.GetActorById(charaId);
			string charasMessage = chara.message.GetMessage(messageId);
			AddChoice(charasMessage, tag);	
		}
		
		void AddChoiceByQuestMessageId(int questId, int messageId, int tag)
		{
			var mm = _questManager.GetMessage(questId);
			string questMessage = mm.GetMessage(messageId);
			AddChoice(questMessage, tag);
		}

		void SetChoicesTitleByFieldMessageId(int messageId)
		{
			string filedsMessage = _fieldMessage.GetMessage(messageId);
			SetChoicesTitle(filedsMessage);
		}
		
		void SetChoicesTitleByCharacterMessageId(int charaId, int messageId)
		{
			var chara = _characterManager.GetActorById(charaId);
			string charasMessage = chara.message.GetMessage(messageId);
			SetChoicesTitle(charasMessage);	
		}
		
		void SetChoicesTitleByQuestMessageId(int questId, int messageId)
		{
			var mm = _questManager.GetMessage(questId);
			string questMessage = mm.GetMessage(messageId);
			SetChoicesTitle(questMessage);
		}

		void SetChoicesMessageByFieldMessageId(int messageId)
		{
			string filedsMessage = _fieldMessage.GetMessage(messageId);
			SetChoicesMessage(filedsMessage);
		}
		
		void SetChoicesMessageByCharacterMessageId(int charaId, int messageId)
		{
			var chara = _characterManager.GetActorById(charaId);
			string charasMessage = chara.message.GetMessage(messageId);
			SetChoicesMessage(charasMessage);	
		}
		
		void SetChoicesMessageByQuestMessageId(int questId, int messageId)
		{
			var mm = _questManager.GetMessage(questId);
			string questMessage = mm.GetMessage(messageId);
			SetChoicesMessage(questMessage);
		}

		/// <summary>
		/// Needs _select to exist, so at least one Add*, Set* or CreateAlert* command must run
		/// before it. Setting WaitChoice hands control to StateWaitChoice, which releases the
		/// dialog once the player is done.
		/// </summary>
		void ShowChoices()
		{
			_field.sceneDirector.TransitionSelectChoiceMode (_select);
			_state = StateId.WaitChoice;
			_select.showChoices();
		}

		void ShowChoicesColumn2()
		{
			_field.sceneDirector.TransitionSelectChoiceMode (_select);
			_state = StateId.WaitChoice;
			_select.ShowChoicesColumn2();
		}

		/// <summary>
		/// Unlike ShowChoices, the list is filled from master data before the scene transition.
		/// StateWaitSelectList then drives _select.Update on each Update.
		/// </summary>
		void ShowListSelect()
		{
			_select.ShowListSelect(_masterDatas);
			_field.sceneDirector.TransitionSelectListMode (_select);
			_state = StateId.WaitSelectList;
		}

		void ShowListChoicesFromMaster(int id, int progress)
		{
			_select.ShowListChoicesFromMaster(id, progress, _masterDatas);
			_field.sceneDirector.TransitionSelectListMode (_select);
			_state = StateId.WaitSelectList;
		}

		/// <summary>
		/// min and max bound the number the player can pick; StateWaitNumber carries the picked
		/// value into _choiceResult.
		/// </summary>
		void ShowNumberSelect(int min, int max)
		{
			_field.sceneDirector.TransitionSelectNumberMode (_select);
			_state = StateId.WaitNumber;
			_select.ShowNumberSelect(min, max);
		}

		void SetButtonTextByFieldMessageId(int messageId)
		{
			string filedsMessage = _fieldMessage.GetMessage(messageId);
			SetButtonText(filedsMessage);
		}
		
		void SetButtonTextByCharacterMessageId(int charaId, int messageId)
		{
			var chara = _characterManager.GetActorById(charaId);
			string charasMessage = chara.message.GetMessage(messageId);
			SetButtonText(charasMessage);	
		}
		
		void SetButtonTextByQuestMessageId(int questId, int messageId)
		{
			var mm = _questManager.GetMessage(questId);
			string questMessage = mm.GetMessage(messageId);
			SetButtonText(questMessage);
		}

		/// <summary>
		/// StateCutscene pops _field.scriptResult when the cutscene ends and then resumes the
		/// script.
		/// </summary>
		void CallEvent(int cutsceneId)
		{
			_field.TransitionCutsceneMode(cutsceneId);
			_state = StateId.Cutscene;			
		}

		void CallMovementTutorial()
		{
			_state = StateId.MovementTutorial;
			_field.sceneDirector.TransitionMovementTutorialMode ();
		}

		void CallHarvestTutorial(int tutorialId, int harvestItemId, int questRewardId)
		{
			_state = StateId.HarvestTutorial;
			_field.sceneDirector.TransitionHarvestTutorialMode (tutorialId, harvestItemId, questRewardId);
		}

		void CallItemSynthesisTutorial(int tutorialId, int recipeId)
		{
			_state = StateId.ItemSynthesisTutorial;
			_field.sceneDirector.TransitionItemSynthesisTutorialMode (tutorialId, recipeId);
		}

		void CallQuestMenuTutorial()
		{
			_state = StateId.QuestMenuTutorial;
			_field.sceneDirector.TransitionQuestMenuTutorialMode ();
		}

		/// <summary>
		/// Does not change _state, and its command type is not a stop type. The script therefore
		/// continues at once with the next command while the tutorial mode runs.
		/// </summary>
		void CallQuestAutoRunTutorial(int questId)
		{
			_field.TransitionQuestAutoRunTutorialMode(questId);
		}

		void EndQuestAutoRunTutorial()
		{
			_field.EndQuestAutoRunTutorialMode();
		}

		void CallPresentTutorial(int tutorialId, int presentItemId)
		{
			_state = StateId.PresentTutorial;
			_field.sceneDirector.TransitionPresentTutorialMode (tutorialId, presentItemId);
		}

		void CallFriendTutorial(int friendTargetId)
		{
			_state = StateId.FriendTutorial;
			_field.sceneDirector.TransitionFriendTutorialMode (friendTargetId);
		}

		void CallLikeTutorial(int likeTargetId)
		{
			_state = StateId.LikeTutorial;
			_field.sceneDirector.TransitionLikeTutorialMode (likeTargetId);
		}

		void CallAvatarTutorial(int itemId)
		{
			_state = StateId.AvatarTutorial;
			_field.sceneDirector.TransitionAvatarTutorialMode(itemId);
		}

		void CallGachaTutorial(int itemId)
		{
			_state = StateId.GachaTutorial;
			_field.sceneDirector.TransitionGachaTutorialMode(itemId);
		}

		void CallSetNavigate(int questId)
		{
			_field.navigateInfo.SetNavigateByQuestId(questId);
		}

		void CallCharacterCreate(CharacterCreateType type)
		{
			_state = StateId.CharacterCreate;
			_field.sceneDirector.TransitionCharacterCreateMode (type, true);
		}

		/// <summary>
		/// Like the other menu calls, it clears the side panel with PopAll before switching mode.
		/// It sets _state first so that the next Update polls IsMarketRun.
		/// </summary>
		void CallMarket(int npcId, int countryMessageId)
		{
			_state = StateId.Market;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionMarketMode(npcId, countryMessageId);
		}

		/// <summary>
		/// Opens only when the network version check passes. Otherwise _state stays as it was.
		/// Because the Warehouse command still returns Stop, a resumable script simply continues
		/// with the next command on the following Update.
		/// </summary>
		void CallWarehouse(int npcId, int countryMessageId)
		{
			if (GlobalData.gameConfigData.IsNetworkVersionLater(15)) {
				_state = StateId.Warehouse;
				_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
				_field.sceneDirector.TransitionWarehouseMode(false, npcId, countryMessageId);
			}
		}

		void CallNpcShop(int shopId)
		{
			_state = StateId.NpcShop;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionNpcShopMode(false, shopId);
		}

		void CallBlacksmith(int blacksmithId, int blacksmithTitleId)
		{
			_state = StateId.Blacksmith;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionBlacksmithMode(false, blacksmithId, blacksmithTitleId, BlackSmithBootType.BuildUp);
		}

		/// <summary>
		/// The script command always passes true for noCancellation. StateQuestReward pops
		/// _field.scriptResult when the reward screen closes.
		/// </summary>
		void CallQuestReward(int questRewardId, bool noCancellation)
		{
			_state = StateId.QuestReward;
			_field.sceneDirector.TransitionQuestRewardMode(questRewardId, noCancellation);
		}

		void CallBondCreate()
		{
			_state = StateId.BondCreate;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionBondCreateMenuMode(false);
		}

		/// <summary>
		/// Opens the blacksmith with ids 0 in BuildUp mode, which matches the BlackSmith command.
		/// CallOverLimit differs only in using LimitBreak.
		/// </summary>
		void CallBuildUp()
		{
			_state = StateId.Blacksmith;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionBlacksmithMode(false, 0, 0, BlackSmithBootType.BuildUp);
		}

		void CallOverLimit()
		{
			_state = StateId.Blacksmith;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionBlacksmithMode(false, 0, 0, BlackSmithBootType.LimitBreak);
		}

		void CallJobChange()
		{
			_state = StateId.JobChange;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionJobChangeMenuMode();
		}

		void CallNoticeBoard(int noticeBoardId)
		{
			_state = StateId.NoticeBoard;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionNoticeBoardMode(noticeBoardId);
		}

		void CallWarpMenu(int warpId)
		{
			_state = StateId.WarpMenu;
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			_field.sceneDirector.TransitionWarpMenuMode(false);
		}

		void CallLoginBonus(int cardId)
		{
			_state = StateId.LoginBonusTutorial;
			_field.TransitionLoginBonusTutorialMode(cardId);
		}

		void CallSetHomePoint(int homePointId)
		{
			_state = StateId.SetHomePoint;
			_field.sceneDirector.TransitionHomePointMode(homePointId);
		}

		void CallReceiveAssistant(int tavernId)
		{
			if (GlobalData.gameConfigData.IsNetworkVersionLater(9)) {
				_state = StateId.RecieveAssistant;
				_field.sceneDirector.TransitionReceiveAssistantMode(tavernId);
			}
		}

		/// <summary>
		/// Same version gating as CallWarehouse. The later menu calls follow the same pattern, each
		/// with its own version number.
		/// </summary>
		void CallHousingMenu()
		{
			if (GlobalData.gameConfigData.IsNetworkVersionLater(21)) {
				_state = StateId.HousingMenu;
				_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
				_field.sceneDirector.TransitionHousingMenuMode();
			}
		}

        void CallBoxGachaMenu(int boxGachaid)
        {
            if (GlobalData.gameConfigData.IsNetworkVersionLater(34))
            {
                _state = StateId.BoxGachaMenu;
                _field.fieldContext.uiField.uiImproveSidePanel.PopAll();
                _field.sceneDirector.TransitionBoxGachaMenuMode(false, boxGachaid);
            }
        }

        void CallBondAutoRecruitmentMenu()
        {
            if (GlobalData.gameConfigData.IsNetworkVersionLater(41))
            {
                _state = StateId.BondAutoRecruitmentMenu;
                _field.fieldContext.uiField.uiImproveSidePanel.PopAll();
                _field.sceneDirector.TransitionBondAutoRecruitmentMenuMode();
            }
        }

        void CallDresserMenu()
        {
            if (GlobalData.gameConfigData.IsNetworkVersionLater(45))
            {
                _state = StateId.DresserMenu;
                _field.fieldContext.uiField.uiImproveSidePanel.PopAll();
                _field.sceneDirector.TransitionDresserMenu();
            }
        }

        void CallLotteryShopMenu(int lotteryId)
        {
            if (GlobalData.gameConfigData.IsNetworkVersionLater(50))
            {
                _state = StateId.LotteryShopMenu;
                _field.fieldContext.uiField.uiImproveSidePanel.PopAll();
                _field.sceneDirector.TransitionLotteryShopMenuMode(false, lotteryId);
            }
        }

        void CallBlackjack(int id)
        {
            if(GlobalData.gameConfigData.IsNetworkVersionLater(57))
            {
                _state = StateId.Blackjack;
                _field.fieldContext.uiField.uiImproveSidePanel.PopAll();
                _field.sceneDirector.TransitionBlackjackMode();
            }
        }

		void CallRoulette(int id)
		{
			if (GlobalData.gameConfigData.IsNetworkVersionLater(58))
			{
				_state = StateId.Roulette;
				_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
				_field.sceneDirector.TransitionRouletteMode();
			}
		}

        void CallNumbersBuy(int numbersId)
        {
            if(GlobalData.gameConfigData.IsNetworkVersionLater(59))
            {
				_state = StateId.NumbersBuy;
                _field.fieldContext.uiField.uiImproveSidePanel.PopAll();
                _field.sceneDirector.TransitionNumbersShopMenuModeInBuyMode(numbersId);
            }
        }

        void CallNumbersExchange(int numbersId)
        {
            if (GlobalData.gameConfigData.IsNetworkVersionLater(59))
            {
	            _state = StateId.NumbersExchange;
	            _field.fieldContext.uiField.uiImproveSidePanel.PopAll();
                _field.sceneDirector.TransitionNumbersShopMenuModeInExchangeMode(numbersId);
            }
        }

		void CreateNoOfferQuestTrigger()
		{
			_field.mapScriptPlayer.CreateNoOfferQuestTrigger(_field.fieldContext.triggerManager, _field.fieldContext.mapObjectResource.masterTriggerData);
		}

		void CreateOfferQuestTrigger()
		{
			_questManager.CreateOfferTrigger(_field.fieldContext.triggerManager, _field.fieldContext.mapObjectResource.masterTriggerData);
		}

		void CreateMapInQuestEvent()
		{
			_questManager.CreateMapInEvent();
		}

		void MapSetTmpWork(int index, int value)
		{
			_mapManager.SetTmpWork(index, value);
		}

		int MapGetTmpWork(int index)
		{
			return _mapManager.GetTmpWork(index);
		}

		/// <summary>
		/// Sets the popup mode only when it creates _select. If an Add* or Set* command has already
		/// created the dialog, its mode stays the default, so this command has to come before any
		/// other dialog command. CreateAlertWithNoYes follows the same rule.
		/// </summary>
		void CreateAlertWithOK()
		{
			if (null == _select) {
				_select = new UIScriptChoices(_field.fieldContext.messageResource, _uiCreator);
				_select._mode = UIScriptChoices.SelectMode.PopupOK;
			}
		}

		void CreateAlertWithNoYes()
		{
			if (null == _select) {
				_select = new UIScriptChoices(_field.fieldContext.messageResource, _uiCreator);
				_select._mode = UIScriptChoices.SelectMode.PopupNoYes;
			}
		}

		/// <summary>
		/// Lazy creation shared by every Add* and Set* helper, so a dialog accumulates entries
		/// until it is shown and released.
		/// </summary>
		void CreateAlertForChoices()
		{
			if (null == _select) {
				_select = new UIScriptChoices(_field.fieldContext.messageResource, _uiCreator);
			}
		}

		void AddChoice(string message, int tag)
		{
			CreateAlertForChoices ();
			_select.addCommand(message, tag);
		}
		
		void AddCancelChoice(string message, int tag)
		{
			CreateAlertForChoices ();
			_select.addCancelCommand(message, tag);
		}

		void SetChoicesTitle(string message)
		{
			CreateAlertForChoices ();
			_select.setTitle(message);
		}
		
		void SetChoicesMessage(string message)
		{
			CreateAlertForChoices ();
			_select.setMessage(message);
		}

		void SetButtonText(string text)
		{
			CreateAlertForChoices ();
			_select.setButtonText(text);
		}

		/// <summary>
		/// Nulls the reference after Release so the next dialog command builds a fresh dialog.
		/// </summary>
		void DestroySelect()
		{
			if(null != _select)	{
				_select.Release();
				_select = null;
			}
		}

		/// <summary>
		/// A negative index means the previous step reached the end of the list, a ScriptEnd
		/// command or an empty list. The script is then marked finished and torn down. Otherwise
		/// one call runs commands until a stop, an end, or the end of the list.
		/// </summary>
		void StateRun()
		{
			if(_scriptEventIndex < 0) {
				_isEnd = true;
				Destroy();
				return;
			}
			ExecuteScriptEvent();
		}

		/// <summary>
		/// Example: a Wait command with 1500 gives 1.5 s. At 60 updates per second, about 90
		/// updates pass before Run resumes.
		/// </summary>
		void StateWait()
		{
			_waitTime = _waitTime - Time.deltaTime;
			if (_waitTime <= 0.0f) {
				_state = StateId.Run;
			}
		}

		/// <summary>
		/// Takes the result only after the dialog has suspended and the scene list reports the
		/// choices menu closed. It then releases the dialog and resumes the script.
		/// </summary>
		void StateWaitSelectList()
		{
			_select.Update();
			if (_select.getSuspendFlag() && !_sceneList.IsScriptChoicesMenuRun()) {
				_choiceResult = _select.getResultNumber();
				DestroySelect();
				_state = StateId.Run;
			}
		}

		/// <summary>
		/// While the dialog is open, the current result number is copied on every update, so
		/// _choiceResult holds the last value read before suspension. Once the dialog suspends, the
		/// method waits for the choices menu to close before releasing the dialog and resuming.
		/// </summary>
		void StateWaitChoice()
		{
			if(_select.getSuspendFlag()) {
				if(!_sceneList.IsScriptChoicesMenuRun()) {
					DestroySelect();
					_state = StateId.Run;
				}
			} else {
				_choiceResult = _select.getResultNumber();
			}
		}

		/// <summary>
		/// Same polling as StateWaitChoice, applied to the number picker.
		/// </summary>
		void StateWaitNumber()
		{
			if(_select.getSuspendFlag()) {
				if(!_sceneList.IsScriptChoicesMenuRun()) {
					DestroySelect();
					_state = StateId.Run;
				}
			} else {
				_choiceResult = _select.getResultNumber();
			}
		}

		/// <summary>
		/// Pops one entry from _field.scriptResult when the cutscene ends. StateQuestReward is the
		/// only other state that does this.
		/// </summary>
		void StateCutscene()
		{
			if (!_sceneList.IsCutsceneRun()) {
				_field.scriptResult.Pop();
				_state = StateId.Run;
			}
		}

		/// <summary>
		/// This and the following State* methods share one pattern. Each stays put until its
		/// _sceneList query reports the mode has stopped, then returns to Run so the next Update
		/// continues the script.
		/// </summary>
		void StateMovementTutorial()
		{
			if (!_sceneList.IsMovementTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateHarvestTutorial()
		{
			if (!_sceneList.IsHarvestTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateItemSynthesisTutorial()
		{
			if (!_sceneList.IsItemSynthesisTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateQuestMenuTutorial()
		{
			if (!_sceneList.IsQuestMenuTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StatePresentTutorial()
		{
			if (!_sceneList.IsPresentTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateFriendTutorial()
		{
			if (!_sceneList.IsFriendTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateLikeTutorial()
		{
			if (!_sceneList.IsLikeTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateCharacterCreate()
		{
			if(!_sceneList.IsCharacterCreateRun()) {
				_state = StateId.Run;
			}
		}

		void StateMarket()
		{
			if(!_sceneList.IsMarketRun()) {
				_state = StateId.Run;
			}
		}

		void StateWarehouse()
		{
			if (!_sceneList.IsWarehouseRun()) {
				_state = StateId.Run;
			}
		}

		void StateBlacksmith()
		{
			if(!_sceneList.IsBlacksmithRun()) {
				_state = StateId.Run;
			}
		}

		void StateQuestReward()
		{
			if(!_sceneList.IsQuestRewardRun()) {
				_field.scriptResult.Pop ();
				_state = StateId.Run;
			}
		}

		void StateBond()
		{
			if(!_sceneList.IsBondCreateMenuRun()) {
				_state = StateId.Run;
			}
		}

		void StateJobChange()
		{
			if(!_sceneList.IsJobChangeMenuRun()) {
				_state = StateId.Run;
			}
		}

		void StateNoticeBoard()
		{
			if (!_sceneList.IsNoticeBoardRun()) {
				_state = StateId.Run;
			}
		}

		void StateWarpMenu()
		{
			if (!_sceneList.IsWarpMenuRun()) {
				_state = StateId.Run;
			}
		}

		void StateLoginBonusTutorial()
		{
			if (!_sceneList.IsLoginBonusRun()) {
				_state = StateId.Run;
			}
		}

		void StateSetHomePoint()
		{
			if (!_sceneList.IsSetHomePointRun()) {
				_state = StateId.Run;
			}
		}

		void StateAssistantQuest()
		{
			if (!_sceneList.IsReceiveAssistantRun()) {
				_state = StateId.Run;
			}
		}

		void StateAvatarTutorial()
		{
			if (!_sceneList.IsAvatarTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateGachaTutorial()
		{
			if (!_sceneList.IsGachaTutorialRun()) {
				_state = StateId.Run;
			}
		}

		void StateNpcShop()
		{
			if (!_sceneList.IsNpcShopRun()) {
				_state = StateId.Run;
			}
		}

		void StateHousingMenu()
		{
			if (!_sceneList.IsHousingMenuRun()) {
				_state = StateId.Run;
			}
		}

        void StateBoxGachaMenu()
        {
			if (!_sceneList.IsBoxGachaMenuRun()) {
                _state = StateId.Run;
            }
        }

        void StateBondAutoRecruitmentMenu()
        {
			if (!_sceneList.IsBondAutoRecruitmentMenuRun()) {
                _state = StateId.Run;
            }
        }

        void StateDresserMenu()
        {
			if(!_sceneList.IsDresserMenuRun()) {
                _state = StateId.Run;
            }
        }

        void StateLotteryShopMenu()
        {
            if (!_sceneList.IsLotteryShopMenuRun())
            {
                _state = StateId.Run;
            }
        }

        void StateBlackjack()
        {
            if(!_sceneList.IsBlackjackRun())
            {
                _state = StateId.Run;
            }
        }

        void StateRoulette()
        {
            if(!_sceneList.IsRouletteRun())
            {
                _state = StateId.Run;
            }
        }

		void StateNumbers()
		{
			if(!_sceneList.IsNumbersRun())
			{
				_state = StateId.Run;
			}
		}

		void SetMessage(Message message)
		{
			_message = message;
		}

		/// <summary>
		/// Must run before Update can do anything. It rewinds to command 0, clears the carried
		/// condition and sets Run. The script type selects which master table ExecuteScriptEvent
		/// reads, and the id, timing and arguments are reused on every resumed step.
		/// </summary>
		public void StartScript(ScriptEventType scriptType, int scriptId, ScriptEventTiming timing, int arg1, int arg2)
		{
			_scriptEventId     = scriptId;
			_scriptEventTiming = timing;
			_scriptEventArg1   = arg1;
			_scriptEventArg2   = arg2;
			_scriptEventIndex  = 0;
			_condResult        = false;

			_scriptType        = scriptType;
			_state             = StateId.Run;
			_isEnd             = false;
		}

		/// <summary>
		/// One-shot run from command 0 with no saved resume point. A Stop result still breaks the
		/// loop, but nothing records where to continue, and the side effects of stop-type actions,
		/// including _state changes, still happen.
		/// </summary>
		public List<int> ExecuteQuestEvent(int questId, ScriptEventTiming timing, int arg1, int arg2)
		{
			return ExecuteScriptEvent(_masterDatas.masterQuestScriptData.GetById(questId),
			                          questId,
			                          timing,
			                          arg1,
			                          arg2,
			                          false);
		}

		/// <summary>
		/// Same one-shot run, reading the map script table keyed by map id.
		/// </summary>
		public List<int> ExecuteMapEvent(int mapId, ScriptEventTiming timing, int arg1, int arg2)
		{
			return ExecuteScriptEvent(_masterDatas.masterMapScriptData.GetById(mapId),
			                          mapId,
			                          timing,
			                          arg1,
			                          arg2,
			                          false);
		}

		/// <summary>
		/// Same one-shot run, reading the actor script table.
		/// </summary>
		public List<int> ExecuteActorEvent(int scriptId, ScriptEventTiming timing, int arg1, int arg2)
		{
			return ExecuteScriptEvent(_masterDatas.masterActorScriptData.GetById(scriptId),
			                          scriptId,
			                          timing,
			                          arg1,
			                          arg2,
			                          false);
		}

		public bool CheckExecuteActorEvent(int scriptId, ScriptEventTiming timing, int arg1, int arg2)
		{
			return CheckExecuteScriptEvent(_masterDatas.masterActorScriptData.GetById(scriptId),
			                               scriptId,
			                               timing,
			                               arg1,
			                               arg2);
		}

		/// <summary>
		/// Dry run of the command loop. Conditions are evaluated as in ExecuteScriptEvent, and the
		/// method returns true at the first command with an action whose running condition holds,
		/// without executing anything. Since no MoveLabel runs here, no jump happens and the
		/// commands are visited in order. A null list or a timing with no data returns false.
		/// </summary>
		public bool CheckExecuteScriptEvent(ScriptEventData list, int scriptId, ScriptEventTiming timing, int arg1, int arg2)
		{
			if (list != null) {
				bool condResult = false;
				int index = 0;
				// Resets the shared jump label, so a label left by an earlier run that never found
				// its target cannot skip commands here.
				_scriptEventNextLabel = 0;

				ScriptEventTimingData data;
				data = list.GetByTiming(timing);
				if (data != null) {
					for (int i = index; i < data.commands.Length; i++) {
						var command = data.commands[i];

						if (0 < _scriptEventNextLabel && _scriptEventNextLabel != command.label) {
							continue;
						} else {
							_scriptEventNextLabel = 0;
						}

						if (command.conditionType != ScriptEventConditionType.None) {
							if (command.logicalOperator == ScriptEventLogicalOperator.And && condResult == false) {
								continue;
							}
							condResult = ScriptEventLogicalCompare(condResult,
							                                       command.logicalOperator,
							                                       ScriptEventIsConditionAchieved(scriptId,
							                                                                      command,
							                                                                      arg1,
							                                                                      arg2));
						}

						if (command.executeType != ScriptEventExecuteType.None) {
							if (condResult) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Picks the master table for _scriptType, then continues from the saved index with the
		/// saved condition through the overload below.
		/// </summary>
		List<int> ExecuteScriptEvent()
		{
			MasterScriptEventData scriptEventData = null;

			switch (_scriptType) {
			case ScriptEventType.Quest:
				scriptEventData = _masterDatas.masterQuestScriptData;
				break;
			case ScriptEventType.Map:
				scriptEventData = _masterDatas.masterMapScriptData;
				break;
			case ScriptEventType.Actor:
				scriptEventData = _masterDatas.masterActorScriptData;
				break;
			case ScriptEventType.Housing:
				scriptEventData = _masterDatas.masterHousingScriptData;
				break;
			}
			
			return ExecuteScriptEvent(scriptEventData.GetById(_scriptEventId),
			                          _scriptEventId,
			                          _scriptEventTiming,
			                          _scriptEventArg1,
			                          _scriptEventArg2,
			                          true);
		}

		/// <summary>
		/// Walks the commands for one timing. A pending label jump may first skip a command;
		/// otherwise the command may update the running condition, then run its action if the
		/// condition is true. Positive action results are collected into the returned list. Stop
		/// saves the next index and ends this call, and End ends the script. With isCanStop, the
		/// start index and condition come from the saved fields and are written back afterwards.
		/// </summary>
		List<int> ExecuteScriptEvent(ScriptEventData list, int scriptId, ScriptEventTiming timing, int arg1, int arg2, bool isCanStop)
		{
			int index = ScriptEventResultEnd;
			bool condResult = false;
			_scriptEventResultList.Clear();

			if (list != null) {
				int start = 0;
				_scriptEventNextLabel = 0;
				if (isCanStop) {
					start = _scriptEventIndex;
					condResult = _condResult;
				}

				ScriptEventTimingData data;
				data = list.GetByTiming(timing);
				if (data != null) {
					int i = 0;
					for (i = start; i < data.commands.Length; i++) {
						var command = data.commands[i];

						// After MoveLabel, every later command is skipped until one carries the
						// target label. The search only goes forward; if no command matches, the
						// rest of the list is skipped and the run ends.
						if (0 < _scriptEventNextLabel && _scriptEventNextLabel != command.label) {
							continue;
						} else {
							_scriptEventNextLabel = 0;
						}

						if (command.conditionType != ScriptEventConditionType.None) {
							// And short-circuits: with a false running result, an And-joined
							// command is skipped entirely, action included, and its condition is
							// never evaluated. Example: A with no operator is false; B with And is
							// skipped; C with Or is true, so the result becomes true and C's
							// action runs.
							if (command.logicalOperator == ScriptEventLogicalOperator.And && condResult == false) {
								continue;
							}
							// Operator None replaces the running result, while And and Or combine
							// with it. A command with no condition keeps the current result, so
							// its action runs exactly when the preceding chain held.
							condResult = ScriptEventLogicalCompare(condResult,
							                                       command.logicalOperator,
							                                       ScriptEventIsConditionAchieved(scriptId,
							                                                                      command,
							                                                                      arg1,
							                                                                      arg2));
						}

						if (command.executeType != ScriptEventExecuteType.None) {
							if (condResult) {
								int result = ScriptEventExecute(scriptId, command, arg1, arg2);
								// Positive results come from condition-type actions such as
								// SetTrigger returning executeValue1; the loop keeps going after
								// recording one.
								if (result > 0) {
									_scriptEventResultList.Add(result);
									index = i;
								} else if (result == ScriptEventResultStop) {
									// A stop on the last command leaves nothing to resume, so the
									// script ends instead of pointing past the array.
									if ((i + 1) >= data.commands.Length) {
										index = ScriptEventResultEnd;
									} else {
										index = i + 1;
									}
									break;
								} else if (result == ScriptEventResultEnd) {
									index = ScriptEventResultEnd;
									break;
								}
							}
						}
					}
					// Finishing the loop, or breaking at the last command, ends the script. An
					// empty command array does too, because i stays at start. Example: with 4
					// commands and a Stop at i = 1, i is 1, which is below 3, so index stays 2.
					if (i >= data.commands.Length - 1) {
						index = ScriptEventResultEnd;
					}
				} else {
					index = ScriptEventResultEnd;
				}
			} else {
				index = ScriptEventResultEnd;
			}
			// One-shot callers leave the saved index and condition of a running script untouched.
			if (isCanStop) {
				_scriptEventIndex = index;
				_condResult = condResult;
			}
			return _scriptEventResultList;
		}

		/// <summary>
		/// Any operator other than And or Or, None included, makes the new value replace the
		/// running one.
		/// </summary>
		bool ScriptEventLogicalCompare(bool value1, ScriptEventLogicalOperator logicalOp, bool value2)
		{
			bool result = false;
			switch (logicalOp) {
			case ScriptEventLogicalOperator.And:
				result = value1 && value2;
				break;
			case ScriptEventLogicalOperator.Or:
				result = value1 || value2;
				break;
			default:
				result = value2;
				break;
			}
			return result;
		}

		/// <summary>
		/// An unrecognised operator, None included, yields false, so a comparing condition fails if
		/// the data leaves the operator unset.
		/// </summary>
		bool ScriptEventCompare(int value1, ScriptEventComparisonOperator op, int value2)
		{
			bool result = false;
			switch (op) {
			case ScriptEventComparisonOperator.Equal:
				result = (value1 == value2);
				break;
			case ScriptEventComparisonOperator.NotEqual:
				result = (value1 != value2);
				break;
			case ScriptEventComparisonOperator.GEqual:
				result = (value1 >= value2);
				break;
			case ScriptEventComparisonOperator.LEqual:
				result = (value1 <= value2);
				break;
			case ScriptEventComparisonOperator.Greater:
				result = (value1 > value2);
				break;
			case ScriptEventComparisonOperator.Less:
				result = (value1 < value2);
				break;
			default:
				break;
			}
			return  result;
		}

		/// <summary>
		/// The int operand counts as true when it is non-zero. Only Equal and NotEqual are
		/// supported; ordering operators yield false. Example: a true value passes Equal 1 and
		/// fails Equal 0.
		/// </summary>
		bool ScriptEventCompare(bool value1, ScriptEventComparisonOperator op, int value2)
		{
			bool bValue2 = value2 != 0;
			bool result = false;
			switch (op) {
			case ScriptEventComparisonOperator.Equal:
				result = (value1 == bValue2);
				break;
			case ScriptEventComparisonOperator.NotEqual:
				result = (value1 != bValue2);
				break;
			default:
				break;
			}
			return  result;
		}

		/// <summary>
		/// Evaluates one command's condition against save data, inventory, quest state, server time
		/// or the event arguments, and returns false for types not listed. Most types pass a value
		/// to ScriptEventCompare along with compOperator and compValue. conditionArg1 and
		/// conditionArg2 pick the quest, flag, item, slot or character being tested.
		/// </summary>
		bool ScriptEventIsConditionAchieved(int scriptId, ScriptEventTimingCommandData data, int arg1, int arg2)
		{
			bool result = true;
			bool cond = false;
			switch (data.conditionType) {
			case ScriptEventConditionType.AlwaysTrue:
				{
					cond = true;
				}
				break;
			case ScriptEventConditionType.QuestIsOffer:
				{
					cond = _saveData.IsQuestOffer(data.conditionArg1);
				}
				break;
			case ScriptEventConditionType.QuestIsNotOffer:
				{
					cond = !_saveData.IsQuestOffer(data.conditionArg1);
				}
				break;
			case ScriptEventConditionType.QuestMainSequence:
				{
					// A conditionArg1 of 0 or less means the script's own quest.
					int questId;
					if (data.conditionArg1 > 0) {
						questId = data.conditionArg1;
					} else {
						questId = scriptId;
					}
					cond = ScriptEventCompare(_questManager.GetMainSequence(questId), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.QuestIsComplete:
				{
					cond = QuestIsComplete(data.conditionArg1);
				}
				break;
			case ScriptEventConditionType.QuestIsNotComplete:
				{
					cond = !QuestIsComplete(data.conditionArg1);
				}
				break;
			case ScriptEventConditionType.MapGameId:
				{
					cond = ScriptEventCompare(_field.startFieldId, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GlobalFlagOn:
				{
					// result is still true at this point, so the condition holds exactly when the
					// flag is set.
					cond = _saveData.IsGlobalFlag(data.conditionArg1) == result;
				}
				break;
			case ScriptEventConditionType.GlobalFlagOff:
				{
					cond = !_saveData.IsGlobalFlag(data.conditionArg1);
				}
				break;
			case ScriptEventConditionType.ItemBagCount:
				{
					cond = ScriptEventCompare(_userData.inventory.bag.CheckExistCountByMstId(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.ItemBagOverLimitCount:
				{
					cond = ScriptEventCompare(_userData.inventory.bag.CheckOverLimitCountByMstId(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.ItemBagIsFull:
				// With no operator, bag fullness is used directly. Otherwise fullness is compared
				// as 1 or 0 against a fixed 1 and compValue is ignored, so NotEqual means "not
				// full".
				if (data.compOperator == ScriptEventComparisonOperator.None) {
					cond = GetItemBagIsFull();
				}
				else {
					cond = ScriptEventCompare(GetItemBagIsFull() ? 1 : 0,
					                          data.compOperator,
					                          1);
				}
				break;
			case ScriptEventConditionType.PartnerBuildCount:
				{
					int partnerId = _saveData.GetPartner().id;
					// With no partner (id -1) the method returns false directly, bypassing the
					// comparison.
					if (partnerId == -1) {
						return false;
					}
					CharacterStatus charaStatus = _saveData.GetCharacterStatus(partnerId);
					cond = ScriptEventCompare(charaStatus.buildData.buildValue, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.MapId:
			case ScriptEventConditionType.GimmickId:
			case ScriptEventConditionType.CharacterId:
			case ScriptEventConditionType.EnemyPartyId:
			case ScriptEventConditionType.PresentItemId:
			case ScriptEventConditionType.HarvestId:
			case ScriptEventConditionType.TreasureId:
			case ScriptEventConditionType.FishingPointId:
			case ScriptEventConditionType.MiningId:
				// These types compare the first event argument, so what they test depends on what
				// the caller passed as arg1 for this timing.
				cond = ScriptEventCompare(arg1, data.compOperator, data.compValue);
				break;
			case ScriptEventConditionType.TriggerId:
			case ScriptEventConditionType.BattleResultType:
			case ScriptEventConditionType.PresentNum:
				// These types compare arg2 instead.
				cond = ScriptEventCompare(arg2, data.compOperator, data.compValue);
				break;
			case ScriptEventConditionType.SubCount:
				// Uses the script id as the quest id; the WithQuestId variant takes the quest from
				// conditionArg2.
				cond = ScriptEventCompare(_questManager.GetSubCount(scriptId, data.conditionArg1), data.compOperator, data.compValue);
				break;
			case ScriptEventConditionType.SubCountWithQuestId:
				cond = ScriptEventCompare(_questManager.GetSubCount(data.conditionArg2, data.conditionArg1), data.compOperator, data.compValue);
				break;
			case ScriptEventConditionType.ChoiceTag:
				cond = ScriptEventCompare(_choiceResult, data.compOperator, data.compValue);
				break;
			case ScriptEventConditionType.NationWithCharacter:
			{
				// conditionArg1 is an index into characterDatas, not a character id.
				var charaStatus = _saveData.GetCharacterStatus(_saveData.characterDatas[data.conditionArg1].id);
				cond = ScriptEventCompare((int) charaStatus.nation, data.compOperator, data.compValue);
			}
				break;
			case ScriptEventConditionType.EquipItemCategoryWithCharacter:
			case ScriptEventConditionType.EquipAvatarItemCategoryWithCharacter:
			{
				// conditionArg2 indexes characterDatas and conditionArg1 is the equip slot. An
				// empty slot compares as ItemCategory.None.
				var charaData = _saveData.characterDatas[data.conditionArg2];
				var charaStatus = _saveData.GetCharacterStatus(charaData.id);
				EquipData equip;
				if (data.conditionType == ScriptEventConditionType.EquipAvatarItemCategoryWithCharacter) {
					equip = charaStatus.avatarData;
				}
				else {
					equip = charaStatus.equipData;
				}
				UniqueItemData uniqueData = equip.GetItemUniqueData((EquipsIndex) data.conditionArg1, _userData.inventory.bag, charaData.inventory);
				ItemCategory itemCategory;
				if (uniqueData != null) {
					var itemData = _masterDatas.masterItemData.GetById(uniqueData.itemId);
					itemCategory = itemData.itemCategory;
				}
				else {
					itemCategory = ItemCategory.None;
				}
				cond = ScriptEventCompare((int) itemCategory, data.compOperator, data.compValue);
			}
				break;
			case ScriptEventConditionType.EquipItemMstIdWithCharacter:
			case ScriptEventConditionType.EquipAvatarItemMstIdWithCharacter:
			{
				var charaData = _saveData.characterDatas[data.conditionArg2];
				var charaStatus = _saveData.GetCharacterStatus(charaData.id);
				EquipData equip;
				if (data.conditionType == ScriptEventConditionType.EquipAvatarItemMstIdWithCharacter) {
					equip = charaStatus.avatarData;
				}
				else {
					equip = charaStatus.equipData;
				}
				UniqueItemData uniqueData = equip.GetItemUniqueData((EquipsIndex) data.conditionArg1, _userData.inventory.bag, charaData.inventory);
				int itemId;
				if (uniqueData != null) {
					itemId = uniqueData.itemId;
				}
				else {
					// An empty slot compares as item id 0.
					itemId = 0;
				}
				cond = ScriptEventCompare(itemId, data.compOperator, data.compValue);
			}
				break;
			case ScriptEventConditionType.GoldAmount:
				{
					cond = ScriptEventCompare(_userData.inventory.gold.money, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GemAmount:
				{
					cond = ScriptEventCompare(_userData.inventory.gem.money, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.KariGoldAmount:
				{
					cond = ScriptEventCompare(_userData.inventory.kariGold.money, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GachaTicketAmount:
				{
					cond = ScriptEventCompare(_userData.inventory.gachaTicket.money, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.LikeAmount:
				{
					cond = ScriptEventCompare(_userData.inventory.likePoint.money, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GlobalFlagS8:
				{
					cond = ScriptEventCompare(_saveData.GetGlobalFlagS8(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GlobalFlagS16:
				{
					cond = ScriptEventCompare(_saveData.GetGlobalFlagS16(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GlobalFlagS32:
				{
					cond = ScriptEventCompare(_saveData.GetGlobalFlagS32(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GlobalFlagU8:
				{
					cond = ScriptEventCompare(_saveData.GetGlobalFlagU8(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GlobalFlagU16:
				{
					cond = ScriptEventCompare(_saveData.GetGlobalFlagU16(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GlobalFlagU32:
				{
					// The unsigned value is cast to int, so values above int.MaxValue compare as
					// negative numbers.
					cond = ScriptEventCompare((int)_saveData.GetGlobalFlagU32(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.EquipSkillMstIdWithCharacter:
				{
					var charaStatus = _saveData.GetCharacterStatus(_saveData.characterDatas[data.conditionArg1].id);
					var deck = charaStatus.statusSkill.GetCurrentSkillDeck();
					// True if any skill id in the current deck satisfies the comparison; an empty
					// deck leaves it false. With NotEqual, the condition holds as soon as one slot
					// differs.
					for (int i = 0; i < deck.skillIds.Length; i++) {
						if (ScriptEventCompare(deck.skillIds[i], data.compOperator, data.compValue)) {
							cond = true;
							break;
						}
					}
				}
				break;
			case ScriptEventConditionType.CurrentJobWithCharacter:
			{
					var charaStatus = _saveData.GetCharacterStatus(_saveData.characterDatas[data.conditionArg1].id);
					cond = ScriptEventCompare(charaStatus.growth.jobId, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.CurrentJobLevelWithCharacter:
			{
					var charaStatus = _saveData.GetCharacterStatus(_saveData.characterDatas[data.conditionArg1].id);
					cond = ScriptEventCompare(charaStatus.growth.baseLevel, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.ChannelType:
			{
					cond = ScriptEventCompare((int)_userData.channelType, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.NetworkVersion:
			{
					cond = ScriptEventCompare(GlobalData.gameConfigData.GetCurrentNetworkVersion(), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.MapTempWork:
			{
					cond = ScriptEventCompare(MapGetTmpWork(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.ItemBagCountExclude:
				{
					// Unlike ItemBagCount, stacks that are equipped, attached to a slot or locked
					// are left out through GetBagExistCount.
					cond = ScriptEventCompare(_userData.inventory.bag.CheckExistCountByMstId(data.conditionArg1, GetBagExistCount), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.QuestIsNextDay:
			{
					// The quest is the script's own, and conditionArg1 picks the extension slot
					// holding the date. These bool results go through the bool overload, so only
					// Equal and NotEqual work.
					cond = ScriptEventCompare(QuestIsNextDay(scriptId, data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.QuestIsNextDayWithQuestId:
			{
					cond = ScriptEventCompare(QuestIsNextDay(data.conditionArg2, data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.QuestIsNextWeek:
			{
					cond = ScriptEventCompare(QuestIsNextWeek(scriptId, data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.QuestIsNextWeekWithQuestId:
			{
					cond = ScriptEventCompare(QuestIsNextWeek(data.conditionArg2, data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.QuestIsNextMonth:
			{
					cond = ScriptEventCompare(QuestIsNextMonth(scriptId, data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.QuestIsNextMonthWithQuestId:
			{
					cond = ScriptEventCompare(QuestIsNextMonth(data.conditionArg2, data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.GroupFinderMatching:
				{
					// True while matching is under way or while a group finder event exists.
					var landing = _field.groupFinderInfoList.IsMatching() || _field.groupFinderInfoList.HasGroupFinderEvent();
					cond = ScriptEventCompare(landing, data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.CompareQuestInterval:
				{
					cond = ScriptEventCompare(CompareQuestInterval(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.CompareStartQuestInterval:
				{
					cond = ScriptEventCompare(CompareStartQuestInterval(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.CompareEndQuestInterval:
				{
					cond = ScriptEventCompare(CompareEndQuestInterval(data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			case ScriptEventConditionType.HasSubscription:
				{
					cond = ScriptEventCompare(_userData.courseManager.IsCourse((CourseType)data.conditionArg1), data.compOperator, data.compValue);
				}
				break;
			default:
				break;
			}
			return cond;
		}

		/// <summary>
		/// Runs one action in two passes. The first switch performs the side effect and, for
		/// condition-type actions, sets the result to executeValue1. The second switch replaces the
		/// result with End for ScriptEnd, or with Stop for actions that must pause the resumable
		/// run. Every other action returns 0 and the loop moves on.
		/// </summary>
		int ScriptEventExecute(int scriptId, ScriptEventTimingCommandData data, int arg1, int arg2)
		{
			int result = 0;
			switch (data.executeType) {
			case ScriptEventExecuteType.SetTrigger:
			case ScriptEventExecuteType.EnterMapCondition:
			case ScriptEventExecuteType.NpcTalkCondition:
			case ScriptEventExecuteType.BattleStartCondition:
			case ScriptEventExecuteType.MapNpcCondition:
			case ScriptEventExecuteType.MapGimmickCondition:
			case ScriptEventExecuteType.BattleEndCondition:
			{
				// These actions only hand executeValue1 back through the result list. A value of 0
				// is dropped, and -1 or -2 would be read as End or Stop.
				result = data.executeValue1;
				break;
			}
			case ScriptEventExecuteType.CreateNoOfferQuestTrigger:
			{
				CreateNoOfferQuestTrigger();
				break;
			}
			case ScriptEventExecuteType.CreateOfferQuestTrigger:
			{
				CreateOfferQuestTrigger();
				break;
			}
			case ScriptEventExecuteType.CreateMapInQuestEvent:
			{
				CreateMapInQuestEvent();
				break;
			}
			case ScriptEventExecuteType.MoveLabel:
			{
				// Jump target for the command loop; it takes effect from the next command.
				_scriptEventNextLabel = data.executeValue1;
				break;
			}
			case ScriptEventExecuteType.CharacterCreate:
			{
				CallCharacterCreate((CharacterCreateType)data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.JoinPartner:
			{
				AddPartyMemberForPartner();
				break;
			}
			case ScriptEventExecuteType.LoginBonusTutorial:
			{
				CallLoginBonus(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.Bond:
			{
				CallBondCreate();
				break;
			}
			case ScriptEventExecuteType.JobChange:
			{
				CallJobChange();
				break;
			}
			case ScriptEventExecuteType.WarpMenu:
			{
				CallWarpMenu(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.Noticeboard:
			{
				CallNoticeBoard(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.Market:
			{
				CallMarket(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.Warehouse:
			{
				CallWarehouse(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.NpcShop:
			{
				CallNpcShop(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.LeavePartner:
			{
				RemovePartyMemberForPartner();
				break;
			}
			case ScriptEventExecuteType.BlackSmith:
			{
				CallBlacksmith(0, 0);
				break;
			}
			case ScriptEventExecuteType.BuildUp:
			{
				CallBuildUp();
				break;
			}
			case ScriptEventExecuteType.OverLimit:
			{
				CallOverLimit();
				break;
			}
			case ScriptEventExecuteType.Housing:
			{
				CallHousingMenu();
				break;
			}
			case ScriptEventExecuteType.BoxGacha:
			{
				CallBoxGachaMenu(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.BondAutoRecruitment:
			{
				CallBondAutoRecruitmentMenu();
				break;
			}
            case ScriptEventExecuteType.DresserMenu:
            {
                CallDresserMenu();
                break;
            }
            case ScriptEventExecuteType.LotteryShop:
            {
                CallLotteryShopMenu(data.executeValue1);
                break;
            }
            case ScriptEventExecuteType.Blackjack:
            {
                CallBlackjack(data.executeValue1);
                break;
            }
			case ScriptEventExecuteType.Roulette:
			{
				CallRoulette(data.executeValue1);
				break;
			}
            case ScriptEventExecuteType.NumbersBuy:
            {
                CallNumbersBuy(data.executeValue1);
                break;
            }
            case ScriptEventExecuteType.NumbersExchange:
            {
                CallNumbersExchange(data.executeValue1);
                break;
            }
            case ScriptEventExecuteType.BattleTutorial:
			{
				StartBattleTutorial(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.ItemSynthesisTutorial:
			{
				CallItemSynthesisTutorial(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.MovementTutorial:
			{
				CallMovementTutorial();
				break;
			}
			case ScriptEventExecuteType.HarvestTutorial:
			{
				CallHarvestTutorial(data.executeValue1, data.executeValue2, data.executeValue3);
				break;
			}
			case ScriptEventExecuteType.QuestMenuTutorial:
			{
				CallQuestMenuTutorial();
				break;
			}
			case ScriptEventExecuteType.QuestAutoRunTutorial:
			{
				CallQuestAutoRunTutorial(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.QuestAutoRunTutorialEnd:
			{
				EndQuestAutoRunTutorial();
				break;
			}
			case ScriptEventExecuteType.PresentTutorial:
			{
				CallPresentTutorial(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.FriendTutorial:
			{
				CallFriendTutorial(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.LikeTutorial:
			{
				CallLikeTutorial(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.AvatarTutorial:
			{
				CallAvatarTutorial(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.SetNavigate:
			{
				CallSetNavigate(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.GachaTutorial:
			{
				CallGachaTutorial(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.StartBattle:
			{
				StartBattle(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.BattlePosition:
			{
				// Coordinates are stored in hundredths: 150 becomes 1.5f.
				SetBattlePosition(new Vector3(data.executeValue1 / 100.0f, data.executeValue2 / 100.0f, data.executeValue3 / 100.0f));
				break;
			}
			case ScriptEventExecuteType.BattleBgm:
			{
				SetBattleBgm(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.QuestSetOffer:
			{
				QuestSetOffer(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.QuestSetComplete:
			{
				_questManager.SetComplete(data.executeValue1);
				break;
			}
			// Always targets the script's own quest id.
			case ScriptEventExecuteType.QuestSetMainSequence:
			{
				_questManager.SetMainSequence(scriptId, data.executeValue1);
				break;
			}			
			case ScriptEventExecuteType.CutScene:
			{
				CallEvent(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.PlayerWarp:
			{
				// Position in hundredths, as with BattlePosition; executeValue5 is the Y rotation,
				// passed without scaling.
				WarpPlayer(data.executeValue1,
				           new Vector3(data.executeValue2 / 100.0f, data.executeValue3 / 100.0f, data.executeValue4 / 100.0f),
				           data.executeValue5);
				break;
			}
			case ScriptEventExecuteType.PlayerWarpForHomePoint:
			{
				var fieldData = _saveData.fieldData;
				WarpPlayer(fieldData.respawnMapId, fieldData.respawnPosition, fieldData.respawnRotationY);
				break;
			}
			case ScriptEventExecuteType.FadeIn:
			{
				// Duration in milliseconds: 500 becomes 0.5 s.
				FadeIn(data.executeValue1 / 1000.0f);
				break;
			}
			case ScriptEventExecuteType.FadeOut:
			{
				// Colour channels are 0-255 and 255 becomes 1.0, so values (0, 0, 0, 255) fade to
				// opaque black.
				FadeOut(data.executeValue1 / 1000.0f,
				        new Color(data.executeValue2 / 255.0f, data.executeValue3 / 255.0f, data.executeValue4 / 255.0f, data.executeValue5 / 255.0f));
				break;
			}
			case ScriptEventExecuteType.AddKillNum:
			{
				// Adds one to sub-count executeValue1 of this quest for every enemy in the last
				// battle whose id equals executeValue2; three matching enemies add 3.
				int battleEnemyCount = GetBattleEnemyCount();
				for (int i = 0; i < battleEnemyCount; i++) {
					int enemyId = GetBattleEnemyId(i);
					if (enemyId == data.executeValue2) {
						_questManager.SetSubCount(scriptId, data.executeValue1, _questManager.GetSubCount(scriptId, data.executeValue1) + 1);
					}
				}
				break;
			}
			case ScriptEventExecuteType.SetSubCount:
			{
				_questManager.SetSubCount(scriptId, data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.AddSubCount:
			{
				int index = data.executeValue1;
				_questManager.SetSubCount(scriptId, index, _questManager.GetSubCount(scriptId, index) + data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.QuestReward:
			{
				CallQuestReward(data.executeValue1, true);
				break;
			}
			case ScriptEventExecuteType.SetGlobalFlagOn:
			{
				SetGlobalFlag(data.executeValue1, true);
				break;
			}
			case ScriptEventExecuteType.SetGlobalFlagOff:
			{
				SetGlobalFlag(data.executeValue1, false);
				break;
			}
			case ScriptEventExecuteType.QuestBalloonTalk:
			{
				// Delay in milliseconds, converted to seconds.
				_questManager.BalloonTalkInField(scriptId, data.executeValue1, data.executeValue2, data.executeValue3 / 1000.0f);
				break;
			}
			case ScriptEventExecuteType.QuestBalloonTalkOutSideScreen:
			{
				_questManager.BalloonTalkInFieldOutSideScreen(scriptId, data.executeValue1, data.executeValue2, data.executeValue3 / 1000.0f);
				break;
			}
			case ScriptEventExecuteType.ActorBalloonTalk:
			{
				// Actor id 0 means the actor passed as arg1; the Actor* commands and CameraToTalk
				// below use the same convention. Here executeValue3 is passed as the delay without
				// conversion.
				if (data.executeValue2 == 0) {
					ActorBalloonTalkInField(arg1, data.executeValue1, data.executeValue3);
				} else {
					ActorBalloonTalkInField(data.executeValue2, data.executeValue1, data.executeValue3);
				}
				break;
			}
			case ScriptEventExecuteType.AddTalkChoice:
			{
				AddTalkChoice(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.AddCanselChoice:
			{
				AddCancelChoice(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.AddQuestChoice:
			{
				AddQuestChoice(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.AddFieldMessageChoice:
			{
				AddChoiceByFieldMessageId(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.AddCharacterMessageChoice:
			{
				AddChoiceByCharacterMessageId(data.executeValue1, data.executeValue2, data.executeValue3);
				break;
			}
			case ScriptEventExecuteType.AddQuestMessageChoice:
			{
				AddChoiceByQuestMessageId(data.executeValue1, data.executeValue2, data.executeValue3);
				break;
			}
			case ScriptEventExecuteType.SetChoicesTitleByFieldMessageId:
			{
				SetChoicesTitleByFieldMessageId(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.SetChoicesTitleByCharacterMessageId:
			{
				SetChoicesTitleByCharacterMessageId(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetChoicesTitleByQuestMessageId:
			{
				SetChoicesTitleByQuestMessageId(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetChoicesMessageByFieldMessageId:
			{
				SetChoicesMessageByFieldMessageId(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.SetChoicesMessageByCharacterMessageId:
			{
				SetChoicesMessageByCharacterMessageId(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetChoicesMessageByQuestMessageId:
			{
				SetChoicesMessageByQuestMessageId(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.CreateAlertWithOK:
			{
				CreateAlertWithOK();
				break;
			}
			case ScriptEventExecuteType.CreateAlertWithNoYes:
			{
				CreateAlertWithNoYes();
				break;
			}
			case ScriptEventExecuteType.ShowChoices:
			{
				ShowChoices();
				break;
			}
			case ScriptEventExecuteType.ShowChoicesColumn2:
			{
				ShowChoicesColumn2();
				break;
			}
			case ScriptEventExecuteType.ShowListSelect:
			{
				ShowListSelect();
				break;
			}
			case ScriptEventExecuteType.ShowListChoicesFromMaster:
			{
				ShowListChoicesFromMaster(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.ShowNumberSelect:
			{
				ShowNumberSelect(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetButtonTextByFieldMessageId:
			{
				SetButtonTextByFieldMessageId(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.SetButtonTextByCharacterMessageId:
			{
				SetButtonTextByCharacterMessageId(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetButtonTextByQuestMessageId:
			{
				SetButtonTextByQuestMessageId(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.QuestSetNowDate:
			{
				QuestSetNowDate(scriptId, data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.SetTriggerEnabled:
			{
				// Only an exact 1 enables; any other value disables. The Actor* toggles below
				// follow the same rule.
				SetTriggerEnabled(data.executeValue1, data.executeValue2 == 1);
				break;
			}
			case ScriptEventExecuteType.HideDungeonExitButton:
			{
				HideDungeonExitButton();
				break;
			}
			case ScriptEventExecuteType.SetMapTmpWork:
			{
				MapSetTmpWork(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.Wait:
			{
				// Milliseconds converted to seconds. Wait is also a stop type, so the loop pauses
				// here.
				Wait(data.executeValue1 / 1000.0f);
				break;
			}
			case ScriptEventExecuteType.ActorPlayMotion:
			{
				if (data.executeValue1 == 0) {
					ActorPlayMotion(arg1, data.executeValue2);
				} else {
					ActorPlayMotion(data.executeValue1, data.executeValue2);
				}
				break;
			}
			case ScriptEventExecuteType.ActorSetCollisionEnabled:
			{
				if (data.executeValue1 == 0) {
					ActorSetCollisionEnabled(arg1, data.executeValue2 == 1);
				} else {
					ActorSetCollisionEnabled(data.executeValue1, data.executeValue2 == 1); 
				}
				break;
			}
			case ScriptEventExecuteType.ActorSetActivate:
			{
				if (data.executeValue1 == 0) {
					ActorSetActivate(arg1, data.executeValue2 == 1);
				} else {
					ActorSetActivate(data.executeValue1, data.executeValue2 == 1);
				}
				break;
			}
			case ScriptEventExecuteType.ActorRemove:
			{
				if (data.executeValue1 == 0) {
					ActorRemove(arg1);
				} else {
					ActorRemove(data.executeValue1);
				}
				break;
			}
			case ScriptEventExecuteType.ActorSetLookAtIKEnabled:
			{
				if (data.executeValue1 == 0) {
					ActorSetLookAtIKEnabled(arg1, data.executeValue2 == 1);
				} else {
					ActorSetLookAtIKEnabled(data.executeValue1, data.executeValue2 == 1);
				}
				break;
			}
			case ScriptEventExecuteType.ActorPlayClockHandMotion:
			{
				if (data.executeValue1 == 0) {
					ActorPlayClockHandMotion(arg1, data.executeValue2);
				} else {
					ActorPlayClockHandMotion(data.executeValue1, data.executeValue2);
				}
				break;
			}
			case ScriptEventExecuteType.SetGlobalFlagS8:
			{
				_saveData.SetGlobalFlagS8(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetGlobalFlagS16:
			{
				_saveData.SetGlobalFlagS16(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetGlobalFlagS32:
			{
				_saveData.SetGlobalFlagS32(data.executeValue1, data.executeValue2);
				break;
			}
			case ScriptEventExecuteType.SetHomePoint:
			{
				CallSetHomePoint(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.ReceiveAssistant:
			{
				CallReceiveAssistant(data.executeValue1);
				break;
			}
			case ScriptEventExecuteType.CameraToNormal:
			{
				CameraManager.CameraToNormal();
				break;
			}
			case ScriptEventExecuteType.CameraToTalk:
			{
				if (data.executeValue1 == 0) {
					CameraToTalk(arg1, (CameraTalkType)data.executeValue2);
				} else {
					CameraToTalk(data.executeValue1, (CameraTalkType)data.executeValue2);
				}
				break;
			}
			case ScriptEventExecuteType.CameraShakeS:
			{
				// Shake duration in milliseconds. The S, M and L variants differ only in the
				// second and fourth arguments: 0.02, 0.06 and 0.1.
				CameraManager.PlayShake(data.executeValue1 / 1000.0f, 0.02f, 8.0f, 0.02f, 8.0f, false, true);
				break;
			}
			case ScriptEventExecuteType.CameraShakeM:
			{
				CameraManager.PlayShake(data.executeValue1 / 1000.0f, 0.06f, 8.0f, 0.06f, 8.0f, false, true);
				break;
			}
			case ScriptEventExecuteType.CameraShakeL:
			{
				CameraManager.PlayShake(data.executeValue1 / 1000.0f, 0.1f, 8.0f, 0.1f, 8.0f, false, true);
				break;
			}


			default:
				break;
			}


			// Second pass, which decides flow. Stop is returned for actions that hand control to
			// another mode or need a pause. Those that leave _state alone, such as PlayerWarp,
			// FadeIn, BattleTutorial and PlayerWarpForHomePoint, keep the player in Run, so the
			// script resumes on the next Update.
			switch (data.executeType) {
			case ScriptEventExecuteType.ScriptEnd:
			{
				result = ScriptEventResultEnd;
				break;
			}
			case ScriptEventExecuteType.CharacterCreate:
			case ScriptEventExecuteType.LoginBonusTutorial:
			case ScriptEventExecuteType.JobChange:
			case ScriptEventExecuteType.Bond:
			case ScriptEventExecuteType.WarpMenu:
			case ScriptEventExecuteType.Noticeboard:
			case ScriptEventExecuteType.Market:
			case ScriptEventExecuteType.BlackSmith:
			case ScriptEventExecuteType.BattleTutorial:
			case ScriptEventExecuteType.ItemSynthesisTutorial:
			case ScriptEventExecuteType.MovementTutorial:
			case ScriptEventExecuteType.HarvestTutorial:
			case ScriptEventExecuteType.QuestMenuTutorial:
			case ScriptEventExecuteType.PresentTutorial:
			case ScriptEventExecuteType.FriendTutorial:
			case ScriptEventExecuteType.LikeTutorial:
			case ScriptEventExecuteType.BuildUp:
			case ScriptEventExecuteType.OverLimit:
			case ScriptEventExecuteType.AvatarTutorial:
			case ScriptEventExecuteType.GachaTutorial:
			case ScriptEventExecuteType.NpcShop:
			case ScriptEventExecuteType.Warehouse:
			case ScriptEventExecuteType.Housing:
			case ScriptEventExecuteType.BoxGacha:
			case ScriptEventExecuteType.BondAutoRecruitment:
			case ScriptEventExecuteType.CutScene:
            case ScriptEventExecuteType.PlayerWarp:
            case ScriptEventExecuteType.FadeIn:
            case ScriptEventExecuteType.QuestReward:
			case ScriptEventExecuteType.ShowChoices:
			case ScriptEventExecuteType.Wait:
			case ScriptEventExecuteType.PlayerWarpForHomePoint:
			case ScriptEventExecuteType.ShowChoicesColumn2:
			case ScriptEventExecuteType.ShowNumberSelect:
			case ScriptEventExecuteType.ShowListSelect:
			case ScriptEventExecuteType.ShowListChoicesFromMaster:
			case ScriptEventExecuteType.SetHomePoint:
			case ScriptEventExecuteType.ReceiveAssistant:
			case ScriptEventExecuteType.DresserMenu:
			case ScriptEventExecuteType.LotteryShop:
			case ScriptEventExecuteType.Blackjack:
			case ScriptEventExecuteType.Roulette:
			case ScriptEventExecuteType.NumbersBuy:
			case ScriptEventExecuteType.NumbersExchange:

			{
				// StateRun resumes after this command; ExecuteScriptEvent turns a stop on the last
				// command into End.
				result = ScriptEventResultStop;
				break;
			}
			default:
				break;
			}
			return result;
		}
	}
}
