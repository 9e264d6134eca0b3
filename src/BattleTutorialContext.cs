/*
 * Runs a scripted battle tutorial as a per-frame state machine on _sequence, with two scripts:
 * _tutorialId 2 picks the second and any other value picks the first. The caller runs Load, polls
 * IsReady, calls Apply, and then calls Update every frame. Steps whose case only breaks are
 * waiting for an event. The public event methods (StartBattle, SelectSkill, DrawSkill, ReadySkill,
 * SelectTarget, DeathTarget, ResultBattle) move _sequence on only when it sits on the matching
 * waiting step. Timed steps count _wait down, and a popup's close callback zeroes it to skip the
 * rest of the time. Restore and Destroy undo the UI changes and free the loaded resources.
 */
using UnityEngine;

namespace Briletro {
public class BattleTutorialContext {
	/// <summary>
	/// Filled by Apply from the loaded message resource; script text is fetched from it by numeric
	/// id.
	/// </summary>
	private Message _message = new Message();
	private FieldResource _fieldResource;
	private IResource _messageResource;
	private UIFieldQuestTitle _questTitle;
	private IResource _guideResource;
	private UIWrapEffect _guideEffect;
	private UIBase _guideAttachObject;
	/// <summary>
	/// Current script step; it stays 0 (a no-op step) until StartBattle sets it to 1.
	/// </summary>
	private int _sequence;
	/// <summary>
	/// Seconds left on a timed step; the popup close callbacks set it to 0 so the step ends on the
	/// next frame.
	/// </summary>
	private float _wait;
	private int _tutorialId;
	/// <summary>
	/// Used in tutorial 1 step 23 so the weak-element hint plays only the first time; Load resets
	/// it.
	/// </summary>
	private int _subCount;
	/// <summary>
	/// Track handle of the voice now playing, or 0 after StopVoice.
	/// </summary>
	private int _voiceId;

	public BattleTutorialContext( FieldResource fieldResource )
	{
		_fieldResource = fieldResource;
	}

	/// <summary>
	/// Advances the active script by one frame, then keeps the guide effect on its target.
	/// </summary>
	public void Update( BattleMain battle, UILogWindowController uiLogWindowController, ServerMessenger serverMessenger, UIPopupMessageManager uiPopupMessageManager, UIBattle uiBattle )
	{
		if ( _tutorialId == 2 )
		{
			UpdateForTutorial2( battle, uiLogWindowController, serverMessenger, uiPopupMessageManager, uiBattle );
		}
		else
		{
			UpdateForTutorial1( battle, uiLogWindowController, serverMessenger, uiPopupMessageManager, uiBattle );
		}
		// The guide is not parented to its target, so its position is copied every frame to follow
		// a moving panel.
		if ( _guideAttachObject != null )
		{
			_guideEffect.setPosition( _guideAttachObject.getX(), _guideAttachObject.getY() );
		}
	}

	/// <summary>
	/// Starts the loads that IsReady polls; with id 1 the message file is "battle_tutorial1.msg"
	/// under the language path. Resets _subCount but not _sequence.
	/// </summary>
	public void Load( int tutorialId )
	{
		_tutorialId = tutorialId;
		_subCount = 0;
		_guideResource = _fieldResource.LoadGuideEffect();
		string fileName = "battle_tutorial" + _tutorialId + ".msg";
		_messageResource = ResourceManager.Load( GlobalData.saveData.GetLanguagePath( "messages/", fileName ) );
	}

	public void Destroy()
	{
		ResourceManager.UnloadImmidiate( _messageResource );
		_messageResource = null;
		if ( _guideEffect != null )
		{
			_guideEffect.setDestroyImmediately();
			_guideEffect = null;
		}
		DestroyQuestTitle();
		StopVoice();
	}

	/// <summary>
	/// True only when both the guide effect and the message file have finished loading; Apply needs
	/// both.
	/// </summary>
	public bool IsReady()
	{
		if ( !_guideResource.IsReady() )
		{
			return false;
		}
		return _messageResource.IsReady();
	}

