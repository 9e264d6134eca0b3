/*
 * Sends warehouse requests through the field context's send buffer, reading the sort and filter
 * settings from the user's warehouse at send time. A caller registers a handler with
 * SetResItemStorageEvent before sending. OnResItemStorage takes the handler and clears it before
 * calling it, so each registration answers one response and a response with no handler is dropped.
 */
namespace Briletro
{
	// 倉庫の通信: 要求を送り、応答を登録された処理へ渡す (応答待ちは一度に一つ)
	public class WarehouseManager
	{
		public delegate void ResItemStorageEventDelegate(bool success, EventPacketBase packet);

		// 倉庫を閉じた後にウェブショップへ移る
		public bool nextWebShop;

		private FieldContext _fieldContext;
		private ItemWarehouse _warehouse;
		private ResItemStorageEventDelegate _resItemStorageEvent;

		public WarehouseManager(FieldContext fieldContext, UserData userData)
		{
			_fieldContext = fieldContext;
			_warehouse = userData.warehouse;
		}

		public void SetResItemStorageEvent(ResItemStorageEventDelegate resEvent)
		{
			// Replaces any handler that is still waiting.
			_resItemStorageEvent = resEvent;
		}

		public void ReqItemStorageNum()
		{
			_fieldContext.sendBuffer.SendItemStorageNumReq();
		}

		public void ReqItemStorageListPage(int startIndex, int endIndex)
		{
			// The page request carries the warehouse's current sort type and four filters, so
			// changing them and requesting again gives a reordered page.
			_fieldContext.sendBuffer.SendItemStorageListPageReq(startIndex, endIndex, _warehouse.GetSortType(),
				_warehouse.GetFilterAlchemyMaterial(), _warehouse.GetFilterWeapon(), _warehouse.GetFilterProtectors(), _warehouse.GetFilterOthers());
		}

		// 倉庫から受け取る
		public void ReqItemStorageMoveReceive(ItemUniqueIdWithStackParameter[] receiveItems)
		{
			// One move request carries both directions, and receiving sends an empty send list.
			_fieldContext.sendBuffer.SendItemStorageMoveReq(new ItemUniqueIdWithStackParameter[0], receiveItems);
		}

		// 倉庫へ預ける
		public void ReqItemStorageMoveSend(ItemUniqueIdWithStackParameter[] sendItems)
		{
			// Depositing is the same request with an empty receive list.
			_fieldContext.sendBuffer.SendItemStorageMoveReq(sendItems, new ItemUniqueIdWithStackParameter[0]);
		}

		public void VisibleConnectingIcon(bool visible)
		{
			if (visible)
			{
				_fieldContext.connectingIcon.Show();
			}
			else
			{
				_fieldContext.connectingIcon.Hide();
			}
		}

		// 倉庫の応答 (FieldNetworkReceiver から): 登録された処理を一度だけ呼ぶ
		public void OnResItemStorage(bool success, EventPacketBase packet)
		{
			// The handler is cleared before it is called, so a handler that registers the next
			// handler for a follow-up request keeps that new registration.
			ResItemStorageEventDelegate resEvent = _resItemStorageEvent;
			_resItemStorageEvent = null;
			if (resEvent != null)
			{
				resEvent(success, packet);
			}
		}
	}
}
