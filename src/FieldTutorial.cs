/*
 * Runs two field tutorial scenes, each driven by a per-frame Update through a small state machine.
 * Load starts loading a language-specific message file and the shared tutorial context; the Load
 * state polls until both are ready; Init applies them and shows a start quest title; Update runs
 * the tutorial steps; Release frees everything and drops to Null, which IsFinished reports. The
 * gacha scene keeps its progress in the shared context's sequence, advanced by popup close
 * callbacks and by SetSequence. The harvest scene spawns one harvest point, warps a wandering
 * player back under a fade, trades on activation, then requests the quest reward, whose inventory
 * reply ends it.
 */
namespace Briletro
{
	public class GachaTutorialFieldMain : IScene
	{
		/// <summary>
		/// These values live in _tutorialContext.sequence. Values 1 to 7 are also the message
		/// indices of the chained popups, 8 enables the main menu button, and 9 idles while the
		/// guide points at that button.
		/// </summary>
		public const int SequenceMessage1 = 1;
		public const int SequenceMessage2 = 2;
		public const int SequenceMessage3 = 3;
		public const int SequenceMessage4 = 4;
		public const int SequenceMessage5 = 5;
		public const int SequenceMessage6 = 6;
		public const int SequenceMessage7 = 7;
		public const int SequenceSideMenu = 9;
		/// <summary>
		/// WaitQuestTitle waits for the clear title to finish; WaitCloseShop then idles until the
		/// sequence becomes ShopClosed, which releases the scene.
		/// </summary>
		public const int WaitQuestTitle = 100;
		public const int WaitCloseShop = 110;
		public const int ShopClosed = 120;

		enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			Release,
		};

		/// <summary>
		/// Defaults to Null, so IsFinished is true before Start has been called.
		/// </summary>
		StateId _state;

		IResource _messageResource;
		FieldMain _field;
		SaveData _saveData;
		Message _message = new Message();

		FieldTutorialContext _tutorialContext;

		UIFieldQuestTitle _questTitle;

		public GachaTutorialFieldMain()
		{
		}

		public void Start(FieldMain field, SaveData saveData, FieldTutorialContext tutorialContext)
		{
			_field = field;
			_saveData = saveData;
			_tutorialContext = tutorialContext;
			_tutorialContext.type = FieldTutorialContext.TutorialType.Gacha;

			// SetState runs Load right away, so loading begins inside Start; Update only polls
			// afterwards.
			SetState(StateId.Load);
		}

		public void Destroy()
		{
			Release();
		}

		public void Update()
		{
			switch (_state)
			{
			case StateId.Load:
				StateLoad();
				break;

			case StateId.Init:
				StateInit();
				break;

			case StateId.Update:
				StateUpdate();
				break;

			case StateId.Release:
				StateRelease();
				break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public int GetSequence()
		{
			return _tutorialContext.sequence;
		}

		public void SetSequence(int sequence)
		{
			_tutorialContext.sequence = sequence;
		}

		public void AttachGuideByTransform(UnityEngine.RectTransform target)
		{
			_tutorialContext.AttachGuideByTransform(target);
		}

		/// <summary>
		/// Ends the tutorial whatever the current sequence; StateRelease runs on the next Update.
		/// </summary>
		public void OnRecvInventoryUpdateEventForQuestReward(InventoryUpdateEvent inventoryData)
		{
			SetState(StateId.Release);
		}

		public void Suspend()
		{
		}

		public void Resume()
		{
			// Characters are hidden again whenever the scene resumes.
			_field.SetCharactersVisible(false);
		}

		// --

		void SetState(StateId state)
		{
			// Load is the only state with an entry action; every other state does its work from
			// Update.
			_state = state;
			switch (_state)
			{
			case StateId.Load:
				Load();
				break;
			}
		}

		void Load()
		{
			_tutorialContext.Load();

			// Loading is asynchronous; StateLoad polls IsReady before the resource is read in
			// Init.
			_messageResource = ResourceManager.Load(_saveData.GetLanguagePath("messages/", "shop_tutorial.msg"));
		}

		void Init()
		{
			// Safe to read only because StateLoad has already seen the resource as ready.
			_message.Load(_messageResource.GetResource());
			_tutorialContext.message = _message;
			_tutorialContext.Apply();
			CreateQuestTitle(UIFieldQuestTitleType.Start);
		}

		/// <summary>
		/// Called from StateRelease and from Destroy. It detaches the message from the context
		/// before destroying the context; the quest title removal is null-guarded.
		/// </summary>
		void Release()
		{
			ResourceManager.UnloadImmidiate(_messageResource);
			_messageResource = null;
			_tutorialContext.message = null;
			_tutorialContext.Destroy();
			DestroyQuestTitle();
		}

		void StateLoad()
		{
			// Stays in Load until both the message file and the tutorial context are ready,
			// checked again each frame.
			var isReady = _messageResource.IsReady();
			if (!isReady)
			{
				return;
			}

			if (!_tutorialContext.IsReady())
			{
				return;
			}

			SetState(StateId.Init);
		}

		void StateInit()
		{
			Init();
			SetState(StateId.Update);
		}

		void OnCloseMessage(UIPopupMessage.CloseEventArgs e)
		{
			// Each close advances the sequence and shows the next message with this same callback,
			// e.g. closing message 3 sets 4 and shows message 4. Closing message 7 sets 8 and
			// shows message 8 without a callback, which ends the chain so StateUpdate's case 8
			// takes over.
			if (_tutorialContext.sequence < SequenceMessage7)
			{
				_tutorialContext.sequence++;
				_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(_tutorialContext.sequence), OnCloseMessage);
			}
			else
			{
				_tutorialContext.sequence++;
				_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(8));
			}
		}

