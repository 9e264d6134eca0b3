/*
 * Runs the item-synthesis tutorial as a state machine that Update advances once per frame. Start
 * goes straight into Load, which requests the message file; StateLoad waits for that file and the
 * shared context, and Init then loads the messages and shows the start quest title. Progress is
 * the sequence value held in FieldTutorialContext, so other code can read and change it through
 * GetSequence and SetSequence. StateUpdate handles only sequence 0 and the steps from
 * SequenceSelectBack onward. The steps in between are set by outside callers through the public
 * Start methods, each of which locks other controls, points the guide at one control, queues a
 * popup and stores its sequence constant.
 */
using UnityEngine;

namespace Briletro
{
	// アイテム合成チュートリアルのシーン
	public class ItemSynthesisTutorialMain : IScene
	{
		// 状態
		private enum StateId
		{
			/// <summary>
			/// Null is both the default before Start and the finished state, so IsFinished also
			/// returns true before Start has been called.
			/// </summary>
			Null,
			Load,
			Init,
			Update,
			Release,
		}

		/// <summary>
		/// These values are stored in _tutorialContext.sequence. Case 0 in StateUpdate increments
		/// it to 1, which is SequenceComposeStart, and StateUpdate's final steps use
		/// SequenceSelectBack + 1 and + 2, so the numbering must stay contiguous.
		/// </summary>
		public const int SequenceComposeStart = 1;										// 合成開始
		public const int SequenceSelectEmptySlot = 2;									// 空スロット選択
		public const int SequenceSelectRecipe = 3;										// レシピ選択
		public const int SequenceSelectComposeButton = 4;								// 合成ボタン選択
		public const int SequenceSelectRecipeConfirm = 5;								// 作成確認
		public const int SequenceComposeConnection = 6;									// 合成連絡中
		public const int SequenceComposeWait = 7;										// 合成待ち
		public const int SequenceComposeDecide = 8;										// 合成完了
		public const int SequenceComposeWait2 = 9;										// 合成待ち2
		public const int SequenceComposeDecide2 = 10;									// 合成完了2
		public const int SequenceSelectItemSlot = 11;									// アイテムスロット選択
		public const int SequenceSelectShortningButton = 12;							// 時間短縮ボタン選択
		public const int SequenceSelectShortningPopup = 13;								// 時間短縮ポップアップ
		public const int SequenceSelectShortningTrade = 14;								// 時間短縮確認
		public const int SequenceSelectComposedItemSlot = 15;							// 合成済みアイテムスロット選択
		public const int SequenceSelectComposedButton = 16;								// 確認ボタン選択
		public const int SequenceSelectComposedTrade = 17;								// 確認ボタン確認
		public const int SequenceSelectBack = 18;										// 戻るボタン選択

		private StateId _state;											// 状態
		private IResource _messageResource;								// メッセージリソース
		private CharacterInput _characterInput;							// キャラクター入力
		private FieldMain _field;										// フィールドメイン
		private SaveData _saveData;										// セーブデータ
		private FieldTutorialContext _tutorialContext;					// フィールドチュートリアル共有コンテキスト
		private Message _message = new Message();						// メッセージ
		private UIFieldQuestTitle _questTitle;							// クエスト名
		/// <summary>
		/// Kept so the popup close callbacks can reattach the guide to this dialog's first button
		/// after the Start method that stored it has returned.
		/// </summary>
		private UIFieldTrade _trade;									// 取引ダイアログ

		// コンストラクタ
		public ItemSynthesisTutorialMain()
		{}

		// アイテム合成チュートリアルを開始する
		public void Start(CharacterInput characterInput, FieldMain field, SaveData saveData, FieldTutorialContext tutorialContext)
		{
			_characterInput = characterInput;
			_field = field;
			_saveData = saveData;
			_tutorialContext = tutorialContext;
			// Load runs inside SetState, so the message request is issued during Start rather than
			// on the first Update.
			SetState(StateId.Load);
		}

		// シーンを開放する
		public void Destroy()
		{
			// Runs Release directly without changing _state, so IsFinished does not become true
			// through this call.
			Release();
		}

