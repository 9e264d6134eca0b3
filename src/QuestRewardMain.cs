/*
 * Runs the claim flow for one quest reward as a state machine that the caller advances by calling
 * Update each frame. Start records the context and enters Load. The next frame moves to Init,
 * which saves the current capacity values and sends the trade request. Progress then waits for the
 * server replies: OnRecvTradeEventForQuestReward shows the trade window, the confirm state polls
 * it, and OK sends the inventory request. OnRecvInventoryUpdateEventForQuestReward then shows a
 * capacity or error alert. Closing the alert, cancelling, or having nothing to trade leads to
 * Release and then Null, which IsFinished reports.
 */
using System;

namespace Briletro
{
	/// <summary>
	/// クエスト依頼報酬メインクラス.
	/// </summary>
	public class QuestRewardMain : IScene
	{
		/// <summary>
		/// ステート.
		/// </summary>
		private StateId							_state;	
		/// <summary>
		/// フィールド処理コンテキスト.
		/// </summary>
		private FieldContext					_fieldContext;
		/// <summary>
		/// フィールドメッセージリソース.
		/// </summary>
		private FieldMessageResource			_message;
		/// <summary>
		/// ユーザーデータ.
		/// </summary>
		private UserData						_userData;
		/// <summary>
		/// マスターデータ.
		/// </summary>
		private MasterDatas						_masterDatas;
		/// <summary>
		/// アラートウィンドウ.
		/// </summary>
		private UIPopupWindow					_alert;
		/// <summary>
		/// トレードウィンドウ.
		/// </summary>
		private UIFieldTrade					_trade;
		/// <summary>
		/// クエスト依頼報酬ID.
		/// </summary>
		private int 							_questRewardId;
		/// <summary>
		/// クエスト依頼報酬データ.
		/// </summary>
		private QuestRewardData					_questRewardData;
		/// <summary>
		/// キャンセル不可フラグ.
		/// </summary>
		private bool							_noCancellation;
		/// <summary>
		/// 選択時の結果.
		/// </summary>
		private int								_selectResult = -1;
		/// <summary>
		/// 選択前のかばんの個数.
		/// </summary>
		private int								_prevBagQuota;
		/// <summary>
		/// 選択前のボンド所持数.
		/// </summary>
		private int								_prevBondQuota;
		/// <summary>
		/// 選択前のゴールド転換バザー出品可能数.
		/// </summary>
		private int								_prevMarketExhibitQuota;
		/// <summary>
		/// 選択前の合成室数.
		/// </summary>
		private int								_prevComposeQuota;
		/// <summary>
		/// 選択前の倉庫所持数.
		/// </summary>
		private int								_prevWarehouseQuota;

		/// <summary>
		/// ステート列挙型.
		/// </summary>
		private enum StateId
		{
			/// <summary>
			/// 無し.
			/// </summary>
			Null,
			/// <summary>
			/// ロード.
			/// </summary>
			Load,
			/// <summary>
			/// 初期化.
			/// </summary>
			Init,
			/// <summary>
			/// クエスト依頼報酬リクエスト中.
			/// </summary>
			WaitQuestRewardRequest,
			/// <summary>
			/// クエスト依頼報酬確認中.
			/// </summary>
			QuestRewardConfirm,
			/// <summary>
			/// クエスト依頼報酬追加リクエスト中.
			/// </summary>
			WaitQuestRewardInventory,
			/// <summary>
			/// クエスト依頼報酬アラート表示中.
			/// </summary>
			QuestRewardAlert,
			/// <summary>
			/// 解放.
			/// </summary>
			Release,
		}