		void StateUpdate()
		{
			switch (_tutorialContext.sequence)
			{
			case 0:
				// Sequence 0 waits for the start title; once it finishes, message 1 opens and
				// further steps up to 7 are driven by OnCloseMessage.
				if (_questTitle.IsFinished())
				{
					DestroyQuestTitle();
					_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(SequenceMessage1), OnCloseMessage);
					_tutorialContext.sequence++;
				}
				break;

				// case 1 -- 7 ... to message close callback
			case SequenceMessage1:
			case SequenceMessage2:
			case SequenceMessage3:
			case SequenceMessage4:
			case SequenceMessage5:
			case SequenceMessage6:
			case SequenceMessage7:
				break;

				// メインメニュー表示
			case 8:
				// Moving to 9 first makes this step run only once before the main menu button is
				// enabled and guided.
				_tutorialContext.sequence++;
				_tutorialContext.uiField.uiImproveSidePanel.SetEnableMainMenuButton(true);
				_tutorialContext.AttachGuideByTransform(_tutorialContext.uiField.uiImproveSidePanel.GetMainMenuButton().GetTransform());
				break;

			case SequenceSideMenu:
				break;

			// Nothing in this class sets 50. Reaching it shows the clear title, skips straight to
			// WaitQuestTitle and disables field control.
			case 50:
				CreateQuestTitle(UIFieldQuestTitleType.Clear);
				_tutorialContext.sequence = WaitQuestTitle;
				_field.uiFieldControlEnabled = false;
				break;

			case WaitQuestTitle:
				if (_questTitle.IsFinished())
				{
					DestroyQuestTitle();
					_tutorialContext.sequence = WaitCloseShop;
				}
				break;

			case WaitCloseShop:
				break;


			// チュートリアル終了
			case ShopClosed:
				SetState(StateId.Release);
				break;

			default:
				break;
			}

