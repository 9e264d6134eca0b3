/*
 * Runs the like tutorial with the same Load, Init, Update and Release state machine, a fixed
 * message file and a Sub-category quest title. StateUpdate drives the whole sequence itself: after
 * the start title it shows messages, plays a voice, gives the context to the target menu and
 * enables field control. The sequence then stays at 1 until code outside this class moves the
 * shared value to 2, after which it clears the message, shows the clear title and releases. The id
 * of the playing voice is kept so Release can stop it.
 */
using UnityEngine;

namespace Briletro
{
	// いいねチュートリアルのシーン
	public class LikeTutorialMain : IScene
	{
		// 状態
		private enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			Release,
		}

		/// <summary>
		/// VoiceIdShore is passed at sequence 0 and becomes part of the file name
		/// "like_tutorial1_msg_3". VoiceIdNone is what StopVoice leaves behind.
		/// </summary>
		private const int VoiceIdNone = 0;				// Voice指定なし
		private const int VoiceIdShore = 3;				// 海辺の歌

		private StateId _state;											// 状態
		private IResource _messageResource;								// メッセージリソース
		private CharacterInput _characterInput;							// キャラクター入力
		private FieldMain _field;										// フィールドメイン
		private SaveData _saveData;										// セーブデータ
		private FieldTutorialContext _tutorialContext;					// フィールドチュートリアル共有コンテキスト
		private Message _message = new Message();						// メッセージ
		private UIFieldQuestTitle _questTitle;							// クエスト名
		/// <summary>
		/// Holds the track returned by SoundManager.PlayVoice, or VoiceIdNone when nothing has been
		/// played or after a stop.
		/// </summary>
		private int _voiceId;											// 再生中のボイス

		// コンストラクタ
		public LikeTutorialMain()
		{}

		// いいねチュートリアルを開始する
		public void Start(CharacterInput characterInput, FieldMain field, SaveData saveData, FieldTutorialContext tutorialContext)
		{
			_characterInput = characterInput;
			_field = field;
			_saveData = saveData;
			_tutorialContext = tutorialContext;
			SetState(StateId.Load);
		}

		// シーンを開放する
		public void Destroy()
		{
			Release();
		}

		// 更新(MonoBehaviour.Updateから呼び出す)
		public void Update()
		{
			switch (_state) {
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

		// シーンが終了したか調べる
		public bool IsFinished()
		{
			return(_state == StateId.Null);
		}

		// 状態を設定する
		private void SetState(StateId state)
		{
			_state = state;
			switch(_state) {
			case StateId.Load:
				Load();
				break;
			}
		}

		// ロードする
		private void Load()
		{
			_tutorialContext.Load();
			// Unlike the item-synthesis tutorial, the file name does not depend on tutorialId.
			_messageResource = ResourceManager.Load(_saveData.GetLanguagePath("messages/", "like_tutorial1.msg"));
		}

		// 初期化する
		private void Init()
		{
			_message.Load(_messageResource.GetResource());
			_tutorialContext.message = _message;
			_tutorialContext.Apply();

			CreateQuestTitle(UIFieldQuestTitleType.Start);
		}

		// 解放する
		private void Release()
		{
			ResourceManager.UnloadImmidiate(_messageResource);
			_messageResource = null;
			_tutorialContext.message = null;
			_tutorialContext.Destroy();
			DestroyQuestTitle();
			// StopVoice runs even if no voice was played, passing the current _voiceId.
			StopVoice();
			_characterInput.SetEnabled(true);
		}

		// ロード中状態の処理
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

		// 初期状態の処理
		private void StateInit()
		{
			Init();
			SetState(StateId.Update);
		}

		// 更新中状態の処理
		private void StateUpdate()
		{
			switch(_tutorialContext.sequence) {
			case 0:
				if(_questTitle.IsFinished()) {
					DestroyQuestTitle();
					_tutorialContext.serverMessenger.setServerMessageForClientTutorial(_message.GetMessage(1));
					_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(3));
					PlayVoice(VoiceIdShore);
					_tutorialContext.sequence++;
					// The target menu gets the context here; case 1 below does nothing, so the
					// sequence leaves 1 only when other code changes the shared value.
					_tutorialContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial(_tutorialContext);
					_field.uiFieldControlEnabled = true;
				}
				break;
			case 1:
				// メニュー表示待ち
				break;
			case 2:
				_tutorialContext.serverMessenger.setServerMessageForClientTutorial(string.Empty);
				_tutorialContext.sequence++;
				_field.uiFieldControlEnabled = false;
				// Field UI control is disabled before the guide is removed.
				_tutorialContext.DetachGuide();	// 視点操作停止後にガイドを消す
				break;
			case 3:
				CreateQuestTitle(UIFieldQuestTitleType.Clear);
				_tutorialContext.sequence++;
				break;
			// When the clear title finishes, the sequence moves to 5 and the state to Release; the
			// next Update releases everything and sets Null.
			case 4:
				if(_questTitle.IsFinished()) {
					DestroyQuestTitle();
					_tutorialContext.serverMessenger.setServerMessageForClientTutorial(string.Empty);
					_tutorialContext.sequence++;
					SetState(StateId.Release);
				}
				break;
			}
			_tutorialContext.UpdateGuide();
		}

		// 解放中状態の処理
		private void StateRelease()
		{
			Release();
			SetState(StateId.Null);
		}

		// クエストタイトルを作成する
		private void CreateQuestTitle(UIFieldQuestTitleType type)
		{
			_questTitle = new UIFieldQuestTitle(UICanvasManager.getInstance().getCanvas(CanvasId.CanvasDialogFront), _tutorialContext.GetFieldResource());
			UIGlobal.uiManager.instantiateAndAdd(_questTitle);
			_questTitle.SetQuestCategoryAndScenarioType(QuestCategory.Sub);
			_questTitle.SetTitleName(_message.GetMessage(2));
			_questTitle.SetQuestTitleType(type);
		}

		// クエストタイトルを削除する
		private void DestroyQuestTitle()
		{
			if(_questTitle != null) {
				_questTitle.setDestroyImmediately();
				_questTitle = null;
		   	}
		}

		// 歌を再生する
		private void PlayVoice(int voiceId)
		{
			// Plays only when the config reports voice data downloaded. The path always uses
			// Japanese, and any current voice is stopped first so only one track is tracked.
			if(_saveData.configData.IsVoiceDownload()) {
				string fileName = "like_tutorial1_msg_" + voiceId;
				string path = _saveData.GetLanguagePath("sounds/voice/", fileName, Language.Japanese);
				StopVoice();
				_voiceId = SoundManager.PlayVoice(path);
			}
		}

		// 歌を停止する
		private void StopVoice()
		{
			SoundManager.StopTrack(_voiceId, 0.0f);
			_voiceId = VoiceIdNone;
		}
	}
}
