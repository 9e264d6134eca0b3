/*
 * Runs the quest menu tutorial as a numbered sequence advanced one step per Update call, from 1
 * after Start to 14 when finished. It loads the guide effect and the language-specific message
 * file, then shows a start title, a spotlight message and a chain of popups. The user moves
 * through them either by pressing a full-screen button or by closing a popup whose close callback
 * is set; both paths go through DecideMessage, which shows the next message and advances the
 * counter. Step 4 waits for outside code to call NextSequence, and IsOpenQuestMenu and
 * IsCloseQuestMenu let that code test steps 4 and 11.
 */
using UnityEngine;

namespace Briletro {
public class QuestMenuTutorialContext
{
	/// <summary>
	/// Stays 0 until Start sets it to 1, and Update does nothing at 0.
	/// </summary>
	private int _sequence;
	private ServerMessenger _serverMessenger;
	private UIPopupMessageManager _uiPopupMessageManager;
	private UIField _uiField;
	private FieldResource _fieldResource;

	private IResource _messageResource;
	private Message message = new Message();
	private UIFieldQuestTitle _questTitle;
	private UIWrapButton _fullScreenButton;

	private IResource _guideResource;
	private UIWrapEffect _guideEffect;
	private UnityEngine.RectTransform _guideAttachTransform;

	public QuestMenuTutorialContext(ServerMessenger serverMessenger, UIPopupMessageManager uiPopupMessageManager, UIField uiField,
		FieldResource fieldResource)
	{
		_serverMessenger = serverMessenger;
		_uiPopupMessageManager = uiPopupMessageManager;
		_uiField = uiField;
		_fieldResource = fieldResource;
	}

	public void Load()
	{
		_guideResource = _fieldResource.LoadGuideEffect();
		_messageResource = ResourceManager.Load(GlobalData.saveData.GetLanguagePath("messages/", "quest_menu_tutorial1.msg"));
	}

	/// <summary>
	/// The effect and the button are destroyed only if they were created; the message resource is
	/// always unloaded.
	/// </summary>
	public void Destroy()
	{
		if(_guideEffect != null) {
			_guideEffect.setDestroyImmediately();
			_guideEffect = null;
		}

		ResourceManager.UnloadImmidiate(_messageResource);
		_messageResource = null;

		if(_fullScreenButton != null) {
			_fullScreenButton.setDestroyImmediately();
			_fullScreenButton = null;
		}
	}

	/// <summary>
	/// Both loads started in Load must be finished before Apply can read them.
	/// </summary>
	public bool IsReady()
	{
		if(!_guideResource.IsReady()) {
			return false;
		}
		if(!_messageResource.IsReady()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Call only after IsReady is true; the guide stays suspended until a target is attached.
	/// </summary>
	public void Apply()
	{
		message.Load(_messageResource.GetResource());
		_guideEffect = new UIWrapEffect(UICanvasManager.getInstance().getCanvas(UICanvasCategory.ForegroundNear));
		_guideEffect.setPrefab(_guideResource.GetResource());
		UIGlobal.uiManager.instantiateAndAdd(_guideEffect);
		_guideEffect.setSuspendImmediately();
	}

	public void Update()
	{
		switch(_sequence) {

		case 1:
			// クエストタイトル演出
			CreateQuestTitle(UIFieldQuestTitleType.Start);
			_sequence++;
			break;

		case 2:
			// クエストタイトル待機
			if(!_questTitle.IsFinished()) {
				break;
			}
			DestroyQuestTitle();
			_serverMessenger.setServerMessageForClientTutorial(message.GetMessage(1));
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(3), OnCloseCallback);
			// The full-screen button lies over the client canvas so a press anywhere can advance
			// the messages.
			CreateFullScreenButton(UICanvasManager.getInstance().getCanvas(UICanvasCategory.Client));
			_sequence++;
			break;

		case 3:
			// ユーザーがフルスクリーンボタンを押すのを待つ
			if(_fullScreenButton.getPushedFlag()) {
				// The close callback of the message 3 popup also calls DecideMessage, so whichever
				// comes first moves to step 4.
				DecideMessage();
			}
			break;

		case 4:
			// 展開ボタンが押されるのを待つ
			break;

		case 5:
			// 次のメッセージを送る
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(5), OnCloseCallback);
			// Step 3's DecideMessage turned the button off, so it is turned back on here for steps
			// 6 to 10.
			_fullScreenButton.setEnableControl(true);
			_sequence++;
			break;

		case 6:
			// ユーザーがフルスクリーンボタンを押すのを待つ
			if(_fullScreenButton.getPushedFlag()) {
				DecideMessage();
			}
			break;

		case 7:
			// ユーザーがフルスクリーンボタンを押すのを待つ
			if(_fullScreenButton.getPushedFlag()) {
				DecideMessage();
			}
			break;

		case 8:
			// ユーザーがフルスクリーンボタンを押すのを待つ
			if(_fullScreenButton.getPushedFlag()) {
				DecideMessage();
			}
			break;

		case 9:
			// ユーザーがフルスクリーンボタンを押すのを待つ
			if(_fullScreenButton.getPushedFlag()) {
				DecideMessage();
			}
			break;

		case 10:
			// ユーザーがフルスクリーンボタンを押すのを待つ
			if(_fullScreenButton.getPushedFlag()) {
				DecideMessage();
			}
			break;

		case 11:
			// Step 10's DecideMessage sends the counter here, and outside code can see
			// IsCloseQuestMenu for this one frame.
			_serverMessenger.setServerMessageForClientTutorial(string.Empty); // スポットライトを消す
			_sequence++;
			break;

		case 12:
			CreateQuestTitle(UIFieldQuestTitleType.Clear);
			_sequence++;
			break;

		case 13:
			if(_questTitle.IsFinished()) {
				DestroyQuestTitle();
				// チュートリアルを進行する
				_serverMessenger.setServerMessageForClientTutorial(string.Empty); // スポットライトを消す
				_sequence++;
			}
			break;

		}
	}

