/*
 * Runs the ride skin screen as a small state machine. Begin fills the ride list in Skin mode. Each
 * frame, Update runs the step for the current stateId and then ticks whichever list panels are
 * active, while pointer and packet callbacks change the selection, the panels and the state.
 * Opening a skin goes Update → Confirm (yes/no popup) → Trade (trade window) → ConnectionToAlert,
 * where a request has been sent, the connecting icon is shown and control is off. Packet handlers
 * later hide the icon, restore control, and either refresh the lists or show an OK popup that
 * leads to AlertToUpdate, which returns to Update once dismissed.
 */
using UnityEngine;

namespace Briletro
{
	public class RideMenuStateSkin : IRideMenuState {
		
		/// <summary>
		/// ConnectionToAlert and None have no case in Update, so while in either one no per-frame
		/// step runs and only a callback can move the state on.
		/// </summary>
		private enum StateId {
			None = 0,
			Update,
			Confirm,
			Trade,
			ConnectionToAlert,
			AlertToUpdate,
		}
		
		private StateId stateId;

		private RideMenuContext context;
		private UIRideMenu uiMenu;
		private UIControllableObserver uiObserver;

		/// <summary>
		/// Set when a ride is tapped in the ride list; read when the skin list window closes, to
		/// reselect that same ride.
		/// </summary>
		RideCharacterData selectedRideCharaData;
		/// <summary>
		/// Set from the skin list on a tap or a button press. The confirm popup, the trade data,
		/// the open request and the success message all read it, so it must still hold the look
		/// being opened when the replies arrive.
		/// </summary>
		RideOpenLookData selectedRideLookData;
		
		public RideMenuStateSkin (RideMenuContext inContext, UIRideMenu inUIMenu, UIControllableObserver inUIObserver)
		{
			context = inContext;
			uiMenu = inUIMenu;
			uiObserver = inUIObserver;
		}
		
		private void TransitionState (StateId newStateId)
		{
			stateId = newStateId;
		}
		
		/// <summary>
		/// The list type is set before InitDataList so each row's button is computed for Skin mode,
		/// and the UI list is built from the fresh dataList before its first item is selected. The
		/// open animation starts only if the list is not already shown.
		/// </summary>
		public void Begin ()
		{
			uiMenu.rideDataList.SetListType(UIRideDataList.ListType.Skin);
			uiMenu.rideDataList.InitDataList(context.masterDatas, context.saveData, context.userData);
			uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
			uiMenu.uiRideList.SelectItemFirst();
			if (!uiMenu.uiRideList.IsActive()) {
				uiMenu.uiRideList.StartOpenAnimation();
			}
			TransitionState(StateId.Update);
		}
		
		public void End ()
		{
		}
		
		/// <summary>
		/// The status and material lists are ticked only while the information panel itself is
		/// active, whatever their own active flags say.
		/// </summary>
		public void Update ()
		{
			switch (stateId) {
			case StateId.Update:
				StateUpdate();
				break;
			case StateId.Confirm:
				StateConfirm();
				break;
			case StateId.Trade:
				StateTrade();
				break;
			case StateId.AlertToUpdate:
				StateAlertToUpdate();
				break;
			}
			
			if (uiMenu.uiRideList.IsActive()) {
				uiMenu.uiRideList.Update();
			}
			if (uiMenu.uiRideSkinList.IsActive()) {
				uiMenu.uiRideSkinList.Update();
			}
			if (uiMenu.uiRideInfo.IsActive()) {
				if (uiMenu.uiRideInfo.uiStatusList.IsActive()) {
					uiMenu.uiRideInfo.uiStatusList.Update();
				}
				if (uiMenu.uiRideInfo.uiMaterialList.IsActive()) {
					uiMenu.uiRideInfo.uiMaterialList.Update();
				}
			}
		}
		
		private void StateUpdate ()
		{
			// The material list's confirm button is the only way from Update toward opening a
			// skin; the sound plays before the confirm popup is created.
			if (uiMenu.uiRideInfo.uiMaterialList.GetPushedFlagConfirmButton())
			{
				SoundManager.PlaySE(1004);
				ShowRideSkinOpenConfirmPopup();
				TransitionState(StateId.Confirm);
			}
		}
		
