/*
 * Runs an age check before a gem purchase: the caller polls Update once per frame and watches
 * finished and goGemShop for the outcome. StartDisplayAgeVerification asks the server whether the
 * check is needed. If it is, Update opens an adult-check popup. Yes leads to a confirmation popup,
 * whose yes sends a registration request; no leads to a parental-consent popup. Each popup answer
 * or finished request sets the two flags, while Open marks the flow finished with goGemShop true
 * at once. Release clears the flags and destroys any open popup.
 */
namespace Briletro
{
public class AgeCheck
{
	UIPopupWindow popup;
	public WebShopMenu.StateId returnState;
	Message shopMessage;
	/// <summary>
	/// Current popup step that the switch in Update polls; it starts at NONE, so no popup is polled
	/// until the display request reports that the check is needed.
	/// </summary>
	selectmode mode;
	public bool finished = false;
	/// <summary>
	/// Read together with finished: true means go on to the gem shop, false means give up and
	/// return to the web shop menu.
	/// </summary>
	public bool goGemShop = false;
	private Authenticate _auth;
	private GameConfigData _gameConfigData;
	private WebAPIWrapper webAPI_displayAgeVerification = null;
	private WebAPIWrapper webAPI_getAgeVerificationCode = null;
	private WebAPIWrapper webAPI_registAgeVerificationCode = null;
	
	public AgeCheck(Message message)
	{
		shopMessage = message;
	}
	
	private enum selectmode
	{
		NONE = 0,
		ADULT_CHECK,
		CONFIRM_ADULT,
		PARENT_AGREE,
	}
	
	private void OpenAdultCheck()
	{
		// 年齢確認ダイアログ
		popup = UIPopupWindow.createNewPopupWindow(UIPopupWindow.POPUPWINDOW_TYPE.SCROLLABLE_MESSAGE_AND_BUTTON);
		popup.setTitle(shopMessage.GetMessage(71));
		popup.setText(shopMessage.GetMessage(72));
		popup.addCommandWithSE(shopMessage.GetMessage(70), UIGlobal.BUTTON_NO_COLOR, 1004);
		popup.addCommandWithSE(shopMessage.GetMessage(69), UIGlobal.BUTTON_YES_COLOR, 1004);
		popup.setEnableAlertBack(true);
		
		UIGlobal.uiManager.instantiateAndAdd(popup);
	}
	
	private void OpenConfirmAdult()
	{
		// 18歳以上の方でお間違いありませんか？
		popup = UIPopupWindow.createNewPopupWindowWithNoYes(
			shopMessage.GetMessage(73),
			shopMessage.GetMessage(74),
			shopMessage.GetMessage(78),
			shopMessage.GetMessage(77)
			);
		popup.setEnableAlertBack(true);
		UIGlobal.uiManager.instantiateAndAdd(popup);
	}
	
