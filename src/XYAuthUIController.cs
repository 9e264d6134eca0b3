/*
 * Drives a full-screen login panel where the user signs in either through WeChat via ShareSDK or
 * with a phone number, password and optional SMS code handled by XYAuth. StartXYAuthUI
 * instantiates the prefab, and Awake registers MEventSystem handlers for XYAuth results and opens
 * the choose-type screen. Every screen change goes through SetState, which toggles panels, picks
 * what the OK button runs and may chain straight into another state. Clicks arrive through
 * ClickBtn, XYAuth replies arrive as events, and Update runs one pending delayed callback plus the
 * code cooldown. Both success paths end in Finish, which unregisters, reports success and destroys
 * the panel.
 */
using System;
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;
using QuasaVan;
//微信只要拿回来unionID就算成功
//客户端点击弹出验证码界面，点击注册调用注册接口 参数分别为账号口令以及验证码，收到手机回传token
//客户端点击登录按钮，调用登录接口参数为账号密码验证码，收到手机回传token
public class XYAuthUIController : ClickableUIController
{
	public InputField inputPhoneNumber;
	public InputField inputCode;
	public InputField inputPW;
	public Text txtAlert;
	public Toggle toggleAutoLogin;

	public GameObject getCodeRoot;
	public GameObject btnGetCode;

	public GameObject btnOK;

	public GameObject btnResetPW;
	public GameObject btnGoRegister;
	public GameObject btnBack;

	public GameObject btnChooseWeixin;
	public GameObject btnChooseNorvelin;

	public GameObject ChooseRoot;
	public GameObject XYLoginRoot;
	public GameObject waitingRoot;
	public GameObject normalRoot;
	public GameObject alertRoot;
	public GameObject userLicenseRoot;
  public GameObject imgOthersSpace;
	public GameObject rootAgreeAgeLimit;

	public Text txtAlertPhoneNumber;
	public Text txtAlertTips;
	public Text txtDebug;
	public Text txtBtnOk;
	public Text txtGetCode;

	public Toggle toggleAcceptUserLicense;
	/// <summary>
	/// Action run by a valid OK click; each form state in SetState assigns its own handler, so the
	/// same button registers, logs in, resets the password or cancels.
	/// </summary>
	delegate void OnClickOK();
	OnClickOK _clickOk;

	/// <summary>
	/// Invoked with true when the age-limit panel is confirmed in ClickBtn; nothing is called when
	/// it is left null.
	/// </summary>
	public OnCheckAgreeAgeFinish mCheckAgreeAgeCallback;

	public enum ELoginType {
		eNone,

		eWeixin,
		eNorvelinPhone,

	}

	/// <summary>
	/// Set when the WeChat or phone flow is entered; in the code shown it is only read by the log
	/// line in Finish.
	/// </summary>
	ELoginType mCurrentLoginType;

	public delegate void OnAuthFinish(bool success);
	OnAuthFinish _onAuthFinish;

	/// <summary>
	/// Loads the "XYAuthUI" prefab from Resources and instantiates it; Awake, and therefore Init
	/// with its event registrations and the choose-type screen, runs during Instantiate, before the
	/// callback is attached here.
	/// </summary>
	public static void StartXYAuthUI( Camera uiCamera, OnAuthFinish onAuthFinish)
	{
		UnityEngine.Object prefab = Resources.Load("XYAuthUI");
		GameObject obj = (GameObject)MonoBehaviour.Instantiate(prefab) as GameObject;
		XYAuthUIController ctrl = obj.GetComponent<XYAuthUIController>();
		Canvas canvas = obj.GetComponent<Canvas>();
		canvas.worldCamera = uiCamera;
		ctrl.SetAuthFinishCallBack(onAuthFinish);

		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
 
        // Clears XYAuth's state so a new panel starts without results from an earlier attempt.
        XYAuth.GetInst().Clear();     
	}
	
	/// <summary>
	/// Length in seconds of the cooldown after a verification code was sent successfully.
	/// </summary>
	float getCodeInterval = 60f;
	bool isInGetCodeInterval;
	float getCodeIntervalStartTime;