		/// <summary>
		/// 開始処理
		/// </summary>
		/// <param name="questRewardId">クエスト依頼報酬ID</param>
		/// <param name="noCancellation">キャンセル不可フラグ</param>
		/// <param name="fieldContext">フィールド処理コンテキスト</param>
		/// <param name="masterDatas">マスターデータ</param>
		/// <param name="userData">ユーザーデータ</param>
		public void Start(int questRewardId, bool noCancellation, FieldContext fieldContext, MasterDatas masterDatas, UserData userData)
		{
			_questRewardId = questRewardId;
			_noCancellation = noCancellation;
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_userData = userData;
			_masterDatas = masterDatas;
			// SetState(Load) runs the empty Load method at once. The actual work starts on the
			// next Update.
			SetState(StateId.Load);
		}
		/// <summary>
		/// 解放処理
		/// 開始処理と終了処理、どちらもが走ることを保証する
		/// </summary>
		public void Destroy()
		{
			// Destroy is the outside route to the same cleanup that StateRelease performs.
			Release();
		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		public void Update()
		{
			// The two waiting states do nothing here, so the machine moves on only through the two
			// receive callbacks.
			switch(_state)
			{
			case StateId.Load: StateLoad(); break;
			case StateId.Init: StateInit(); break;
			case StateId.WaitQuestRewardRequest: StateWaitQuestRewardRequest(); break;
			case StateId.QuestRewardConfirm: StateQuestRewardConfirm(); break;
			case StateId.WaitQuestRewardInventory: StateWaitQuestRewardInventory(); break;
			case StateId.QuestRewardAlert: StateQuestRewardAlert(); break;
			case StateId.Release: StateRelease(); break;
			}
			return;
		}

		/// <summary>
		/// 完了確認.
		/// </summary>
		/// <returns>完了していたらtrue.</returns>
		public bool IsFinished()
		{
			// Null is the default enum value, so this already returns true before Start is called.
			return (_state == StateId.Null);
		}

		/// <summary>
		/// 結果取得.
		/// </summary>
		/// <param name="result">結果.</param>
		public void GetResult(out int result)
		{
			// The value is -1 if no trade button was chosen. Otherwise it is the
			// UIFieldTrade.BUTTON_RESULT cast to int.
			result = _selectResult;
			return;
		}

		/// <summary>
		/// クエスト依頼報酬受け取りリクエストの返信を受け取った.
		/// </summary>
		/// <param name="tradeData">返信データ</param>
		public void OnRecvTradeEventForQuestReward(TradeEvent tradeData)
		{
			//------------------------------------------------------------
			//クエスト依頼報酬受け取りウィンドウ表示処理

			_trade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.IndependentCanvas), _message, _masterDatas);
			_trade.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_trade);
			_trade.setTradeData(tradeData);
			// With noCancellation set, the cancel button is disabled, so the window can only be
			// closed by its other buttons.
			if(_noCancellation)
			{
				_trade.SetEnableCancelButton(false);
			}
			//------------------------------------------------------------

