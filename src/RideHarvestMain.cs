/*
 * Runs a short scene that asks the server for a ride character's harvest, then shows the items
 * gained and the item used up. Start enters Load, which sends the request. If an item is to be
 * used up, Load passes that item's unique id from the bag, or shows a popup when the bag lacks it.
 * A success reply waits for an inventory update, which moves to Init to fill a trade window, while
 * failure replies raise a popup. Pressing a button in either window destroys it. Release then
 * leads to None, which IsFinished reports.
 */
using UnityEngine;

namespace Briletro
{
	public class RideHarvestMain : IScene
	{
		private enum StateId
		{
			None,
			Load,
			Init,
			Update,
			AlertToRelease,
			Release,
		};

		/// <summary>
		/// Starts as None, so IsFinished also reports true before Start.
		/// </summary>
		private StateId stateId;

		private RideHarvestInfo rideHarvestInfo;

		private FieldContext fieldContext;
		private MasterDatas masterDatas;
		private UserData userDatas;

		private UICanvas uiCanvas;
		private UIPopupWindow uiPopupOk;
		private UIFieldTrade uiTrade;

		public RideHarvestMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(RideHarvestInfo inRideHarvestInfo, FieldContext inFieldContext, MasterDatas inMasterDatas, UserData inUserData)
		{
			uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.CANVAS_TYPE_NORMAL2D_UI_CANVAS);

			rideHarvestInfo = inRideHarvestInfo;
			fieldContext = inFieldContext;
			masterDatas = inMasterDatas;
			userDatas = inUserData;

			TransitionState(StateId.Load);
		}

		public void Update()
		{
			// Load and None have no per-frame work; Load is left only through the server event
			// handlers or its own popup path.
			switch (stateId)
			{
			case StateId.Init:
				StateInit();
				break;
			case StateId.Update:
				StateUpdate();
				break;
			case StateId.AlertToRelease:
				StateAlertToRelease();
				break;
			case StateId.Release:
				StateRelease();
				break;
			}
		}

		public void Destroy()
		{
			Release();
		}

		public bool IsFinished()
		{
			return stateId == StateId.None;
		}

		private void TransitionState(StateId newState)
		{
			stateId = newState;

			switch (stateId)
			{
			case StateId.Load:
				Load();
				break;
			}
		}

		private void Load()
		{
			// With no item to use up, the request is sent without an item id.
			if (rideHarvestInfo.lostItem == null)
			{
				fieldContext.sendBuffer.SendCharacterRideGetHarvestReq();
				fieldContext.connectingIcon.Show();
				return;
			}
			// The bag is searched by master item id to get the unique id the request needs.
			UniqueItemData data = userDatas.inventory.bag.GetItemDataByMstId(rideHarvestInfo.lostItem.itemId);
			if (data != null)
			{
				fieldContext.sendBuffer.SendCharacterRideGetHarvestReq(data.uniqueId);
				fieldContext.connectingIcon.Show();
			}
			else
			{
				// Shows the same message as a NotFoundRideHarvestCostItem reply, and closes
				// without sending any request.
				CreatePopupOk(string.Empty, fieldContext.messageResource.rideMessage.GetMessage(530));
				TransitionState(StateId.AlertToRelease);
			}
		}

		private void StateInit()
		{
			Init();
		}

		private void Init()
		{
			CreateTrade();
			// Each list stays null when its source is null and is passed to the trade window that
			// way.
			TradeData getItems = null;
			if (rideHarvestInfo.getItems != null)
			{
				getItems = new TradeData();
				getItems.items = new UniqueItemData[rideHarvestInfo.getItems.Length];
				for (int i = 0; i < rideHarvestInfo.getItems.Length; i++)
				{
					UniqueItemData item = new UniqueItemData();
					item.FromPacket(rideHarvestInfo.getItems[i]);
					getItems.items[i] = item;
				}
			}

			TradeData lostItem = null;
			if (rideHarvestInfo.lostItem != null)
			{
				lostItem = new TradeData();
				lostItem.items = new UniqueItemData[1];
				UniqueItemData item = new UniqueItemData();
				item.FromPacket(rideHarvestInfo.lostItem);
				lostItem.items[0] = item;
			}

			// With cancel hidden, any result other than NONE ends the scene.
			uiTrade.SetEnableCancelButton(false);
			uiTrade.setTradeData(TradeType.CharacterRide, getItems, lostItem);
			uiTrade.setTitle(fieldContext.messageResource.rideMessage.GetMessage(527));

			TransitionState(StateId.Update);
		}