	/// <summary>
	/// Call only after IsReady is true. The guide effect is created suspended, so it stays hidden
	/// until a step calls AttachGuide.
	/// </summary>
	public void Apply()
	{
		_message.Load( _messageResource.GetResource() );
		// ガイドエフェクト
		_guideEffect = new UIWrapEffect( UICanvasManager.getInstance().getCanvas( 10 ) );
		_guideEffect.setPrefab( _guideResource.GetResource() );
		UIGlobal.uiManager.instantiateAndAdd( _guideEffect );
		_guideEffect.setSuspendImmediately();
	}

	/// <summary>
	/// Clears the tutorial server message and shows the log window again, which step 1 of either
	/// script hid.
	/// </summary>
	public void Restore( UILogWindowController uiLogWindowController, ServerMessenger serverMessenger )
	{
		serverMessenger.setServerMessageForClientTutorial( string.Empty );
		uiLogWindowController.Show( true );
	}

	/// <summary>
	/// True once the active script reaches its last step: 26 for tutorial 1, 8 for tutorial 2.
	/// </summary>
	public bool IsFinished()
	{
		if ( _tutorialId == 2 )
		{
			return IsFinishedForTutorial2();
		}
		return IsFinishedForTutorial1();
	}

	/// <summary>
	/// Both scripts begin at step 1, which locks the battle UI and shows the first text.
	/// </summary>
	public void StartBattle()
	{
		if ( _tutorialId == 2 )
		{
			StartBattleForTutorial2();
		}
		else
		{
			StartBattleForTutorial1();
		}
	}

	/// <summary>
	/// Jumps straight to the clear steps (24 in tutorial 1, 7 in tutorial 2), whatever step the
	/// script was on.
	/// </summary>
	public void ResultBattle()
	{
		if ( _tutorialId == 2 )
		{
			ResultBattleForTutorial2();
		}
		else
		{
			ResultBattleForTutorial1();
		}
	}

	/// <summary>
	/// Tutorial 2 has no step that waits on a target choice, so it ignores the event; DrawSkill,
	/// ReadySkill and DeathTarget likewise act only in tutorial 1.
	/// </summary>
	public void SelectTarget( int targetId )
	{
		if ( _tutorialId == 2 )
		{
		}
		else
		{
			SelectTargetForTutorial1( targetId );
		}
	}

	public void DrawSkill( int addSkillId )
	{
		if ( _tutorialId == 2 )
		{
		}
		else
		{
			DrawSkillForTutorial1( addSkillId );
		}
	}

	public void ReadySkill( int skillId )
	{
		if ( _tutorialId == 2 )
		{
		}
		else
		{
			ReadySkillForTutorial1( skillId );
		}
	}

	public void SelectSkill( UIPopupMessageManager uiPopupMessageManager, UIBattle uiBattle, int skillId )
	{
		if ( _tutorialId == 2 )
		{
			SelectSkillForTutorial2( uiPopupMessageManager, uiBattle, skillId );
		}
		else
		{
			SelectSkillForTutorial1( uiPopupMessageManager, uiBattle, skillId );
		}
	}

	public void DeathTarget( int targetId )
	{
		if ( _tutorialId == 2 )
		{
		}
		else
		{
			DeathTargetForTutorial1( targetId );
		}
	}

	/// <summary>
	/// Builds a Main-category quest title with the given text; steps poll IsFinished on it and then
	/// destroy it.
	/// </summary>
	private void CreateQuestTitle( UIFieldQuestTitleType type, string msg )
	{
		_questTitle = new UIFieldQuestTitle( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.FIELD_QUEST ), _fieldResource );
		UIGlobal.uiManager.instantiateAndAdd( _questTitle );
		_questTitle.SetQuestCategoryAndScenarioType( QuestCategory.Main );
		_questTitle.SetTitleName( msg );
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
	/// Shows the guide and makes Update copy the target's position onto it each frame; Apply must
	/// have run first.
	/// </summary>
	private void AttachGuide( UIBase target )
	{
		_guideEffect.resume();
		_guideAttachObject = target;
	}

