/*
 * Builds connections and form strings for the web shop server. Create maps an eWebAPIName to a
 * path under GameConfigData.GetWebShopURL() and returns a PostAndHeader UrlConnection whose body
 * already holds a retry count, the auth id and token, and the platform and distribution fields.
 * Callers then add their own fields and start it. CreatePostData instead maps shop page names to a
 * redirect path and returns a key=value&... string carrying the same credentials plus the redirect
 * page and the app version, without contacting anything.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// Webに接続するUrlConnectionの生成を補助するメソッドを持つクラス.
    /// </summary>
    public static class UrlConnectionFactory
    {
        /// <summary>
        /// UrlConnectionを生成する.
        /// </summary>
        /// <param name="api">利用するWebAPIの名前</param>
        /// <param name="auth">WebAPIで使用する認証情報を持つ</param>
        /// <param name="gameConfigData">ゲームの設定情報</param>
        public static UrlConnection Create(eWebAPIName api, Authenticate auth, GameConfigData gameConfigData)
        {
            string apiUri;
            // Names not listed, including every shop page name that CreatePostData handles, fall
            // to the default and leave the path empty, so the URL is the base shop URL alone.
            switch (api)
            {
                case eWebAPIName.getInformationDetail:
                    apiUri = "/utility/information_detail/";
                    break;
                case eWebAPIName.getCoin:
                    apiUri = "/utility/getcoin_detail/";
                    break;
                case eWebAPIName.checkDisplayTitle:
                    apiUri = "/ignition/displaytitle/";
                    break;
                case eWebAPIName.getReviewInformation:
                    apiUri = "/ignition/reviewinformation/";
                    break;
                case eWebAPIName.registerReviewUser:
                    apiUri = "/ignition/registerreviewuser/";
                    break;
                case eWebAPIName.checkOpenBrowser:
                    apiUri = "/ignition/openbrowser/";
                    break;
                case eWebAPIName.checkGameMaintenance:
                    apiUri = "/ignition/gamemaintenance/";
                    break;
                case eWebAPIName.checkShopMaintenance:
                    apiUri = "/ignition/shopmaintenance/";
                    break;
                case eWebAPIName.checkTermsDisplay:
                    apiUri = "/terms/display/";
                    break;
                case eWebAPIName.agreeTerms:
                    apiUri = "/terms/agree/";
                    break;
                case eWebAPIName.getGachaList:
                    apiUri = "/gacha/";
                    break;
                case eWebAPIName.getGachaDetail:
                    apiUri = "/gacha/detail/";
                    break;
                case eWebAPIName.getStepUpGachaList:
                    apiUri = "/group_gacha/list_step_up_gacha/";
                    break;
                case eWebAPIName.getStepUpGachaDetail:
                    apiUri = "/group_gacha/detail_step_up_gacha/";
                    break;
                case eWebAPIName.getProductList:
                    apiUri = "/product/";
                    break;
                case eWebAPIName.getProductDetail:
                    apiUri = "/product/detail/";
                    break;
                case eWebAPIName.getObtainableRewardList:
                    apiUri = "/reward_client/obtainable_reward_list/";
                    break;
                case eWebAPIName.getFreeGachaNumber:
                    apiUri = "/gacha/get_remain_free/";
                    break;
                case eWebAPIName.getCoinChangeProspectForUse:
                    apiUri = "/utility/get_coin_change_prospect_use/";
                    break;
                case eWebAPIName.getCoinChangeProspectForAdd:
                    apiUri = "/utility/get_coin_change_prospect_add/";
                    break;
                case eWebAPIName.getDisplayAgeVerification:
                    apiUri = "/utility/display_age_verification/";
                    break;
                case eWebAPIName.getAgeVerificatioinCode:
                    apiUri = "/utility/get_age_verification_code/";
                    break;
                case eWebAPIName.registerAgeVerificationCode:
                    apiUri = "/utility/regist_age_verification_code/";
                    break;
                case eWebAPIName.googleplayPurchase:
                    apiUri = "/purchase_register/googleplay_in_app_billing/";
                    break;
                case eWebAPIName.CheckComeback:
                    apiUri = "/comeback/comeback_reward_grant/";
                    break;
                case eWebAPIName.TopicList:
                    apiUri = "/utility/topic_list/";
                    break;
                case eWebAPIName.TopicHide:
                    apiUri = "/utility/topic_hiding_register/";
                    break;
                case eWebAPIName.TopicListComeback:
                    // TopicList, TopicListComeback and TopicListCourse all map to the same path,
                    // so any difference between them must come from fields the caller adds.
                    apiUri = "/utility/topic_list/";
                    break;
                case eWebAPIName.TopicListCourse:
                    apiUri = "/utility/topic_list/";
                    break;
                case eWebAPIName.getUserServiceId:
                    apiUri = "/no_restriction/get_user_serviceid/";
                    break;
                case eWebAPIName.getUserCourseIntegration:
                    apiUri = "/utility/usercourse_integration/";
                    break;
                default:
                    apiUri = string.Empty;
                    break;
            }
            // The base URL and the path are joined by plain concatenation, with no separator added
            // or removed.
            UrlConnection connection = new UrlConnection(UrlConnectionType.PostAndHeader,
                gameConfigData.GetWebShopURL() + apiUri);
            // The count of 3 is handed to UrlConnection, which decides how retries run.
            connection.SetRetryCount(3);
            // The id and token are read from auth when the connection is created, so a token
            // refreshed afterwards is not in this connection's body.
            connection.GetHttpBody().AddField("garnorex_id", auth.GetAuthId());
            connection.GetHttpBody().AddField("garnorex_token", auth.GetAuthToken());
            // Platform and distribution codes are fixed strings, the same two that
            // generatePostData writes.
            connection.GetHttpBody().AddField("platform_code", "android");
            connection.GetHttpBody().AddField("distribution_code", "norvelinpf");
            return connection;
        }

        /// <summary>
        /// POSTデータを生成する.
        /// </summary>
        /// <param name="api">利用するWebAPIの名前</param>
        /// <param name="auth">WebAPIで使用する認証情報を持つ</param>
        /// <param name="gameConfigData">ゲームの設定情報</param>
        public static string CreatePostData(eWebAPIName api, Authenticate auth, GameConfigData gameConfigData)
        {
            string uri;
            // Only shop page names have paths here; any other name gives an empty redirect page.
            switch (api)
            {
                case eWebAPIName.shopInformation:
                    uri = "/shop_information/";
                    break;
                case eWebAPIName.shopContact:
                    uri = "/shop_contact/";
                    break;
                case eWebAPIName.shopEnquete:
                    uri = "/shop_enquete/input/";
                    break;
                case eWebAPIName.shopFAQ:
                    uri = "/shop_faq/";
                    break;
                case eWebAPIName.shopOutlineRule:
                    uri = "/shop_outline/rule/";
                    break;
                case eWebAPIName.shopOutlinePrivacy:
                    uri = "/shop_outline/privacy/";
                    break;
                case eWebAPIName.shopOutlineSpecifiedCommercialTransactions:
                    uri = "/shop_outline/asct/";
                    break;
                case eWebAPIName.shopGameGuide:
                    uri = "/shop_game_guide/";
                    break;
                default:
                    uri = string.Empty;
                    break;
            }
            string postData = generatePostData(uri, auth);
            return postData;
        }

        /// <summary>
        /// Overload for callers that already hold the redirect path.
        /// </summary>
        public static string CreatePostData(string redirectPage, Authenticate auth)
        {
            string postData = generatePostData(redirectPage, auth);
            return postData;
        }

        /// <summary>
        /// Joins the fields into one key=value&amp;... string. Only redirect_page goes through
        /// UrlConnection.EscapeURL; the id, token and Application.version are inserted as they are,
        /// and login_key is always sent empty.
        /// </summary>
        private static string generatePostData(string redirectPage, Authenticate auth)
        {
            string postData = string.Concat(
                "garnorex_id=", auth.GetAuthId(),
                "&garnorex_token=", auth.GetAuthToken(),
                "&platform_code=android",
                "&distribution_code=norvelinpf",
                "&redirect_page=", UrlConnection.EscapeURL(redirectPage),
                "&version=", Application.version,
                "&login_key=", string.Empty);
            return postData;
        }
    }
}