		private void StateConfirm ()
		{
			// A result of -1 means the popup has no answer yet, so the step returns and polls
			// again next frame. A result of 0 goes back to Update, and any other value goes on to
			// the trade window.
			int result = uiMenu.uiPopupNoYes.getResult();
			if (result == -1)
				return;
			
			uiMenu.uiPopupNoYes.setSuspendImmediately();
			
			if (result == 0)
			{
				TransitionState(StateId.Update);
				return;
			}
			
			// The trade asks for one stack of the look's required item; for example, a look with
			// itemCount 3 asks for three of that item.
			UniqueItemData itemStack = new UniqueItemData();
			itemStack.itemId = selectedRideLookData.itemId;
			itemStack.stack = selectedRideLookData.itemCount;
			
			TradeData tradeData = new TradeData();
			tradeData.items = new UniqueItemData[] {
				itemStack
			};
			
			uiMenu.CreateTrade();
			uiMenu.uiTrade.setTradeData(TradeType.CharacterRide, null, tradeData);
			
			TransitionState(StateId.Trade);
		}
		
		private void StateTrade ()
		{
			// NONE keeps polling, NO cancels back to Update, and any other result sends the open
			// request.
			UIFieldTrade.BUTTON_RESULT result = uiMenu.uiTrade.getResult();
			if (result == UIFieldTrade.BUTTON_RESULT.NONE)
				return;
			
			uiMenu.uiTrade.setSuspendImmediately();
			
			if (result == UIFieldTrade.BUTTON_RESULT.NO)
			{
				TransitionState(StateId.Update);
				return;
			}
			
			// The request carries the uniqueId of the bag stack whose master id matches the look's
			// item, along with the ride and look ids.
			UniqueItemData items = context.userData.inventory.bag.GetItemDataByMstId(selectedRideLookData.itemId);
			context.fieldContext.sendBuffer.SendCharacterRideLookOpen(selectedRideLookData.rideMasterId, selectedRideLookData.id, items.uniqueId);
			context.fieldContext.connectingIcon.Show();
			// Control stays off and the state stays ConnectionToAlert until a receive handler
			// turns control back on and moves the state.
			uiObserver.setEnableControl(false);

			TransitionState(StateId.ConnectionToAlert);
		}


			
		private void StateAlertToUpdate ()
		{
			// Any result other than -1 dismisses the OK popup and returns to Update.
			int result = uiMenu.uiPopupOk.getResult();
			if (result == -1)
				return;
			
			uiMenu.uiPopupOk.setSuspendImmediately();

			TransitionState(StateId.Update);
		}
		
		/// <summary>
		/// A null item closes the info panel and leaves selectedRideCharaData at its previous
		/// value. For a ride, only the status list is shown, plus the skin info when the ride is
		/// owned and a look record exists for the id of its avatarPetData; otherwise skin info
		/// stays hidden.
		/// </summary>
		public void OnPointerUpRideListItem (UIRideListItemData itemData)
		{
			if (itemData == null) {
				if (uiMenu.uiRideInfo.IsActive()) {
					uiMenu.uiRideInfo.StartCloseAnimation();
				}
				return;
			}
			
			selectedRideCharaData = itemData.rideCharaData;
			
			uiMenu.uiRideInfo.SetTitle(itemData.rideCharaData.name);
			
			uiMenu.uiRideInfo.uiStatusList.InitList(itemData.rideGrowth, itemData.hasRide);
			uiMenu.uiRideInfo.uiStatusList.SetActive(true);
			
			uiMenu.uiRideInfo.uiExpBar.SetActive(false);
			
			uiMenu.uiRideInfo.uiSkillList.SetActive(false);
			
			uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
			
			if (itemData.hasRide)
			{
				RideOpenLookData avatarPetData = context.masterDatas.masterRideOpenLookData.GetById(itemData.avatarPetData.id);
				if (avatarPetData != null) {
					uiMenu.uiRideInfo.uiSkinInfo.SetData(avatarPetData, context.messageResource);
					uiMenu.uiRideInfo.uiSkinInfo.SetActive(true);
				}
				else
				{
					uiMenu.uiRideInfo.uiSkinInfo.SetActive(false);
				}
			}
			else
			{
				uiMenu.uiRideInfo.uiSkinInfo.SetActive(false);
			}
			
			if (!uiMenu.uiRideInfo.IsActive()) {
				uiMenu.uiRideInfo.StartOpenAnimation();
			}
		}
		
		/// <summary>
		/// Swaps the ride list for the skin list of the tapped ride and disables the side panel.
		/// buttonType is not read, so any button opens the skin list.
		/// </summary>
		public void OnPointerUpRideListItemButton (UIRideListItemData itemData, UIRideListItemData.ButtonType buttonType)
		{
			uiMenu.rideSkinDataList.InitDataList(itemData.rideCharaData.id, context.masterDatas, context.saveData, context.userData);
			
			uiMenu.SetEnableControlSidePanelWithColor(false);
			
			uiMenu.uiRideList.StartCloseAnimation();

			uiMenu.uiRideSkinList.InitList(uiMenu.rideSkinDataList.dataList);
			uiMenu.uiRideSkinList.SelectItemDefault();
			uiMenu.uiRideSkinList.StartOpenAnimation();
		}
		
