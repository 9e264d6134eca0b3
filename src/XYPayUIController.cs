/*
 * Runs the purchase dialog that XYPay.StartPay spawns from a prefab. The dialog moves through
 * loading (while the server checks age verification), the age form, the pay method list, and
 * finish, which destroys it. Verification status is cached per account in PlayerPrefs, so later
 * purchases skip the check. Clicks arrive through ClickBtn. The dialog ends only when XYPay fires
 * KEY_PAY_FINISH, which the close buttons also trigger via the cancel event.
 */
using UnityEngine;
using UnityEngine.UI;
using NorbeMex;
using VelviVan;
using System;

/// <summary>
/// 使用方式：
/// 挂在 XYPayUI.prefab
/// </summary>
public class XYPayUIController : ClickableUIController {
    public InputField inputName;
    public InputField inputID;
    public GameObject rootAgeVerify;
    public GameObject rootPurchase;
	public GameObject rootAlert;
	public GameObject rootLoading;
	public Text textAlert;
	public Text textPrice;
	public Text textName;

	public enum EPayUIState
	{
		eNone,
		eLoading,
		eAgeVerify,
		eListPayMethod,
		eWaitPurchaseFinish,
		eFinish,
	}

	/// <summary>
	/// Stored in PlayerPrefs under the account id plus age_verify. The integer values are
	/// persisted, so they must keep their numbers.
	/// </summary>
	public enum EVerifyCode
	{
		eNone=0,
		eSucceed=1,
		eFailed=2,
	}

	/// <summary>
	/// Update acts only when mState differs from mPreState, so each state's setup runs once.
	/// SetState from a callback takes effect on the next frame.
	/// </summary>
	private EPayUIState mPreState = EPayUIState.eNone;
	private EPayUIState mState = EPayUIState.eNone;
	private XYPayProductData mProductData;
    public static void StartXYPayUI(Camera uiCamera, string productId, string garnorexId)
    {
        UnityEngine.Object obj = Resources.Load("XYPayUI");
        GameObject go = GameObject.Instantiate(obj) as GameObject;
        XYPayUIController uiController = go.GetComponent<XYPayUIController>();
		Canvas canvas = go.GetComponent<Canvas>();
		canvas.worldCamera = uiCamera;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
		uiController.mProductData = XYPay.GetInst().GetXYPayProductDataById(productId);
		uiController.rootAlert.SetActive(false);

		// The cached code picks the first screen. Unknown asks the server, verified goes straight
		// to payment, and failed shows the form without asking again.
		EVerifyCode verifyCode = (EVerifyCode)PlayerPrefs.GetInt(garnorexId + "age_verify", 0);
		if (EVerifyCode.eNone == verifyCode)
		{
			uiController.Init(EPayUIState.eLoading);
		}
		else if (EVerifyCode.eSucceed == verifyCode)
		{
			uiController.Init(EPayUIState.eListPayMethod);
		}
		else if (EVerifyCode.eFailed == verifyCode)
		{
			uiController.Init(EPayUIState.eAgeVerify);
		}
    }

	public void Init(EPayUIState state)
    {
        this.mState = state;
		// Registered here and removed in Release, so this dialog receives the finish event only
		// while it exists.
		MEventSystem.getInstance().register(XYPay.KEY_PAY_FINISH, OnPayFinish);
		// Called directly so the first screen shows immediately rather than on the next frame.
		Update();
    }

