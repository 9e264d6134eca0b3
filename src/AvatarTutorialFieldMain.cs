/*
 * Runs an avatar tutorial as a state machine that the caller polls through Update, with the shared
 * tutorial context holding the step number. Start stores the field, save data and context and
 * begins loading. The Load state waits until both the message resource and the context are ready,
 * Init feeds the messages into the context and shows a starting quest title, and the Update state
 * advances the sequence. Outside UI code reads or sets the sequence and calls the Transition
 * methods to post popup messages. Release unloads everything, and the Null state then makes
 * IsFinished true.
 */
namespace Briletro
{
	public class AvatarTutorialFieldMain : IScene
	{
		public const int SequenceSideMenu = 1;
		public const int SequenceEquippedItem = 2;
		public const int SequenceClosePanel = 3;
		public const int SequenceClearQuestTitle = 4;

		private enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			Release,
		}

		/// <summary>
		/// Null both before Start and after release, so IsFinished also reports true for a scene
		/// that was never started.
		/// </summary>
		private StateId _state;
		private IResource _messageResource;

		private FieldMain _field;
		private SaveData _saveData;
		private FieldTutorialContext _tutorialContext;

		private UIFieldQuestTitle _questTitle;

		private Message _message = new Message();

		private float _finishTime;

		public AvatarTutorialFieldMain()
		{
		}

		public void Start(FieldMain field, SaveData saveData, FieldTutorialContext tutorialContext)
		{
			_field = field;
			_saveData = saveData;
			_tutorialContext = tutorialContext;
			// Entering Load starts the resource loads at once; every later state change waits for
			// an Update poll.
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

		public void OnRecvInventoryUpdateEventForQuestReward(InventoryUpdateEvent inventoryData)
		{
			// Any inventory update ends the tutorial whatever the current sequence; the release
			// itself runs on the next Update.
			SetState(StateId.Release);
		}

		public void Suspend()
		{

		}

		public void Resume()
		{
			_field.SetCharactersVisible(false);
		}

		private void SetState(StateId state)
		{
			_state = state;

			// Only Load has an entry action; the other states do their work in their per-frame
			// handlers.
			switch (_state)
			{
			case StateId.Load:
				Load();
				break;
			}
		}

		private void Load()
		{
			_tutorialContext.Load();
			_messageResource = ResourceManager.Load(_saveData.GetLanguagePath("messages/", "avatar_tutorial1.msg"));
		}

		private void Init()
		{
			_message.Load(_messageResource.GetResource());
			_tutorialContext.message = _message;

			_tutorialContext.Apply();

			CreateQuestTitle(UIFieldQuestTitleType.Start);
		}

		private void Release()
		{
			// The context's message reference is cleared together with the resource it came from,
			// before the context is destroyed; DestroyQuestTitle checks for null, so it is
			// harmless when no title exists.
			ResourceManager.UnloadImmidiate(_messageResource);
			_messageResource = null;
			_tutorialContext.message = null;

			_tutorialContext.Destroy();

			DestroyQuestTitle();
		}

		private void StateLoad()
		{
			// Both checks repeat every frame, so Init runs on the first poll after both report
			// ready.
			if (!_messageResource.IsReady())
			{
				return;
			}

			if (!_tutorialContext.IsReady())
			{
				return;
			}

			SetState(StateId.Init);
		}

		private void StateInit()
		{
			// Init and the switch to Update happen in the same frame.
			Init();
			SetState(StateId.Update);
		}

		private void StateUpdate()
		{
			// Sequence 1 has no case, so the scene only refreshes the guide until
			// TransitionSuccess sets it to 2.
			switch (_tutorialContext.sequence)
			{
			case 0:
				// Step 0 waits for the start title to finish, then posts message 2, moves to step
				// 1, enables the main menu button and points the guide at it.
				if (_questTitle.IsFinished())
				{
					DestroyQuestTitle();
					_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(2));
					++_tutorialContext.sequence;
					_tutorialContext.uiField.uiImproveSidePanel.SetEnableMainMenuButton(true);
					_tutorialContext.AttachGuideByTransform(_tutorialContext.uiField.uiImproveSidePanel.GetMainMenuButton().GetTransform());
				}
				break;
			case 2:
				// Frame times add up until 3 seconds have passed, which is about 180 frames at 60
				// fps, and then the sequence moves to step 3.
				_finishTime += UnityEngine.Time.deltaTime;
				if (_finishTime >= 3f)
				{
					++_tutorialContext.sequence;
				}
				break;
			case 3:
				// Step 3 lasts a single frame: it shows the clear title, moves to step 4 and turns
				// off field UI control.
				CreateQuestTitle(UIFieldQuestTitleType.Clear);
				++_tutorialContext.sequence;
				_field.uiFieldControlEnabled = false;
				break;
			case 4:
				if (_questTitle.IsFinished())
				{
					DestroyQuestTitle();
					SetState(StateId.Release);
				}
				break;
			}

			// The guide is updated every frame in this state, including the frame that switches to
			// Release.
			_tutorialContext.UpdateGuide();
		}

		private void StateRelease()
		{
			Release();
			SetState(StateId.Null);
		}

		private void CreateQuestTitle(UIFieldQuestTitleType type)
		{
			// The title goes on the FIELD_QUEST canvas with message 1 as its name and the Sub
			// category; type chooses the Start or Clear presentation.
			_questTitle = new UIFieldQuestTitle(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_QUEST), _tutorialContext.GetFieldResource());
			UIGlobal.uiManager.instantiateAndAdd(_questTitle);

			_questTitle.SetQuestCategoryAndScenarioType(QuestCategory.Sub);
			_questTitle.SetTitleName(_message.GetMessage(1));
			_questTitle.SetQuestTitleType(type);
		}

		private void DestroyQuestTitle()
		{
			if (_questTitle != null)
			{
				_questTitle.setDestroyImmediately();
				_questTitle = null;
			}
		}

		public int GetArg1()
		{
			return _tutorialContext.arg1;
		}

		public void TransitionSelectAvatarMenu()
		{
			// Transitions other than TransitionSuccess only post a message and leave the sequence
			// unchanged.
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(4));
		}

		public void TransitionSelectAccessory()
		{
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(5));
		}

		public void TransitionSelectItem()
		{
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(6));
		}

		public void TransitionSuccess()
		{
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(7));
			_tutorialContext.AttachGuideByTransform(null);
			// Removing the guide and jumping to 2 starts the three-second wait before the clear
			// title.
			_tutorialContext.sequence = 2;
		}
	}
}