	public void SetAuthFinishCallBack(OnAuthFinish onAuthFinish)
	{
		_onAuthFinish = onAuthFinish;
	}

	/// <summary>
	/// Registration happens in Awake so the handlers exist before any XYAuth event can be raised
	/// for this panel.
	/// </summary>
	void Awake() {
		Init();
	}

	/// <summary>
	/// Zero anchors-to-one with zero size delta stretches the panel to fill its parent exactly.
	/// </summary>
	void Start () {
		RectTransform trans = GetComponent<RectTransform>();
		trans.anchorMin = Vector2.zero;
		trans.anchorMax= Vector2.one;
		trans.sizeDelta = Vector2.zero;
		toggleAcceptUserLicense.onValueChanged.AddListener(OnToggleAccept);
		inputPhoneNumber.onEndEdit.AddListener(OnPhoneNumberEndEdit);

	}



	/// <summary>
	/// Runs the single pending delayed callback once its time is reached, then drives the get-code
	/// button's countdown.
	/// </summary>
	void Update()
	{
		if(_delayCallback != null)
		{
			// Example: StartDelay at Time.time 10 with delay 3 fires on the first frame whose
			// Time.time is at least 13; the field is cleared afterwards so it runs only once.
			if(_startTime + _delayInterval <= Time.time)
			{
				_delayCallback();
				_delayCallback = null;
			}
		}

		if (isInGetCodeInterval)
		{

			// Example: 15.4 s after the cooldown starts, 60 + start - now leaves 44.6 s, shown as
			// "44s"; once the 60 s pass the button is re-enabled.
			if ((getCodeIntervalStartTime + getCodeInterval)  >  Time.time)
			{				
				UpdateGetCodeCoolDown ((getCodeIntervalStartTime + getCodeInterval) - Time.time);
			}
			else
			{								
				EnableGetCodeButton ();
			}
		}
	}

	delegate void DelayCallback();
	DelayCallback _delayCallback;
	float _startTime;
	float _delayInterval;
	/// <summary>
	/// Holds only one pending callback: a second call replaces the first, and ClearDelay cancels
	/// it.
	/// </summary>
	void StartDelay(DelayCallback callback, float delay)
	{
		_startTime = Time.time;
		_delayInterval = delay;
		_delayCallback = callback;
	}

	private void EnableGetCodeButton()
	{
		btnGetCode.GetComponent<ClickableItem> ().SetInteractable (true);
		txtGetCode.text = "获取";
	}

	/// <summary>
	/// Floors the remaining seconds, so 0.9 s left is shown as "0s".
	/// </summary>
	private void UpdateGetCodeCoolDown(float time)
	{
		txtGetCode.text = (Mathf.Floor(time)).ToString() + "s";
	}

	/// <summary>
	/// Locks the button and stamps the start time that Update counts down from.
	/// </summary>
	private void DisableGetCodeButton()
	{	
		btnGetCode.GetComponent<ClickableItem> ().SetInteractable (false);
		isInGetCodeInterval = true;
		getCodeIntervalStartTime = Time.time;
	}
		
	private void ClearDelay()
	{
		_delayCallback = null;
	}

	/// <summary>
	/// Returns false for a missing field or empty text; with needInt the text must also parse as a
	/// long, so letters, a leading "+" or a value beyond the long range fail and are logged.
	/// </summary>
	private bool CheckInput(InputField inputField, bool needInt)
	{
		if(null == inputField || string.IsNullOrEmpty(inputField.text))
		{
			return false;
		}

		if(needInt) 
		{
			try
			{
			// The parsed value is discarded; only whether parsing throws matters.
			long precode = long.Parse(inputField.text);
			}
			catch(Exception e)
			{
				Debug.LogError(e.Message);
				Debug.LogError(e.StackTrace);
				return false;
			}
		}

		return true;

	}

	public delegate void OnCheckAgreeAgeFinish(bool confirm);
	/// <summary>
	/// In the code shown the check completes at once with confirmation, so both choose buttons
	/// proceed straight to their flow.
	/// </summary>
	void CheckIsAgreeAge(OnCheckAgreeAgeFinish checkFinish)
	{
		checkFinish (true);
	}