		// 更新(MonoBehaviour.Updateから呼び出す)
		public void Update()
		{
			// Each call runs one state handler, so a transition made in a handler takes effect on
			// the next frame. Null does nothing.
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

		// シーンが終了したか調べる
		public bool IsFinished()
		{
			return(_state == StateId.Null);
		}

		// シーケンスを取得する
		public int GetSequence()
		{
			return(_tutorialContext.sequence);
		}

		// シーケンスを設定する
		public void SetSequence(int sequence)
		{
			_tutorialContext.sequence = sequence;
		}

		// Transformを追うガイドを表示する
		public void AttachGuideByTransform(RectTransform target)
		{
			_tutorialContext.AttachGuideByTransform(target);
		}

		// 合成するレシピIDを取得する
		public int GetRecipeId()
		{
			return(_tutorialContext.arg1);
		}

		// 空きスロット選択を開始する
		public void StartSelectEmpytSlot(UIComposeEachSlot[] slots, LegacyUIItemSynthesisSlotList slotList, LegacyUIRecipeList recipeList, LegacyUIRecipeInformation recipeInfo, ImproveUISidePanelController sidePanel)
		{
			sidePanel.SetEnableControl(false);
			
			recipeList.SetReserveEnable(false);
			recipeList.SetEnableControl(false);
			recipeInfo.GetDecisionButton().SetEnableControlReserve(false);
			recipeInfo.GetCancelButton().SetEnableControlReserve(false);
			// Scans the active slot buttons for the first empty one (recipeId 0) and disables
			// every active button, then re-enables only that one. Example: active buttons 0, 1 and
			// 2 with recipe ids 5, 0 and 0 give index 1, so only button 1 is enabled and guided.
			// If no active slot is empty, all stay disabled and the guide is not moved.
			int index = -1;
			for(int i = 0; i < slotList.GetButtonCount(); i++) {
				LegacyUIItemSynthesisButton button = slotList.GetButton(i);
				if(button.gameObject.activeSelf == false) {
					continue;
				}
				if(button.itemData.recipeId == 0 && index < 0) {
					index = i;
				}
				button.SetEnabled(false);
			}
			if(index >= 0) {
				slotList.GetButton(index).SetEnabled(true);
				AttachGuideByTransform(slotList.GetButton(index).rectTransform);
			}
			// Popup message 4 is queued, and the sequence is stored only after the UI has been
			// locked.
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(4));
			_tutorialContext.sequence = SequenceSelectEmptySlot;
		}

		// レシピ選択を開始する
		public void StartSelectRecipe(LegacyUIRecipeList recipeList)
		{
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(5));

			int recipeId = GetRecipeId();
			// Scrolls the list to the recipe stored in the context's arg1 and enables it, so the
			// player can pick only that recipe.
			recipeList.SetScrollPositionAndEnabledByRecipeId(recipeId);

			_tutorialContext.sequence = SequenceSelectRecipe;
		}

		// 合成ボタン選択を開始する
		public void StartSelectComposeButton(LegacyUIRecipeList recipeList, LegacyUIRecipeInformation recipeInfo)
		{
			AttachGuideByTransform(recipeInfo.GetDecisionButton().GetTransform());

			// Every recipe item is disabled once the guide moves to the decision button, so the
			// chosen recipe cannot be changed at this step.
			recipeList.SetAllItemEnabled(false);

			_tutorialContext.sequence = SequenceSelectComposeButton;
		}

		// レシピ作成確認を開始する
		public void StartRecipeConfirm(UIFieldTrade trade)
		{
			_trade = trade;
			// Disabling cancel leaves the first button as the only way forward. The popup's close
			// callback restores the guide.
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(6), OnCloseMessageRecipe);
			trade.SetEnableCancelButton(false);
			_tutorialContext.AttachGuide(trade.getButton(0));

			// The guide is detached straight after it is attached, so it stays hidden while
			// message 6 shows; OnCloseMessageRecipe attaches it again.
			_tutorialContext.DetachGuide();