		private void StateUpdate()
		{
			if (uiTrade.getResult() == UIFieldTrade.BUTTON_RESULT.NONE)
			{
				return;
			}

			uiTrade.setDestroyImmediately();
			uiTrade = null;

			TransitionState(StateId.Release);
		}

		private void StateAlertToRelease()
		{
			// The popup's result value itself is not used; any value other than -1 closes it.
			if (uiPopupOk.getResult() == -1)
			{
				return;
			}

			uiPopupOk.setDestroyImmediately();
			uiPopupOk = null;

			TransitionState(StateId.Release);
		}

		/// <summary>
		/// Lasts one frame: it destroys any remaining windows, then None ends the scene.
		/// </summary>
		private void StateRelease()
		{
			Release();
			TransitionState(StateId.None);
		}

		private void Release()
		{
			if (uiPopupOk != null)
			{
				uiPopupOk.setDestroyImmediately();
				uiPopupOk = null;
			}

			if (uiTrade != null)
			{
				uiTrade.setDestroyImmediately();
				uiTrade = null;
			}
		}

		/// <summary>
		/// An existing popup is reused by replacing its text and resuming it, instead of creating
		/// another.
		/// </summary>
		private void CreatePopupOk(string title, string message)
		{
			if (uiPopupOk == null)
			{
				uiPopupOk = UIPopupWindow.createNewPopupWindowWithOK(uiCanvas, title, message, fieldContext.messageResource.commonMessage.GetMessage(FieldMessageResource.CommonMessage.OK));
				uiPopupOk.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(uiPopupOk);
			}
			else
			{
				uiPopupOk.setTitle(title);
				uiPopupOk.setText(message);
				uiPopupOk.setDefaultPosition();
				uiPopupOk.resume();
			}
		}

		private void CreateTrade()
		{
			if (uiTrade == null)
			{
				uiTrade = new UIFieldTrade(uiCanvas, fieldContext.messageResource, masterDatas);
				uiTrade.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(uiTrade);
			}
			else
			{
				uiTrade.resume();
			}
		}
	
		/// <summary>
		/// Any inventory update moves to Init, whatever its contents, because it serves as the
		/// success signal for the harvest.
		/// </summary>
		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			fieldContext.connectingIcon.Hide();
			TransitionState(StateId.Init);
		}

		public void OnRecvCharacterRideEvent(CharacterRideEvent packet)
		{
			CharacterRideOperationCode operation = packet.Operation;

			// Only GetHarvestItem operations are handled; any other operation is ignored.
			switch (operation)
			{
			case CharacterRideOperationCode.GetHarvestItem:
				OnRecvCharacterRideGetHarvestItem(packet);
				break;
			}
		}

		private void OnRecvCharacterRideGetHarvestItem(CharacterRideEvent packet)
		{
			// A value of -1 marks a result with no mapped message, and such results close without
			// a popup.
			int messageId = -1;

			switch (packet.Result)
			{
			case CharacterRideOperationResult.Success:
				//InventoryUpdateEventが来るのを待つ
				return;
			case CharacterRideOperationResult.Failure:
				messageId = 528;
				break;
			case CharacterRideOperationResult.HarvestTimeLimit:
				messageId = 529;
				break;
			case CharacterRideOperationResult.NotFoundRideHarvestCostItem:
				messageId = 530;
				break;
			case CharacterRideOperationResult.BagIsFulll:
				messageId = 531;
				break;
			}

			// Success returns before this line, so the icon stays up until the inventory update
			// hides it.
			fieldContext.connectingIcon.Hide();

			if (messageId != -1)
			{
				CreatePopupOk(string.Empty, fieldContext.messageResource.rideMessage.GetMessage(messageId));
				TransitionState(StateId.AlertToRelease);
			}
			else
			{
				TransitionState(StateId.Release);
			}
		}
	}
}
