namespace Briletro
{
	/// <summary>
	/// One page of the ride menu, switched by RideMenuMain, which passes it list presses and
	/// server events.
	/// </summary>
	public interface IRideMenuState
	{
		void Begin();
		void End();
		void Update();
		void OnPointerUpRideListItem(UIRideListItemData itemData);
		void OnPointerUpRideListItemButton(UIRideListItemData itemData, UIRideListItemData.ButtonType buttonType);
		void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet);
		void OnRecvCharacterRideEvent(CharacterRideEvent packet);
	}
}
