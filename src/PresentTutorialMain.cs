/*
 * Runs a present tutorial as a per-frame state machine moving Load → Init → Update → Release →
 * Null, with most of the work handed to a FieldTutorialContext. Load starts the context's loading
 * and the language-specific message file, and StateLoad waits until both are ready before Init
 * gives the messages to the context and shows a starting quest title. In the Update state the
 * progress is the context's shared sequence counter: this class shows the opening messages and
 * attaches the guide to the sub-menu button, clears the spotlight, shows the clear title and
 * finishes. The guide is updated after every step, and Release frees the messages, title and
 * context and turns character input back on.
 */
using UnityEngine;

namespace Briletro {
public class PresentTutorialMain : IScene
{
	private enum StateId
	{
		Null,
		Load,
		Init,
		Update,
		Release,
	}

	/// <summary>
	/// Null is the enum default, so IsFinished is true before Start as well as after Release.
	/// </summary>
	private StateId _state;
	private IResource _messageResource;
	private Message _message = new Message();
	private CharacterInput _characterInput;
	private FieldMain _field;
	private SaveData _saveData;
	private FieldTutorialContext _tutorialContext;
	private UIFieldQuestTitle _questTitle;

	public PresentTutorialMain()
	{
	}

	public void Start(CharacterInput characterInput, FieldMain field,
		SaveData saveData, FieldTutorialContext tutorialContext)
	{
		_characterInput = characterInput;
		_field = field;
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
		switch(_state) {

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
		return (_state == StateId.Null);
	}

	/// <summary>
	/// Only Load has an entry action; Init and Release do their work in StateInit and StateRelease
	/// on the next Update.
	/// </summary>
	private void SetState(StateId state)
	{
		_state = state;
		switch(_state) {

		case StateId.Load:
			Load();
			break;

		}
	}

	private void Load()
	{
		_tutorialContext.Load();
		_messageResource = ResourceManager.Load(_saveData.GetLanguagePath("messages/", "present_tutorial1.msg"));
	}

	/// <summary>
	/// Runs after StateLoad has seen the message resource and the context ready, so the resource
	/// can be read directly.
	/// </summary>
	private void Init()
	{
		_message.Load(_messageResource.GetResource());
		_tutorialContext.message = _message;
		_tutorialContext.Apply();

		CreateQuestTitle(UIFieldQuestTitleType.Start);
	}

	/// <summary>
	/// Reached from StateRelease and from Destroy; it frees the message resource, destroys the
	/// context and title, and re-enables character input.
	/// </summary>
	private void Release()
	{
		ResourceManager.UnloadImmidiate(_messageResource);
		_messageResource = null;

		_tutorialContext.message = null;
		_tutorialContext.Destroy();

		DestroyQuestTitle();
		_characterInput.SetEnabled(true);
	}

	private void StateLoad()
	{
		if(!_messageResource.IsReady()) {
			return;
		}
		if(!_tutorialContext.IsReady()) {
			return;
		}
		SetState(StateId.Init);
	}

	private void StateInit()
	{
		Init();
		SetState(StateId.Update);
	}

	private void StateUpdate()
	{
		// The counter lives on the shared context, so other code holding that context can also see
		// and change it.
		switch(_tutorialContext.sequence) {

		case 0:
			// Waits for the start title shown by Init to finish its animation.
			if(!_questTitle.IsFinished()) {
				break;
			}
			DestroyQuestTitle();
			_tutorialContext.serverMessenger.setServerMessageForClientTutorial(_message.GetMessage(1));
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(3));
			_tutorialContext.sequence++;
			_tutorialContext.uiField.uiImproveSidePanel.SetEnableSubMenuButton(true);
			// The guide is attached to the sub-menu button that was just enabled.
			_tutorialContext.AttachGuideByTransform(_tutorialContext.uiField.uiImproveSidePanel.GetSubMenuButton().GetTransform());
			break;

		case 1:
			// This class does nothing at 1; the sequence has to be advanced elsewhere for the
			// tutorial to continue.
			break;

		case 2:
			_tutorialContext.serverMessenger.setServerMessageForClientTutorial(string.Empty); // スポットライトを消す
			_tutorialContext.DetachGuide();
			// Field controls are turned off before the clear title is shown in step 3.
			_field.uiFieldControlEnabled = false;
			_tutorialContext.sequence += 1;
			break;

		case 3:
			// クエスト完了
			CreateQuestTitle(UIFieldQuestTitleType.Clear);
			_tutorialContext.sequence += 1;
			break;

		case 4:
			if(!_questTitle.IsFinished()) {
				break;
			}
			DestroyQuestTitle();
			_tutorialContext.serverMessenger.setServerMessageForClientTutorial(string.Empty); // スポットライトを消す
			_tutorialContext.sequence++;
			// Release happens on the next Update, which then sets Null.
			SetState(StateId.Release);
			break;

		}

		// Runs after every step, including the frame that switches to Release.
		_tutorialContext.UpdateGuide();
	}

	private void StateRelease()
	{
		Release();
		SetState(StateId.Null);
	}

	private void CreateQuestTitle(UIFieldQuestTitleType type)
	{
		// Creates the title on the front-most canvas as a sub quest, titled with message 2; the
		// type chooses the start or clear version.
		_questTitle = new UIFieldQuestTitle(UICanvasManager.getInstance().getCanvas(UICanvasCategory.ForegroundNear), _tutorialContext.GetFieldResource());
		UIGlobal.uiManager.instantiateAndAdd(_questTitle);
		_questTitle.SetQuestCategoryAndScenarioType(QuestCategory.Sub);
		_questTitle.SetTitleName(_message.GetMessage(2));
		_questTitle.SetQuestTitleType(type);
	}

	private void DestroyQuestTitle()
	{
		if(_questTitle != null) {
			// NOTE 呼び出す場所でSetQuestTitleTypeの結果を見てDestory1Frameに依存しない
			_questTitle.setDestroyImmediately();
			_questTitle = null;
		}
	}

	/// <summary>
	/// Lets other code attach the guide through this scene to the context it holds.
	/// </summary>
	public void AttachGuideByTransform(UnityEngine.RectTransform target)
	{
		_tutorialContext.AttachGuideByTransform(target);
	}

}

}