	/// <summary>
	/// Answer to the check started in OnPhoneNumberEndEdit: success shows the form with the SMS
	/// code field, failure the form without it.
	/// </summary>
	bool OnCheckIsNeedVerify(MEventArgs args)
	{
		XYAuth.XYAuthEventArgs a = (XYAuth.XYAuthEventArgs) args;
		if (a.isSucceed)
		{
			SetState(EUIState.eXYLogin);
		}
		else 
		{
			SetState(EUIState.eXYLoginWithoutCode);
		}
		return false;

	}
	
	/// <summary>
	/// The event names registered here must match those in Release exactly, or a handler would stay
	/// registered after the panel is destroyed.
	/// </summary>
	private void Init()
	{

		MEventSystem.getInstance().register("auth_requeset_start",OnStartRequest);

		MEventSystem.getInstance().register("login_end",OnLoginEnd);
		MEventSystem.getInstance().register("getcode_end",OnGetCodeEnd);
		MEventSystem.getInstance().register("reset_pw_end",OnResetPWEnd);
		MEventSystem.getInstance().register("register_end",OnRegisterEnd);
		MEventSystem.getInstance().register("check_is_need_verify",OnCheckIsNeedVerify);

		alertRoot.SetActive (false);
		SetState (EUIState.eChooseType);

	}

	/// <summary>
	/// ShareSDK result for the WeChat user-info request; only a non-empty "unionid" counts as
	/// success, and every failure, error or cancel shows an alert and returns to the choose-type
	/// screen.
	/// </summary>
	private void OnSSDKAuthCallBack(int reqID, ResponseState state, PlatformType type, Hashtable data)
	{
		print ("OnSSDKAuthCallBack authorize!");

		if (state == ResponseState.Success)
		{
			// Concatenating with empty strings turns the table value into a string, so a null
			// entry becomes empty and falls to the error branch.
			if ((data.ContainsKey("unionid")) && (!string.IsNullOrEmpty("" + data["unionid"] + "")))
			{
				XYAuth.GetInst().OnSSDKAuthSucceed(""+data["unionid"] + "");

				SetState(EUIState.eThirdSDKSucceed);
			}
			else
			{
				Alert ("登录数据错误,请重试");
				SetState(EUIState.eChooseType);
			}
		}
		else if (state == ResponseState.Fail)
		{
			print("fail! error code = " + data["error_code"] +
			                "; error msg = " + data["error_msg"]);
			Alert ("登录失败,请重试");
			SetState(EUIState.eChooseType);
		}
		else if (state == ResponseState.Cancel)
		{
			print ("cancel !");
			Alert ("用户已取消登录");
			SetState(EUIState.eChooseType);
		}
	}

	/// <summary>
	/// Unregisters before invoking the callback and destroying the object, so no XYAuth event
	/// reaches the panel once it is gone.
	/// </summary>
	void Finish()
	{
		Debug.Log ("Get sdkuserid success:"+QuasaVan.XYAuth.GetInst ().GetSDKUserId ());
		Release ();

		if (_onAuthFinish != null) {
			_onAuthFinish (true);
		}
		GameObject.Destroy (gameObject);
		Debug.Log ("mCurrentLoginType:"+mCurrentLoginType);
	}

	/// <summary>
	/// Mirrors Init one for one; a new registration there needs its matching unregister here.
	/// </summary>
	void Release()
	{
		MEventSystem.getInstance().unregister("auth_requeset_start",OnStartRequest);
		
		MEventSystem.getInstance().unregister("login_end",OnLoginEnd);
		MEventSystem.getInstance().unregister("getcode_end",OnGetCodeEnd);
		MEventSystem.getInstance().unregister("reset_pw_end",OnResetPWEnd);
		MEventSystem.getInstance().unregister("register_end",OnRegisterEnd);
		MEventSystem.getInstance().unregister("check_is_need_verify",OnCheckIsNeedVerify);
	}

	public enum EUIState
	{
		eNone,
		eChooseType,
		eWeixinStart,
		eWeixinWait		,
		eWeixinReturn	,
		eWeixinUserInfo	,
		eXYStart,
		eXYRegister,
		eXYLogin,
		eXYResetPW	,

