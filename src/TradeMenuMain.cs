/*
 * Runs the confirm-and-collect flow for one harvest point, treasure or drop chest. Start builds
 * the trade panel from the server's offer, and Update polls it every frame. A yes sends the
 * matching inventory request. OnRecvInventoryUpdateEvent then either removes the collected point
 * and triggers the partner reaction, or swaps the panel for an error popup. The scene counts as
 * finished whenever the state is back at Null, which Destroy always sets after releasing whatever
 * UI is still open.
 */
namespace Briletro
{
	/// <summary>
	/// 採取・宝箱・ドロップ宝箱の交換画面: サーバーの見積もり(TradeEvent)を UIFieldTrade で見せ、
	/// はいなら持ち物更新を要求し、結果を受けて閉じる。GetResult は成立した交換の ID と種別(不成立は 0 と None)。
	/// </summary>
	public class TradeMenuMain : IScene
	{
		private enum StateId
		{
			Null,
			Confirm,
			WaitInventory,
			Alert,
		}

		/// <summary>
		/// Start leaves this at Null when the offer failed, so IsFinished is true on the first poll
		/// and no UI was opened.
		/// </summary>
		private StateId _state = StateId.Null;
		private TradeEvent _packet;
		private MapActionPointManager _actionPointManager;
		private FieldContext _fieldContext;
		private PartnerAction _partnerAction;
		private MasterDatas _masterDatas;
		private UIFieldTrade _trade;
		private UIPopupWindow _uiPopup;
		private int _result;
		private TradeType _resultType = TradeType.None;

		public void Start(TradeEvent packet, MapActionPointManager actionPointManager, FieldContext fieldContext, PartnerAction partnerAction, MasterDatas masterDatas)
		{
			_packet = packet;
			_actionPointManager = actionPointManager;
			_fieldContext = fieldContext;
			_partnerAction = partnerAction;
			_masterDatas = masterDatas;
			if (packet.responseCode != TradeEventResponseCode.Success)
			{
				// 採取できない・見つからない: 何も受け取らずに閉じる
				return;
			}

			// Either side of the trade may be missing from the packet; a null TradeData is then
			// passed to the panel for that side.
			TradeData tradeGet = null;
			if (packet.tradeGet != null)
			{
				tradeGet = new TradeData();
				tradeGet.FromPacket(packet.tradeGet);
			}
			TradeData tradeLose = null;
			if (packet.tradeLose != null)
			{
				tradeLose = new TradeData();
				tradeLose.FromPacket(packet.tradeLose);
			}
			_trade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_TRADE), fieldContext.messageResource, masterDatas);
			_trade.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_trade);
			_trade.setTradeData(packet.tradeType, tradeGet, tradeLose);
			_state = StateId.Confirm;
		}

		public void Update()
		{
			switch (_state)
			{
			case StateId.Confirm:
				StateConfirm();
				break;
			case StateId.Alert:
				// Any answer on the OK popup closes the scene, and Destroy releases the popup.
				if (_uiPopup.getResult() != UIPopupWindow.NONE)
				{
					Destroy();
				}
				break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public void GetResult(out int result, out TradeType type)
		{
			result = _result;
			type = _resultType;
		}

		private void StateConfirm()
		{
			UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
			// NONE means the player has not answered yet, so polling goes on next frame.
			if (result == UIFieldTrade.BUTTON_RESULT.NONE)
			{
				return;
			}
			if (result == UIFieldTrade.BUTTON_RESULT.NO)
			{
				SoundManager.PlaySE(1001);
				Destroy();
				return;
			}
			SoundManager.PlaySE(1004);
			// On a yes the panel is suspended rather than destroyed, so it stays on screen while
			// the request is pending; it is destroyed when the reply comes or in Destroy.
			_trade.setSuspendImmediately();
			_fieldContext.connectingIcon.Show();
			switch (_packet.tradeType)
			{
			case TradeType.Harvest:
				_fieldContext.sendBuffer.SendHarvestInventory(_packet.tradeId);
				break;
			case TradeType.Treasure:
				_fieldContext.sendBuffer.SendTreasureInventory(_packet.tradeId);
				break;
			case TradeType.DropChest:
				_fieldContext.sendBuffer.SendDropChestInventory(_packet.tradeId);
				break;
			}
			_state = StateId.WaitInventory;
		}

		// 持ち物の更新結果(持ち物への反映は受信側で済んでいる)
		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			// Replies that arrive outside the wait, for example after the player chose no, are
			// ignored.
			if (_state != StateId.WaitInventory)
			{
				return;
			}
			_fieldContext.connectingIcon.Hide();
			if (packet.responseCode == InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR)
			{
				// Only a successful reply sets the result; in every other case GetResult still
				// gives 0 and None.
				_result = _packet.tradeId;
				_resultType = _packet.tradeType;
				switch (_packet.tradeType)
				{
				case TradeType.Harvest:
					_actionPointManager.harvests.RemoveById(_packet.tradeId);
					_partnerAction.Action(PartnerActionTrigger.GetItemHarvest);
					break;
				case TradeType.Treasure:
					_actionPointManager.treasures.RemoveById(_packet.tradeId);
					_partnerAction.Action(PartnerActionTrigger.GetItemTreasure);
					break;
				case TradeType.DropChest:
					_actionPointManager.dropChests.RemoveById(_packet.tradeId);
					_partnerAction.Action(PartnerActionTrigger.GetItemDropChest);
					break;
				}
				Destroy();
				return;
			}

			FieldMessageResource message = _fieldContext.messageResource;
			// Not enough money picks message 902; every other failure picks message 901.
			string text = message.fieldMessage.GetMessage(packet.responseCode == InventoryUpdateResponseCode.NotEnoughMoney ? 902 : 901);
			_trade.setDestroyImmediately();
			// The panel is dropped here, so Destroy later has only the popup to release.
			_trade = null;
			_uiPopup = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, text, message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_uiPopup);
			_state = StateId.Alert;
		}

		public void Destroy()
		{
			// Each piece of UI is nulled after release, so a second call only resets the state.
			if (_trade != null)
			{
				_trade.setDestroyImmediately();
				_trade = null;
			}
			if (_uiPopup != null)
			{
				_uiPopup.setDestroyImmediately();
				_uiPopup = null;
			}
			_state = StateId.Null;
		}
	}
}
