/*
 * Holds the client side of one trade: the latest dealing id, state, cancel reason, refusal
 * response and partner item list from the server. Progress, cancel and item choice are sent for
 * that dealing id. The new-state and error flags last only until the next update call, so they
 * must be read after the events arrive and before update. The state and partner items stay until
 * replaced.
 */
namespace Briletro
{
	/// <summary>
	/// 他のプレイヤーとの取引の通信: 進行を送り、サーバーから来た状態・拒否・相手のアイテムを一フレームの間保つ
	/// (update で前のフレームの知らせを消し、FieldNetworkDealingUpdater が新しいイベントを渡す)
	/// </summary>
	public class NetworkControllerForDealing
	{
		private NetworkCommandBuffer _sendBuffer;
		private int _dealingId;
		private DealingState _currentState = DealingState.NoDeal;
		private bool _newStateComes;
		private bool _errorFlag;
		private DealingResponse _dealingResponse;
		private DealingCancelResponse _cancelResponse;
		private TradePacketParameter _itemsFromOPC;

		public NetworkControllerForDealing(NetworkCommandBuffer sendBuffer)
		{
			_sendBuffer = sendBuffer;
		}

		public void update()
		{
			_newStateComes = false;
			_errorFlag = false;
		}

		public void OnRecvDealingState(DealingStateEvent packet)
		{
			_dealingId = packet.DealingId;
			_currentState = packet.dealingState;
			_cancelResponse = packet.CancelResponse;
			_newStateComes = true;
			// A state event without an item list keeps the partner items received earlier; only
			// clearItemsFromOPC empties them.
			if (packet.itemListFromPartner != null)
			{
				_itemsFromOPC = packet.itemListFromPartner;
			}
		}

		public void OnRecvDealingRefusal(DealingRefusalEvent packet)
		{
			_dealingId = packet.dealingId;
			_dealingResponse = packet.response;
			// Any response other than Success raises the error flag, and the dealing state is left
			// as it was.
			_errorFlag = packet.response != DealingResponse.Success;
		}

		public bool checkNewStateComesFromServer()
		{
			return _newStateComes;
		}

		public DealingState getNewState()
		{
			return _currentState;
		}

		public bool getErrorFlag()
		{
			return _errorFlag;
		}

		public DealingResponse getDealingResponse()
		{
			return _dealingResponse;
		}

		public DealingCancelResponse getCancelResponse()
		{
			return _cancelResponse;
		}

		public TradePacketParameter getItemsFromOPC()
		{
			return _itemsFromOPC;
		}

		public void clearItemsFromOPC()
		{
			_itemsFromOPC = null;
		}

		// 承認 (true) は承認ボタン、それ以外は今の段階を終えたことを送る
		public void SendDealingProgress(bool approval)
		{
			// Sending the current state reports the stage last received from the server.
			_sendBuffer.SendDealingProgress(_dealingId, approval ? DealingState.ApprovalButton : _currentState);
		}

		public void SendCancel()
		{
			_sendBuffer.SendDealingProgress(_dealingId, DealingState.Cancel);
		}

		public void SendDealingItemChoice(TradePacketParameter itemList)
		{
			_sendBuffer.SendDealingItemChoice(_dealingId, itemList);
		}
	}
}