		eXYAutoLogin,
		eXYLoginWithoutCode,

		eWaitingLogin	,
		eXYBoot,
		eWaitingResult,
		eSDKUserIDSucceed,
		eShowUserLicense,
		eThirdSDKSucceed,

		eAgreeAgeLimit,

	}

	EUIState _state;
	/// <summary>
	/// State held before the most recent change; chained transitions record the intermediate state,
	/// for example eXYBoot, then eXYStart, then eXYLogin leaves eXYStart here.
	/// </summary>
	EUIState _lastState;
	
	/// <summary>
	/// Applies a screen state: shows and hides panels, sets the OK action and button text, and some
	/// states immediately call SetState again to route onward.
	/// </summary>
	void SetState(EUIState state)
	{
		// Re-entering the current state is ignored, so panel setup and side effects such as Finish
		// run at most once per change.
		if (_state == state) return;

		Debug.Log ("SetState:"+state);
		_lastState = _state;
		_state = state;
		txtDebug.text = _state.ToString ();

		switch (_state)
		{
		case EUIState.eNone:
			break;

		case EUIState.eChooseType:
			{
				ChooseRoot.SetActive(true);
				XYLoginRoot.SetActive(false);
				btnBack.SetActive(false);
				userLicenseRoot.SetActive (false);
			}
			
			break;
		case EUIState.eShowUserLicense:
			{
				ChooseRoot.SetActive(true);
				XYLoginRoot.SetActive(false);
				btnBack.SetActive(true);
				userLicenseRoot.SetActive (true);
			}
			break;
		case EUIState.eWeixinStart:
			{
				// eWeixinStart only records the login type and passes on to the waiting screen.
				mCurrentLoginType = ELoginType.eWeixin;

				SetState(EUIState.eWeixinWait);

			}
			break;
		case EUIState.eWeixinWait	:
			{
				ChooseRoot.SetActive(false);
				XYLoginRoot.SetActive(true);
		
				normalRoot.SetActive(false);
				waitingRoot.SetActive(true);



				btnResetPW.SetActive(false);
				btnGoRegister.SetActive(false);
				btnBack.SetActive (true);
				_clickOk = ClickCancelWeixinLogin;

				// The ShareSDK request starts after one second; cancelling within that second
				// clears the delay so the request is never made.
				StartDelay(()=>
			    {
					ShareSDK.GetInst().showUserHandler = new ShareSDK.EventHandler(OnSSDKAuthCallBack);
					ShareSDK.GetInst().GetUserInfo(PlatformType.WeChat);
				}, 1f);

                txtAlertTips.text = "登录中";
                txtAlertPhoneNumber.text = "微信认证";
				//取消登录
				txtBtnOk.text = "取消登录";

			}
			break;
		case EUIState.eWeixinReturn:
			break;
		case EUIState.eWeixinUserInfo:
			break;
		case EUIState.eXYBoot:
			{	                
				ChooseRoot.SetActive(false);
				XYLoginRoot.SetActive(true);
				waitingRoot.SetActive(false);
				normalRoot.SetActive(true);
				btnBack.SetActive (true);
				// Refills the form from the last successful login: the saved phone number and the
				// password stored by eSDKUserIDSucceed, passed through AESHelper.Decrypt when
				// present.
				string lastPhoneNUmber = PlayerPrefs.GetString ("phoneNumber", string.Empty);
				string encryptPWD = PlayerPrefs.GetString ("OWPDxsOsq3", string.Empty);
				string decryptPWD = string.Empty;
				if (!string.IsNullOrEmpty(encryptPWD)) {
					decryptPWD = VelviVan.AESHelper.Decrypt(encryptPWD);
                }
				inputPhoneNumber.text = lastPhoneNUmber;
				inputPW.text = decryptPWD;
				// With no saved number auto-login defaults on; otherwise it follows the per-number
				// "autoLogin" flag.
				toggleAutoLogin.isOn = string.IsNullOrEmpty(inputPhoneNumber.text)?true:PlayerPrefs.GetInt ("autoLogin" + inputPhoneNumber.text, 0) == 1;
				
				SetState(EUIState.eXYStart);
			}
			break;
		case EUIState.eXYStart:
			mCurrentLoginType = ELoginType.eNorvelinPhone;
			btnOK.SetActive (true);
			string phone = inputPhoneNumber.text;
			string pw = inputPW.text;
			// Routing example: saved phone, non-empty password and "hasLoginSucceed" set to 1 lead
			// to the waiting screen if that number's "autoLogin" is 1, otherwise to the code-free
			// login form; anything else shows the form with a code.
			if (!string.IsNullOrEmpty(phone) && !string.IsNullOrEmpty(pw)
			    && PlayerPrefs.GetInt("hasLoginSucceed" + phone, 0) == 1) //用户曾输过正确帐号密码并且登录成功过
			{
				if (PlayerPrefs.GetInt("autoLogin" + phone, 0) == 1)  //用户曾经开启了自动登录
				{
					SetState (EUIState.eWaitingLogin);
				}
				else //未开启自动登录
				{
					SetState (EUIState.eXYLoginWithoutCode);
				}
			}
			else  //未输过正确帐号密码,或未成功登录过
			{
				SetState(EUIState.eXYLogin);
			}

			break;
		case EUIState.eXYRegister:
			normalRoot.SetActive (true);
			
			waitingRoot.SetActive (false);

			_clickOk = ClickRegisterOK;
			getCodeRoot.SetActive(true);
			btnResetPW.SetActive (false);
			imgOthersSpace.SetActive(false);
			btnGoRegister.SetActive (false);
			toggleAutoLogin.gameObject.SetActive(true);
			txtBtnOk.text = "用户注册";
			break;
		// Form asking for phone, password and SMS code, with links to reset the password and to
		// register.
		case EUIState.eXYLogin:

			normalRoot.SetActive (true);

			waitingRoot.SetActive (false);

			btnResetPW.SetActive (true);
			getCodeRoot.SetActive(true);
			imgOthersSpace.SetActive(true);
			btnGoRegister.SetActive (true);
			_clickOk = ClickLoginOKWithCode;
			//showAutoLogin
			toggleAutoLogin.gameObject.SetActive(true);
			//用户登录
			txtBtnOk.text = "用户登录";


			break;
		case EUIState.eXYResetPW:

			normalRoot.SetActive (true);

			_clickOk = ClickResetOK;
			btnOK.SetActive (true);
			getCodeRoot.SetActive(true);
			btnResetPW.SetActive (false);
			imgOthersSpace.SetActive(false);
			btnGoRegister.SetActive (false);
			//dontShowAutoLogin
			toggleAutoLogin.gameObject.SetActive(false);
			//确认修改
			txtBtnOk.text = "确认修改";

			break;
		// Reached three seconds after eWaitingLogin; if the refilled phone or password fails
		// validation the full login form is shown instead of logging in.
		case EUIState.eXYAutoLogin:
			//帐号或密码任何一个有误，均弹出
			if(!CheckInput(inputPhoneNumber, true) || !CheckInput(inputPW, false))
			{
                SetState(EUIState.eXYLogin);
            } 
			else //输入验证无问题，则直接登录
			{
                //获取sdkuserid
                AutoLogin();
			}

			break;
		// Same login form but without the code row; used after a previous success or when XYAuth
		// reports no code is needed.
		case EUIState.eXYLoginWithoutCode:
			normalRoot.SetActive (true);

			btnOK.SetActive (true);

			waitingRoot.SetActive (false);
			btnResetPW.SetActive (true);
			imgOthersSpace.SetActive(true);
			btnGoRegister.SetActive (true);
			getCodeRoot.SetActive (false);
			_clickOk = ClickLoginOKWithoutCode;
			//showAutoLogin
			toggleAutoLogin.gameObject.SetActive(true);
			//用户登录
			txtBtnOk.text = "用户登录";
			break;
		// The automatic login fires after three seconds unless the user cancels, which clears the
		// delay and opens the form.
		case EUIState.eWaitingLogin	:
			normalRoot.SetActive (false);
			
			waitingRoot.SetActive (true);
			
			
			
			btnResetPW.SetActive (false);
			imgOthersSpace.SetActive(false);
			btnGoRegister.SetActive (false);
			_clickOk = ClickCancelAutoLogin;
			StartDelay (()=>
			{
				SetState(EUIState.eXYAutoLogin);
			}, 3f);
			
			txtAlertTips.text = "登录中";
			txtAlertPhoneNumber.text = inputPhoneNumber.text;
			break;
		// Shown for any XYAuth request other than sending a code or checking the number; the
		// matching "_end" event leaves this state.
		case EUIState.eWaitingResult:
			waitingRoot.SetActive (true);
			normalRoot.SetActive (false);
			btnOK.SetActive (false);
			txtAlertTips.text = "登录中";
			txtAlertPhoneNumber.text = inputPhoneNumber.text;
			break;
		// Persists the per-number auto-login and success flags plus the last phone number and
		// password so the next eXYBoot can refill the form, then finishes.
		case EUIState.eSDKUserIDSucceed:
			txtAlertTips.text = "登录成功";
			if(toggleAutoLogin.isOn)
			{
				PlayerPrefs.SetInt("autoLogin" +inputPhoneNumber.text,1);	
			}
			else{
				PlayerPrefs.SetInt("autoLogin" +inputPhoneNumber.text,0);	
			}
			PlayerPrefs.SetInt("hasLoginSucceed"+inputPhoneNumber.text,1);
			PlayerPrefs.SetString("phoneNumber",inputPhoneNumber.text+string.Empty);
			PlayerPrefs.SetString("OWPDxsOsq3",VelviVan.AESHelper.Encrypt(inputPW.text));
			Finish();
			break;
		case EUIState.eThirdSDKSucceed:
			txtAlertTips.text = "登录成功";
			Finish();
			break;
		default:
			break;
		}

	}
	
