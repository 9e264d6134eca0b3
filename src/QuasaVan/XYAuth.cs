/*
 * Wraps a phone-number account service behind a singleton: each public request method builds a
 * parameter dictionary, hands it to PostHttpRequest with a lambda, and a private handler parses
 * the JSON reply. Every handler reports back twice, first through the caller's RequestCallBack and
 * then as an XYAuthEventArgs fired on MEventSystem under one of the Key constants. Successful
 * login or registration stores a prefixed user id in _sdkUserId, which GetSDKUserId returns until
 * Clear. Creating the singleton also installs a process-wide HTTPS certificate validation
 * callback.
 */
using UnityEngine;
using System;
using VelviVan;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

using System.Net.Security;
using MiniJSON;

namespace QuasaVan
{
    public class XYAuth
    {
        /// <summary>
        /// Event payload for every key this class fires; msg holds a user-facing error text, a user
        /// id, a URL or a tag depending on the key.
        /// </summary>
        public class XYAuthEventArgs : MEventArgs
        {
            public bool isSucceed;
            public string msg;

            public XYAuthEventArgs(bool _isSucceed, string _msg)
            {
                isSucceed = _isSucceed;
                msg = _msg;
            }
        }

        /// <summary>
        /// Event keys passed to MEventSystem; listeners must subscribe with these exact strings,
        /// including the existing spelling of KeyStartRequest's value.
        /// </summary>
        public const string KeyStartRequest = "auth_requeset_start";
        public const string KeyLoginEnd = "login_end";
        public const string KeyGetCodeEnd = "getcode_end";
        public const string KeyResetPWEnd = "reset_pw_end";
        public const string KeyRegisterEnd = "register_end";
        public const string KeyCheckIsNeedVerify = "check_is_need_verify";
        public const string KeyLoginEndTrack = "key_login_end_track";

        private static XYAuth _inst;
        private VelviVanMono _mono;

        /// <summary>
        /// Stays null until a login, registration or OnSSDKAuthSucceed sets it, and returns to null
        /// after Clear.
        /// </summary>
        private string _sdkUserId;
        /// <summary>
        /// Private, so the only instance comes from GetInst; assigning
        /// ServicePointManager.ServerCertificateValidationCallback here affects every HTTPS request
        /// made through the .NET networking stack in this process.
        /// </summary>
        private XYAuth()
        {
            if (null == _mono)
            {
                _mono = VelviVanMono.GetInst();

                //缺少这个HTTPS证书会出问题
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
            }
        }


        /// <summary>
        /// Lazily creates the single instance on first call, which is also when the certificate
        /// callback gets installed.
        /// </summary>
        public static XYAuth GetInst()
        {
            if (_inst == null)
            {
                _inst = new XYAuth();
            }
            return _inst;
        }