	public override void ClickBtn(EClickType clickType)
    {
        switch (clickType)
        {
			case EClickType.eSubmitNameID:
                if (CheckInput(inputName, inputID))
                {
                    // On success the callback's string is the account id, used to record verified
                    // status; otherwise it is the message to show.
                    XYPay.GetInst().SubmitAgeVerify(inputName.text, inputID.text, (bool succeed, string garnorexIdOrErrorMsg)=> {
                        if (succeed)
						{
							PlayerPrefs.SetInt(garnorexIdOrErrorMsg + "age_verify", 1);
							SetState(EPayUIState.eListPayMethod);
						}
						else
						{
							Alert(true, garnorexIdOrErrorMsg);
						}
					});
                }
                else
                {
                    Alert(true, "内容不能为空");
                }
                break;
			case EClickType.eAgeClose:
			// Both close buttons cancel through the event system rather than destroying the
			// dialog. The dialog disappears when the resulting finish event arrives.
			case EClickType.ePurchaseClose:
				Close();
                break;
			case EClickType.eChooseAli:
				ChooseAli();
				break;
			case EClickType.eChooseWx:
				ChooseWx();
				break;
			case EClickType.eClosePayAlert:
				Alert(false, string.Empty);
				break;
			default:
				break;
        }
    }

	void Update()
	{
		if (mPreState == mState) return ;
		mPreState = mState;
		switch (mState)
		{
			case EPayUIState.eNone:
				break;
			case EPayUIState.eLoading:
				rootLoading.SetActive(true);
				rootAgeVerify.SetActive(false);
				rootPurchase.SetActive(false);
				CheckAgeVerify();
				break;
			case EPayUIState.eAgeVerify:
				rootLoading.SetActive(false);
				rootAgeVerify.SetActive(true);
				rootPurchase.SetActive(false);
				break;
			case EPayUIState.eListPayMethod:
				rootLoading.SetActive(false);
				rootAgeVerify.SetActive(false);
				rootPurchase.SetActive(true);
				// mProductData is null when the product was not in XYPay's cached list.
				textPrice.text = mProductData.localizedPriceString;
				textName.text = mProductData.localizedTitle;
				break;
			case EPayUIState.eWaitPurchaseFinish:
				break;
			case EPayUIState.eFinish:
				Release();
				break;
			default:
				break;
		}
	}

	void SetState(EPayUIState state)
	{
		this.mState = state;
	}

	bool CheckInput(params InputField[] fields)
	{
		// Returns false when no fields are given, a field is null, or any text is empty;
		// whitespace counts as content.
		if (null == fields || 0 >= fields.Length)
        {
            return false;
        }
        for (int i = 0, iMax = fields.Length; i < iMax; i++)
        {
            if (null == fields[i] || string.IsNullOrEmpty(fields[i].text))
            {
                return false;
            }
        }
        return true;
    }

	/// <summary>
	/// Any ending (success, failure or cancel) closes the dialog; the destroy happens in Update on
	/// the next frame.
	/// </summary>
	private bool OnPayFinish(MEventArgs payArgs)
	{
		Debug.Log("XYPayUIController OnPayFinish!");
		SetState(EPayUIState.eFinish);
		return false;
	}

	void Release()
	{
		MEventSystem.getInstance().unregister(XYPay.KEY_PAY_FINISH, OnPayFinish);
		GameObject.Destroy(gameObject);
	}

	void Close()
	{
		MEventSystem.getInstance().fire(XYPay.KEY_USER_CANCEL_PAY, null);
	}

	void CheckAgeVerify()
	{
		XYPay.GetInst().CheckAgeVerify((bool result, string garnorexId)=>
			{
				if (result) //年龄认证通过
				{
					PlayerPrefs.SetInt(garnorexId + "age_verify", 1);
					SetState(EPayUIState.eListPayMethod);
				}
				else	//未认证, 或是未成年
				{
					// Code 2 is cached for an account that is unverified or underage, so later
					// dialogs open straight on the form.
					PlayerPrefs.SetInt(garnorexId + "age_verify", 2);
					SetState(EPayUIState.eAgeVerify);
				}
			}
		);
	}

	void Alert(bool showAlert, string msg)
	{
		rootAlert.SetActive(showAlert);
		textAlert.text = msg;
	}

	void ChooseAli()
	{
		XYPay.GetInst().ChoosePayMethod(EPayMethod.eAli);
	}

	void ChooseWx()
	{
		XYPay.GetInst().ChoosePayMethod(EPayMethod.eWeixin);
	}
}