			if(_trade.isExsistsTrade() == true)
			{
				// The window stays open while the confirm state polls its result. When there is
				// nothing to trade, it is suspended and the flow releases.
				SetState(StateId.QuestRewardConfirm);
			}
			else
			{
				_trade.setSuspendImmediately();
				SetState(StateId.Release);
			}
		}

		/// <summary>
		/// クエスト依頼報酬でのインベントリ変動要求の返信を受け取った
		/// </summary>
		/// <param name="inventoryData">返信データ</param>
		public void OnRecvInventoryUpdateEventForQuestReward(InventoryUpdateEvent inventoryData)
		{
			// On success, at most one alert is shown. Its kind is picked by the first positive
			// reward quota, checked in this order: bag, bond, market, compose, warehouse.
			if (inventoryData.responseCode == InventoryUpdateResponseCode.Success)
			{
				// _questRewardData is null when the master lookup in QuestRewardRequest found no
				// entry. In that case the flow ends without an alert.
				if(_questRewardData != null)
				{
					if(_questRewardData.rewardBagQuota > 0)
					{
						string message;
						if(inventoryData.inventoryGet.bagQuota > 0)
						{
							// When the reply reports a bag quota increase, the message receives
							// the value saved in Init followed by the current maximum. For
							// example, 20 before and 30 after gives the arguments "20" and "30".
							message = TextUtil.Replace(_message.fieldMessage.GetMessage(2001), _prevBagQuota.ToString(), _userData.inventory.bag.maxNum.ToString());
						}
						else
						{
							message = _message.fieldMessage.GetMessage(2002);
						}
						CreateAlert(_message.fieldMessage.GetMessage(1044), message);
						SetState(StateId.QuestRewardAlert);
					}
					else if(_questRewardData.rewardBondQuota > 0)
					{
						string message;
						if(inventoryData.inventoryGet.bondQuota > 0)
						{
							message = TextUtil.Replace(_message.fieldMessage.GetMessage(2003), _prevBondQuota.ToString(), _userData.bondSlot.ToString());
						}
						else
						{
							message = _message.fieldMessage.GetMessage(2004);
						}
						CreateAlert(_message.fieldMessage.GetMessage(1044), message);
						SetState(StateId.QuestRewardAlert);
					}
					else if(_questRewardData.rewardMarketExhibitQuota > 0)
					{
						string message;
						if(inventoryData.inventoryGet.bazarQuota > 0)
						{
							message = TextUtil.Replace(_message.fieldMessage.GetMessage(2005), _prevMarketExhibitQuota.ToString(), _userData.marketExhibitQuota.ToString());
						}
						else
						{
							message = _message.fieldMessage.GetMessage(2006);
						}
						CreateAlert(_message.fieldMessage.GetMessage(1044), message);
						SetState(StateId.QuestRewardAlert);
					}
					else if(_questRewardData.rewardComposeQuota > 0)
					{
						string message;
						if(inventoryData.inventoryGet.composeQuota > 0)
						{
							message = TextUtil.Replace(_message.fieldMessage.GetMessage(2007), _prevComposeQuota.ToString(), _userData.composeSlotList.composeSlotNum.ToString());
						}
						else
						{
							message = _message.fieldMessage.GetMessage(2008);
						}
						CreateAlert(_message.fieldMessage.GetMessage(1044), message);
						SetState(StateId.QuestRewardAlert);
					}
					else if(_questRewardData.rewardWarehouseQuota > 0)
					{
						string message;
						if(inventoryData.inventoryGet.itemStorageQuota > 0)
						{
							message = TextUtil.Replace(_message.fieldMessage.GetMessage(2009), _prevWarehouseQuota.ToString(), _userData.warehouse.GetCapacity().ToString());
						}
						else
						{
							message = _message.fieldMessage.GetMessage(2010);
						}
						CreateAlert(_message.fieldMessage.GetMessage(1044), message);
						SetState(StateId.QuestRewardAlert);
					}
					else
					{
						// A reward whose quotas are all zero or less finishes without an alert.
						SetState(StateId.Release);
					}
				}
				else
				{
					SetState(StateId.Release);
				}
			}
			else
			{
				// Only these two failure codes map to an alert message. Any other code leaves id
				// at -1.
				int id = -1;
				switch(inventoryData.responseCode)
				{
				case InventoryUpdateResponseCode.BagIsFull:
					id = 901;
					break;
				case InventoryUpdateResponseCode.NotEnoughMoney:
					id = 902;
					break;
				}
				if(id != -1)
				{
					CreateAlert(string.Empty, _message.fieldMessage.GetMessage(id));
					SetState(StateId.QuestRewardAlert);
				}
				else
				{
					// Unmapped failure codes end the flow silently.
					SetState(StateId.Release);
				}
			}
		}

		/// <summary>
		/// アラートウィンドウ作成.
		/// </summary>
		/// <param name="title">タイトル.</param>
		/// <param name="msg">本文.</param>
		private void CreateAlert(string title, string msg)
		{
			// A single popup is created on first use. Later calls retitle and resume it instead of
			// adding another window.
			if(_alert == null)
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				UIGlobal.uiManager.instantiateAndAdd(_alert);
			}
			else
			{
				_alert.setTitle(title);
				_alert.setText(msg);
				_alert.resume();
			}
			// The position is reset on both paths, so a resumed popup is not left where it last
			// was.
			_alert.setDefaultPosition();
		}

		/// <summary>
		/// ステート変更.
		/// </summary>
		/// <param name="state">ステート.</param>
		private void SetState(StateId state)
		{
			// Only Load has an entry action. Every other state does its work in Update or in the
			// callbacks.
			_state = state;

			// ステートが変わった瞬間に呼びたい処理はここ.
			switch(_state)
			{
				case StateId.Load: Load(); break;
			}
			return;
		}

		/// <summary>
		/// ロード.
		/// </summary>
		private void Load()
		{
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		private void Init()
		{
			// 変動前のインベントリ数取得
			_prevBagQuota = _userData.inventory.bag.maxNum;
			// These values are saved before any request is sent, so the alerts can show the value
			// from before the reward.
			_prevBondQuota = _userData.bondSlot;
			_prevMarketExhibitQuota = _userData.marketExhibitQuota;
			_prevComposeQuota = _userData.composeSlotList.composeSlotNum;
			_prevWarehouseQuota = _userData.warehouse.GetCapacity();
		}

		/// <summary>
		/// 解放.
		/// </summary>
		private void Release()
		{
			// Each window is nulled after it is destroyed, so a second call, from Destroy after
			// StateRelease, does nothing.
			if(_alert != null)
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}
			if(_trade != null)
			{
				_trade.setDestroyImmediately();
				_trade = null;
			}
		}

		/// <summary>
		/// ステートロード.
		/// </summary>
		private void StateLoad()
		{
			// Load only hands over to Init, one frame later.
			SetState(StateId.Init);
		}
		/// <summary>
		/// ステート初期化.
		/// </summary>
		private void StateInit()
		{
			// QuestRewardRequest changes the state, so Init runs only once.
			Init();
			QuestRewardRequest(_questRewardId);
		}
		/// <summary>
		/// ステートクエスト依頼報酬リクエスト中.
		/// </summary>
		private void StateWaitQuestRewardRequest()
		{
		}
		/// <summary>
		/// ステートクエスト依頼報酬確認中.
		/// </summary>
		private void StateQuestRewardConfirm()
		{
			// NONE means no button is pressed yet, so polling continues every frame until another
			// value appears.
			UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
			if(result != UIFieldTrade.BUTTON_RESULT.NONE)
			{
				_trade.setDestroyImmediately();
				_trade = null;

				// The choice is recorded before branching, so GetResult reports it even when the
				// flow ends without an inventory request.
				_selectResult = (int)result;
				if(result == UIFieldTrade.BUTTON_RESULT.OK)
				{
					QuestRewardInventory();
				}
				else
				{
					SetState(StateId.Release);
				}
			}
		}
		/// <summary>
		/// ステートクエスト依頼報酬追加リクエスト中.
		/// </summary>
		private void StateWaitQuestRewardInventory()
		{
		}
		/// <summary>
		/// ステートクエスト依頼報酬アラート表示中.
		/// </summary>
		private void StateQuestRewardAlert()
		{
			// Once a press has suspended the alert, the flow waits until
			// getSuspendedFlagWithOutClosing is true before releasing.
			if (_alert.getSuspendFlag() == true)
			{
				if(_alert.getSuspendedFlagWithOutClosing() == true)
				{
					SetState(StateId.Release);
				}
			}
			else
			{
				// -1 means the OK button has not been pressed yet.
				int res = _alert.getResult();
				if (res != -1)
				{
					_alert.setSuspendImmediately();
				}
			}
		}
		/// <summary>
		/// ステート解放.
		/// </summary>
		private void StateRelease()
		{
			// Windows are cleaned up before the state becomes Null, so IsFinished turns true only
			// after cleanup.
			Release();
			SetState(StateId.Null);
		}

		/// <summary>
		/// クエスト依頼報酬を依頼.
		/// </summary>
		/// <param name="questRewardId">クエスト依頼報酬ID</param>
		private void QuestRewardRequest(int questRewardId)
		{
			// The trade request goes out first. The master lookup that follows supplies the quota
			// fields the inventory reply later reads.
			_fieldContext.sendBuffer.SendQuestRewardTrade(questRewardId);
			_questRewardData = _masterDatas.masterQuestRewardData.GetById(questRewardId);
			SetState(StateId.WaitQuestRewardRequest);
		}

		/// <summary>
		/// インベントリ変更リクエスト
		/// </summary>
		private void QuestRewardInventory()
		{
			// The same reward id as the trade request is sent. The flow then waits for the
			// inventory reply callback.
			_fieldContext.sendBuffer.SendQuestRewardInventory(_questRewardId);
			SetState(StateId.WaitQuestRewardInventory);
		}
	}
}