	/// <summary>
	/// Back behaviour depends on the current state; states without a case here ignore back.
	/// </summary>
	void OnClickBack()
	{
		switch (_state)
		{
		case EUIState.eNone:
			break;
		case EUIState.eChooseType:
			break;
		case EUIState.eWeixinStart:
			break;
		case EUIState.eWeixinWait:
			ClickCancelWeixinLogin();
			break;
		case EUIState.eWeixinReturn:
			break;
		case EUIState.eWeixinUserInfo:
			break;
		case EUIState.eXYStart:
			break;
		case EUIState.eXYRegister:
			// Register starts from an empty number, so going back also clears it before showing
			// the login form.
			inputPhoneNumber.text = string.Empty;
			SetState(EUIState.eXYLogin);
			break;
		case EUIState.eXYLogin:
		case EUIState.eXYLoginWithoutCode:
			// Saves the auto-login choice for the typed number before leaving, so the next
			// eXYStart honours it.
			if (!string.IsNullOrEmpty (inputPhoneNumber.text))
			{							
				if (toggleAutoLogin.isOn)
				{
					PlayerPrefs.SetInt ("autoLogin" + inputPhoneNumber.text, 1);
				}
				else {
					PlayerPrefs.SetInt ("autoLogin" + inputPhoneNumber.text, 0);
				}
			}
			SetState(EUIState.eChooseType);
			break;
		case EUIState.eXYResetPW:
			// Returns to whichever login form opened password reset.
			SetState(_lastState);
			break;
		case EUIState.eXYAutoLogin:
			break;
		case EUIState.eWaitingLogin:
			ClickCancelAutoLogin();
			break;
		case EUIState.eSDKUserIDSucceed:
			break;
		case EUIState.eShowUserLicense:
			SetState(EUIState.eChooseType);
			break;
		default:
			break;
		}
	}
	
