/*
 * Drives an Android purchase through a web shop and a native payment library. InitUserInfo must
 * run first: it stores the account values sent with every request and unlocks StartPay.
 * RetrieveProducts caches the product list. StartPay opens the payment dialog and remembers the
 * product and callback. ChoosePayMethod then registers an order with the server and hands it to
 * the native Ali or Weixin call. Every ending (server error, native listener result or user-cancel
 * event) goes through PayFinish, which fires KEY_PAY_FINISH and invokes the stored callback.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using VelviVan;
using Random = System.Random;

namespace NorbeMex
{
    public class XYPay
    {
        /// <summary>
        /// MEventSystem keys. Start and finish are fired by this class. The cancel key is handled
        /// by OnUserCancel and is fired by the dialog's close buttons.
        /// </summary>
        public const string KEY_PAY_FINISH = "key_pay_finish";
        public const string KEY_PAY_START = "key_pay_start";
        public const string KEY_USER_CANCEL_PAY = "key_user_stop_pay";

        private static XYPay _inst;
        
        /// <summary>
        /// State of the purchase in progress, written by StartPay and ChoosePayMethod and read when
        /// the outcome arrives. A new purchase overwrites the previous one.
        /// </summary>
        private string mCurrentProductId;
        private string mCurrentOrderId;
        private OnPayFinish mCurrentOnPayFinish;
        private OnRegisterPurchaseFinish mCurrentRegisterPurchaseFinish;
        private Dictionary<string, object> mCurrentRegisterResult;
        
        /// <summary>
        /// Account values from InitUserInfo. They stay null until it runs, and mIsInitFinish
        /// records that it has run.
        /// </summary>
        private string mCurrentAsbId;
        private string mCurrentAsbToken;
        private string mCurrentPlatform;
        private string mCurrentDistributionCode;
        private bool mIsInitFinish;

        /// <summary>
        /// Static, so the cancel handler is registered only once even if InitUserInfo is called
        /// repeatedly.
        /// </summary>
        private static bool mRegisterUserEvent;
        /// <summary>
        /// Last non-empty list from RetrieveProducts. A failed or empty fetch keeps the previous
        /// list.
        /// </summary>
        private List<XYPayProductData> mListPayProduct;
        
        /// <summary>
        /// 支付宝支付 Flag
        /// </summary>
        public static int ALI_SDK_PAY_FLAG = 1;

        /// <summary>
        /// 合作身份者id，以2088开头的16位纯数字
        /// </summary>
        public static string ALI_PARTNER = "ALI_PARTNER_ID";

        /// <summary>
        /// 收款支付宝帐号 以2088开头由16位纯数字组成的字符串
        /// </summary>
        public static string ALI_SELLER = "ALI_SELLER_ID";

        /// <summary>
        /// 支付宝服务器主动通知商户服务器里指定的页面http路径
        /// </summary>
        public static string ALI_NOTIFY_URL = "http://notify.example:8000/game/aliOrderNotify";

        /// <summary>
        /// 静态工厂
        /// </summary>
        /// <returns></returns>
        public static XYPay GetInst()
        {
            // Creates the shared instance on the first call; later calls return that same object.
            if (_inst == null)
            {
                _inst = new XYPay();
            }
            return _inst;
        }
        /// <summary>
        /// Passed to the native library as its pay listener. The Java side invokes onError and
        /// onSuccesed by name, so these method names must match that interface.
        /// </summary>
        public class XYPayListener : AndroidJavaProxy
        {
            private XYPay payHolder;
            public XYPayListener(XYPay _payHolder)
                : base("com.norvelin.norvelinauthpaysdk.utils.NorvelinAuthPayUtils$NorvelinPayListener")
            {
                payHolder = _payHolder;
            }

            //支付失败, ("USER_CANCEL") 代表用户取消
            public void onError(string sError)
            {
                // A USER_CANCEL error is reported as a cancel rather than a failure; both cases
                // pass the raw string on as the message.
                if (sError.Equals("USER_CANCEL"))
                {
                    payHolder.PayFinish(false, sError, EXYPayFinishReason.eUserCancel);
                }
                else
                {
                    payHolder.PayFinish(false, sError, EXYPayFinishReason.eError);
                }
            }

            //支付成功
            public void onSuccesed(string sResult)
            {
                payHolder.PayFinish(true, sResult, EXYPayFinishReason.eSucceed);
            }
        }

        public void InitUserInfo(string asbId, string asbToken, string platformCode, string distributionCode)
        {
            mCurrentAsbId = asbId;
            mCurrentAsbToken = asbToken;
            mCurrentPlatform = platformCode;
            mCurrentDistributionCode = distributionCode;
            mIsInitFinish = true;
            if (!mRegisterUserEvent)
            {
                // Binds OnUserCancel of this instance, which in practice is the one returned by
                // GetInst.
                MEventSystem.getInstance().register(KEY_USER_CANCEL_PAY, OnUserCancel);
                mRegisterUserEvent = true;
            }
        }

        public void RetrieveProducts(OnRetrieveProductFinish onFinish)
        {
            // Expects a JSON reply with errorCode and result, where result is a list of product
            // objects carrying the fields read below.
            string url = Briletro.GlobalData.gameConfigData.GetWebShopURL() + "/utility/coin_list/";
            Dictionary<string, object> paramDic = GetUserBaseParamDic();
            XYRequest.CreateWithUserInfo(url, paramDic, (bool result, string content) => {
                bool success = false;
                List<XYPayProductData> listProduct = null;
                if (result)
                {
                    Dictionary<string, object> contentDic = (Dictionary<string, object>)Json.Deserialize(content);
                    object errObj = null;
                    if (contentDic.TryGetValue("errorCode", out errObj))
                    {
                        // success depends only on errorCode being 0, but products are parsed
                        // whenever errorCode is present, even when it is non-zero. Each field is
                        // read by indexer, so every product must carry all of them.
                        success = int.Parse("" + errObj) == 0;
                        List<object> productsList = contentDic["result"] as List<object>;
                        listProduct = new List<XYPayProductData>();
                        XYPayProductData _product = null;
                        Dictionary<string, object> productDic = null;
                        for (int i = 0, iMax = productsList.Count; i < iMax; i++)
                        {
                            productDic = productsList[i] as Dictionary<string, object>;
                            _product = new XYPayProductData();
                            _product.localizedPriceString = productDic["localizedPriceString"] + "";
                            _product.localizedTitle = productDic["localizedTitle"] + "";
                            _product.localizedDescription = productDic["localizedDescription"] + "";
                            _product.isoCurrencyCode = productDic["isoCurrencyCode"] + "";
                            _product.localizedPrice = Single.Parse("" + productDic["localizedPrice"]);
                            // productType is unboxed straight to int, while the other numbers are
                            // converted through a string.
                            _product.productType = (XYPayProductType)(int)productDic["productType"];
                            _product.productId = productDic["productId"] + "";
                            listProduct.Add(_product);
                        }
                    }
                }
                // Only a non-empty list replaces the cache, and the callback always receives the
                // cache. After a failure it can therefore get an earlier list together with
                // success false.
                if (null != listProduct && 0 < listProduct.Count)
                {
                    mListPayProduct = listProduct;
                }
                if (null != onFinish)
                {
                    onFinish(success, mListPayProduct);
                }
            }, VelviVanMono.GetInst());
        }

        /// <summary>
        /// 提交年龄验证信息
        /// </summary>
        public bool SubmitAgeVerify(string name, string id, RequestCallBack callBack)
        {
            // Sends the name and ID card number with the account values. The method returns true
            // at once; the real outcome arrives later through callBack.
            string url = Briletro.GlobalData.gameConfigData.GetWebShopURL() + "/utility/regist_age_verification_code/";
            Dictionary<string, object> paramDic = GetUserBaseParamDic();
            paramDic.Add("name", name);
            paramDic.Add("idcard", id);
            XYRequest.CreateWithUserInfo(url, paramDic, (bool succeed, string content) => {
                // If the reply parses but has no message, TryGetValue resets msgObj to null, which
                // later prints as an empty string.
                object msgObj = string.Empty;
                object contentDic = Json.Deserialize(content);
                if (contentDic != null)
                {
                    Dictionary<string, object> dic = (Dictionary<string, object>)contentDic;
                    dic.TryGetValue("message", out msgObj);
                    if (succeed)
                    {
                        object resultObj = null;
                        if (dic.TryGetValue("result", out resultObj))
                        {
                            if (callBack != null)
                            {
                                // A result of zero or more counts as verified and passes back the
                                // account id rather than a message. A negative result yields a
                                // fixed failure text.
                                if (int.Parse("" + resultObj) >= 0)
                                {
                                    callBack(true, mCurrentAsbId);
                                }
                                else
                                {
                                    callBack(false, "认证未通过, 请确认信息正确");
                                }
                            }
                            return;
                        }
                    }
                }
                // Reached on transport failure, content that deserializes to null, or a reply
                // without result. The server's not-set-idcard message is replaced with a prompt to
                // check the number.
                if (callBack != null)
                {
                    if (msgObj != null && msgObj.ToString().Equals("not set idcard"))
                    {
                        msgObj = "请确认身份证号码正确";
                    }
                    callBack(false, "" + msgObj);
                }
            }, VelviVanMono.GetInst());
            return true;
        }

        /// <summary>
        /// XYPay API 必须参数, 包含玩家ID, 账号TOKEN. 各个平台获取方式不同
        /// </summary>
        private Dictionary<string, object> GetUserBaseParamDic()
        {
            // Builds a fresh dictionary on every call, so callers can add their own keys without
            // affecting other requests.
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            paramDic.Add("garnorex_id", mCurrentAsbId);
            paramDic.Add("garnorex_token", mCurrentAsbToken);
            paramDic.Add("platform_code", mCurrentPlatform);
            paramDic.Add("distribution_code", mCurrentDistributionCode);
            return paramDic;
        }

        public void CheckAgeVerify(RequestCallBack callBack)
        {
            string url = Briletro.GlobalData.gameConfigData.GetWebShopURL() + "/utility/get_age_verification_code/";
            Dictionary<string, object> paramDic = GetUserBaseParamDic();
            XYRequest.CreateWithUserInfo(url, paramDic, (bool succeed, string content) =>
            {
                // Verified only when age_verification_code parses to 0. Any other outcome reports
                // false. Either way the string passed back is the account id.
                if (succeed)
                {
                    Dictionary<string, object> respDic = (Dictionary<string, object>)Json.Deserialize(content);
                    object ageCode = null;
                    if (respDic.TryGetValue("age_verification_code", out ageCode))
                    {
                        if (callBack != null)
                        {
                            callBack(int.Parse("" + ageCode) == 0, mCurrentAsbId);
                        }
                        return;
                    }
                }
                if (callBack != null)
                {
                    callBack(false, mCurrentAsbId);
                }
            }, VelviVanMono.GetInst());
        }

        public XYPayProductData GetXYPayProductDataById(string productId)
        {
            // Linear search of the cached list by exact id. Returns null for an empty id, before
            // any successful fetch, or when nothing matches.
            if (string.IsNullOrEmpty(productId) || null == mListPayProduct)
            {
                return null;
            }
            for (int i = 0, iMax = mListPayProduct.Count; i < iMax; i++)
            {
                if (mListPayProduct[i].productId == productId)
                {
                    return mListPayProduct[i];
                }
            }
            return null;
        }

        public bool StartPay(string productId, OnPayFinish onPayFinish, Camera uiCamera)
        {
            // Refused until InitUserInfo has run; otherwise the requests would carry null
            // credentials.
            if (!mIsInitFinish)
            {
                Debug.LogError("StartPay Error! need init first!");
                return false;
            }
            // Only opens the dialog and records the product and callback. No order exists until
            // the user picks a method, which calls ChoosePayMethod. The dialog looks the product
            // up in the cached list, so RetrieveProducts must have loaded it.
            XYPayUIController.StartXYPayUI(uiCamera, productId, mCurrentAsbId);
            mCurrentProductId = productId;
            mCurrentOnPayFinish = onPayFinish;
            return true;
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        /// <param name="method"></param>
        public bool ChoosePayMethod(EPayMethod method)
        {
            // The server expects the product type code with this fixed prefix removed. Ids without
            // the prefix pass through unchanged.
            string onetime_payment_type_code = mCurrentProductId;
            if (onetime_payment_type_code.StartsWith("com.garnorex.alchemiastory_"))
            {
                onetime_payment_type_code = onetime_payment_type_code.Replace("com.garnorex.alchemiastory_", string.Empty);
            }
            string url = Briletro.GlobalData.gameConfigData.GetWebShopURL() + "/China_register/register_purchase";
            // The same four account values that GetUserBaseParamDic builds, plus productTypeCode.
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            paramDic.Add("garnorex_id", mCurrentAsbId);
            paramDic.Add("garnorex_token", mCurrentAsbToken);
            paramDic.Add("platform_code", mCurrentPlatform);
            paramDic.Add("distribution_code", mCurrentDistributionCode);
            paramDic.Add("productTypeCode", onetime_payment_type_code);
            XYRequest.CreateWithUserInfo(url, paramDic, (bool result, string content) =>
            {
                // Transport failure, empty content or unparsable content end the purchase as an
                // error through PayFinish.
                if (!result || string.IsNullOrEmpty(content))
                {
                    PayFinish(false, "register purchase error![" + content + "]", EXYPayFinishReason.eError);
                    return;
                }
                object contentDic = Json.Deserialize(content);
                if (contentDic == null)
                {
                    PayFinish(false, "register purchase error![" + content + "]", EXYPayFinishReason.eError);
                    return;
                }
                Dictionary<string, object> dic = (Dictionary<string, object>)contentDic;
                mCurrentRegisterResult = dic;
                object resultObj = null;
                // A reply without result, or with a false result, returns without calling
                // PayFinish. order_id is read before the result is checked, so any reply carrying
                // result must include it.
                if (dic.TryGetValue("result", out resultObj))
                {
                    bool regRes = bool.Parse("" + resultObj);
                    mCurrentOrderId = mCurrentRegisterResult["order_id"] + "";
                    if (regRes)
                    {
                        string price = mCurrentRegisterResult["price_total"] + "";
                        if (price.LastIndexOf(".") >= 0)
                        {
                            // Keeps at most two decimals of price_total: 12.345 becomes 12.34, 6.5
                            // stays 6.5, and 30 has no dot so it stays 30.
                            price = price.Substring(0, Math.Min(price.Length, price.LastIndexOf(".") + 3));
                        }
                        // Updates the cached product record in place with the coin amount and the
                        // chosen method. The product must exist in the list fetched by
                        // RetrieveProducts.
                        XYPayProductData data = GetXYPayProductDataById(mCurrentProductId);
                        data.virtualProductAmount = mCurrentRegisterResult["coins"] + "";
                        data.payMethod = method;

                        // KEY_PAY_START fires before the native call is made.
                        OnPayStart(mCurrentOrderId, mCurrentProductId);
                        if (method == EPayMethod.eAli)
                        {
                            // The native call receives the server's onetime_payment_type_code
                            // rather than the local id, plus a description built from the product
                            // id.
                            AliPurchaseNative(mCurrentOrderId, mCurrentRegisterResult["onetime_payment_type_code"] + "", "desc:" + mCurrentProductId, price);
                        }
                        else if (method == EPayMethod.eWeixin)
                        {
                            WeixinPurchaseNative(mCurrentOrderId, mCurrentRegisterResult["onetime_payment_type_code"] + "", "desc:" + mCurrentProductId, price);
                        }
                    }
                }
            }, VelviVanMono.GetInst());
            return true;
        }

        /// <summary>
        /// Ends the current purchase as a user cancel with an empty message, whatever stage it has
        /// reached.
        /// </summary>
        public bool OnUserCancel(MEventArgs args)
        {
            //支付完成回调
            PayFinish(false, string.Empty, EXYPayFinishReason.eUserCancel);
            return false;
        }

        public void OnPayStart(string orderId, string productId)
        {
            // A start event: isFinish is false, and no resultMessage or finishReason is set.
            PayEventArgs e = new PayEventArgs();
            e.productId = productId;
            e.isFinish = false;
            e.isSucceed = false;
            e.orderId = orderId;
            MEventSystem.getInstance().fire(KEY_PAY_START, e);
        }

        public void PayFinish(bool succeed, string msg, EXYPayFinishReason reason)
        {
            // Reports the outcome for the remembered product and order. The event fires before the
            // direct callback, and the callback is never cleared, so a second finish for the same
            // purchase reaches it again.
            PayEventArgs e = new PayEventArgs();
            e.productId = mCurrentProductId;
            e.isFinish = true;
            e.isSucceed = succeed;
            e.resultMessage = msg;
            e.orderId = mCurrentOrderId;
            e.finishReason = reason;
            //支付完成回调
            MEventSystem.getInstance().fire(KEY_PAY_FINISH, e);
            if (mCurrentOnPayFinish != null)
            {
                mCurrentOnPayFinish(e);
            }
        }
        /// <summary>
        /// Each call sets up the native SDK with the current activity, installs a new listener
        /// bound to the shared XYPay, then starts the payment. The using blocks release the Java
        /// references once the calls return; the payment's outcome arrives later through the
        /// listener.
        /// </summary>
        public void AliPurchaseNative(string orderid, string productid, string productdesc, string price)
        {
            using (AndroidJavaClass xysdk = new AndroidJavaClass("com.norvelin.norvelinauthpaysdk.NorvelinAuthPaySdk"))
            {
                using (AndroidJavaClass xyUtils = new AndroidJavaClass("com.norvelin.norvelinauthpaysdk.utils.NorvelinAuthPayUtils"))
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    xysdk.CallStatic("onCreate",  new object[]{jo,"PAY_SDK_APP_ID","WX_APP_ID",true});
                    xyUtils.CallStatic("setNorvelinPayListener", new object[] { new XYPayListener(XYPay.GetInst()) });
                    xyUtils.CallStatic("setNorvelinId", "0");
                    xyUtils.CallStatic("AliPay", new object[] { jo, orderid, productid, productdesc, price });
                }
            }
        }

        /// <summary>
        /// Same sequence as AliPurchaseNative, ending in the WxPay call instead.
        /// </summary>
        public void WeixinPurchaseNative(string orderid, string productid, string productdesc, string price)
        {
            using (AndroidJavaClass xysdk = new AndroidJavaClass("com.norvelin.norvelinauthpaysdk.NorvelinAuthPaySdk"))
            {
                using (AndroidJavaClass xyUtils = new AndroidJavaClass("com.norvelin.norvelinauthpaysdk.utils.NorvelinAuthPayUtils"))
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    xysdk.CallStatic("onCreate", new object[] { jo, "PAY_SDK_APP_ID", "WX_APP_ID", true });
                    xyUtils.CallStatic("setNorvelinPayListener", new object[] { new XYPayListener(XYPay.GetInst()) });
                    xyUtils.CallStatic("setNorvelinId", "0");
                    xyUtils.CallStatic("WxPay", new object[] { jo, orderid, productid, productdesc, price });
                }
            }
        }
	}
}