        /// <summary>
        /// Accepts a certificate with no policy errors, always rejects name mismatches and missing
        /// certificates, and otherwise tries to rebuild the chain with online revocation checks.
        /// </summary>
        public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            bool isOk = true;
            if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != SslPolicyErrors.None)
            {
                return false;
            }
            // Only chain errors reach this branch. If every chain status is
            // RevocationStatusUnknown, no rebuild happens and isOk stays true.
            if (sslPolicyErrors != SslPolicyErrors.None)
            {
                for (int i = 0; i < chain.ChainStatus.Length; i++)
                {
                    // For each other status the policy is reset and the chain rebuilt, with a
                    // one-minute URL retrieval timeout and unknown-revocation results ignored. A
                    // single failed rebuild makes the whole check fail.
                    if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                    {
                        chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                        chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                        chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreCertificateAuthorityRevocationUnknown | X509VerificationFlags.IgnoreEndRevocationUnknown | X509VerificationFlags.IgnoreRootRevocationUnknown;

                        bool chainIsValid = chain.Build((X509Certificate2)certificate);
                        if (!chainIsValid)
                        {
                            isOk = false;
                        }

                    }
                }

            }
            return isOk;
        }

        //获取渠道传过去的标识
        public string GetSDKUserId()
        {
            return _sdkUserId;
        }


        /// <summary>
        /// Logs the account out locally. GetSDKUserId returns null afterwards.
        /// </summary>
        public void Clear()
        {
            _sdkUserId = null;
        }

        //获取设备唯一的标识
        public string GetDeviceID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// Entry point for an externally completed login: stores the given string as the user id
        /// unchanged, then fires the login-end event and a tracking event carrying a fixed platform
        /// tag.
        /// </summary>
        public void OnSSDKAuthSucceed(string sdkString)
        {
            _sdkUserId = sdkString;
            SendMEvent(KeyLoginEnd, true, _sdkUserId);
            SendMEvent(KeyLoginEndTrack, true, "Weixin");
        }

        /// <summary>
        /// Maps numeric server error codes to Chinese user messages. Codes 101 through 114 map to
        /// the 14 entries in order: 101 gives the first, 105 gives the fifth. Any other number, or
        /// input that Convert.ToInt32 rejects, yields the default text.
        /// </summary>
        public string GetErrorMsg(object codeData)
        {
            string value = "数据错误0x00";
            try
            {
                int code = Convert.ToInt32(codeData);
                string[] arr = {"用户已存在", "手机号码已存在", "邮箱已存在",
            "解密失败", "用户名或密码不正确", "校验失败",
            "用户不存在", "服务器异常", "设备id不正确",
            "数据库异常", "JSON解析错误", "手机验证码错误" ,"手机验证码过期","密码修改成功"};

                // Worked example: code 112 gives idx 11, which is the twelfth entry. Code 100
                // gives idx -1 and falls through to the default.
                int idx = code - 101;
                if (0 <= idx && idx < arr.Length)
                {
                    value = arr[idx];
                }
            }catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            return value;
        }

        public void SendVerifyCode(long phone, RequestCallBack callback)
        {
            string url = "sendVerifyCode";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("mobilephone", phone);

            PostHttpRequest(url, dict, (bool result, string content) =>
            {
                OnVerifyCodeResponse(result, content, callback);
            });
        }

        /// <summary>
        /// Success means a parsed reply with no errcode. Known errcode strings are replaced with
        /// fixed Chinese messages, and any other errcode is passed through as its raw text.
        /// </summary>
        private void OnVerifyCodeResponse(bool result, string data, RequestCallBack callback)
        {
            object codeContent = string.Empty;
            bool isSucceed = false;
            if (result && data != null)
            {
                // This is a direct cast, unlike the as-casts in the other handlers, so a top-level
                // JSON value that is not an object throws here instead of being reported as a
                // failure.
                var jsonDict = (Dictionary<string, object>)Json.Deserialize(data);
                if (jsonDict != null)
                {
                    
                    
                    if (jsonDict.TryGetValue("errcode", out codeContent))
                    {
                        
                        //手机号码不正确，请重新输入
                        if (codeContent.ToString().Equals("isv.MOBILE_NUMBER_ILLEGAL"))
                        {
                            codeContent = "手机号码不正确，请重新输入!";
                        }
                        ////手机验证服务不可用
                        else if (codeContent.ToString().Equals("isv.OUT_OF_SERVICE"))
                        {
                            codeContent = "短信验证服务不可用，请稍后再试!";
                        }
                        ////流控限制
                        else if (codeContent.ToString().Equals("isv.BUSINESS_LIMIT_CONTROL"))
                        {
                            codeContent = "短信验证码超过每天10次的限制，请明天再试!";
                        }
                        ////分钟客户端请求的时间间隔小于60秒
                        else if (codeContent.ToString().Equals("109"))
                        {
                            codeContent = "验证码60秒内不能重复请求，请稍等";
                        }
                        ////禁用    非法使用
                        else if (codeContent.ToString().Equals("119"))
                        {
                            codeContent = "手机号码已禁用";
                        }
                    }
                    else
                    {
                        isSucceed = true;
                    }

                    
                    
                }
            }
            // On failure after a transport error, codeContent is still string.Empty, so both the
            // callback and the event receive an empty message.
            if (callback != null)
                callback(isSucceed, isSucceed ? data : codeContent.ToString());
            SendMEvent(KeyGetCodeEnd, isSucceed, isSucceed ? data : codeContent.ToString());
        }


        public void CheckNeedVerifyCode(long phone, RequestCallBack callback)
        {
            string url = "checkMobile";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("mobilephone", phone);

            PostHttpRequest(url, dict, (bool result, string content) =>
            {
                OnCheckMobileResponse(result, content, callback);
            });
        }

        /// <summary>
        /// isSucceed starts true, so a failed request or a reply without "result" reports true with
        /// an empty message.
        /// </summary>
        private void OnCheckMobileResponse(bool result, string data, RequestCallBack callback)
        {
            string codeContent = string.Empty;
            bool isSucceed = true;
            if (result && data != null)
            {
                var jsonDict = Json.Deserialize(data) as Dictionary<string, object>;
                if (jsonDict != null)
                {
                    object obj = null;
                    if (jsonDict.TryGetValue("result", out obj))
                    {
                        codeContent = (string)obj;
                        // isSucceed ends up false only when result is exactly "SUCCESS"; any other
                        // string sets it to true. Listeners of KeyCheckIsNeedVerify read the flag
                        // with this meaning.
                        isSucceed = !codeContent.Equals("SUCCESS") ? true : false;
                    }
                }
            }
            if (callback != null)
                callback(isSucceed, codeContent);
            SendMEvent(KeyCheckIsNeedVerify, isSucceed, codeContent);
        }

        /// <summary>
        /// Sends the phone, password, SMS code and this device's unique identifier to the
        /// "register" endpoint.
        /// </summary>
        public void RegisterAccount(long phone, string pwd, string verifycode, RequestCallBack callback)
        {
            string url = "register";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("mobilephone", phone);
            dict.Add("userpwd", pwd);
            dict.Add("deviceid", GetDeviceID());
            dict.Add("verifycode", verifycode);

            PostHttpRequest(url, dict, (bool result, string content) =>
            {
                OnRegisterResponse(result, content, callback);
            });
        }

        /// <summary>
        /// Treats any reply without errcode as success, even when "data" is missing. A user id is
        /// only extracted after AES-decrypting "data" and parsing it as JSON.
        /// </summary>
        private void OnRegisterResponse(bool result, string data, RequestCallBack callback)
        {
            string msgBody = string.Empty;
            bool isSucceed = false;
            if (result && data != null)
            {
                var jsonDict = Json.Deserialize(data) as Dictionary<string, object>;
                if (jsonDict != null)
                {
                    object obj = null;
                    if (jsonDict.TryGetValue("errcode", out obj))
                    {
                        msgBody = GetErrorMsg(obj);
                    }
                    else
                    {
                        isSucceed = true;
                        if (jsonDict.TryGetValue("data", out obj))
                        {
                            var decodeData = AESHelper.Decrypt(obj.ToString());
                            var jsonDecodeDict = Json.Deserialize(decodeData) as Dictionary<string, object>;
                            if (jsonDecodeDict != null && jsonDecodeDict.ContainsKey("userid"))
                            {
                                var userId = jsonDecodeDict["userid"].ToString();
                                msgBody = userId;
                                // The stored id carries a fixed prefix, while msgBody and the
                                // events get the bare user id.
                                _sdkUserId = "norvelinpf_" + msgBody;
                            }
                        }
                    }
                }
            }
            if (callback != null)
                callback(isSucceed, msgBody);
            SendMEvent(KeyRegisterEnd, isSucceed, msgBody);
            // Registration also fires the login-end and tracking events, so login listeners treat
            // a successful registration as a login.
            SendMEvent(KeyLoginEnd, isSucceed, msgBody);
            SendMEvent(KeyLoginEndTrack, isSucceed, "NORVELIN");
        }

        /// <summary>
        /// Password-only login that sends an empty verifycode. LoginTokenWithVerifyCode hits the
        /// same endpoint with a code, and both share OnLoginTokenResponse.
        /// </summary>
        public void LoginToken(long phone, string pwd, RequestCallBack callback)
        {
            string url = "login";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("mobilephone", phone);
            dict.Add("userpwd", pwd);
            dict.Add("verifycode", "");
            dict.Add("deviceid", GetDeviceID());

            PostHttpRequest(url, dict, (bool result, string content) =>
            {
                OnLoginTokenResponse(result, content, callback);
            });
        }

        public void LoginTokenWithVerifyCode(long phone, string pwd, string verifyCode, RequestCallBack callback)
        {
            string url = "login";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("mobilephone", phone);
            dict.Add("userpwd", pwd);
            dict.Add("verifycode", verifyCode);
            dict.Add("deviceid", GetDeviceID());

            PostHttpRequest(url, dict, (bool result, string content) =>
            {
                OnLoginTokenResponse(result, content, callback);
            });
        }


        /// <summary>
        /// Success requires no errcode plus a "data" field that decrypts and parses to a JSON
        /// object. A userid inside it is optional; without one the message ends up empty.
        /// </summary>
        private void OnLoginTokenResponse(bool result, string data, RequestCallBack callback)
        {
            object msgBody = string.Empty;
            bool isSucceed = false;
            if (result && !string.IsNullOrEmpty(data))
            {
                var jsonDict = Json.Deserialize(data) as Dictionary<string, object>;
                if (jsonDict != null)
                {
                    object obj = null;
                    // TryGetValue overwrites msgBody: it holds the errcode when present and null
                    // otherwise, so the initial string.Empty survives only when the request failed
                    // or the reply did not parse.
                    if (!jsonDict.TryGetValue("errcode", out msgBody))
                    {
                        if (jsonDict.TryGetValue("data", out obj))
                        {
                            var decodeData = AESHelper.Decrypt(obj.ToString());
                            var jsonDecodeDict = Json.Deserialize(decodeData) as Dictionary<string, object>;
                            if (jsonDecodeDict != null)
                            {
                                isSucceed = true;
                                if (jsonDecodeDict.ContainsKey("userid"))
                                {
                                    msgBody = jsonDecodeDict["userid"];
                                    _sdkUserId = "norvelinpf_" + msgBody.ToString();
                                }
                            }
                        }
                    }
                }
            }
            // Failure paths all go through GetErrorMsg. An errcode of 105 becomes the fifth table
            // entry; a null msgBody converts to 0 and gives the default text; an empty string
            // throws inside GetErrorMsg, which logs it and still returns the default.
            if (!isSucceed)
            {
                msgBody = GetErrorMsg(msgBody);
            }
            // Reached on success without a userid, where msgBody is null from the TryGetValue
            // above; this keeps the ToString calls below from throwing.
            if (null == msgBody)
            {
                msgBody = string.Empty;
            }
            if (callback != null)
                callback(isSucceed, msgBody.ToString());
            SendMEvent(KeyLoginEnd, isSucceed, msgBody.ToString());
            SendMEvent(KeyLoginEndTrack, isSucceed, "NORVELIN");
        }

        /// <summary>
        /// Unlike register and login, the password change does not send the device identifier.
        /// </summary>
        public void ModifyPWD(long number, string pwd, string verifycode, RequestCallBack callback)
        {
            string url = "modifypwd";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("mobilephone", number);
            dict.Add("userpwd", pwd);
            dict.Add("verifycode", verifycode);

            PostHttpRequest(url, dict, (bool result, string content) =>
            {
                OnModifyPWDResponse(result, content, callback);
            });
        }

        /// <summary>
        /// Success means a parsed reply without errcode, and the message is then empty. Otherwise
        /// the errcode goes through GetErrorMsg, and a transport failure gives an empty message
        /// with false.
        /// </summary>
        private void OnModifyPWDResponse(bool result, string data, RequestCallBack callback)
        {
            string codeContent = string.Empty;
            bool isSucceed = false;
            if (result && data != null)
            {
                var jsonDict = Json.Deserialize(data) as Dictionary<string, object>;
                if (jsonDict != null)
                {
                    object obj = null;
                    if (jsonDict.TryGetValue("errcode", out obj))
                    {
                        codeContent = GetErrorMsg(obj);
                    }
                    else
                    {
                        isSucceed = true;
                    }
                }
            }
            if (callback != null)
                callback(isSucceed, codeContent);
            SendMEvent(KeyResetPWEnd, isSucceed, codeContent);
        }

        /// <summary>
        /// Fires KeyStartRequest with the endpoint name before handing the request and the shared
        /// mono to XYRequest.Create. The handlers above run only through finishCallBack.
        /// </summary>
        public void PostHttpRequest(string url, Dictionary<string, object> dict, VelviVan.RequestCallBack finishCallBack)
        {
            SendMEvent(KeyStartRequest, true, url);
            VelviVan.XYRequest.Create(url, dict, finishCallBack, _mono);
        }

        /// <summary>
        /// Every outgoing notification goes through here, so each fire creates a new
        /// XYAuthEventArgs carrying the flag and message.
        /// </summary>
        private void SendMEvent(string key, bool isSucceed, string msg)
        {
            MEventSystem.getInstance().fire(key, new XYAuthEventArgs(isSucceed, msg));
        }
    }
}