	void Alert(string msg)
	{
		txtAlert.text = msg;
		alertRoot.SetActive (true);
	}
	
	/// <summary>
	/// Asks XYAuth whether the typed number needs an SMS code; the reply comes back through
	/// "check_is_need_verify" and switches the form.
	/// </summary>
	void OnPhoneNumberEndEdit(string number)
	{
		// Both conditions must hold; in other states, or with an empty number, nothing is sent.
		if (_state == EUIState.eXYLogin || _state == EUIState.eXYLoginWithoutCode)
			if (!string.IsNullOrEmpty (number))
		{
			try
			{
				long i = long.Parse(number);
				XYAuth.GetInst().CheckNeedVerifyCode( i, null);
			}
			catch(Exception e)
			{
				Debug.Log ("OnPhoneNumberEndEdit"+e.Message+e.StackTrace);
				Alert("号码填写错误");
			}
		}
	}
	
	/// <summary>
	/// The two login-method buttons become usable only while the licence toggle is on, and only on
	/// the choose-type screen.
	/// </summary>
	void  OnToggleAccept(bool isAcceptLisence)
	{
		if (_state == EUIState.eChooseType)
		{
			if(isAcceptLisence)
			{
				btnChooseWeixin.GetComponent<ClickableItem>().SetInteractable(true);
				btnChooseNorvelin.GetComponent<ClickableItem>().SetInteractable(true);
			}
			else{
				btnChooseWeixin.GetComponent<ClickableItem>().SetInteractable(false);
				btnChooseNorvelin.GetComponent<ClickableItem>().SetInteractable(false);
			}
		}
	}

