/*
 * Runs one client-side Alst card battle as a state machine. A host calls Update every frame, and
 * server replies arrive through OnRecvAlstCardBattleEvent. Update advances the local animations
 * and input phases, and the Send* methods issue requests to the server. The matching Recv*
 * handlers then move _state forward when the reply comes back. During a round, _state stays at
 * Battle while a second machine, _battleState, steps through the card reveal, the win/lose effects
 * and the exit animation. _timer exists for the whole game. The deck, card and effect UI objects
 * are created on entry to a state and destroyed either as they finish or in Release, which also
 * runs when the game ends.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// アルストカードバトル戦
	/// </summary>
	public class AlstCardBattleGame
	{
		/// <summary>
		/// Main game phases. The Wait* values with no per-frame work only advance when a server
		/// packet arrives. None is the default value, and it also marks a game that has finished
		/// after Release.
		/// </summary>
		private enum StateID
		{
			None = 0,	///< ゲーム中でない
			CheckOwnDeckAlreadyCached,	///< 自身のデッキをキャッシュ済みであるか
			WaitReceiveOwnDeckData,		///< 自身のデッキデータ受信待ち
			DeckSelect,				///< デッキ選択
			WaitDeckSelect,			///< デッキ選択完了待ち
			BattleStart,			///< バトル開始
			CardSelect,				///< カード選択待ち
			WaitOtherPlayerCardSelect,	///< 相手プレイヤーのカード選択待ち
			WaitReplaceCard,			///< 両プレイヤーのカード差し替え待ち
			Battle,					///< バトル
			Result,					///< リザルト
			WaitReward,				///< 報酬受信待ち
			CheckRetry,							///< リトライ確認
			WaitOtherPlayerCheckRetry,			///< 他プレイヤーのリトライ確認待ち
			WaitRecvRetryEventForExit,			///< リトライの是非の終了を受信してからの終了処理待ち
			WaitExitEvent,						///< 退室イベント待ち
			Release,				///< リリース
		}

		/// <summary>
		/// Kind of popup currently open. None means no popup is being waited on, and ShowAlert
		/// refuses to open a second one until this is reset.
		/// </summary>
		private enum AlertType
		{
			None = 0,			///< アラート無し
			DeckSelectCheck,	///< デッキ選択確認
			RetryCheck,			///< リトライの場合のアラート
			OtherPlayerLogOut,	///< 相手がログアウトした
		}

		/// <summary>
		/// Steps of one round, declared in play order. The four element checks reveal the status
		/// boxes one at a time, and End hands control back to the main state machine.
		/// </summary>
		private enum BattleState
		{
			CheckElementalType = 0,	///< 要素武力差表示
			CheckFire,				///< 火の判定
			CheckWater,				///< 水の判定
			CheckEarth,				///< 地の判定
			CheckWind,				///< 風の判定
			CheckResult,			///< リザルト表示 ここで終了処理判定
			WaitPlayJudge,			///< サーバーからの判定待ち
			ReadyNextCardSelect,	///< 次カード選択へ進む準備中（カードアウトアニメ）
			End,					///< バトル終了
		}

		/// <summary>
		/// UIキャンバスデータ
		/// </summary>
		private UICanvas _uiCanvas;
		/// <summary>
		/// UIクリエータ
		/// </summary>
		private LegacyUICreator _uiCreator;
		/// <summary>
		/// ゲームデータ.
		/// </summary>
		private FieldContext		_fieldContext;
		/// <summary>
		/// ユーザーデータ
		/// </summary>
		private UserData _userData;
		/// <summary>
		/// マスターデータ
		/// </summary>
		private MasterAlstCardData _masterData;
		/// <summary>
		/// アルストカードリソース
		/// </summary>
		private AlstCardResourceManager _inResource;
		/// <summary>
		/// アルストカード共通UIリソース
		/// </summary>
		private AlstCardCommonUIResourceCache _inCommonResource;
		/// <summary>
		/// UIリソースマネージャー用のインスタンス
		/// ※このローカルインスタンスを利用するUIクラスを破棄する時は、UIクラス内のオンデマンドリソース破棄処理を呼ばないようにする
		/// </summary>
		private UIResourceManager _uiResourceManager;
		/// <summary>
		/// 状態
		/// </summary>
		private StateID _state;
		/// <summary>
		/// ゲーム開始時用のゲーム情報
		/// </summary>
		#region InitGameData
		/// <summary>
		/// 対戦相手のキャラクターID
		/// </summary>
		private int _opponentCharacterID;
		/// <summary>
		/// 対戦相手のキャラクター名
		/// </summary>
		private string _opponentCharacterName;
		/// <summary>
		/// アルストカードバトルルール
		/// </summary>
		private AlstCardBattleRule _gameRule;
		#endregion
		/// <summary>
		/// イベントパケット一時保存、サーバーの判定結果受信時に保存、
		/// バトル処理中で利用する共有データを大量に持つ事になりそう
		/// </summary>
		private AlstCardBattleEvent _cachedPacket;
		/// <summary>
		/// 自分のバトルカラー
		/// </summary>
		private AlstCardBattleColor _ownColor;
		/// <summary>
		/// デッキ選択UI
		/// </summary>
		private LegacyUIAlstCardBattleDeckSelect _deckSelect;
		/// <summary>
		/// 勝利数カウンター
		/// </summary>
		private LegacyUIAlstCardBattleVictoryCounter _victoryCounter;
		/// <summary>
		/// タイマー
		/// </summary>
		private LegacyUIAlstCardBattleTimer _timer;
		/// <summary>
		/// バトル結果演出
		/// </summary>
		private LegacyUIAlstCardBattleResultEffect _battleResultEffect;
		/// <summary>
		/// アラート
		/// </summary>
		private UIPopupWindow _alert;
		/// <summary>
		/// 現在のアラートの種類
		/// </summary>
		private AlstCardBattleGame.AlertType _alertType;
		/// <summary>
		/// 自分のデッキ
		/// </summary>
		private LegacyUIAlstCardBattleDeck _ownDeck;
		/// <summary>
		/// 対戦相手のデッキ
		/// </summary>
		private LegacyUIAlstCardBattleDeck _opponentDeck;
		/// <summary>
		/// 自分の選んだカード
		/// </summary>
		private LegacyUIAlstCard _ownSelectCard;
		/// <summary>
		/// 対戦相手の選んだカード
		/// </summary>
		private LegacyUIAlstCard _opponentSelectCard;
		/// <summary>
		/// 自分のカードステータスボックス.
		/// </summary>
		private LegacyUIAlstCardStatusBox _ownCardStatusBox;
		/// <summary>
		/// 対戦相手のカードステータスボックス.
		/// </summary>
		private LegacyUIAlstCardStatusBox _opponentCardStatusBox;
		/// <summary>
		/// 自分のカードリザルトエフェクト
		/// </summary>
		private LegacyUIAlstCardResultEffect _ownCardResultEffect;
		/// <summary>
		/// 対戦相手のカードリザルトエフェクト
		/// </summary>
		private LegacyUIAlstCardResultEffect _opponentCardResultEffect;
		/// <summary>
		/// バトルの状態
		/// </summary>
		private BattleState _battleState;
		/// <summary>
		/// アニメーション経過時間カウント（秒）
		/// </summary>
		private float _animationTimeCount;
		/// <summary>
		/// アニメーション全体の時間（秒）
		/// </summary>
		private float _allAnimationTime;

		/// <summary>
		/// 最初の処理
		/// </summary>
		/// <param name="uiCanvas">UIキャンバスクラス.</param>
		/// <param name="uiCreator">UIクリエイター.</param>
		/// <param name="fieldContext">GameContext.</param>
		public AlstCardBattleGame (UICanvas uiCanvas, LegacyUICreator uiCreator, FieldContext fieldContext, AlstCardResourceManager resource, AlstCardCommonUIResourceCache commonResource, UserData userData, SaveData saveData, MasterAlstCardData masterData, AlstCardBattleInviteData inviteData)
		{
			// Stores the shared services and data. Apart from the resource manager and the timer,
			// nothing is created until the state machine reaches the states that need it.
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_fieldContext = fieldContext;
			_userData = userData;
			_inResource = resource;
			_inCommonResource = commonResource;
			_masterData = masterData;

			// Local resource manager handed to the deck-select UI and both battle decks. Release
			// clears it with deleteAll before destroying the UI objects.
			_uiResourceManager = new UIResourceManager (25);

			// Creates the timer before any state runs, because SetState(DeckSelect) and most
			// per-frame states call _timer directly.
			CreateTimer (inviteData);
			// Copies the opponent and rule fields from the invite into local state.
			SetGameData (inviteData);
		}

		public void Start ()
		{
			// Clears any leftover popup kind so that the deck-confirmation alert can open.
			_alertType = AlstCardBattleGame.AlertType.None;
			// The first Update either goes straight to deck selection or requests the deck from
			// the server.
			SetState (StateID.CheckOwnDeckAlreadyCached);
		}

		/// <summary>
		/// ゲームが完全に終了したかどうか
		/// </summary>
		/// <returns></returns>
		public bool IsFinished ()
		{
			// The state is None both before Start and after StateRelease, so this also returns
			// true for a game that has not started yet.
			return (_state == StateID.None ? true : false);
		}

		public void Update ()
		{
			// Dispatches one frame of work for the current phase. States with an empty case wait
			// for a Recv* handler to change _state.
			switch (_state) {
			case StateID.CheckOwnDeckAlreadyCached:
				StateCheckOwnDeckAlreadyCached ();
				break;
			case StateID.WaitReceiveOwnDeckData:
				break;
			case StateID.DeckSelect:
				StateDeckSelect ();
				break;
			case StateID.WaitDeckSelect:
				StateWaitDeckSelect ();
				break;
			case StateID.BattleStart:
				StateBattleStart ();
				break;
			case StateID.CardSelect:
				StateCardSelect ();
				break;
			case StateID.WaitOtherPlayerCardSelect:
				StateWaitOtherPlayeCardSelect ();
				break;
			case StateID.WaitReplaceCard:
				StateWaitReplaceCard ();
				break;
			case StateID.Battle:
				StateBattle ();
				break;
			case StateID.Result:
				StateResult ();
				break;
			case StateID.WaitReward:
				break;
			case StateID.CheckRetry:
				StateCheckRetry ();
				break;
			case StateID.WaitOtherPlayerCheckRetry:
				StateWaitOtherPlayerCheckRetry ();
				break;
			case StateID.WaitRecvRetryEventForExit:
				break;
			case StateID.WaitExitEvent:
				break;
			case StateID.Release:
				StateRelease ();
				break;
			}
		}

		/// <summary>
		/// クラス達の終了処理
		/// </summary>
		public void Destroy ()
		{
			// Public teardown for the host. Its null checks let it run in any phase, including
			// after StateRelease has already cleared the UI.
			Release ();
		}

		private void SetGameData (AlstCardBattleInviteData data)
		{
			// The invite's opponent ID, name and rule are kept, but nothing later in this class
			// reads them.
			_opponentCharacterID = data.characterID;
			_opponentCharacterName = data.characterName;
			_gameRule = data.gameRule;

			if (_opponentCharacterID != 0) {
			}

			if (_opponentCharacterName != string.Empty) {
			}

			if (_gameRule != AlstCardBattleRule.Originalrule) {
			}
		}

		private void SetState (StateID id)
		{
			// Entry actions run once per transition here, while the matching State* method does
			// the repeated per-frame work.
			_state = id;
			switch (_state) {
			case AlstCardBattleGame.StateID.CheckOwnDeckAlreadyCached:
				break;
			case AlstCardBattleGame.StateID.WaitReceiveOwnDeckData:
				break;
			case AlstCardBattleGame.StateID.DeckSelect:
				_timer.SetActive (true);
				// When a retry re-enters DeckSelect, the existing selector is shown again rather
				// than rebuilt.
				CreateDeckSelect ();
				break;
			case AlstCardBattleGame.StateID.WaitDeckSelect:
				break;
			case AlstCardBattleGame.StateID.BattleStart:
				// Deck selection is over by this point, so the selector is hidden but kept for a
				// possible retry.
				_deckSelect.SetActive (false);
				_timer.SetActive (true);
				// The victory counter is created only the first time BattleStart is entered.
				CreateVictroyCounter ();
				break;
			case AlstCardBattleGame.StateID.CardSelect:
				// Entered at the start of every round, after BattleStart and after each non-final
				// End. Both hands open, but only the player's own deck accepts input.
				_ownDeck.StartHandOpen ();
				_opponentDeck.StartHandOpen ();
				_ownDeck.SetEnableControl (true);
				break;
			case AlstCardBattleGame.StateID.WaitReplaceCard:
				// The timer stops while the chosen cards are played out, and the header switches
				// to the battle message.
				_timer.StopTimer ();
				_timer.SetHeaderMessageType (LegacyUIAlstCardBattleTimer.HeaderMessageType.Battle);
				_victoryCounter.SetActive (false);
				// 出したカードを退室させるアニメーション
				_animationTimeCount = 0.0f;
				// The card slide lasts 0.5 seconds; StateWaitReplaceCard accumulates frame time
				// against this value.
				_allAnimationTime = 0.5f;
				break;
			case AlstCardBattleGame.StateID.Battle:
				break;
			case AlstCardBattleGame.StateID.Result:
				// The win/lose banner is picked from the victory counter at this moment.
				CreateBattleResultEffect ();
				break;
			case AlstCardBattleGame.StateID.WaitReward:
				break;
			case AlstCardBattleGame.StateID.CheckRetry:
				break;
			case AlstCardBattleGame.StateID.WaitOtherPlayerCheckRetry:
				break;
			case AlstCardBattleGame.StateID.Release:
				break;
			default:
				break;
			}
		}

		private void StateCheckOwnDeckAlreadyCached ()
		{
			// With the deck already cached locally, no request is needed and deck selection can
			// start at once.
			if (_userData.AlstCardInventroy.IsCachedDeckData ()) {
				SetState (AlstCardBattleGame.StateID.DeckSelect);
			}
			else {
				// The request is sent first; RecvReceiveCardDeck later moves the game on to
				// DeckSelect.
				SendReceiveCardDeck ();
				SetState (AlstCardBattleGame.StateID.WaitReceiveOwnDeckData);
			}
		}

		private void StateWaitReceiveOwnDeckData ()
		{
		}

		private void StateDeckSelect ()
		{
			_timer.Update ();

			// While the confirmation popup is open, the deck selector is not updated, so the
			// player cannot change the choice behind it.
			if(_alertType != AlertType.None)
			{
				int result = _alert.getResult ();
				// A value of -1 means the popup has no answer yet; any other value is handled once
				// and then the popup is closed.
				if(result != -1)
				{
					if(result == 1)
					{
						// A confirmed choice hides the selector and sends the selected deck index.
						// _deckSelect only becomes inactive here, so the index can still be read
						// from it.
						SetState (AlstCardBattleGame.StateID.WaitDeckSelect);
						_deckSelect.SetActive (false);
						SendDeckSelection ();
					}
					else if(result == 0)
					{
						// 何もしない
					}

					// Whatever the answer, the popup is closed and the alert kind is reset. After
					// a decline (0), the next frame resumes normal selection.
					_alert.setSuspendImmediately ();
					_alertType = AlertType.None;
				}
				// This skips the selector update for the frame in which the popup was answered.
				return;
			}

			_deckSelect.Update ();
			// ShowAlert ignores the call while the popup is still open, so a flag that stays set
			// does not stack popups.
			if(_deckSelect.GetIsSelectButtonPushedFlag())
			{
				ShowAlert (AlertType.DeckSelectCheck);
			}
		}

		private void StateWaitDeckSelect ()
		{
			// Only the countdown runs here; RecvDeckSelection builds both decks and moves to
			// BattleStart.
			_timer.Update ();
		}

		private void StateBattleStart ()
		{
			_timer.Update ();
			_opponentDeck.Update ();
			_ownDeck.Update ();

			// Card selection waits until both decks have finished loading; each frame the decks
			// are updated first, then checked.
			if (_opponentDeck.GetIsLoading () == true) {
				return;
			}
			if (_ownDeck.GetIsLoading () == true) {
				return;
			}

			SetState (AlstCardBattleGame.StateID.CardSelect);
		}

		private void StateCardSelect ()
		{
			_timer.Update ();
			_ownDeck.Update ();
			_opponentDeck.Update ();

			// Once the player confirms a card, it is sent, further input is blocked and the game
			// waits for the server's CardSelection reply.
			if (_ownDeck.GetSelectButtonPushedFlag () == true) {
				// カード選択完了
				SendCardSelection ();
				_ownDeck.SetEnableControl (false);
				SetState (AlstCardBattleGame.StateID.WaitOtherPlayerCardSelect);
			}
		}

		private void StateWaitOtherPlayeCardSelect ()
		{
			// The decks keep animating while waiting; RecvCardSelection ends this state.
			_timer.Update ();
			_ownDeck.Update ();
			_opponentDeck.Update ();
		}

		private void StateWaitReplaceCard ()
		{
			// Time accumulates each frame against the 0.5 seconds set on entry.
			_animationTimeCount += Time.deltaTime;
			_ownDeck.Update ();
			_opponentDeck.Update ();
			// For example, 0.2 s into a 0.5 s move gives a rate of 0.4. The clamp holds the value
			// at 1 once the time has passed.
			float rate = Mathf.Clamp01 (_animationTimeCount / _allAnimationTime);
			// The player's card heads for y = -164 and the opponent's card for y = 164, both
			// centred at x = 0.
			_ownSelectCard.rectTransform.localPosition = MathHelper.Lerp (_ownSelectCard.rectTransform.localPosition, new Vector3 (0, -164, 0), rate);
			_opponentSelectCard.rectTransform.localPosition = MathHelper.Lerp (_opponentSelectCard.rectTransform.localPosition, new Vector3 (0, 164, 0), rate);

			// Leaving this state needs both the timed move to finish and both decks to stop
			// animating.
			if (_animationTimeCount < _allAnimationTime) {
				return;
			}
			if (_ownDeck.GetIsAnimation () == true) {
				return;
			}
			if (_opponentDeck.GetIsAnimation () == true) {
				return;
			}

			// _state must become Battle before the round starts, because StateBattle is what
			// drives BattleUpdate.
			SetState(AlstCardBattleGame.StateID.Battle);
			SetBattleState (AlstCardBattleGame.BattleState.CheckElementalType);
		}

		private void StateBattle ()
		{
			BattleUpdate ();
		}

		private void StateResult ()
		{
			_battleResultEffect.Update ();
			// When the banner animation ends, it is destroyed and the reward is requested;
			// RecvReward continues from WaitReward.
			if (_battleResultEffect.GetIsAnimation () == false) {
				_battleResultEffect.Destroy ();
				_battleResultEffect = null;

				SendRewardReq ();

				SetState (StateID.WaitReward);
			}
		}

		private void StateWaitReward ()
		{
		}

		private void StateCheckRetry ()
		{
			_timer.Update ();
			// The popup opened by RecvReward is answered here: 1 asks to retry, and 0 declines.
			int result = _alert.getResult ();
			if(result != -1)
			{
				_alert.setSuspendImmediately ();
				_alertType = AlertType.None;
				
				if(result == 1)
				{
					// A retry waits for RecvRetry to learn whether both sides agreed.
					SendRetryReq (true);
					SetState (AlstCardBattleGame.StateID.WaitOtherPlayerCheckRetry);
				}
				else if(result == 0)
				{
					// A decline still waits for the server's Retry reply before exiting.
					SendRetryReq (false);
					SetState (AlstCardBattleGame.StateID.WaitRecvRetryEventForExit);
				}
			}
		}

		private void StateWaitOtherPlayerCheckRetry ()
		{
		}

		/// <summary>
		/// 終了状態
		/// </summary>
		private void StateRelease ()
		{
			// Frees every UI object, then sets None so that IsFinished reports true.
			Release ();
			SetState (StateID.None);
		}


		private void SetBattleState (BattleState state)
		{
			// Entry actions for each round step; the matching Check* method counts time and moves
			// to the next step.
			_battleState = state;
			switch (_battleState) {
			case AlstCardBattleGame.BattleState.CheckElementalType:
				_allAnimationTime = 0.5f;
				_animationTimeCount = 0.0f;
				// Each card takes in the other card's elemental type before
				// CreateAlstCardStatusBox, which reads GetStatus from both cards.
				_ownSelectCard.ApplyOpponentCardElementalType (_opponentSelectCard.GetStatus ().elementalType);
				_opponentSelectCard.ApplyOpponentCardElementalType (_ownSelectCard.GetStatus ().elementalType);

				// The boxes are created hidden; CheckElementalType shows them after 0.5 seconds.
				CreateAlstCardStatusBox ();
				break;
			case AlstCardBattleGame.BattleState.CheckFire:
				// Each element reveal lasts 0.3 seconds, so the whole reveal takes about 0.5 + 4 ×
				// 0.3 = 1.7 seconds.
				_allAnimationTime = 0.3f;
				_animationTimeCount = 0.0f;
				{
					// The result is computed from the player's side, and the opponent's box gets
					// the reversed result of the same comparison.
					AlstCardBattleUtility.BattleResult result = AlstCardBattleUtility.GetIsFireResultAlreadyAppliedElementalType (_ownSelectCard.GetStatus (), _opponentSelectCard.GetStatus ());
					_ownCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Fire, result);
					_opponentCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Fire, AlstCardBattleUtility.GetReverseBattleResult (result));
				}
				break;
			case AlstCardBattleGame.BattleState.CheckWater:
				_allAnimationTime = 0.3f;
				_animationTimeCount = 0.0f;
				{
					AlstCardBattleUtility.BattleResult result = AlstCardBattleUtility.GetIsWaterResultAlreadyAppliedElementalType (_ownSelectCard.GetStatus (), _opponentSelectCard.GetStatus ());
					_ownCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Water, result);
					_opponentCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Water, AlstCardBattleUtility.GetReverseBattleResult (result));
				}
				break;
			case AlstCardBattleGame.BattleState.CheckEarth:
				_allAnimationTime = 0.3f;
				_animationTimeCount = 0.0f;
				{
					AlstCardBattleUtility.BattleResult result = AlstCardBattleUtility.GetIsEarthResultAlreadyAppliedElementalType (_ownSelectCard.GetStatus (), _opponentSelectCard.GetStatus ());
					_ownCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Earth, result);
					_opponentCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Earth, AlstCardBattleUtility.GetReverseBattleResult (result));
				}
				break;
			case AlstCardBattleGame.BattleState.CheckWind:
				_allAnimationTime = 0.3f;
				_animationTimeCount = 0.0f;
				{
					AlstCardBattleUtility.BattleResult result = AlstCardBattleUtility.GetIsWindResultAlreadyAppliedElementalType (_ownSelectCard.GetStatus (), _opponentSelectCard.GetStatus ());
					_ownCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Wind, result);
					_opponentCardStatusBox.SetActiveByOpenRange (LegacyUIAlstCardStatusBox.OpenRange.Wind, AlstCardBattleUtility.GetReverseBattleResult (result));
				}
				break;
			case AlstCardBattleGame.BattleState.CheckResult:
				// The overall card result decides which effect each side shows; CheckResult waits
				// for both effects to finish.
				CreateAlstCardResultEffect ();
				break;
			case AlstCardBattleGame.BattleState.WaitPlayJudge:
				break;
			case AlstCardBattleGame.BattleState.ReadyNextCardSelect:
				// The out animation lasts 1 second. The status boxes are destroyed right away,
				// while the card effects play their out animation and are destroyed in
				// ReadyNextCardSelect.
				_animationTimeCount = 0.0f;
				_allAnimationTime = 1.0f;
				_ownCardResultEffect.StartOutAnimation ();
				_opponentCardResultEffect.StartOutAnimation ();
				_ownCardStatusBox.Destroy ();
				_ownCardStatusBox = null;
				_opponentCardStatusBox.Destroy ();
				_opponentCardStatusBox = null;
				break;
			case AlstCardBattleGame.BattleState.End:
				// 終了にしてここからバトル用のUIを消す処理に入る
				BattleContinueCheck ();
				break;
			default:
				break;
			}
		}

		private void BattleUpdate ()
		{
			// Runs the per-frame method for the current round step. WaitPlayJudge waits for
			// RecvBattleJudge, and End has no frame work.
			switch (_battleState) {
			case AlstCardBattleGame.BattleState.CheckElementalType:
				CheckElementalType ();
				break;
			case AlstCardBattleGame.BattleState.CheckFire:
				CheckFire ();
				break;
			case AlstCardBattleGame.BattleState.CheckWater:
				CheckWater ();
				break;
			case AlstCardBattleGame.BattleState.CheckEarth:
				CheckEarth ();
				break;
			case AlstCardBattleGame.BattleState.CheckWind:
				CheckWind ();
				break;
			case AlstCardBattleGame.BattleState.CheckResult:
				CheckResult ();
				break;
			case AlstCardBattleGame.BattleState.WaitPlayJudge:
				WaitPlayJudge ();
				break;
			case AlstCardBattleGame.BattleState.ReadyNextCardSelect:
				ReadyNextCardSelect ();
				break;
			case AlstCardBattleGame.BattleState.End:
				break;
			default:
				break;
			}
		}

		private void CheckElementalType ()
		{
			_animationTimeCount += Time.deltaTime;

			// Once 0.5 seconds have passed, both status boxes are shown and the fire comparison
			// starts.
			if (_allAnimationTime <= _animationTimeCount) {
				_ownCardStatusBox.SetActive (true);
				_opponentCardStatusBox.SetActive (true);
				SetBattleState (AlstCardBattleGame.BattleState.CheckFire);
			}
		}

		private void CheckFire ()
		{
			_animationTimeCount += Time.deltaTime;

			if (_allAnimationTime <= _animationTimeCount) {
				SetBattleState (AlstCardBattleGame.BattleState.CheckWater);
			}
		}

		private void CheckWater ()
		{
			_animationTimeCount += Time.deltaTime;

			if (_allAnimationTime <= _animationTimeCount) {
				SetBattleState (AlstCardBattleGame.BattleState.CheckEarth);
			}
		}

		private void CheckEarth ()
		{
			_animationTimeCount += Time.deltaTime;

			if (_allAnimationTime <= _animationTimeCount) {
				SetBattleState (AlstCardBattleGame.BattleState.CheckWind);
			}
		}

		private void CheckWind ()
		{
			_animationTimeCount += Time.deltaTime;

			if (_allAnimationTime <= _animationTimeCount) {
				// After the wind reveal, the round moves to the overall win/lose effect.
				SetBattleState (AlstCardBattleGame.BattleState.CheckResult);
			}
		}

		private void CheckResult ()
		{
			_ownCardResultEffect.Update ();
			_opponentCardResultEffect.Update ();

			if (_ownCardResultEffect.GetIsAnimation () == false && _opponentCardResultEffect.GetIsAnimation () == false) {
				// Once both effects are done, a finished match skips the server judge and goes
				// straight to the exit animation. Otherwise a judge request is sent first, and
				// RecvBattleJudge continues the flow.
				if (_victoryCounter.GetIsBattleEnd() == true) {
					SetBattleState (AlstCardBattleGame.BattleState.ReadyNextCardSelect);
				}
				else {
					// ここで判定処理を呼び出していく事を行う
					SendBattleJudge ();
					SetBattleState (AlstCardBattleGame.BattleState.WaitPlayJudge);
				}
			}
		}

		private void WaitPlayJudge ()
		{
		}

		private void ReadyNextCardSelect ()
		{
			_ownCardResultEffect.Update ();
			_opponentCardResultEffect.Update ();

			_animationTimeCount += Time.deltaTime;
			// The rate runs from 0 to 1 over the 1 second set on entry and drives the position,
			// scale and rotation together.
			float rate = Mathf.Clamp01 (_animationTimeCount / _allAnimationTime);
			// Half the canvas width, plus 128, puts the target left of centre. For example, a
			// width of 1280 gives a target x of -768 for both cards.
			float position = _uiCanvas.getWidth () * 0.5f;
			_ownSelectCard.rectTransform.localPosition = MathHelper.Lerp (_ownSelectCard.rectTransform.localPosition, new Vector3 (-position - 128, 0, 0), rate);
			_opponentSelectCard.rectTransform.localPosition = MathHelper.Lerp (_opponentSelectCard.rectTransform.localPosition, new Vector3 (-position - 128, 0, 0), rate);
			// Both cards shrink from scale 1.0 to 0.4; at rate 0.5 the scale is 0.7.
			float scale = MathHelper.Lerp (1.0f, 0.4f, rate);
			_ownSelectCard.rectTransform.localScale = new Vector3 (scale, scale, scale);
			_opponentSelectCard.rectTransform.localScale = new Vector3 (scale, scale, scale);
			// The cards tilt in opposite directions, up to 30 degrees each.
			float rotation = MathHelper.Lerp (0.0f, 30.0f, rate);
			_ownSelectCard.rectTransform.localEulerAngles = new Vector3 (0, 0, rotation);
			_opponentSelectCard.rectTransform.localEulerAngles = new Vector3 (0, 0, -rotation);

			// Cleanup waits for both the timed animation and both effects' out animations to
			// finish.
			if (_allAnimationTime <= _animationTimeCount) {
				if (_ownCardResultEffect.GetIsAnimation () == false && _opponentCardResultEffect.GetIsAnimation () == false) {
					_ownCardResultEffect.SetActive (false);
					_opponentCardResultEffect.SetActive (false);

					// The chosen cards and effects are destroyed and nulled, so the next round's
					// RecvCardSelection and CreateAlstCardResultEffect start fresh.
					_ownSelectCard.Destroy ();
					_ownSelectCard = null;
					_opponentSelectCard.Destroy ();
					_opponentSelectCard = null;
					_ownCardResultEffect.Destroy ();
					_ownCardResultEffect = null;
					_opponentCardResultEffect.Destroy ();
					_opponentCardResultEffect = null;

					// The counter hidden during the card play-out is shown again before deciding
					// the next step.
					_victoryCounter.SetActive (true);

					SetBattleState (BattleState.End);
				}
			}
		}

		private void BattleContinueCheck ()
		{
			// The counter is only updated in RecvCardSelection, so this matches the check already
			// made in CheckResult.
			if(_victoryCounter.GetIsBattleEnd() == true)
			{
				_timer.SetHeaderMessageType (LegacyUIAlstCardBattleTimer.HeaderMessageType.Result);
				SetState (StateID.Result);
			}
			else
			{
				// A continuing match follows a judge round trip, where RecvBattleJudge stored
				// _cachedPacket, and its end time resets the countdown for the next selection.
				_timer.SetEndTime (_cachedPacket.EndTime.ticksOfUniversalTime);
				SetState (AlstCardBattleGame.StateID.CardSelect);
			}
		}

		/// <summary>
		/// 画面の終了処理
		/// </summary>
		private void Release ()
		{
			// Shared resources are cleared first, then each UI object is destroyed if present. The
			// null checks let this run after partial setup or after objects were already released.
			_uiResourceManager.deleteAll ();
			if (_deckSelect != null) {
				_deckSelect.Destroy ();
				_deckSelect = null;
			}
			if (_victoryCounter != null) {
				_victoryCounter.Destroy ();
				_victoryCounter = null;
			}
			if (_timer != null) {
				_timer.Destroy ();
				_timer = null;
			}
			if (_battleResultEffect != null) {
				_battleResultEffect.Destroy ();
				_battleResultEffect = null;
			}
			if (_alert != null) {
				_alert.setDestroyImmediately ();
				_alert = null;
			}
			if (_ownDeck != null) {
				_ownDeck.Destroy ();
				_ownDeck = null;
			}
			if (_opponentDeck != null) {
				_opponentDeck.Destroy ();
				_opponentDeck = null;
			}
			if (_ownSelectCard != null) {
				_ownSelectCard.Destroy ();
				_ownSelectCard = null;
			}
			if (_opponentSelectCard != null) {
				_opponentSelectCard.Destroy ();
				_opponentSelectCard = null;
			}
			if (_ownCardStatusBox != null) {
				_ownCardStatusBox.Destroy ();
				_ownCardStatusBox = null;
			}
			if (_opponentCardStatusBox != null) {
				_opponentCardStatusBox.Destroy ();
				_opponentCardStatusBox = null;
			}
			if (_ownCardResultEffect != null) {
				_ownCardResultEffect.Destroy ();
				_ownCardResultEffect = null;
			}
			if (_opponentCardResultEffect != null) {
				_opponentCardResultEffect.Destroy ();
				_opponentCardResultEffect = null;
			}
		}

		private void CreateDeckSelect ()
		{
			// Builds the selector from the player's inventory decks the first time only; later
			// calls simply show it again.
			if (_deckSelect == null) {
				_deckSelect = new LegacyUIAlstCardBattleDeckSelect (_uiCanvas, _uiCreator, _fieldContext.messageResource, _uiResourceManager, _inCommonResource, _masterData, _userData.AlstCardInventroy.Decks);
			} else {
				_deckSelect.SetActive (true);
			}
		}

		private void CreateVictroyCounter ()
		{
			if (_victoryCounter == null) {
				// Created once and positioned immediately.
				_victoryCounter = new LegacyUIAlstCardBattleVictoryCounter (_uiCanvas, _uiCreator);
				_victoryCounter.LocateObject ();
			}
		}

		private void CreateTimer (AlstCardBattleInviteData data)
		{
			// Only the constructor calls this, and the timer's first end time comes from the
			// invite.
			if (_timer == null) {
				_timer = new LegacyUIAlstCardBattleTimer (_uiCanvas, _fieldContext, _uiCreator, _fieldContext.messageResource);
				_timer.LocateObject ();
				_timer.SetEndTime (data.endTime);
			}
		}

		private void CreateAlstCardStatusBox ()
		{
			if (_ownCardStatusBox == null) {
				// Each box is attached to its card's RectTransform. An existing box is reused with
				// new status, and in both cases the box starts hidden.
				_ownCardStatusBox = new LegacyUIAlstCardStatusBox (_ownSelectCard.rectTransform, _uiCreator, _fieldContext);
				_ownCardStatusBox.SetStatus (_ownSelectCard.GetStatus ());
				_ownCardStatusBox.SetActive (false);
			} else {
				_ownCardStatusBox.SetStatus (_ownSelectCard.GetStatus ());
				_ownCardStatusBox.SetActive (false);
			}
			if (_opponentCardStatusBox == null) {
				_opponentCardStatusBox = new LegacyUIAlstCardStatusBox (_opponentSelectCard.rectTransform, _uiCreator, _fieldContext);
				_opponentCardStatusBox.SetStatus (_opponentSelectCard.GetStatus ());
				_opponentCardStatusBox.SetActive (false);
			} else {
				_opponentCardStatusBox.SetStatus (_opponentSelectCard.GetStatus ());
				_opponentCardStatusBox.SetActive (false);
			}
		}

		private void CreateAlstCardResultEffect ()
		{
			AlstCardBattleUtility.BattleResult result = AlstCardBattleUtility.GetBattleResultAlreadyAppliedElementalType (_ownSelectCard.GetStatus (), _opponentSelectCard.GetStatus ());
			if (_ownCardResultEffect == null) {
				// Both effects go onto the canvas fetched with ID 15, placed at each card's
				// anchored position.
				UICanvas canvas = UICanvasManager.getInstance ().getCanvas (15);
				// Any result other than Lose shows Win on the player's side; only a loss shows
				// Lose and greys out the player's card.
				if (result != AlstCardBattleUtility.BattleResult.Lose) {
					_ownCardResultEffect = new LegacyUIAlstCardResultEffect (canvas, _uiCreator, _fieldContext, LegacyUIAlstCardResultEffect.Type.Win, _ownSelectCard.rectTransform.anchoredPosition);
				}
				else {
					_ownCardResultEffect = new LegacyUIAlstCardResultEffect (canvas, _uiCreator, _fieldContext, LegacyUIAlstCardResultEffect.Type.Lose, _ownSelectCard.rectTransform.anchoredPosition);
					_ownSelectCard.SetGrayOut (true);
				}
			} else {
				_ownCardResultEffect.SetActive (true);
				if (result != AlstCardBattleUtility.BattleResult.Lose) {
					_ownCardResultEffect.SetTypeWithStartAnimation (LegacyUIAlstCardResultEffect.Type.Win, _ownSelectCard.rectTransform.anchoredPosition);
				}
				else {
					_ownCardResultEffect.SetTypeWithStartAnimation (LegacyUIAlstCardResultEffect.Type.Lose, _ownSelectCard.rectTransform.anchoredPosition);
					_ownSelectCard.SetGrayOut (true);
				}
			}
			if (_opponentCardResultEffect == null) {
				UICanvas canvas = UICanvasManager.getInstance ().getCanvas (15);
				// On the opponent's side, only a Win for the player shows Lose and greys out the
				// opponent's card. A result that is neither Win nor Lose shows Win on both sides.
				if (result == AlstCardBattleUtility.BattleResult.Win) {
					_opponentCardResultEffect = new LegacyUIAlstCardResultEffect (canvas, _uiCreator, _fieldContext, LegacyUIAlstCardResultEffect.Type.Lose, _opponentSelectCard.rectTransform.anchoredPosition);
					_opponentSelectCard.SetGrayOut (true);
				}
				else {
					_opponentCardResultEffect = new LegacyUIAlstCardResultEffect (canvas, _uiCreator, _fieldContext, LegacyUIAlstCardResultEffect.Type.Win, _opponentSelectCard.rectTransform.anchoredPosition);
				}
			} else {
				_opponentCardResultEffect.SetActive (true);
				if (result == AlstCardBattleUtility.BattleResult.Win) {
					_opponentCardResultEffect.SetTypeWithStartAnimation (LegacyUIAlstCardResultEffect.Type.Lose, _opponentSelectCard.rectTransform.anchoredPosition);
					_opponentSelectCard.SetGrayOut (true);
				} else {
					_opponentCardResultEffect.SetTypeWithStartAnimation (LegacyUIAlstCardResultEffect.Type.Win, _opponentSelectCard.rectTransform.anchoredPosition);
				}
			}
		}

		private void CreateBattleResultEffect ()
		{
			if (_battleResultEffect == null) {
				// The final banner uses the counter's verdict for the player's colour, and
				// anything other than Lose shows Win.
				AlstCardBattleUtility.BattleResult result = _victoryCounter.GetBattleResultByBattleColor (_ownColor);
				if (result != AlstCardBattleUtility.BattleResult.Lose) {
					_battleResultEffect = new LegacyUIAlstCardBattleResultEffect (UICanvasManager.getInstance ().getCanvas (15), _uiCreator, _inResource, LegacyUIAlstCardBattleResultEffect.Type.Win);
				} else {
					_battleResultEffect = new LegacyUIAlstCardBattleResultEffect (UICanvasManager.getInstance ().getCanvas (15), _uiCreator, _inResource, LegacyUIAlstCardBattleResultEffect.Type.Lose);
				}
			}
		}

		private void ShowAlert (AlertType type)
		{
			// Only one popup at a time: a request made while one is pending is dropped.
			if(_alertType != AlertType.None)
			{
				return;
			}
			_alertType = type;

			if(_alert != null)
			{
				// A stale popup object from an earlier alert is destroyed before a new one
				// replaces it.
				_alert.setDestroyImmediately ();
				_alert = null;
			}
			
			// Each alert kind maps to fixed title and message strings, with buttons from the
			// common message table.
			switch (_alertType) {
			case AlstCardBattleGame.AlertType.DeckSelectCheck:
				ShowAlertNoYes ("TODO:開始確認", "選択したデッキで開始しますか？");
				break;
			case AlstCardBattleGame.AlertType.RetryCheck:
				ShowAlertNoYes ("再戦確認", "再戦しますか？\n制限時間以内に「はい」を選ばなかった場合\n自動的にキャンセルされます。");
				break;
			case AlstCardBattleGame.AlertType.OtherPlayerLogOut:
				ShowAlertOK ("相手が退室しました", "相手が退室したため\nAI操作に切り替わります");
				break;
			default:
				break;
			}
		}

		private void ShowAlertNoYes (string title, string msg)
		{
			// The popup is created with empty title and text, added to the UI manager, and then
			// filled in and positioned.
			_alert = UIPopupWindow.createNewPopupWindowWithNoYes (
				string.Empty,
				string.Empty,
				_fieldContext.messageResource.commonMessage.GetMessage (105),
				_fieldContext.messageResource.commonMessage.GetMessage (101));
			
			_alert.setEnableAlertBack (true);
			
			UIGlobal.uiManager.instantiateAndAdd (_alert);
			
			_alert.setTitle (title);
			_alert.setText (msg);
			_alert.setDefaultPosition ();
		}
		
		private void ShowAlertOK (string title, string msg)
		{
			// Same construction as ShowAlertNoYes, but with a single button.
			_alert = UIPopupWindow.createNewPopupWindowWithOK (
				string.Empty,
				string.Empty,
				_fieldContext.messageResource.commonMessage.GetMessage (101));
			
			_alert.setEnableAlertBack (true);
			
			UIGlobal.uiManager.instantiateAndAdd (_alert);
			
			_alert.setTitle (title);
			_alert.setText (msg);
			_alert.setDefaultPosition ();
		}

		public void OnRecvAlstCardBattleEvent (AlstCardBattleEvent packet)
		{
			// Entry point for server packets. Handlers act on the packet without checking _state,
			// so each reply is expected to arrive in its matching phase.
			switch (packet.Operation) {
			case AlstCardBattleOperationCode.DeckSelection:
				RecvDeckSelection (packet);
				break;
			case AlstCardBattleOperationCode.CardSelection:
				RecvCardSelection (packet);
				break;
			case AlstCardBattleOperationCode.BattleJudg:
				RecvBattleJudge (packet);
				break;
			case AlstCardBattleOperationCode.Reward:
				RecvReward (packet);
				break;
			case AlstCardBattleOperationCode.Retry:
				RecvRetry (packet);
				break;
			case AlstCardBattleOperationCode.ReceiveCardDeck:
				RecvReceiveCardDeck (packet);
				break;
			case AlstCardBattleOperationCode.Exit:
				RecvExit (packet);
				break;
			case AlstCardBattleOperationCode.UpdateCardInventory:
				// Inventory updates are accepted but cause no change here.
				break;
			default:
				break;
			}
		}

		private void RecvReceiveCardDeck (AlstCardBattleEvent packet)
		{
			// The deck data has arrived, so deck selection can start.
			SetState (AlstCardBattleGame.StateID.DeckSelect);
		}

		private void RecvDeckSelection (AlstCardBattleEvent packet)
		{
			// Any failed reply sends Exit and waits; RecvExit then moves the game to Release.
			if(packet.Result != AlstCardBattleResult.Success)
			{
				SetState (AlstCardBattleGame.StateID.WaitExitEvent);
				SendExit ();
				return;
			}

			// The colour the server assigns is cast to an array index, so the two colours must map
			// to 0 and 1, with the opponent on the reverse colour.
			_ownColor = packet.BattleColor;
			AlstCardBattleColor cp = AlstCardBattleUtility.GetReverseBattleColor(_ownColor);
			// Builds a local five-card deck for each colour. packet.Decks must carry at least five
			// card IDs for both colours.
			AlstCardDeck[] decks = new AlstCardDeck[2];
			decks [(int)_ownColor] = new AlstCardDeck ();
			decks [(int)cp] = new AlstCardDeck ();
			decks [(int)_ownColor].cardID = new int[5];
			decks [(int)cp].cardID = new int[5];
			decks [(int)_ownColor].deckName = string.Empty;
			decks [(int)cp].deckName = string.Empty;
			for(int loopCount = 0; loopCount < 5; loopCount++)
			{
				decks [(int)_ownColor].cardID [loopCount] = packet.Decks [(int)_ownColor].cardIds [loopCount];
				decks [(int)cp].cardID [loopCount] = packet.Decks [(int)cp].cardIds [loopCount];
			}

			// Both battle decks share the local resource manager, and the DeckHolder value marks
			// which side each deck represents.
			_ownDeck = new LegacyUIAlstCardBattleDeck (_uiCanvas, _uiCreator, decks[(int)_ownColor], _uiResourceManager, _inCommonResource, _masterData, LegacyUIAlstCardBattleDeck.DeckHolder.MySelf);
			_opponentDeck = new LegacyUIAlstCardBattleDeck (_uiCanvas, _uiCreator, decks[(int)cp], _uiResourceManager, _inCommonResource, _masterData, LegacyUIAlstCardBattleDeck.DeckHolder.Opponent);

			// The countdown for the first card selection comes from the server's end time.
			_timer.SetEndTime (packet.EndTime.ticksOfUniversalTime);

			SetState (AlstCardBattleGame.StateID.BattleStart);
		}

		private void RecvCardSelection (AlstCardBattleEvent packet)
		{
			if(packet.Result != AlstCardBattleResult.Success)
			{
				SetState (AlstCardBattleGame.StateID.WaitExitEvent);
				SendExit ();
				return;
			}

			// The chosen cards are moved out of the hands onto the canvas fetched with ID 15, and
			// any cards left from a previous round are destroyed first.
			UICanvas uiCanvas = UICanvasManager.getInstance ().getCanvas (15);
			if (_ownSelectCard != null) {
				_ownSelectCard.Destroy ();
				_ownSelectCard = null;
			}
			if (_opponentSelectCard != null) {
				_opponentSelectCard.Destroy ();
				_opponentSelectCard = null;
			}
			// Each side's played card is taken from CardIds at that side's colour index.
			int cardID1 = packet.CardIds [(int)_ownColor];
			AlstCardBattleColor cp = AlstCardBattleUtility.GetReverseBattleColor(_ownColor);
			int cardID2 = packet.CardIds [(int)cp];
			// The hand size is read before the card is removed, and the shift below uses it.
			int handNum = _ownDeck.GetHandNum ();
			_ownSelectCard = _ownDeck.PopAlstCardByCardID (cardID1);
			_ownSelectCard.SetAnchor (RectTransformAnchor.Center);
			_ownSelectCard.rectTransform.SetParent (uiCanvas.canvasTransform, true);
			Vector3 position = _ownSelectCard.rectTransform.localPosition;
			// SetParent keeps the card's world position while reparenting, and then x moves left
			// by half of 164 per card in hand. For example, a hand of 5 moves the card left by
			// 410.
			position.x -= 164 * handNum * 0.5f;
			position.z = 0;
			_ownSelectCard.rectTransform.localPosition = position;

			handNum = _opponentDeck.GetHandNum ();
			_opponentSelectCard = _opponentDeck.PopAlstCardByCardID (cardID2);
			_opponentSelectCard.SetAnchor (RectTransformAnchor.Center);
			_opponentSelectCard.rectTransform.SetParent (uiCanvas.canvasTransform, true);
			position = _opponentSelectCard.rectTransform.localPosition;
			position.x -= 164 * handNum * 0.5f;
			position.z = 0;
			_opponentSelectCard.rectTransform.localPosition = position;

			// Both decks switch to their battle layout while the chosen cards slide during
			// WaitReplaceCard.
			_ownDeck.StartHandBattle ();
			_opponentDeck.StartHandBattle ();

			// とりあえず結果が来たら更新させる
			int ownVictories = packet.ActionParam [0].victoriesCount;
			int opVictories = packet.ActionParam [1].victoriesCount;
			// ActionParam[0] is used as the player's win count and ActionParam[1] as the
			// opponent's, whatever the colours. BattleContinueCheck and the final banner later
			// read these counts.
			_victoryCounter.SetVictoryCount (ownVictories, opVictories);

			
			// 受け取りでの表示更新とアニメーション

			SetState (AlstCardBattleGame.StateID.WaitReplaceCard);
		}

		private void RecvBattleJudge (AlstCardBattleEvent packet)
		{
			if(packet.Result != AlstCardBattleResult.Success)
			{
				SetState (AlstCardBattleGame.StateID.WaitExitEvent);
				SendExit ();
				return;
			}

			// Stored so that BattleContinueCheck can read the next end time after the exit
			// animation.
			_cachedPacket = packet;
			// The judge reply starts the exit animation for the round.
			SetBattleState (AlstCardBattleGame.BattleState.ReadyNextCardSelect);
		}

		private void RecvReward (AlstCardBattleEvent packet)
		{
			if(packet.Result != AlstCardBattleResult.Success)
			{
				SetState (AlstCardBattleGame.StateID.WaitExitEvent);
				SendExit ();
				return;
			}

			// The battle decks are destroyed here, and the next match builds new ones in
			// RecvDeckSelection.
			_ownDeck.Destroy ();
			_opponentDeck.Destroy ();
			_victoryCounter.SetActive (false);

			_timer.SetEndTime (packet.EndTime.ticksOfUniversalTime);
			// The retry popup opens using the new end time, and StateCheckRetry waits for its
			// answer.
			ShowAlert (AlertType.RetryCheck);

			SetState (StateID.CheckRetry);
		}

		private void RecvRetry (AlstCardBattleEvent packet)
		{
			// Only Success starts a new match; it goes back to DeckSelect, which shows the kept
			// selector again.
			if(packet.Result == AlstCardBattleResult.Success)
			{
				SetState (AlstCardBattleGame.StateID.DeckSelect);
			}
			else if(packet.Result == AlstCardBattleResult.BattleCancel)
			{
				// A cancelled match and any other failure both send Exit and wait for RecvExit.
				SendExit ();
				SetState (AlstCardBattleGame.StateID.WaitExitEvent);
			}
			else
			{
				SendExit ();
				SetState (AlstCardBattleGame.StateID.WaitExitEvent);
			}
		}

		private void RecvExit (AlstCardBattleEvent packet)
		{
			// The exit is confirmed, and StateRelease frees the UI on the next Update.
			SetState (AlstCardBattleGame.StateID.Release);
		}

		///////////////////////////////////////////////////////////////////////
		/// 送信用
		///////////////////////////////////////////////////////////////////////

		private void SendReceiveCardDeck ()
		{
			// Asks the server for the player's deck data; the reply arrives as ReceiveCardDeck.
			_fieldContext.sendBuffer.SendAlstCardBattleReceiveCardDeckReq ();
		}

		/// <summary>
		/// デッキ選択情報を送信
		/// </summary>
		private void SendDeckSelection ()
		{
			// Reads the index chosen in the selector, so _deckSelect must still exist when this is
			// called.
			int deckIndex = _deckSelect.GetSelectedDeckIndex ();
			_fieldContext.sendBuffer.SendAlstCardBattleDeckSelectionReq (deckIndex);
		}

		/// <summary>
		/// カード選択情報を送信
		/// </summary>
		private void SendCardSelection ()
		{
			// Reads the card chosen in the player's own deck; the server's CardSelection reply
			// carries both sides' choices.
			int cardID = _ownDeck.GetSelectedCardID ();
			_fieldContext.sendBuffer.SendAlstCardBattleCardSelectionReq (cardID);
		}

		private void SendBattleJudge()
		{
			// The reply arrives as BattleJudg and is handled in RecvBattleJudge.
			_fieldContext.sendBuffer.SendAlstCardBattleBattleJudgeReq ();
		}

		private void SendRewardReq()
		{
			// Sent after the result banner; RecvReward handles the reply.
			_fieldContext.sendBuffer.SendAlstCardBattleRewardReq ();
		}

		private void SendRetryReq(bool isRetry)
		{
			// true asks for a rematch, and false declines it.
			_fieldContext.sendBuffer.SendAlstCardBattleRetryReq (isRetry);
		}

		private void SendExit ()
		{
			// Requests leaving the battle; RecvExit handles the server's answer.
			_fieldContext.sendBuffer.SendAlstCardBattleExit ();
		}
	}
}
