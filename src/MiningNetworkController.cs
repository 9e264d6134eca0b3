/*
 * Sends mining, chat and motion requests through the field send buffer and turns each mining
 * response into one call of a registered callback. On success the callback runs at once with true.
 * On a failure code the packet is kept and a popup is shown, and the callback runs with false only
 * after Update sees the player answer the popup. Update must therefore be called each frame while
 * a popup is open. The bag-full popup also records whether the player's answer leads to the web
 * shop.
 */
namespace Briletro {

public class MiningNetworkController {
	public delegate void ResponseEvent(bool _success, EventPacketBase _packet);

	private enum ErrorMessageType {
		None = 0,
		Unknown,
		BagIsFull
	}

	private FieldContext fieldContext = null;
	private UIManager uiManager = null;
	private UIPopupWindow errorPopup = null;
	private UpdateErrorPopupEvent errorPopupUpdate = null;
	/// <summary>
	/// This is a one-shot callback: every path clears it before invoking it, so each registration
	/// fires at most once.
	/// </summary>
	private ResponseEvent responseEvent = null;
	/// <summary>
	/// Holds the failing packet between the response and the popup answer so that the deferred
	/// callback can receive it.
	/// </summary>
	private EventPacketBase errorPacket = null;
	private bool nextWebShop = false;

	public MiningNetworkController(FieldContext _fieldContext, UIManager _uiManager) {
		fieldContext = _fieldContext;
		uiManager = _uiManager;
		errorPopup = null;
		errorPopupUpdate = null;
		nextWebShop = false;
	}

	public void Destroy() {
		if (errorPopup != null) {
			errorPopup.setDestroyImmediately();
			errorPopup = null;
		}
		responseEvent = null;
		errorPopupUpdate = null;
		uiManager = null;
		fieldContext = null;
	}

	public void Update() {
		// Forwards the popup result only while the popup is neither suspended nor suspended
		// without closing; the handlers treat -1 as no answer yet.
		if (errorPopup != null && errorPopup.getSuspendFlag() == false && errorPopup.getSuspendedFlagWithOutClosing() == false && errorPopupUpdate != null) {
			errorPopupUpdate(errorPopup.getResult());
		}
	}

	public bool IsNextWebShop() {
		return nextWebShop;
	}

	public void SetResponseEvent(ResponseEvent _event) {
		responseEvent = _event;
	}

	public void ReqUseMiningTool(long _uniqueItemId, int _rewardId) {
		fieldContext.sendBuffer.SendTryMining(_uniqueItemId, _rewardId);
	}

	public void ReqSendChat(ChatType _chatType, string _text, int _targetId) {
		fieldContext.sendBuffer.SendChat(_chatType, _text, _targetId);
	}

	public void ReqMotionChat(int _animGroupId) {
		// For example, group 3 becomes the say chat text /miningMotion3 with target 0.
		string str = "/miningMotion" + _animGroupId.ToString();
		ReqSendChat(ChatType.Say, str, 0);
	}

	public void ResUseMiningTool(InventoryUpdateEvent _packet) {
		bool success_flg = false;
		// A null packet skips the switch, so the callback runs with false and null.
		if (_packet != null) {
			switch (_packet.responseCode) {
			case InventoryUpdateResponseCode.Success:
				success_flg = true;
				break;
			case InventoryUpdateResponseCode.BagIsFull:
				success_flg = false;
				errorPacket = _packet;
				ShowErrorPopup(ErrorMessageType.BagIsFull);
				return;
			default:
				success_flg = false;
				errorPacket = _packet;
				ShowErrorPopup(ErrorMessageType.Unknown);
				return;
			}

		}

		if (responseEvent != null) {
			// The field is cleared before the call so that the callback can register a new one
			// without it being wiped.
			ResponseEvent tmp = responseEvent;
			responseEvent = null;
			tmp(success_flg, _packet);
		}
	}

	public void VisibleConnectingIcon(bool _enable) {
		if (_enable == true) {
			fieldContext.connectingIcon.Show();
		} else {
			fieldContext.connectingIcon.Hide();
		}
	}

	private string GetMiningMessage(int _id) {
		return fieldContext.messageResource.MiningMenuMessage.GetMessage(_id);
	}

	private void ShowErrorPopup(ErrorMessageType _type) {
		// Any earlier popup is destroyed first, so at most one error popup is alive.
		if (errorPopup != null) {
			errorPopup.setDestroyImmediately();
			errorPopup = null;
		}

		string message = GetErrorMessage(_type);

		switch (_type) {
		// None shows nothing and installs no update handler.
		case ErrorMessageType.None:
			break;

		case ErrorMessageType.Unknown:
			{
				VisibleConnectingIcon(false);
				errorPopup = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, 
					 message,
					 fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				uiManager.instantiateAndAdd(errorPopup);
				errorPopup.setDefaultPosition();
				SetErrorPopupUpdate(new UpdateErrorPopupEvent(DefaultErrorPopupUpdate));
			}
			break;

		case ErrorMessageType.BagIsFull:
			{
				VisibleConnectingIcon(false);
				errorPopup = UIPopupWindow.createNewPopupWindowWithNoYes(
					string.Empty, 
					message,
					fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO),
					fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				uiManager.instantiateAndAdd(errorPopup);
				errorPopup.setDefaultPosition();
				SetErrorPopupUpdate(new UpdateErrorPopupEvent(BagIsFullErrorPopupUpdate));
			}
			break;

		default:
			break;
		}
	}

	private string GetErrorMessage(ErrorMessageType _type) {
		string message = string.Empty;
		switch (_type) {
		case ErrorMessageType.None:
		case ErrorMessageType.Unknown:
			// None and Unknown share one mining menu message; BagIsFull has its own.
			message = GetMiningMessage(13);
			break;

		case ErrorMessageType.BagIsFull:
			message = GetMiningMessage(12);
			break;
		default:
			break;
		}

		return message;
	}

	private delegate void UpdateErrorPopupEvent(int _inputCode);
	private void DefaultErrorPopupUpdate(int _inputCode) {
		if (_inputCode != -1) {
			errorPopup.setSuspendImmediately();
			errorPopupUpdate = null;
			if (responseEvent != null) {
				ResponseEvent tmp = responseEvent;
				responseEvent = null;
				tmp(false, errorPacket);
				errorPacket = null;
			}
		}
	}

	private void BagIsFullErrorPopupUpdate(int _inputCode) {
		if (_inputCode != -1) {
			// An input code of 1 sets the web shop flag; any other answer clears it.
			nextWebShop = _inputCode == 1;

			errorPopup.setSuspendImmediately();
			errorPopupUpdate = null;
			if (responseEvent != null) {
				ResponseEvent tmp = responseEvent;
				responseEvent = null;
				tmp(false, errorPacket);
				errorPacket = null;
			}
		}
	}

	private void SetErrorPopupUpdate(UpdateErrorPopupEvent _update) {
		errorPopupUpdate = _update;
	}
}

}