			_tutorialContext.sequence = SequenceSelectRecipeConfirm;
		}

		// レシピメッセージが消えた後の処理
		private void OnCloseMessageRecipe(UIPopupMessage.CloseEventArgs e)
		{
			_tutorialContext.AttachGuide(_trade.getButton(0));
			// Repositions the guide at once instead of waiting for the next StateUpdate.
			_tutorialContext.UpdateGuide();
		}

		// メッセージを削除する
		public void CloseMessage()
		{
			_tutorialContext.uiPopupMessageManager.deleteAll();
		}

		// 合成連絡中を開始する
		public void StartComposeConnection()
		{
			// Only hides the guide and records the step; no controls change here.
			_tutorialContext.DetachGuide();

			_tutorialContext.sequence = SequenceComposeConnection;
		}

		// 合成待ちを開始する
		public void StartComposeWait(LegacyUIItemSynthesisSlotList slotList, LegacyUIRecipeInformation recipeInfo, ImproveUISidePanelController sidePanel)
		{
			sidePanel.SetEnableControl(false);
			recipeInfo.GetCancelButton().SetEnableControlReserve(false);
			recipeInfo.GetDecisionButton().SetEnableControlReserve(false);
			for(int i = 0; i < slotList.GetButtonCount(); i++) {
				LegacyUIItemSynthesisButton button = slotList.GetButton(i);
				if(button.gameObject.activeSelf == false) {
					continue;
				}
				button.SetEnabled(false);
			}
			// Closing popup 12 moves the sequence to SequenceComposeDecide, so the next step is
			// driven by the player dismissing the message. The line below first stores
			// SequenceComposeWait.
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(12), delegate(UIPopupMessage.CloseEventArgs e) { _tutorialContext.sequence = SequenceComposeDecide; });

			_tutorialContext.sequence = SequenceComposeWait;
		}

		// 合成待ちを開始する2
		public void StartComposeWait2()
		{
			// As in StartComposeWait, closing popup 13 is what advances the sequence, here to
			// SequenceComposeDecide2.
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(13), delegate(UIPopupMessage.CloseEventArgs e) { _tutorialContext.sequence = SequenceComposeDecide2; });

			_tutorialContext.sequence = SequenceComposeWait2;
		}

		// アイテムのスロット選択を開始する
		public void StartSelectItemSlot(UIComposeEachSlot[] slots, LegacyUIItemSynthesisSlotList slotList, LegacyUIRecipeInformation recipeInfo, ImproveUISidePanelController sidePanel)
		{
			sidePanel.SetEnableControl(false);
			recipeInfo.GetCancelButton().SetEnableControlReserve(false);
			recipeInfo.GetDecisionButton().SetEnableControlReserve(false);
			// Same scan as StartSelectEmpytSlot, but it matches the slot whose recipeId equals
			// GetRecipeId(). The first match is the only button left enabled and guided.
			int index = -1;
			for(int i = 0; i < slotList.GetButtonCount(); i++) {
				LegacyUIItemSynthesisButton button = slotList.GetButton(i);
				if(button.gameObject.activeSelf == false) {
					continue;
				}
				if(button.itemData.recipeId == GetRecipeId() && index < 0) {
					index = i;
				}
				button.SetEnabled(false);
			}
			if(index >= 0) {
				slotList.GetButton(index).SetEnabled(true);
				AttachGuideByTransform(null);
				AttachGuideByTransform(slotList.GetButton(index).rectTransform);
			}

			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(7));
			_tutorialContext.sequence = SequenceSelectItemSlot;
		}

		// 時間短縮ボタンの選択を開始する
		public void StartSelectShortningButton(LegacyUIRecipeList recipeList, LegacyUIRecipeInformation recipeInfo)
		{
			AttachGuideByTransform(recipeInfo.GetDecisionButton().GetTransform());
			recipeInfo.GetCancelButton().SetEnableControlReserve(false);
			// Unlike the compose step, the decision button is enabled directly here, while cancel
			// stays reserved off.
			recipeInfo.SetDecisionButtonEnabled(true);
			recipeList.SetAllItemEnabled(false);

			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(8));

			_tutorialContext.sequence = SequenceSelectShortningButton;
		}

		// 時間短縮確認を開始する
		public void StartSelectShortningTrade(UIFieldTrade trade)
		{
			_trade = trade;
			// Mirrors StartRecipeConfirm, using message 9 and OnCloseMessageShortning to restore
			// the guide on the first button.
			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(9), OnCloseMessageShortning);
			trade.SetEnableCancelButton(false);
			_tutorialContext.AttachGuide(trade.getButton(0));

			_tutorialContext.DetachGuide();

			_tutorialContext.sequence = SequenceSelectShortningTrade;
		}

		// 時間短縮メッセージが消えた後の処理
		private void OnCloseMessageShortning(UIPopupMessage.CloseEventArgs e)
		{
			_tutorialContext.AttachGuide(_trade.getButton(0));
			_tutorialContext.UpdateGuide();
		}

		// 合成済みアイテムのスロット選択を開始する
		public void StartSelectComposedItemSlot(UIComposeEachSlot[] slots, LegacyUIItemSynthesisSlotList slotList, LegacyUIRecipeInformation recipeInfo, ImproveUISidePanelController sidePanel)
		{
			sidePanel.SetEnableControl(false);
			recipeInfo.GetCancelButton().SetEnableControlReserve(false);
			recipeInfo.GetDecisionButton().SetEnableControlReserve(false);
			// The slot holding the recipe's result is found by the same first-match rule on
			// GetRecipeId(); popup 10 goes with it.
			int index = -1;
			for(int i = 0; i < slotList.GetButtonCount(); i++) {
				LegacyUIItemSynthesisButton button = slotList.GetButton(i);
				if(button.gameObject.activeSelf == false) {
					continue;
				}
				if(button.itemData.recipeId == GetRecipeId() && index < 0) {
					index = i;
				}
				button.SetEnabled(false);
			}
			if(index >= 0) {
				slotList.GetButton(index).SetEnabled(true);
				AttachGuideByTransform(null);
				AttachGuideByTransform(slotList.GetButton(index).rectTransform);
			}

			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(10));
			_tutorialContext.sequence = SequenceSelectComposedItemSlot;
		}

		// 合成済みアイテムの確認ボタンの選択を開始する
		public void StartSelectComposedButton(LegacyUIRecipeList recipeList, LegacyUIRecipeInformation recipeInfo)
		{
			AttachGuideByTransform(recipeInfo.GetDecisionButton().GetTransform());
			recipeInfo.GetCancelButton().SetEnableControlReserve(false);
			// The decision button is reserved enabled here, whereas StartSelectItemSlot reserved
			// it disabled.
			recipeInfo.GetDecisionButton().SetEnableControlReserve(true);
			recipeList.SetAllItemEnabled(false);

			_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(11));

			_tutorialContext.sequence = SequenceSelectComposedButton;
		}

		// 合成済みアイテムの確認ダイアログの選択を開始する
		public void StartSelectComposedTrade(UIFieldTrade trade)
		{
			// No popup is queued for this step, and CloseMessage removes all remaining popups, so
			// the guide on the first button is shown without waiting for a close callback.
			trade.SetEnableCancelButton(false);
			_tutorialContext.AttachGuide(trade.getButton(0));
			_tutorialContext.sequence = SequenceSelectComposedTrade;

			CloseMessage();
		}

		// 戻るボタンの選択を開始する
		public void StartSelectBack(LegacyUIItemSynthesisSlotList slotList, LegacyUIRecipeList recipeList, LegacyUIRecipeInformation recipeInfo, ImproveUISidePanelController sidePanel)
		{
			// Locks the slot list, recipe list, recipe buttons and side panel, then enables only
			// the current side panel's close button and guides to it.
			slotList.SetEnableControl(false);
			recipeList.SetEnableControl(false);
			recipeInfo.GetCancelButton().SetEnableControlReserve(false);
			recipeInfo.GetDecisionButton().SetEnableControlReserve(false);
			sidePanel.SetEnableControl(false);
			sidePanel.GetCurrentSidePanel().GetCloseButton().SetEanbleControl(true);
			_tutorialContext.AttachGuideByTransform(sidePanel.GetCurrentSidePanel().GetCloseButton().GetTransform());

			_tutorialContext.sequence = SequenceSelectBack;
		}

		// 戻るメニューを表示した時の処理
		public void StartBackMenu()
		{
			_tutorialContext.AttachGuideByTransform(null);
		}

		// 状態を設定する
		private void SetState(StateId state)
		{
			_state = state;
			// Only Load has an entry action. The other states are handled by their Update
			// handlers.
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
			// The file name includes tutorialId; for example, a tutorialId of 2 gives
			// "item_synthesis_tutorial2.msg", resolved under "messages/" for the save data's
			// language.
			string fileName = "item_synthesis_tutorial" + _tutorialContext.tutorialId + ".msg";
			_messageResource = ResourceManager.Load(_saveData.GetLanguagePath("messages/", fileName));
		}

		// 初期化する
		private void Init()
		{
			// Relies on StateLoad having confirmed that the resource is ready. The messages must
			// be on the context before Apply runs.
			_message.Load(_messageResource.GetResource());
			_tutorialContext.message = _message;
			_tutorialContext.Apply();

			CreateQuestTitle(UIFieldQuestTitleType.Start);
		}

		// 解放する
		private void Release()
		{
			// Clears the context's message reference before destroying the context, removes any
			// quest title and re-enables character input.
			ResourceManager.UnloadImmidiate(_messageResource);
			_messageResource = null;
			_tutorialContext.message = null;
			_tutorialContext.Destroy();
			DestroyQuestTitle();
			_characterInput.SetEnabled(true);
		}

		// ロード中状態の処理
		private void StateLoad()
		{
			// Stays in Load and polls every frame until both the message resource and the context
			// report ready.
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
			// Init and the switch to Update happen in the same frame; StateUpdate first runs on
			// the next frame.
			Init();
			SetState(StateId.Update);
		}

		// 更新中状態の処理
		private void StateUpdate()
		{
			// Sequences 1 to 17 have no case here and are advanced by the public Start methods and
			// popup callbacks; only UpdateGuide runs for them.
			switch(_tutorialContext.sequence) {
			case 0:
				// After the start title finishes, message 1 goes to the server messenger and
				// message 3 to a popup, the sequence moves 0→1, and the side panel's sub-menu
				// button is enabled and guided.
				if(_questTitle.IsFinished()) {
					DestroyQuestTitle();
					_tutorialContext.serverMessenger.setServerMessageForClientTutorial(_message.GetMessage(1));
					_tutorialContext.uiPopupMessageManager.setReservedOutSideScreenMessage(_message.GetMessage(3));
					_tutorialContext.sequence++;
					_tutorialContext.uiField.uiImproveSidePanel.SetEnableSubMenuButton(true);
					_tutorialContext.AttachGuideByTransform(_tutorialContext.uiField.uiImproveSidePanel.GetSubMenuButton().GetTransform());
				}
				break;
			case SequenceSelectBack:
				// Waits until the item-synthesis scene has stopped, then clears the server
				// message, disables field UI control and hides the guide.
				if(_field.sceneList.IsItemSynthesisRun() == false) {
					_tutorialContext.serverMessenger.setServerMessageForClientTutorial(string.Empty);
					_field.uiFieldControlEnabled = false;
					_tutorialContext.DetachGuide();
					_tutorialContext.sequence += 1;
				}
				break;
			// Sequence 19 shows the clear title for exactly one frame's step and then moves on to
			// 20.
			case SequenceSelectBack + 1:
				CreateQuestTitle(UIFieldQuestTitleType.Clear);
				_tutorialContext.sequence += 1;
				break;
			case SequenceSelectBack + 2:
				// Once the clear title finishes, the sequence moves to 21 and the state becomes
				// Release, so the next Update runs StateRelease and ends in Null.
				if(_questTitle.IsFinished()) {
					DestroyQuestTitle();
					_tutorialContext.serverMessenger.setServerMessageForClientTutorial(string.Empty);
					_tutorialContext.sequence += 1;
					SetState(StateId.Release);
				}
				break;
			}
			// Runs every frame whatever the sequence, so guides attached by outside callers keep
			// tracking their targets.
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
			// Created on the front dialog canvas, using message 2 as the title name and the Main
			// quest category.
			_questTitle = new UIFieldQuestTitle(UICanvasManager.getInstance().getCanvas(CanvasId.CanvasDialogFront), _tutorialContext.GetFieldResource());
			UIGlobal.uiManager.instantiateAndAdd(_questTitle);
			_questTitle.SetQuestCategoryAndScenarioType(QuestCategory.Main);
			_questTitle.SetTitleName(_message.GetMessage(2));
			_questTitle.SetQuestTitleType(type);
		}

		// クエストタイトルを削除する
		private void DestroyQuestTitle()
		{
			// The null check lets this run again safely from Release after the title has already
			// been removed.
			if(_questTitle != null) {
				_questTitle.setDestroyImmediately();
				_questTitle = null;
		   	}
		}
	}
}
