/*
 * Runs the dresser side-panel menu through Select, Confirm, WaitResponse and Result. Start builds
 * an item list of the bag showing only items whose IsDresser is true; taps toggle items in
 * _selected and the special button opens a yes/no confirmation listing them. Yes sends one move
 * request with all the selected unique ids; OnRecvItemDresserMoveEvent, called from outside with
 * the reply, removes the moved items from the bag, rebuilds the list and shows an OK popup whose
 * button leaves the menu. Update reads the single popup's result and acts on it by state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ドレッサーメニュー: 所持鞄の装備からドレッサーへ移す物を選び、確認して送り、結果 (登録完了か失敗の一覧) を見せて閉じる
	/// </summary>
	public class DresserMenuMain : SidePanelMenuMain, UIControllableObserverListner
	{
		private enum MenuType { Dresser, Back }
		private enum StateId { Select, Confirm, WaitResponse, Result }

		private MasterDatas _masterDatas;
		private UserData _userData;
		private LegacyUIItemList _itemList;
		private UIControllableObserver _observer;
		private UIPopupWindow _popup;
		/// <summary>
		/// Holds one entry per unique id, always with a stack of 1; a second tap on the same row
		/// removes it again.
		/// </summary>
		private List<WarehouseItemList.SelectItemData> _selected = new List<WarehouseItemList.SelectItemData>();
		private StateId _stateId;

		/// <summary>
		/// Results of the last reply, or an empty array when the reply carried none.
		/// </summary>
		public ItemDresserMoveResultParameter[] moveResults;

		public DresserMenuMain()
			: base((int)MenuType.Back)
		{
		}

		public void Start(FieldContext fieldContext, MasterDatas masterDatas, UserData userData, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			Begin(fieldContext);
			_masterDatas = masterDatas;
			_userData = userData;
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(14);
			_observer = new UIControllableObserver(canvas, this);
			UIGlobal.uiManager.instantiateAndAdd(_observer);	// スクロールビュー動作用
			_itemList = new LegacyUIItemList(canvas, _message, LegacyUIItemList.LayoutFlag.None, masterDatas, saveData, userData.inventory, uiCreator);
			_itemList.SetTitle(_message.dresserMenuMessage.GetMessage(DresserMsgNo.DRESSER_MENU_TITLE));
			_itemList.SetSortButtonActive(false);
			_itemList.SetFilterButtonActive(false);
			_itemList.SetSpecialActionButtonActive(true);
			_itemList.SetSpecialButtonName(_message.dresserMenuMessage.GetMessage(DresserMsgNo.DRESSER_MENU_DECISION));
			_itemList.SetOnItemListUpdateCallBack(OnItemListUpdate);
			_itemList.pointerUpCallBack = OnSelectItem;
			_itemList.pointerUpSpecialButtonCallBack = OnDecision;
			_itemList.StartOpenAnimation();
			// IsExcludeItem filters the bag, so only items the dresser can take are listed.
			_itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, userData.inventory.bag, IsExcludeItem);
			_stateId = StateId.Select;
		}

		// 選択を決定: 選んだ装備のユニークIDをまとめて送る
		public void Decide(long[] itemUniqueIds)
		{
			// Moving to WaitResponse keeps IsFinished false until the reply arrives.
			_fieldContext.sendBuffer.SendItemDresserMoveReq(itemUniqueIds);
			_fieldContext.connectingIcon.Show();
			_stateId = StateId.WaitResponse;
		}

		/// <summary>
		/// 移した物は鞄から消え、結果 (全部移れば登録完了、移れなかった物があればその一覧) を出す
		/// </summary>
		public void OnRecvItemDresserMoveEvent(ItemDresserMoveEvent packet)
		{
			// Replies that arrive outside WaitResponse are ignored, so a stray reply cannot touch
			// the bag.
			if (_stateId != StateId.WaitResponse)
			{
				return;
			}
			_fieldContext.connectingIcon.Hide();
			moveResults = packet.results ?? new ItemDresserMoveResultParameter[0];
			string failed = string.Empty;
			foreach (ItemDresserMoveResultParameter result in moveResults)
			{
				// Failure names come from _selected; a failed item that was not selected here adds
				// nothing. Example: results A Success and B failed remove one A from the bag and
				// leave failed as a newline plus B's name, which picks the attention title and the
				// failure text followed by the list.
				WarehouseItemList.SelectItemData select = _selected.Find(s => s.uniqueId == result.itemUniqueId);
				if (result.moveResult == ItemDresserMoveResult.Success)
				{
					// Exactly one of the item is removed for each successful result.
					_userData.inventory.bag.RemoveItemWithStack(result.itemUniqueId, 1);
				}
				else if (select != null)
				{
					failed += "\n" + select.itemData.name;
				}
			}
			// The selection is cleared before the list is rebuilt, so no row is left marked.
			_selected.Clear();
			_itemList.UpdateItemList(LegacyUIItemList.ListType.Warehouse, _userData.inventory.bag, IsExcludeItem);
			Message message = _message.dresserMenuMessage;
			ShowPopup(failed.Length == 0 ? message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_TITLE_REGISTERED) : message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_TITLE_ATTENTION),
				failed.Length == 0 ? message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_MSG_REGISTERED) : message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_MSG_FAILURE) + "\n" + message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_MSG_FAILURE_LIST) + failed, false);
			_stateId = StateId.Result;
		}

		public new void Update()
		{
			base.Update();
			if (!IsOpen)
			{
				Close();
				return;
			}
			_itemList.Update();
			// With no popup the result counts as NONE and the frame ends here.
			int result = _popup != null ? _popup.getResult() : UIPopupWindow.NONE;
			if (result == UIPopupWindow.NONE)
			{
				return;
			}
			// Any answer suspends the popup first; what happens next depends on the state it was
			// answered in.
			_popup.setSuspendImmediately();
			if (_stateId == StateId.Confirm && result == UIPopupWindow.YES)
			{
				Decide(_selected.ConvertAll(s => s.uniqueId).ToArray());
			}
			else if (_stateId == StateId.Confirm)
			{
				// Any answer other than yes in Confirm returns to selection and enables the list
				// again.
				_stateId = StateId.Select;
				_itemList.SetEnableControl(true);
			}
			else if (_stateId == StateId.Result)
			{
				// In Result the OK button closes the menu through the back button handler.
				OnPointerUpMenuBackButton(true);
			}
		}

		public new bool IsFinished()
		{
			// The menu does not report finished while the move reply is still pending.
			return base.IsFinished() && _stateId != StateId.WaitResponse;
		}

		public new void Destroy()
		{
			// Close runs before base.Destroy, and may run a second time after Update already
			// closed the menu, because each part is nulled once freed.
			Close();
			base.Destroy();
		}

		protected override int PushButtons(SidePanelData panelData)
		{
			panelData.PushButtonData((int)MenuType.Dresser, SideMenuIcon.General, _message.dresserMenuMessage.GetMessage(DresserMsgNo.DRESSER_MENU_TITLE));
			return (int)MenuType.Dresser;
		}

		// ドレッサーへ移せる装備だけを並べる
		private static bool IsExcludeItem(UniqueItemData uniqueItemData, ItemData itemData, SortFilterTypeData[] filterList)
		{
			// Returning true excludes an item, so everything that is not a dresser item is hidden.
			return !itemData.IsDresser();
		}

		private void OnItemListUpdate(LegacyUIItemButton button, UIItemListData data)
		{
			button.SetSelected(data.selected);
			button.SetButtonType(data.selected ? LegacyUIItemButton.ButtonType.Remove : LegacyUIItemButton.ButtonType.Select);
		}

		// 行の選択/解除
		private void OnSelectItem(UIItemListData data, LegacyUIItemButton.PushedButtonType pushedButtonType)
		{
			if (pushedButtonType != LegacyUIItemButton.PushedButtonType.Use || _stateId != StateId.Select)
			{
				return;
			}
			SoundManager.PlaySE(1004);
			// RemoveAll returns the number removed; zero means the row was not selected yet, so it
			// is added.
			if (_selected.RemoveAll(s => s.uniqueId == data.uniqueData.uniqueId) == 0)
			{
				_selected.Add(new WarehouseItemList.SelectItemData { uniqueId = data.uniqueData.uniqueId, itemId = data.uniqueData.itemId, selectedStack = 1, itemData = data.masterData });
			}
			_itemList.SetSelectItemData(_selected);
		}

		// 選択を決定: 選んだ装備の一覧で確認する (何も選んでいなければ何もしない)
		private void OnDecision()
		{
			// Does nothing unless in Select with at least one item chosen.
			if (_stateId != StateId.Select || _selected.Count == 0)
			{
				return;
			}
			Message message = _message.dresserMenuMessage;
			string text = message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_MSG_SELECTED);
			foreach (WarehouseItemList.SelectItemData select in _selected)
			{
				text += "\n" + select.itemData.name;
			}
			ShowPopup(message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_TITLE_CONFIRM), text + "\n" + message.GetMessage(DresserMsgNo.DRESSER_MENU_POPUP_MSG_CONFIRM), true);
			// The list is disabled while the confirmation is up and enabled again on a no.
			_itemList.SetEnableControl(false);
			_stateId = StateId.Confirm;
		}

		private void ShowPopup(string title, string text, bool noYes)
		{
			// Only one popup exists at a time: an earlier one is destroyed before it is replaced.
			if (_popup != null)
			{
				_popup.setDestroyImmediately();
			}
			_popup = noYes ? UIPopupWindow.createNewPopupWindowWithNoYes(title, text, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES))
				: UIPopupWindow.createNewPopupWindowWithOK(title, text, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_popup);
		}

		public void CalledChangedScreenSize()
		{
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (_itemList != null)
			{
				// Control is enabled only in Select, so a global re-enable during Confirm or
				// WaitResponse leaves the list locked.
				_itemList.SetEnableControl(enable && _stateId == StateId.Select);
			}
		}

		private void Close()
		{
			if (_popup != null)
			{
				_popup.setDestroyImmediately();
				_popup = null;
			}
			if (_itemList != null)
			{
				_itemList.StartCloseAnimation();
				_itemList.Destroy();
				_itemList = null;
			}
			if (_observer != null)
			{
				_observer.setDestroyImmediately();
				_observer = null;
			}
		}
	}
}
