/*
 * Start stores the data and calls Begin. Choosing the Present button opens the item window, and
 * UpdateMenu sends one item from the selection on each press. The inventory and favorability
 * events from the server redraw the window. The _waiting flag blocks a second send until the
 * server answers or the menu closes.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The menu for giving the partner a present: the bag's items the partner likes (favorability above 0); the one
	/// chosen is given (one a press), and the server's answer takes it from the bag and raises the partner's favorability.
	/// </summary>
	public class PartnerPresentMenuMain : SidePanelMenuMain
	{
		private enum MenuType { Present, Back }

		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData _userData;
		private LegacyUICreator _uiCreator;
		private LegacyUIPartnerItemWindow _window;
		private FieldTutorialContext _tutorialContext;
		/// <summary>
		/// True from sending a present until the inventory answer arrives or the menu closes; while
		/// it is true, the window's action stays disabled.
		/// </summary>
		private bool _waiting;

		public PartnerPresentMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, FieldTutorialContext tutorialContext, LegacyUICreator uiCreator)
		{
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_uiCreator = uiCreator;
			_tutorialContext = tutorialContext;
			Begin(fieldContext);
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.Present, SideMenuIcon.Character, _message.presentMenuMessage.GetMessage(1));
			return (int)MenuType.Present;
		}

		protected override void OnSelect(int tag)
		{
			// Destroys any earlier window and clears _waiting before the new window is made, so a
			// second select leaves no window behind.
			OnClose();
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			_window = new LegacyUIPartnerItemWindow(canvas, "PartnerPresent", _message.presentMenuMessage.GetMessage(2), _uiCreator);
			Refresh(string.Empty);
		}

		private void Refresh(string info)
		{
			if (_window == null) {
				return;
			}
			CharacterData partner = _saveData.GetPartner();
			_window.SetItems(_userData.inventory.bag, _masterDatas, data => data.favorability > 0);
			// Only an empty info gets the empty-bag message; an error text or null is shown as
			// given, so after the favorability event an empty list shows no such message.
			if (info == string.Empty && _window.GetItemCount() == 0) {
				info = _message.presentMenuMessage.GetMessage(4);
			}
			_window.SetTexts(partner.name, TextUtil.Replace(_message.presentMenuMessage.GetMessage(3), partner.favorability), info);
			_window.SetActionEnabled(!_waiting);
		}

		protected override void UpdateMenu()
		{
			// Goes on only when the window's Update returns true, no answer is pending and an item
			// is selected.
			if (_window == null || !_window.Update() || _waiting || _window.GetSelected() == null) {
				return;
			}
			_waiting = true;
			var item = new ItemUniqueIdWithStackParameter();
			// Always one piece of the selected stack per send.
			item.Set(_window.GetSelected().uniqueId, 1);
			_fieldContext.sendBuffer.SendPartnerPresent(new[] { item });
			_window.SetActionEnabled(false);
		}

		protected override void OnClose()
		{
			if (_window != null) {
				_window.Destroy();
				_window = null;
			}
			_waiting = false;
		}

		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			// Inventory updates for other trade types leave this menu as it is.
			if (packet.tradeType != TradeType.ItemPresent) {
				return;
			}
			_waiting = false;
			// In the present tutorial a present given moves it on; it ends once the menu closes.
			if (packet.responseCode == InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR && _tutorialContext != null && _tutorialContext.type == FieldTutorialContext.TutorialType.Present && _tutorialContext.sequence == 1) {
				_tutorialContext.sequence++;
			}
			// On success the list is redrawn with an empty info, which brings up the empty-bag
			// message if nothing is left; on failure message 5 is shown.
			Refresh(packet.responseCode == InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR ? string.Empty : _message.presentMenuMessage.GetMessage(5));
		}

		public void OnRecvPartnerFavorAbilityEvent()
		{
			Refresh(null);
		}
	}
}