		/// <summary>
		/// Owned skins show the opened skin info. Unowned ones show the material list instead,
		/// whose confirm button starts the open flow in StateUpdate.
		/// </summary>
		public void OnPointerUpRideSkinLideListItem (UIRideSkinListItemData itemData)
		{
			if (itemData == null) {
				if (uiMenu.uiRideInfo.IsActive()) {
					uiMenu.uiRideInfo.StartCloseAnimation();
				}
				return;
			}
			
			selectedRideLookData = itemData.rideLookData;
			
			uiMenu.uiRideInfo.SetTitle(itemData.rideLookData.name);
			
			uiMenu.uiRideInfo.uiStatusList.SetActive(false);
			
			if (itemData.hasRideSkin)
			{
				uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
				
				uiMenu.uiRideInfo.uiSkinInfo.SetDataOpened(selectedRideLookData, context.messageResource);
				uiMenu.uiRideInfo.uiSkinInfo.SetActive(true);
			}
			else
			{
				uiMenu.uiRideInfo.uiMaterialList.InitList(itemData.rideLookData);
				uiMenu.uiRideInfo.uiMaterialList.SetActive(true);
				
				uiMenu.uiRideInfo.uiSkinInfo.SetActive(false);
			}
			
			if (!uiMenu.uiRideInfo.IsActive()) {
				uiMenu.uiRideInfo.StartOpenAnimation();
			}
		}
		
		/// <summary>
		/// The selection is stored before the switch, for every button type. Change sends the
		/// change request and locks control without changing stateId, and
		/// OnRecvCharacterRideLookChange unlocks it. Open only selects that row by look id.
		/// </summary>
		public void OnPointerUpRideSkinListItemButton (UIRideSkinListItemData itemData, UIRideSkinListItemData.ButtonType buttonType)
		{
			selectedRideLookData = itemData.rideLookData;
			
			switch (buttonType) {
			case UIRideSkinListItemData.ButtonType.Now:
				break;
			case UIRideSkinListItemData.ButtonType.Change:
			{
				int rideMasterId = itemData.rideLookData.rideMasterId;
				
				context.fieldContext.sendBuffer.SendCharacterRideLookChange(rideMasterId, itemData.rideLookData.id);
				
				context.fieldContext.connectingIcon.Show();
				uiObserver.setEnableControl(false);
			}
				break;
			case UIRideSkinListItemData.ButtonType.Open:
				uiMenu.uiRideSkinList.SelectItem(itemData.rideLookData.id);
				break;
			case UIRideSkinListItemData.ButtonType.None:
				break;
			}
		}
		
		/// <summary>
		/// Reverses OnPointerUpRideListItemButton: closes the skin list, reselects the ride kept in
		/// selectedRideCharaData, reopens the ride list and re-enables the side panel. buttonIndex
		/// is not read.
		/// </summary>
		public void OnPointerUpRideSkinListWindowButton (UIRideSkinListMenu.WindowButtonIndex buttonIndex)
		{
			uiMenu.uiRideSkinList.StartCloseAnimation();
			uiMenu.uiRideList.SelectItem(selectedRideCharaData.id);
			uiMenu.uiRideList.StartOpenAnimation();
			
			uiMenu.SetEnableControlSidePanelWithColor(true);
		}
		
		private void ShowRideSkinOpenConfirmPopup ()
		{
			// Message 519 gets the required item's name and then the look's name inserted into it,
			// and message 518 is the title.
			ItemData itemData = context.masterDatas.masterItemData.GetById(selectedRideLookData.itemId);
			string message = TextUtil.Replace(context.messageResource.rideMessage.GetMessage(519), itemData.name, selectedRideLookData.name);
			uiMenu.CreatePopupNoYes(context.messageResource.rideMessage.GetMessage(518), message);
		}
		