	/// <summary>
	/// Hides the guide and stops it following any target.
	/// </summary>
	private void DetachGuide()
	{
		_guideEffect.setSuspend();
		_guideAttachObject = null;
	}

	/// <summary>
	/// Plays only when voice data is downloaded. Tutorial 1 with voice 3 gives
	/// "battle_tutorial1_msg_3", always from the Japanese path. The previous voice is stopped
	/// first, so only one plays at a time.
	/// </summary>
	private void PlayVoice( int voiceId )
	{
		if ( GlobalData.saveData.configData.IsVoiceDownload() )
		{
			var fileName = "battle_tutorial" + _tutorialId + "_msg_" + voiceId;
			var path = GlobalData.saveData.GetLanguagePath( "sounds/voice/", fileName, Language.Japanese );
			StopVoice();
			_voiceId = SoundManager.PlayVoice( path );
		}
	}

	/// <summary>
	/// A fade time of 0 stops the track at once.
	/// </summary>
	private void StopVoice()
	{
		SoundManager.StopTrack( _voiceId, 0.0f ); // 即時停止
		_voiceId = 0;
	}

	/// <summary>
	/// Tutorial 1 runs an intro title, then a guided use of skill panel 0 three times with draw,
	/// ready and kill events between them, then a guided target pick. After that all three skills
	/// are free with element hints until ResultBattle moves the script to the clear title.
	/// </summary>
	private void UpdateForTutorial1( BattleMain battle, UILogWindowController uiLogWindowController, ServerMessenger serverMessenger, UIPopupMessageManager uiPopupMessageManager, UIBattle uiBattle )
	{
		switch ( _sequence )
		{
		case 0: // チュートリアル用の敵を召喚
			break;
		// Locks every skill panel and resets every target flag, and disables the start and
		// auto-battle buttons, so the player can only take the action the guide later unlocks.
		case 1: // ログ表示を無効にしてメッセージを表示させる
			uiLogWindowController.Show( false );
			uiBattle.uiBattleStartButton.setEnableControl( false );
			for ( int i = 0; i < uiBattle.uiControlPanel.uiSkillPanel.Length; i++ )
			{
				var uiSkillPanel = uiBattle.uiControlPanel.uiSkillPanel[ i ];
				uiSkillPanel.setTutorialLock( battle, true );
			}
			for ( int i = 0; i < uiBattle.uiControlPanel.uiTargetPanelLock.Length; i++ )
			{
				uiBattle.uiControlPanel.uiTargetPanelLock[ i ] = false;
			}
			uiBattle.uiControlPanel.uiAutoBattleEnabledButton.setEnableControl( false );
			CreateQuestTitle( UIFieldQuestTitleType.Start, _message.GetMessage( 2 ) );
			_sequence++;
			break;
		case 2: // 表示の待ち
			if ( _questTitle.IsFinished() )
			{
				// クエストタイトルの破棄
				DestroyQuestTitle();
				serverMessenger.setServerMessageForClientTutorial( _message.GetMessage( 1 ) );
				uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 3 ), OnCloseCallbackForTutorial1 );
				PlayVoice( 3 );
				// Five-second wait; OnCloseCallbackForTutorial1 zeroes it if the popup is closed
				// sooner.
				_wait = 5.0f;
				_sequence++;
			}
			break;
		case 3: // 表示の待ち
			_wait -= Time.deltaTime;
			if ( _wait <= 0.0f )
			{
				// Only skill panel 0 is unlocked, and the guide points at it; step 4 then waits
				// for SelectSkill.
				uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, false );
				AttachGuide( uiBattle.uiControlPanel.uiSkillPanel[ 0 ] );
				_sequence++;
			}
			break;
		case 4: // スキル1の選択待ち
			break;
		// Reached when SelectSkillForTutorial1 sees step 4; panel 0 is locked again while step 6
		// waits for DrawSkill.
		case 5:
			uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, true );
			DetachGuide();
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 4 ) );
			PlayVoice( 4 );
			_sequence++;
			break;
		case 6: // スキル演出の終了待ち
			break;
		case 7:
			// Reached from DrawSkill at step 6; step 8 then waits for ReadySkill.
			serverMessenger.setServerMessageForClientTutorial( _message.GetMessage( 5 ) );
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 6 ) );
			PlayVoice( 6 );
			_sequence++;
			break;
		case 8: // スキル準備の待ち
			break;
		case 9:
			// Reached from ReadySkill at step 8; panel 0 is unlocked again for the next guided
			// use.
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 7 ) );
			PlayVoice( 7 );
			uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, false );
			AttachGuide( uiBattle.uiControlPanel.uiSkillPanel[ 0 ] );
			_sequence++;
			break;
		case 10: // スキル1の選択待ち
			break;
		case 11: // スキル演出の終了待ち
			// Reached from SelectSkill at step 10; step 12 then waits for DeathTarget.
			uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, true );
			DetachGuide();
			_sequence++;
			break;
		case 12: // 一発与えたので終了
			break;
		case 13:
			// Reached from DeathTarget at step 12; two popups follow in turn, each on its own
			// five-second wait (steps 14 and 15).
			serverMessenger.setServerMessageForClientTutorial( _message.GetMessage( 8 ) );
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 9 ), OnCloseCallbackForTutorial1 );
			PlayVoice( 9 );
			_wait = 5.0f;
			_sequence++;
			break;
		case 14: // 表示の待ち
			_wait -= Time.deltaTime;
			if ( _wait <= 0.0f )
			{
				uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 10 ), OnCloseCallbackForTutorial1 );
				PlayVoice( 10 );
				_wait = 5.0f;
				_sequence++;
			}
			break;
		case 15: // 表示の待ち
			_wait -= Time.deltaTime;
			if ( _wait <= 0.0f )
			{
				// Sets target flag 2 and guides to enemy head status 2; step 16 waits for
				// SelectTarget, and step 17 clears the flag.
				uiBattle.uiControlPanel.uiTargetPanelLock[ 2 ] = true;
				AttachGuide( uiBattle.uiEnemyStatusOnHead[ 2 ] );
				_sequence++;
			}
			break;
		case 16: // 正当な敵の選択
			break;
		case 17:
			uiBattle.uiControlPanel.uiTargetPanelLock[ 2 ] = false;
			DetachGuide();
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 11 ), OnCloseCallbackForTutorial1 );
			PlayVoice( 11 );
			_wait = 5.0f;
			_sequence++;
			break;
		case 18: // 表示の待ち
			_wait -= Time.deltaTime;
			if ( _wait <= 0.0f )
			{
				uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, false );
				AttachGuide( uiBattle.uiControlPanel.uiSkillPanel[ 0 ] );
				_sequence++;
			}
			break;
		case 19: // スキル1の選択待ち
			break;
		case 20: // スキル演出の終了待ち
			uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, true );
			DetachGuide();
			_sequence++;
			break;
		case 21: // 敵を倒したので終了
			break;
		case 22:
			// Reached from DeathTarget at step 21. Panels 0 to 2 are all unlocked; step 23 then
			// lasts until ResultBattle moves to 24, while SelectSkill gives element hints.
			serverMessenger.setServerMessageForClientTutorial( _message.GetMessage( 12 ) );
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 13 ) );
			PlayVoice( 13 );
			uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, false );
			uiBattle.uiControlPanel.uiSkillPanel[ 1 ].setTutorialLock( battle, false );
			uiBattle.uiControlPanel.uiSkillPanel[ 2 ].setTutorialLock( battle, false );
			_sequence++;
			break;
		case 23: // スキル選択
			break;
		case 24:
			// クエストタイトル表示
			CreateQuestTitle( UIFieldQuestTitleType.Clear, _message.GetMessage( 2 ) );
			_sequence++;
			break;
		case 25: // 表示の待ち
			if ( _questTitle.IsFinished() )
			{
				// クエストタイトルの破棄
				DestroyQuestTitle();
				_sequence++;
			}
			break;
		case 26: // 戦闘終了待ち
			break;
		}
	}

	private bool IsFinishedForTutorial1()
	{
		return ( _sequence == 26 );
	}

	private void StartBattleForTutorial1()
	{
		_sequence = 1;
	}

	private void ResultBattleForTutorial1()
	{
		_sequence = 24;
	}

	private void SelectTargetForTutorial1( int targetId )
	{
		switch ( _sequence )
		{
		case 16:
			_sequence++;
			break;
		}
	}

	/// <summary>
	/// Steps 4, 10 and 19 advance on any skill. In step 23 the loop finds the first panel whose
	/// skill id matches and compares its element with the target's element. Weak gives message 15
	/// only the first time, through _subCount; any other result gives message 14 every time. If no
	/// panel matches, nothing happens.
	/// </summary>
	private void SelectSkillForTutorial1( UIPopupMessageManager uiPopupMessageManager, UIBattle uiBattle, int skillId )
	{
		switch ( _sequence )
		{
		case 4:
		case 10:
		case 19:
			_sequence++;
			break;
		case 23:
			var uiSkillPanelArray = uiBattle.uiControlPanel.uiSkillPanel;
			for ( int i = 0; i < uiSkillPanelArray.Length; i++ )
			{
				var skillData = uiSkillPanelArray[ i ].getSkillData();
				if ( skillData.skillData.id == skillId )
				{
					var weak = ElementalUtil.GetWeak( skillData.skillData.elementalType, uiBattle.uiControlPanel.targetElemental );
					if ( weak == ElementalWeakType.Weak )
					{
						if ( _subCount == 0 )
						{
							uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 15 ) );
							PlayVoice( 15 );
							_subCount = 1;
						}
					}
					else
					{
						uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 14 ) );
						PlayVoice( 14 );
					}
					break;
				}
			}
			break;
		}
	}

	private void DrawSkillForTutorial1( int addSkillId )
	{
		switch ( _sequence )
		{
		case 6:
			_sequence++;
			break;
		}
	}

	private void ReadySkillForTutorial1( int skillId )
	{
		switch ( _sequence )
		{
		case 8:
			_sequence++;
			break;
		}
	}

	private void DeathTargetForTutorial1( int targetId )
	{
		switch ( _sequence )
		{
		case 12:
		case 21:
			_sequence++;
			break;
		}
	}

	/// <summary>
	/// Ending the wait on close lets the next timed step run on the next frame.
	/// </summary>
	private void OnCloseCallbackForTutorial1( UIPopupMessage.CloseEventArgs e )
	{
		_wait = 0.0f;
	}





	/// <summary>
	/// Tutorial 2 shows an intro popup with a wait, guides one use of skill panel 0, shows a
	/// follow-up popup, and then unlocks all three panels until ResultBattle sets step 7. Step 7
	/// moves at once to the final step 8.
	/// </summary>
	private void UpdateForTutorial2( BattleMain battle, UILogWindowController uiLogWindowController, ServerMessenger serverMessenger, UIPopupMessageManager uiPopupMessageManager, UIBattle uiBattle )
	{
		switch ( _sequence )
		{
		case 0: // チュートリアル用の敵を召喚
			break;
		case 1: // ログ表示を無効にしてメッセージを表示させる
			uiLogWindowController.Show( false );
			uiBattle.uiBattleStartButton.setEnableControl( false );
			for ( int i = 0; i < uiBattle.uiControlPanel.uiSkillPanel.Length; i++ )
			{
				var uiSkillPanel = uiBattle.uiControlPanel.uiSkillPanel[ i ];
				uiSkillPanel.setTutorialLock( battle, true );
			}
			for ( int i = 0; i < uiBattle.uiControlPanel.uiTargetPanelLock.Length; i++ )
			{
				uiBattle.uiControlPanel.uiTargetPanelLock[ i ] = false;
			}
			uiBattle.uiControlPanel.uiAutoBattleEnabledButton.setEnableControl( false );
			serverMessenger.setServerMessageForClientTutorial( _message.GetMessage( 1 ) );
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 2 ), OnCloseCallbackForTutorial2 );
			PlayVoice( 2 );
			_wait = 5.0f;
			_sequence++;
			break;
		case 2: // 表示の待ち
			_wait -= Time.deltaTime;
			if ( _wait <= 0.0f )
			{
				uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, false );
				AttachGuide( uiBattle.uiControlPanel.uiSkillPanel[ 0 ] );
				_sequence++;
			}
			break;
		case 3: // スキル1の選択待ち
			break;
		case 4: // スキル演出の終了待ち
			// Reached straight from SelectSkill at step 3; this script does not wait for draw or
			// ready events.
			uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, true );
			DetachGuide();
			uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 4 ), OnCloseCallbackForTutorial2 );
			PlayVoice( 4 );
			_wait = 5.0f;
			_sequence++;
			break;
		case 5: // ポップアップメッセージの待ち
			_wait -= Time.deltaTime;
			if ( _wait <= 0.0f )
			{
				serverMessenger.setServerMessageForClientTutorial( _message.GetMessage( 6 ) );
				uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 5 ) );
				PlayVoice( 5 );
				_sequence++;
				uiBattle.uiControlPanel.uiSkillPanel[ 0 ].setTutorialLock( battle, false );
				uiBattle.uiControlPanel.uiSkillPanel[ 1 ].setTutorialLock( battle, false );
				uiBattle.uiControlPanel.uiSkillPanel[ 2 ].setTutorialLock( battle, false );
			}
			break;
		case 6: // スキル選択
			break;
		case 7:
			_sequence++;
			break;
		case 8: // 被ダメージ表示終わり待ち
			break;
		}
	}

	private bool IsFinishedForTutorial2()
	{
		return ( _sequence == 8 );
	}

	private void StartBattleForTutorial2()
	{
		_sequence = 1;
	}

	private void ResultBattleForTutorial2()
	{
		_sequence = 7;
	}

	/// <summary>
	/// Step 3 advances on any skill. At step 6 a weak-element pick shows message 7 every time, with
	/// no first-time limit as in tutorial 1.
	/// </summary>
	private void SelectSkillForTutorial2( UIPopupMessageManager uiPopupMessageManager, UIBattle uiBattle, int skillId )
	{
		switch ( _sequence )
		{
		case 3:
			_sequence++;
			break;
		case 6:
			var uiSkillPanelArray = uiBattle.uiControlPanel.uiSkillPanel;
			for ( int i = 0; i < uiSkillPanelArray.Length; i++ )
			{
				var skillData = uiSkillPanelArray[ i ].getSkillData();
				if ( skillData.skillData.id == skillId )
				{
					var weak = ElementalUtil.GetWeak( skillData.skillData.elementalType, uiBattle.uiControlPanel.targetElemental );
					if ( weak == ElementalWeakType.Weak )
					{
						uiPopupMessageManager.setReservedOutSideScreenMessage( _message.GetMessage( 7 ) );
						PlayVoice( 7 );
					}
					break;
				}
			}
			break;
		}
	}

	private void OnCloseCallbackForTutorial2( UIPopupMessage.CloseEventArgs e )
	{
		_wait = 0.0f;
	}
}

} // namespace Briletro
