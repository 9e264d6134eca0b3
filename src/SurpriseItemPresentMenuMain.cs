using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Shows the surprise item presents the field holds, oldest first, one OK popup each: who
	/// sent it, the item and its count. Each one shown is taken off the list; the menu ends when
	/// the list is empty.
	/// </summary>
	public class SurpriseItemPresentMenuMain : IScene
	{
		private enum StateId { Null, Show, Wait }

		private StateId _state = StateId.Null;
		private SurpriseItemPresentList _list;
		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private UIPopupWindow _uiPopup;

		public SurpriseItemPresentMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(SurpriseItemPresentList list, FieldContext fieldContext, MasterDatas masterDatas)
		{
			_list = list;
			_message = fieldContext.messageResource;
			_masterDatas = masterDatas;
			_state = StateId.Show;
		}

		public void Update()
		{
			switch (_state) {
			case StateId.Show: StateShow(); break;
			case StateId.Wait: StateWait(); break;
			}
		}

		public void Destroy()
		{
			Release();
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		private void StateShow()
		{
			SurpriseItemPresentInfoEvent packet = _list.GetTop();
			if (packet == null) {
				_state = StateId.Null;
				return;
			}
			_list.Remove(packet);

			ItemData itemData = _masterDatas.masterItemData.GetById(packet.ItemMstId);
			string itemName = itemData != null ? itemData.name : string.Empty;
			string text = TextUtil.Replace(_message.casinoMessage.GetMessage(323), itemName, packet.Stack.ToString());	// %sx%d
			_uiPopup = UIPopupWindow.createNewPopupWindowWithOK(packet.UserCharacterName ?? string.Empty, text, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_uiPopup);
			_state = StateId.Wait;
		}

		private void StateWait()
		{
			if (_uiPopup.getResult() != -1) {
				Release();
				_state = StateId.Show;
			}
		}

		private void Release()
		{
			if (_uiPopup != null) {
				_uiPopup.setDestroyImmediately();
				_uiPopup = null;
			}
		}
	}
}