	private void OpenParentAgree()
	{
		// 保護者の同意確認
		popup = UIPopupWindow.createNewPopupWindowWithNoYes(
			shopMessage.GetMessage(75),
			shopMessage.GetMessage(76),
			shopMessage.GetMessage(78),
			shopMessage.GetMessage(77)
			);
		popup.setEnableAlertBack(true);
		UIGlobal.uiManager.instantiateAndAdd(popup);
	}
	
	
	public void Update()
	{
		// A completed request is handled in one frame and its wrapper is then nulled, so the same
		// result is never processed twice; either outcome finishes the flow, and only success
		// allows the gem shop.
		if (webAPI_registAgeVerificationCode != null && webAPI_registAgeVerificationCode.waitConnect == false)
		{
			if (webAPI_registAgeVerificationCode.successed == false)
			{
				// 失敗
				finished = true;
				goGemShop = false;
			}
			else {
				// 成功
				finished = true;
				goGemShop = true;
			}
			webAPI_registAgeVerificationCode = null;
		}
		if (webAPI_displayAgeVerification != null && webAPI_displayAgeVerification.waitConnect == false)
		{
			if (webAPI_displayAgeVerification.successed == false)
			{
				// WEB APIの通信失敗
				finished = true;
				goGemShop = false;
			}
			else {
				// 成功 年齢確認を表示するかどうかを判定
				bool isDisplayAgeVerification = webAPI_displayAgeVerification.getBool("is_display_age_verification");
				if (isDisplayAgeVerification)
				{
					OpenAdultCheck();
					mode = selectmode.ADULT_CHECK;
				}
				else
				{
					// 年齢確認ができないならチェックを行わない
					finished = true;
					goGemShop = true;
				}
			}
			webAPI_displayAgeVerification = null;
		}

		switch (mode)
		{
		case selectmode.ADULT_CHECK:
			if (popup != null)
			{
				// getResult gives -1 until a button is chosen; the code treats 1 as yes and 0 as
				// no, so the popup keeps being polled every frame until one of those comes back.
				int ret = popup.getResult();
				if (ret != -1)
				{
					// Suspending the popup before it is destroyed makes IsShow report false as
					// soon as an answer is taken.
					hidePopupButton();
					
					// 18歳以上ですか?
					if (ret == 1)
					{
						// YES
						popup.setDestroyImmediately();
						popup = null;
						mode = selectmode.CONFIRM_ADULT;
						OpenConfirmAdult();
					}
					else if (ret == 0)
					{
						// NO
						popup.setDestroyImmediately();
						popup = null;
						mode = selectmode.PARENT_AGREE;
						OpenParentAgree();
					}
				}
			}
			break;
		case selectmode.CONFIRM_ADULT:
			if (popup != null)
			{
				int ret = popup.getResult();
				if (ret != -1)
				{
					hidePopupButton();
					
					// 18歳以上の方でお間違いありませんか?
					if (ret == 1)
					{
						// YES
						popup.setDestroyImmediately();
						popup = null;
						// WEB API配信
						StartRegisterAgeCerificationCode();
					}
					else if (ret == 0)
					{
						// NO
						popup.setDestroyImmediately();
						popup = null;
						
						// 購入を断念。WEBショップ（本体）メニューへ戻る
						finished = true;
						goGemShop = false;
					}
				}
			}
			break;
		case selectmode.PARENT_AGREE:
			if (popup != null)
			{
				int ret = popup.getResult();
				if (ret != -1)
				{
					hidePopupButton();
					
					// 保護者の同意確認
					if (ret == 1)
					{
						// YES
						popup.setDestroyImmediately();
						popup = null;
						
						// ジェムショップへ進む
						finished = true;
						goGemShop = true;
					}
					else if (ret == 0)
					{
						// NO
						popup.setDestroyImmediately();
						
						// 購入を断念。WEBショップ（本体）メニューへ戻る
						finished = true;
						goGemShop = false;
						popup = null;
					}
				}
			}
			break;
		}
	}
	
	public void Open(Authenticate auth, GameConfigData gameConfigData)
	{
		// 呼び出し処理は直ちに終わる。
		// 終了を知るにはfinishedを監視。
		
		_auth = auth;
		_gameConfigData = gameConfigData;
		
		// No popup or request is started here; the caller sees finished with goGemShop true on its
		// next check, and the stored auth and config are kept for later requests.
		finished = true;
		goGemShop = true;
	}
	
	public void Release()
	{
		// Resets both outcome flags so the caller does not read a stale result; mode and any
		// pending request are left as they are.
		finished = false;
		goGemShop = false;
		if (popup != null)
		{
			popup.setDestroyImmediately();
			popup = null;
		}
	}
	
	public void StartDisplayAgeVerification()
	{
		webAPI_displayAgeVerification = new WebAPIWrapper();
		webAPI_displayAgeVerification.Start(eWebAPIName.getDisplayAgeVerification, (Authenticate)null, (GameConfigData)null);
	}
	
	public void StartGetAgeVerificationCode()
	{
		webAPI_getAgeVerificationCode = new WebAPIWrapper();
		webAPI_getAgeVerificationCode.Start(eWebAPIName.getDisplayAgeVerification, _auth, _gameConfigData);
	}
	
	public void StartRegisterAgeCerificationCode()
	{
		// Keys and values are matched by position, sending adult_flg = 1 and redisplay_flg = 0;
		// the two arrays must stay the same length and order.
		string[] strParamKey = {
			"adult_flg",
			"redisplay_flg"
		};
		int[] intParamValue = {
			1,
			0
		};
		webAPI_registAgeVerificationCode = new WebAPIWrapper();
		webAPI_registAgeVerificationCode.Start(eWebAPIName.registerAgeVerificationCode, _auth, _gameConfigData, (string[])null, (string[])null, strParamKey, intParamValue);
	}
	
	private void hidePopupButton()
	{
		if (popup != null)
		{
			popup.setSuspendImmediately();
		}
	}
	
	/// <summary>
	/// True only while a popup exists and has not been suspended by an answer.
	/// </summary>
	public bool IsShow()
	{
		return popup != null && popup.getSuspendFlag() == false;
	}
}
}
