/*
 * Wraps two lazily created popups, a Yes/No and an OK, and reuses each one for later alerts by
 * swapping its text and resuming it. Callers poll TryYes, TryNo and TryOK for the answer, and a
 * matching answer suspends that popup at once.
 */
namespace Briletro
{
using UnityEngine;

public class UIWebShopAlert : UIBase
{
	UIPopupWindow			_alertYesNo = null;
	UIPopupWindow			_alertOK = null;
	private Message			_commonMessage;

	public UIWebShopAlert( UICanvas _canvasManager, Message commonMessage):
		base(_canvasManager)
	{
		_commonMessage = commonMessage;
	}

	//////////////////////////////////////////////////////////////////////////
	//	ポップアップの表示状態に応じて、メニューのタッチを制限するのに使う
	//	ポップアップが表示されていない場合、false を返す
	//	ポップアップが表示されている場合、true を返す
	//////////////////////////////////////////////////////////////////////////
	public bool getSuspendedFlag()
	{
		// A popup that has never been created does not count, so with neither popup created the
		// result is true.
		if(null != _alertYesNo && false == _alertYesNo.getSuspendedFlagWithOutClosing())
		{
			return false;
		}
		if(null != _alertOK && false ==_alertOK.getSuspendedFlagWithOutClosing())
		{
			return false;
		}
		return true;
	}
	public void AlertYesNoWithTitle(string text, string title)
	{
		AlertYesNo(text);
		// This must come after AlertYesNo, because that call clears the title.
		_alertYesNo.setTitle(title);
	}
	public void AlertYesNo(string text)
	{
		if (_alertYesNo == null)
		{
			_alertYesNo = UIPopupWindow.createNewPopupWindowWithNoYes(
				string.Empty, text, _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO),/* No */ _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES)/* Yes */ );
			addOptionalUIAndInstantiate(_alertYesNo);
		}
		else
		{
			_alertYesNo.setText(text);
			_alertYesNo.resume();
		}

		// Clears any title left over from an earlier titled alert.
		_alertYesNo.setTitle(string.Empty);
	}
	public void AlertOK(string text)
	{
		if (_alertOK == null)
		{
			_alertOK = UIPopupWindow.createNewPopupWindowWithOK(
				string.Empty, text, _commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK)/* OK */ );
			addOptionalUIAndInstantiate(_alertOK);
		}
		else
		{
			_alertOK.setText(text);
			_alertOK.resume();
		}

		_alertOK.setTitle(string.Empty);
	}
	public void alertOKWithTitle(string text, string title)
	{
		AlertOK(text);
		_alertOK.setTitle(title);
	}
	public bool TryYes()
	{
		if(null==_alertYesNo)
		{
			return false;
		}
		else if(1 == _alertYesNo.getResult() )
		{
			_alertYesNo.setSuspendImmediately();
			return true;
		}
		return false;
	}
	public bool TryNo()
	{
		if(null==_alertYesNo)
		{
			return false;
		}
		else if(0 == _alertYesNo.getResult() )
		{
			_alertYesNo.setSuspendImmediately();
			return true;
		}
		return false;
	}
	public bool TryOK()
	{
		if(null==_alertOK)
		{
			return false;
		}
		else if(0 == _alertOK.getResult() )
		{
			_alertOK.setSuspendImmediately();
			return true;
		}
		return false;
	}
	public bool IsShow()
	{
		// True when either created popup is not suspended.
		if((null != _alertOK && false == _alertOK.getSuspendFlag()) ||
		    null != _alertYesNo && false == _alertYesNo.getSuspendFlag() )
		{
			return true;
		}
		return false;
	}
}
}