	public bool IsFinished()
	{
		// Uses exactly 14, and Update does nothing past 13, so the counter stays at 14 once
		// reached.
		return (_sequence == 14); // 演出が終わったら完了する
	}

	public void Resize()
	{
		// Relies on the button created at step 2; before that the field is null.
		_fullScreenButton.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
	}

	public void Start()
	{
		_sequence = 1;
	}

	public bool IsCloseQuestMenu()
	{
		return (_sequence == 11);
	}

	public bool IsOpenQuestMenu()
	{
		return (_sequence == 4);
	}

	public void NextSequence()
	{
		_sequence++;
	}

	public void AttachGuideByTransform(UnityEngine.RectTransform target)
	{
		bool enableOld = (_guideAttachTransform != null);

		_guideAttachTransform = target;
		if(_guideAttachTransform != null) {
			_guideEffect.resume();
			_guideEffect.getEffect().selfTransform.SetParent(_guideAttachTransform, false);
			_guideEffect.setPosition(0, 0);
			_guideEffect.setScale(100f, 100f, false); // orthographicSizeの違いを吸収する
		} else {
			if(enableOld) {
				_guideEffect.getEffect().selfTransform.SetParent(null, false);
				_guideEffect.setPosition(0, 0);
				_guideEffect.setScale(1f, 1f, false); // orthographicSizeの違いを吸収する
			} else {
				// 特別に新規作成直後にnullなら処理しない
			}
		}
	}

	public void DetachGuide()
	{
		if(_guideEffect != null) {
			_guideEffect.setSuspend();
			AttachGuideByTransform(null);
		}
	}

	private void CreateQuestTitle(UIFieldQuestTitleType type)
	{
		_questTitle = new UIFieldQuestTitle(UICanvasManager.getInstance().getCanvas(UICanvasCategory.ForegroundNear), _fieldResource);
		UIGlobal.uiManager.instantiateAndAdd(_questTitle);
		_questTitle.SetQuestCategoryAndScenarioType(QuestCategory.Main);
		_questTitle.SetTitleName(message.GetMessage(2));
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

	private void CreateFullScreenButton(UICanvas canvas)
	{
		_fullScreenButton = new UIWrapButton(canvas);
		UIGlobal.uiManager.instantiateAndAdd(_fullScreenButton);
		_fullScreenButton.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
	}

	/// <summary>
	/// Registered on the popups for messages 3 and 5 to 9, so closing one advances just like a
	/// button press.
	/// </summary>
	private void OnCloseCallback(UIPopupMessage.CloseEventArgs e)
	{
		DecideMessage();
	}

	/// <summary>
	/// 現在の状態と入力に基づいてメッセージの状態を進める
	/// </summary>
	private void DecideMessage()
	{
		// Step 3 shows message 4 with no callback, turns the button off, enables the sub-menu
		// button and attaches the guide to it. Steps 6 to 9 show the message with the same number
		// and keep the callback, and step 10 shows message 10 without one and turns the button
		// off. For example, a press at 7 shows message 7 and moves to 8; closing that popup shows
		// message 8 and moves to 9. Any other step is ignored.
		switch(_sequence) {

		case 3:
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(4));
			_fullScreenButton.setEnableControl(false);
			_uiField.uiImproveSidePanel.SetEnableSubMenuButton(true);
			AttachGuideByTransform(_uiField.uiImproveSidePanel.GetSubMenuButton().GetTransform());
			_sequence++;
			break;

		case 6:
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(6), OnCloseCallback);
			_sequence++;
			break;

		case 7:
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(7), OnCloseCallback);
			_sequence++;
			break;

		case 8:
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(8), OnCloseCallback);
			_sequence++;
			break;

		case 9:
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(9), OnCloseCallback);
			_sequence++;
			break;

		case 10:
			_uiPopupMessageManager.setReservedOutSideScreenMessage(message.GetMessage(10));
			_fullScreenButton.setEnableControl(false);
			_sequence++;
			break;

		}
	}
}

}