		/// <summary>
		/// Rebuilds the skin list from current user data and restores its scroll position, then
		/// shows the selected look as opened. It hides the icon, restores control and shows the
		/// message 520 popup naming the look, moving to AlertToUpdate. OnRecvCharacterRideLookOpen
		/// leaves the icon, control and state alone on success, so this handler is the one that
		/// restores them.
		/// </summary>
		public void OnRecvInventoryUpdateEvent (InventoryUpdateEvent packet)
		{
			uiMenu.rideSkinDataList.UpdateDataList(context.saveData, context.userData);
			uiMenu.uiRideSkinList.InitList(uiMenu.rideSkinDataList.dataList);
			uiMenu.uiRideSkinList.SetPrevScrollPosition();
			
			if (uiMenu.uiRideInfo.IsActive())
			{
				uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
				uiMenu.uiRideInfo.uiSkinInfo.SetDataOpened(selectedRideLookData, context.messageResource);
				uiMenu.uiRideInfo.uiSkinInfo.SetActive(true);
			}
			
			context.fieldContext.connectingIcon.Hide();
			uiObserver.setEnableControl(true);
			
			string message = TextUtil.Replace(context.messageResource.rideMessage.GetMessage(520), selectedRideLookData.name);
			uiMenu.CreatePopupOk(context.messageResource.rideMessage.GetMessage(518), message);

			TransitionState(StateId.AlertToUpdate);
		}
		
		/// <summary>
		/// Operation codes other than these two are ignored.
		/// </summary>
		public void OnRecvCharacterRideEvent (CharacterRideEvent packet)
		{
			switch (packet.Operation) {
			case CharacterRideOperationCode.OpenLookRideCharacter:
				OnRecvCharacterRideLookOpen(packet);
				break;
			case CharacterRideOperationCode.SetLookRideCharacter:
				OnRecvCharacterRideLookChange(packet);
				break;
			}
		}
		
		private void OnRecvCharacterRideLookOpen (CharacterRideEvent packet)
		{
			// On success the packet is stored in the ride list and the method returns at once.
			// Each failure code picks a message id, and a result not listed keeps -1 and goes
			// straight back to Update with no popup.
			int messageId = -1;
			switch (packet.Result) {
			case CharacterRideOperationResult.Success:
				{
					context.userData.rideList.FromPacket(packet);

					return;
				}
			case CharacterRideOperationResult.Failure:
				messageId = 521;
				break;
			case CharacterRideOperationResult.NotFoundItem:
				messageId = 522;
				break;
			case CharacterRideOperationResult.AlreadyOpenCharacter:
				messageId = 523;
				break;
			case CharacterRideOperationResult.NotFoundCharacter:
				messageId = 507;
				break;
			case CharacterRideOperationResult.NotFoundLookCharacter:
				messageId = 524;
				break;
			}
			
			context.fieldContext.connectingIcon.Hide();
			uiObserver.setEnableControl(true);
			
			if (messageId != -1)
			{
				uiMenu.CreatePopupOk(context.messageResource.rideMessage.GetMessage(518), context.messageResource.rideMessage.GetMessage(messageId));
				TransitionState(StateId.AlertToUpdate);
			}
			else
			{
				TransitionState(StateId.Update);
			}
		}
		
		/// <summary>
		/// The icon and control are restored first, for every result. On success both lists are
		/// refreshed in place, keeping their scroll positions, and the state is left unchanged.
		/// Failures show the matching message and move to AlertToUpdate.
		/// </summary>
		private void OnRecvCharacterRideLookChange (CharacterRideEvent packet)
		{
			context.fieldContext.connectingIcon.Hide();
			uiObserver.setEnableControl(true);
			
			int messageId = -1;
			switch (packet.Result) {
			case CharacterRideOperationResult.Success:
				{
					context.userData.rideList.FromPacket(packet);
					
					uiMenu.rideDataList.UpdateDataList(context.masterDatas, context.saveData, context.userData);
					uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
					uiMenu.uiRideList.SetPrevScrollPosition();
					
					uiMenu.rideSkinDataList.UpdateDataList(context.saveData, context.userData);
					uiMenu.uiRideSkinList.InitList(uiMenu.rideSkinDataList.dataList);
					uiMenu.uiRideSkinList.SetPrevScrollPosition();
					
					return;
				}
			case CharacterRideOperationResult.Failure:
				messageId = 525;
				break;
			case CharacterRideOperationResult.NotFoundCharacter:
				messageId = 507;
				break;
			case CharacterRideOperationResult.NotFoundLookCharacter:
				messageId = 526;
				break;
			}
			
			if (messageId != -1)
			{
				uiMenu.CreatePopupOk(context.messageResource.rideMessage.GetMessage(518), context.messageResource.rideMessage.GetMessage(messageId));
				TransitionState(StateId.AlertToUpdate);
			}
			else
			{
				TransitionState(StateId.Update);
			}
		}
	}
}