	/// <summary>
	/// Code sending and number checks run while the user is still filling in the form, so only
	/// other requests switch to the waiting screen.
	/// </summary>
	bool OnStartRequest(MEventArgs args)
	{
		XYAuth.XYAuthEventArgs a = (XYAuth.XYAuthEventArgs) args;
		if(a.msg != "sendVerifyCode" && a.msg != "checkMobile")
		{
		 SetState(EUIState.eWaitingResult);
		}
		return false;
	}

	/// <summary>
	/// Clearing "hasLoginSucceed" makes the following eXYStart fail its saved-login test, so the
	/// user lands on the login form with a code field.
	/// </summary>
	void OnRequestError(string msg)
	{
		Alert(msg);
		PlayerPrefs.SetInt("hasLoginSucceed"+inputPhoneNumber.text,0);
	    SetState(EUIState.eXYStart);

	}

	bool OnLoginEnd(MEventArgs args)
	{
		XYAuth.XYAuthEventArgs a = (XYAuth.XYAuthEventArgs) args;
		if (a.isSucceed)
		{
			SetState(EUIState.eSDKUserIDSucceed);
		}
		else{
			OnRequestError(a.msg);
		}
		return false;
	}

	/// <summary>
	/// On success the 60-second cooldown starts; on failure the button stays enabled and the
	/// message is shown.
	/// </summary>
	bool OnGetCodeEnd(MEventArgs args)
	{
		XYAuth.XYAuthEventArgs a = (XYAuth.XYAuthEventArgs) args;
		if (!a.isSucceed)
		{
			Alert(a.msg);
		}
		else 
		{
			//开始计时器
			DisableGetCodeButton();
		}
		return false;

    }
	
	/// <summary>
	/// After a successful reset the user signs in with the new password without a code.
	/// </summary>
	bool OnResetPWEnd(MEventArgs args)
	{
		XYAuth.XYAuthEventArgs a = (XYAuth.XYAuthEventArgs) args;
		if (a.isSucceed)
		{
			SetState(EUIState.eXYLoginWithoutCode);
		}
		else{
			OnRequestError(a.msg);
		}
		return false;

	}
	
	bool OnRegisterEnd(MEventArgs args)
	{
		XYAuth.XYAuthEventArgs a = (XYAuth.XYAuthEventArgs) args;
		if (a.isSucceed)
		{
			SetState(EUIState.eSDKUserIDSucceed);
		}
		else{
			OnRequestError(a.msg);
		}
		return false;
	}

	/// <summary>
	/// These OK actions parse the phone number without a guard; ClickBtn's OK branch and
	/// eXYAutoLogin check it parses as a long before they can be reached.
	/// </summary>
	private void ClickRegisterOK()
	{
		long phonenumber = long.Parse(inputPhoneNumber.text);
		string pw = inputPW.text;
		string code = inputCode.text;
		XYAuth.GetInst().RegisterAccount(phonenumber, pw, code, null);
	}

	private void ClickLoginOKWithCode()
	{
		long phonenumber = long.Parse(inputPhoneNumber.text);
		string pw = inputPW.text;
		string code = inputCode.text;
		XYAuth.GetInst().LoginTokenWithVerifyCode(phonenumber,pw,code, null);
    }

