/*
 * Runs the friend tutorial scene on a FieldTutorialContext through the states Load, Init, Update,
 * Release and Null, one handler per Update call; Start must come first. Load starts the message
 * file and guide loads, Init applies them once both are ready, and Update steps through the
 * context's sequence. Step 0 hands the context to the target menu and enables field control, and
 * the scene then waits in step 1 until the shared counter moves on. IsFinished is true in Null,
 * which is also the state before Start. Release re-enables character input.
 */
using UnityEngine;

namespace Briletro {
public class FriendTutorialMain : IScene {
	private enum StateId {
		Null,
		Load,
		Init,
		Update,
		Release,
	}
	private StateId _state;
	private IResource _messageResource;
	private CharacterInput _characterInput;
	private FieldMain _field;
	private SaveData _saveData;
	private FieldTutorialContext _tutorialContext;
	private Message _message = new Message();
	private UIFieldQuestTitle _questTitle;
	private int _voiceId;

	public void Start( CharacterInput characterInput, FieldMain field, SaveData saveData, FieldTutorialContext tutorialContext )
	{
		_characterInput = characterInput;
		_field = field;
		_saveData = saveData;
		_tutorialContext = tutorialContext;
		SetState( StateId.Load );
	}

	public void Destroy()
	{
		Release();
	}

	public void Update()
	{
		switch ( _state )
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
		return ( _state == StateId.Null );
	}

	/// <summary>
	/// Only Load has an entry action; the other states do their work in their per-frame handler.
	/// </summary>
	private void SetState( StateId state )
	{
		_state = state;
		switch ( _state )
		{
		case StateId.Load:
			Load();
			break;
		}
	}

	private void Load()
	{
		_tutorialContext.Load();
		_messageResource = ResourceManager.Load( _saveData.GetLanguagePath( "messages/", "friend_tutorial1.msg" ) );
	}

	private void Init()
	{
		_message.Load( _messageResource.GetResource() );

		_tutorialContext.message = _message;
		_tutorialContext.Apply();
		CreateQuestTitle( UIFieldQuestTitleType.Start );
	}

	private void Release()
	{
		ResourceManager.UnloadImmidiate( _messageResource );
		_messageResource = null;
		_tutorialContext.message = null;
		_tutorialContext.Destroy();
		DestroyQuestTitle();
		StopVoice();
		_characterInput.SetEnabled( true );
	}

	/// <summary>
	/// Waits until both the message file and the context's guide effect are loaded.
	/// </summary>
	private void StateLoad()
	{
		if ( !_messageResource.IsReady() )
		{
			return;
		}
		if ( !_tutorialContext.IsReady() )
		{
			return;
		}
		SetState( StateId.Init );
	}

	private void StateInit()
	{
		Init();
		SetState( StateId.Update );
	}

	private void StateUpdate()
	{
		switch ( _tutorialContext.sequence )
		{
		case 0: // タイトル表示の待ち
			// When the title finishes, shows the intro and voice 3, links the context to the
			// target menu, and turns on field control.
			if ( _questTitle.IsFinished() )
			{
				DestroyQuestTitle();
				_tutorialContext.serverMessenger.setServerMessageForClientTutorial( _message.GetMessage( 1 ) );
				_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 3 ) );
				PlayVoice( 3 );
				_tutorialContext.sequence++;
				_tutorialContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial( _tutorialContext );
				_field.uiFieldControlEnabled = true; // ここでユーザーの操作を有効にする。
			}
			break;
		case 1: // 正当なボタンを押すまで待機。
			break;
		// Clears the message, turns field control off and hides the guide before the clear title.
		case 2: // メニューを閉じたので通知終了。
			_tutorialContext.serverMessenger.setServerMessageForClientTutorial( string.Empty );
			_tutorialContext.sequence++;
			_field.uiFieldControlEnabled = false;
			_tutorialContext.DetachGuide();
			break;
		case 3: // クリアのタイトル表示
			CreateQuestTitle( UIFieldQuestTitleType.Clear );
			_tutorialContext.sequence++;
			break;
		case 4: // 表示の待ち
			if ( _questTitle.IsFinished() )
			{
				DestroyQuestTitle();
				_tutorialContext.serverMessenger.setServerMessageForClientTutorial( string.Empty );
				_tutorialContext.sequence++;
				// Release runs on the next Update call, and then the state becomes Null.
				SetState( StateId.Release );
			}
			break;
		}
		// Runs every frame in this state, so the guide tracks its target's visibility and
		// position.
		_tutorialContext.UpdateGuide();
	}

	private void StateRelease()
	{
		Release();
		SetState( StateId.Null );
	}

	/// <summary>
	/// Builds a Sub-category title using message 2 as its name.
	/// </summary>
	private void CreateQuestTitle( UIFieldQuestTitleType type )
	{
		_questTitle = new UIFieldQuestTitle( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.FIELD_QUEST ), _tutorialContext.GetFieldResource() );
		UIGlobal.uiManager.instantiateAndAdd( _questTitle );
		_questTitle.SetQuestCategoryAndScenarioType( QuestCategory.Sub );
		_questTitle.SetTitleName( _message.GetMessage( 2 ) );
		_questTitle.SetQuestTitleType( type );
	}

	private void DestroyQuestTitle()
	{
		if ( _questTitle != null )
		{
			_questTitle.setDestroyImmediately();
			_questTitle = null;
		}
	}

	/// <summary>
	/// Voice 3 gives "friend_tutorial1_msg_3", always from the Japanese path; the previous voice is
	/// stopped first.
	/// </summary>
	private void PlayVoice( int voiceId )
	{
		if ( _saveData.configData.IsVoiceDownload() )
		{
			var fileName = "friend_tutorial1_msg_" + voiceId;
			var path = _saveData.GetLanguagePath( "sounds/voice/", fileName, Language.Japanese );
			StopVoice();
			_voiceId = SoundManager.PlayVoice( path );
		}
	}

	private void StopVoice()
	{
		SoundManager.StopTrack( _voiceId, 0.0f ); // 即時停止
		_voiceId = 0;
	}
}

} // namespace Briletro
