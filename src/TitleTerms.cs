using UnityEngine;

namespace Briletro
{
/// <summary>
/// Shows the terms of use in the web view with a No/Yes popup under it, and finishes with the
/// player's answer. The web view is suspended when finished, so a caller can reuse it with resume.
/// </summary>
public class TitleTerms
{
	public enum MenuResult
	{
		Agree,
		Disagree
	}

	private UIWebView _uiWebView;
	private UIPopupWindow _popup;
	private MenuResult _result;

	public void Start(Message commonMessage, SaveData saveData, GameConfigData gameConfigData, UIWebView uiWebView, int termsVersion, bool fromMenu)
	{
		_uiWebView = uiWebView;
		_uiWebView.setTitle(commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_TERMS));
		_uiWebView.setEnableCloseButton(false);
		_uiWebView.setEnableAlertBack(true);
		_uiWebView.loadURL(gameConfigData.GetInGameTermsUrl());
		_uiWebView.resume();

		_popup = UIPopupWindow.createNewPopupWindowWithNoYes(commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_TERMS), string.Empty, commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_DISAGREE_TERMS), commonMessage.GetMessage(CommonMsgNo.TITLE_MSG_AGREE_TERMS));
		UIGlobal.uiManager.instantiateAndAdd(_popup);
	}

	public void Update()
	{
		if(_popup == null || _popup.getSuspendFlag())
		{
			return;
		}
		int result = _popup.getResult();
		if(result != UIPopupWindow.NONE)
		{
			_result = (result == UIPopupWindow.YES) ? MenuResult.Agree : MenuResult.Disagree;
			_popup.setDestroyImmediately();
			_popup = null;
			_uiWebView.setSuspendImmediately();
		}
	}

	public bool IsFinished()
	{
		return (_popup == null);
	}

	public MenuResult GetResult()
	{
		return _result;
	}
}
}