	private void ClickLoginOKWithoutCode()
	{
		long phonenumber = long.Parse(inputPhoneNumber.text);
		string pw = inputPW.text;
		XYAuth.GetInst().LoginToken(phonenumber, pw, null);
	}

	private void ClickResetOK()
	{
		long phonenumber = long.Parse(inputPhoneNumber.text);
		string pw = inputPW.text;
		string code = inputCode.text;
		XYAuth.GetInst().ModifyPWD(phonenumber,pw, code, null);
	}

	/// <summary>
	/// Clearing the delay stops the ShareSDK request if it has not been made yet.
	/// </summary>
	private void ClickCancelWeixinLogin()
	{
		SetState (EUIState.eChooseType);
		ClearDelay ();
	}

	private void ClickCancelAutoLogin()
	{
		// The state is switched first because OnPhoneNumberEndEdit acts only in the login states.
		SetState (EUIState.eXYLogin);
		OnPhoneNumberEndEdit (inputPhoneNumber.text);
		ClearDelay ();
	}

	/// <summary>
	/// Automatic login is the code-free login with the refilled phone number and password.
	/// </summary>
	private void AutoLogin()
	{
		ClickLoginOKWithoutCode ();
	}


	/// <summary>
	/// Entry point for every button on the panel; the click type selects the action.
	/// </summary>
	public override void ClickBtn(EClickType clickType)
	{
		switch (clickType) 
		{
			case EClickType.eNone:
			break;
			case EClickType.eBack:
			OnClickBack();
			break;
			case EClickType.eOK:
			{
				// While waiting for WeChat the OK button is labelled as cancel and behaves like
				// back.
				if(_state == EUIState.eWeixinWait)
				{
					OnClickBack();
			
				}
				else if (!CheckInput(inputPhoneNumber, true))
				{
					Alert("账号填写错误");
				}
				else if (!CheckInput(inputPW, false))
				{
					Alert("密码不能为空");
				}
				else if(_clickOk!=null)
				{
					_clickOk();
				}
			}
			break;
			case EClickType.eForgetPW:
			SetState(EUIState.eXYResetPW);
			break;
			case EClickType.eGoRegister:
			// Registration starts from an empty phone field.
			inputPhoneNumber.text = string.Empty;
			SetState(EUIState.eXYRegister);
			break;
			case EClickType.eGetCode:
				if(CheckInput(inputPhoneNumber, true))
				{
				QuasaVan.XYAuth.GetInst().SendVerifyCode (long.Parse(inputPhoneNumber.text), null);
				}else{
					Alert("账号填写错误");
				}
			break;
			case EClickType.eChooseWeixin:
				// Both choose buttons go through the age check and start their flow only when it
				// confirms.
				CheckIsAgreeAge (confirm=>
				{
					if(confirm)
					{
						SetState(EUIState.eWeixinStart);
					}
				}
			);
			break;
			case EClickType.eChooseXiaoyou:
				CheckIsAgreeAge (confirm=>
				{
					if(confirm)
					{
						SetState(EUIState.eXYBoot);
					}
				}
				);
			break;
			case EClickType.eCloseAlert:
				alertRoot.SetActive(false);
			break;
			// The licence opens only from the choose-type screen; back from it returns there.
			case EClickType.eOpenUserLicense:
			Debug.Log("EClickType openuserlicense");
			if(_state == EUIState.eChooseType)
			{
				SetState(EUIState.eShowUserLicense);
			}
			break;
			// Hides the licence panel without changing state, so _state stays eShowUserLicense.
			case EClickType.eCloseUserLicense:
			userLicenseRoot.SetActive(false);
			break;
		// Confirming the age limit hides its panel and forwards true to mCheckAgreeAgeCallback if
		// one is set.
		case EClickType.eAgreeAgeConfirm:
			rootAgreeAgeLimit.SetActive(false);
			if (mCheckAgreeAgeCallback != null)
			{
				mCheckAgreeAgeCallback(true);
			}
			break;
		case EClickType.eAgreeAgeCancel:
			rootAgreeAgeLimit.SetActive(false);
			break;
			default:
			break;
    	}
	}
}
