/*
 * Click ids grouped by UI, with each group closed by a Max marker (20, 40, 50).
 */
#region Java->C#

public enum EClickType
{
	eNone = 0,

	//LoginUI
	eBack,
	eOK,
	eResetPW,
	eGoRegister,
	eGetCode,
	eForgetPW,
	eChooseWeixin,
	eChooseXiaoyou,
	eCloseAlert,
	eOpenUserLicense,
	eCloseUserLicense,
    eAgreeAgeConfirm,
    eAgreeAgeCancel,

	/// <summary>
	/// Members after this continue from 20: eSubmitNameID is 21 and eAgeClose is 22.
	/// </summary>
	eLoginUIMax = 20,

	//MsgUI
	eSubmitNameID,

	//AgeConfirmUI
	eAgeClose,

    //PurchaseUI
    ePurchaseClose,
    eChooseAli,
    eChooseWx,
    eClosePayAlert,

	ePayUIMax = 40,

    //HackDetectUI
    eCloseHackDetected,

	eHackDetectedMax = 50

};
#endregion