			// The guide is refreshed every frame while in the Update state, whatever the sequence.
			_tutorialContext.UpdateGuide();
		}

		void StateRelease()
		{
			Release();
			SetState(StateId.Null);
		}

		void CreateQuestTitle(UIFieldQuestTitleType type)
		{
			// The title text is message 101 of the shop tutorial file, shown as a sub quest.
			_questTitle = new UIFieldQuestTitle(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_QUEST), _tutorialContext.GetFieldResource());
			UIGlobal.uiManager.instantiateAndAdd(_questTitle);
			_questTitle.SetQuestCategoryAndScenarioType(QuestCategory.Sub);
			var title = _message.GetMessage(101);
			_questTitle.SetTitleName(title);
			_questTitle.SetQuestTitleType(type);
		}

		void DestroyQuestTitle()
		{
			if (_questTitle != null)
			{
				_questTitle.setDestroyImmediately();
				_questTitle = null;
			}
		}
	}

	public class HarvestTutorialMain : IScene
	{
		enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			WaitQuestRewardInventory,
			Release,
		};

		/// <summary>
		/// _step stores these as ints. WaitTrade and WaitCloseMessage share one handler, and End
		/// has no case, so StateUpdate then only refreshes the guide.
		/// </summary>
		enum StepId
		{
			WaitQuestStart,
			Move,
			WaitTrade,
			WaitQuestEnd,
			WaitCloseMessage,
			End,
		};

		StateId _state;

		CharacterInput _characterInput;
		ServerMessenger _serverMessenger;
		UIPopupMessageManager _uiPopupMessageManager;
		MapActionPointManager _actionPointManager;
		UIFade _fade;
		Character _player;
		IResource _messageResource;
		FieldContext _fieldContext;
		FieldMain _field;
		MasterDatas _masterDatas;
		SaveData _saveData;
		FieldTutorialContext _tutorialContext;

		UIFieldQuestTitle _questTitle;
		UIFieldTrade _tradeMenu;

		int _step;
		/// <summary>
		/// Harvest point count taken before the tutorial point is added. Comparing against it later
		/// tells whether that point has been used up.
		/// </summary>
		int _harvestCount;
		/// <summary>
		/// Set when the player left the area and a fade out began; later frames wait for the fade
		/// before moving the player back.
		/// </summary>
		bool _warpFlag;

		int _tutorialId;
		int _harvestItemId;
		int _questRewardId; // 実行中のクエスト報酬ID
		UnityEngine.Vector3 _rootPosition;
		UnityEngine.Quaternion _rootRotation;

		Message _message = new Message();

		public HarvestTutorialMain()
		{
		}

		public void Start(int tutorialId, int harvestItemId, int questRewardId, CharacterInput characterInput, ServerMessenger serverMessenger, UIPopupMessageManager uiPopupMessageManager, MapActionPointManager actionPointManager, UIFade fade, FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, FieldTutorialContext tutorialContext)
		{
			_tutorialId = tutorialId;
			_harvestItemId = harvestItemId;
			_questRewardId = questRewardId;
			_characterInput = characterInput;
			_serverMessenger = serverMessenger;
			_uiPopupMessageManager = uiPopupMessageManager;
			_actionPointManager = actionPointManager;
			_fade = fade;
			_fieldContext = fieldContext;
			_field = field;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_tutorialContext = tutorialContext;
			SetState(StateId.Load);
		}

		public void Destroy()
		{
			Release();
		}

		public void Update()
		{
			switch (_state)
			{
			case StateId.Load:
				StateLoad();
				break;

			case StateId.Init:
				StateInit();
				break;

			case StateId.Update:
				StateUpdate();
				break;

			case StateId.WaitQuestRewardInventory:
				StateWaitQuestRewardInventory();
				break;

			case StateId.Release:
				StateRelease();
				break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		//! クエスト報酬申請後のインベントリ更新（報酬額受け取り成功）.
		public void OnRecvInventoryUpdateEventForQuestReward(InventoryUpdateEvent inventoryData)
		{
			SetState(StateId.Release);
		}

		public void Suspend()
		{
		}

		public void Resume()
		{
			_field.SetCharactersVisible(false);
		}

		// --

		void SetState(StateId state)
		{
			_state = state;
			switch (_state)
			{
			case StateId.Load:
				Load();
				break;
			}
		}

		void Load()
		{
			// The leader character is the one repositioned by the Move step's warp.
			_player = _field.GetLeaderCharacter();
			_tutorialContext.Load();
			_messageResource = ResourceManager.Load(_saveData.GetLanguagePath("messages/", "harvest_tutorial1.msg"));
		}

		void Init()
		{
			_harvestCount = _actionPointManager.harvests.GetCount();

			var name = _fieldContext.messageResource.fieldMessage.GetMessage(909);
			// Tutorial id 2 selects the second placement and any other id the first. Each sets the
			// harvest point position and the root position and rotation, which serve as both the
			// warp target and the centre of the allowed area. Id 10001 matches the removals in
			// OnActivate and Release.
			if (_tutorialId == 2)
			{
				_actionPointManager.CreateHarvest(new TutorialMapActionPoint(this, 10001, CharacterType.Harvest, new UnityEngine.Vector3(80.04f, 2.21f, -3.75f), name, RareClass.Normal));
				_rootPosition = new UnityEngine.Vector3(81.54f, 2.38f, -5.27f);
				_rootRotation = UnityEngine.Quaternion.Euler(0, 300, 0);
			}
			else
			{
				_actionPointManager.CreateHarvest(new TutorialMapActionPoint(this, 10001, CharacterType.Harvest, new UnityEngine.Vector3(42.592f, 2.76f, 28.79f), name, RareClass.Normal));
				_rootPosition = new UnityEngine.Vector3(42F, 2.6f, 28F);
				_rootRotation = UnityEngine.Quaternion.Euler(0, 5, 0);
			}

			_message.Load(_messageResource.GetResource());
			_tutorialContext.Apply();
			CreateQuestTitle(UIFieldQuestTitleType.Start);
		}

		void Release()
		{
			ResourceManager.UnloadImmidiate(_messageResource);
			_messageResource = null;

			_tutorialContext.Destroy();
			// Removes the tutorial point by its fixed id in case it was never activated, closes
			// any open trade menu and gives input back.
			_actionPointManager.harvests.RemoveById(10001);

			if (_tradeMenu != null)
			{
				_tradeMenu.setDestroyImmediately();
				_tradeMenu = null;
			}

			DestroyQuestTitle();
			_characterInput.SetEnabled(true);
		}

		void StateLoad()
		{
			var isReady = _messageResource.IsReady();
			if (!isReady)
			{
				return;
			}

			if (!_tutorialContext.IsReady())
			{
				return;
			}

			SetState(StateId.Init);
		}

		void StateInit()
		{
			Init();
			SetState(StateId.Update);
		}

		void StateUpdate()
		{
			switch (_step)
			{
			case (int)StepId.WaitQuestStart:
				if (_questTitle.IsFinished())
				{
					DestroyQuestTitle();
					// Message 1 goes to the server messenger and message 3 to a popup; input and
					// field control are switched on, and the target menu is put into tutorial
					// mode.
					_serverMessenger.setServerMessageForClientTutorial(_message.GetMessage(1));
					_uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(3));
					_characterInput.SetEnabled(true);
					_tutorialContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial(_tutorialContext);
					_field.uiFieldControlEnabled = true;
					_step = (int)StepId.Move;
				}
				break;

			case (int)StepId.Move:
				{
					// A player outside the 25-unit box around _rootPosition has input cut and a
					// fade out started. While the fade plays nothing happens; afterwards the
					// player is placed at the root pose, input returns and a fade in starts. The
					// other branch also waits out that fade in before checking again.
					if (_warpFlag)
					{
						if (_fade.IsPlaying())
						{
							break;
						}
						_player.Position = _rootPosition;
						_player.Rotation = _rootRotation;
						_characterInput.SetEnabled(true);
						_warpFlag = false;
						_fade.FadeIn();
					}
					else
					{
						if (_fade.IsPlaying())
						{
							break;
						}
						var playerPosition = _player.Position;
						var center = _rootPosition;
						var size = new UnityEngine.Vector3(25F, 25F, 25F);
						if (!CollisionHelper.IntersectAABBPoint(ref center, ref size, ref playerPosition))
						{
							_characterInput.SetEnabled(false);
							_warpFlag = true;
							_fade.FadeOut();
						}
					}
				}
				break;

			case (int)StepId.WaitTrade:
			case (int)StepId.WaitCloseMessage:
				{
					// OK is accepted in either step, so the player can confirm before popup 4
					// closes. Other non-NONE results cause no action, and the cancel button is
					// disabled.
					var result = _tradeMenu.getResult();
					if (result != UIFieldTrade.BUTTON_RESULT.NONE)
					{
						if (result == UIFieldTrade.BUTTON_RESULT.OK)
						{
							_uiPopupMessageManager.deleteAll();
							_tradeMenu.setDestroyImmediately();
							_tradeMenu = null;

							// パートナーアクションチェック
							_field.partnerAction.Action(PartnerActionTrigger.GetItemHarvest);
							_tutorialContext.DetachGuide();
							// Example: 5 points before Init, 6 after the tutorial point is added
							// and 5 again once OnActivate removes it, so 5 <= 5 moves to the clear
							// title; a larger count returns to Move.
							if (_actionPointManager.harvests.GetCount() <= _harvestCount)
							{
								_characterInput.SetEnabled(false);
								CreateQuestTitle(UIFieldQuestTitleType.Clear);
								_step = (int)StepId.WaitQuestEnd;
							}
							else
							{
								_characterInput.SetEnabled(true);
								_tutorialContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial(_tutorialContext);
								_step = (int)StepId.Move;
							}
						}
					}
				}
				break;

			case (int)StepId.WaitQuestEnd:
				if (_questTitle.IsFinished())
				{
					DestroyQuestTitle();
					// クエストタイトル終了と交換メッセージの終了を待たせない
					_serverMessenger.setServerMessageForClientTutorial(string.Empty);
					_step = (int)StepId.End;

					// Sends the reward request and switches to WaitQuestRewardInventory, which
					// does nothing per frame; OnRecvInventoryUpdateEventForQuestReward then moves
					// to Release.
					QuestRewardInventory();
				}
				break;
			}
			_tutorialContext.UpdateGuide();
		}

		void onClickTrade()
		{
		}

		void StateWaitQuestRewardInventory()
		{
		}

		void StateRelease()
		{
			Release();

			// Harvest mission progress is counted as 3, matching the stack of 3 offered in
			// CreateTradeMenu.
			_fieldContext.missionManager.CountProgress(MissionAchievementMissionCategory.HarvestCount, 3);
			SetState(StateId.Null);
		}

		class TutorialMapActionPoint : MapActionPoint
		{
			HarvestTutorialMain _context;

			public TutorialMapActionPoint(HarvestTutorialMain context, int id, 
				CharacterType characterType, 
				UnityEngine.Vector3 position, string name, 
				RareClass rareRank) : base(id, characterType, position, name, rareRank)
			{
				_context = context;
			}

			public override void OnActivate()
			{
				// The point removes itself by its own id before opening the trade menu, which is
				// what lets the count check after OK detect that it was used.
				_context._actionPointManager.harvests.RemoveById(objectId);
				_context.CreateTradeMenu();
			}
		}

		void CreateTradeMenu()
		{
			// Offers a single item stack of 3 of _harvestItemId. It also clears tutorial mode on
			// the target menu, shows popup 4 with a close callback, cuts input and sets the step
			// to WaitCloseMessage whatever the current step.
			var data = new TradeData();
			data.items = new UniqueItemData[1];

			var item = new UniqueItemData();
			item.itemId = _harvestItemId;
			item.stack = 3;
			data.items[0] = item;

			var canvas = UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_TRADE);
			_tradeMenu = new UIFieldTrade(canvas, _fieldContext.messageResource, _masterDatas);
			UIGlobal.uiManager.instantiateAndAdd(_tradeMenu);
			_tradeMenu.setTradeData(TradeType.Harvest, data, null);
			_tradeMenu.SetEnableCancelButton(false);
			_tutorialContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial(null);
			_uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(4), cloaseMessageCallback);
			_characterInput.SetEnabled(false);
			_step = (int)StepId.WaitCloseMessage;
		}

		void cloaseMessageCallback(UIPopupMessage.CloseEventArgs e)
		{
			// When popup 4 closes, the guide points at the trade menu's first button and trading
			// is awaited.
			_tutorialContext.AttachGuide(_tradeMenu.getButton(0));
			_step = (int)StepId.WaitTrade;
		}

		void CreateQuestTitle(UIFieldQuestTitleType type)
		{
			_questTitle = new UIFieldQuestTitle(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_QUEST), _tutorialContext.GetFieldResource());
			UIGlobal.uiManager.instantiateAndAdd(_questTitle);
			_questTitle.SetQuestCategoryAndScenarioType(QuestCategory.Main);
			// The title text is message 2 of the harvest tutorial file, shown as a main quest.
			var title = _message.GetMessage(2);
			_questTitle.SetTitleName(title);
			_questTitle.SetQuestTitleType(type);
		}

		void DestroyQuestTitle()
		{
			if (_questTitle != null)
			{
				_questTitle.setDestroyImmediately();
				_questTitle = null;
			}
		}

		//! クエスト報酬のインベントリ申請をサーバに送信
		void QuestRewardInventory()
		{
			// クエスト報酬受取り処理
			_fieldContext.sendBuffer.SendQuestRewardInventory(_questRewardId);
			SetState(StateId.WaitQuestRewardInventory);
		}
	}
}
