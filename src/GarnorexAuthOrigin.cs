namespace Briletro
{
    /// <summary>
    /// Numbering starts at 1, so a zero value is not a valid origin.
    /// </summary>
    public enum GarnorexAuthOrigin
    {
        iOS = 1,
        Android,
        None = 0,
    }

    /// <summary>
    /// Android is 1 here while iOS is 1 in GarnorexAuthOrigin, so these two enums cannot be
    /// converted into each other by number.
    /// </summary>
    public enum AuthMethod
    {
        GarnorexAuthAndroid = 1,
        GarnorexAuthiOS,
    }

    /// <summary>
    /// Failed is 0, so a default or unset value reads as a failure and not as success.
    /// </summary>
    public enum GarnorexAuthResultCode
    {
        /// <summary> 失敗 </summary>
        Failed,
        /// <summary>成功 </summary>
        Success,
        /// <summary>通信エラー </summary>
        ErrorNetwork,
        /// <summary>アカウント作成不可</summary>
        ErrorCreate,
        /// <summary> 通信エラー(アカウント発行のパスコード取得)</summary>
        ErrorGetPasscode,
        /// <summary>ID照合エラー </summary>
        ErrorGarnorexId,
        /// <summary> トークン照合エラー</summary>
        ErrorGarnorexToken,
        /// <summary>メンテナンス中</summary>
        Maintenance,

        /// <summary> 【公式サイト用】通信時エラーコードタイプ </summary>
        ErrorNetworkOfficialSite,
        /// <summary> 【公式サイト用】Googleアカウントが見つからない</summary>
        ErrorCantFindGoogleAccount,
        /// <summary>【公式サイト用】Android 6.0 でアクセス権パーミッションありの intent を依頼</summary>
        IntentAccessPermission,
        /// <summary> 【公式サイト用】Android 6.0 で、ユーザー側の操作でアクセス権取得がキャンセルされた</summary>
        ErrorPermissionCancelled,
    }

    /// <summary>
    /// None is 0, so an unset state means "not registered".
    /// </summary>
    public enum GarnorexAuthState
    {
        /// <summary> 未登録  </summary>
        None,
        /// <summary> 携帯電話番号認証済み </summary>
        Mobile,
        /// <summary> アカウント認証済み </summary>
        GarnorexAccount,
        /// <summary> FB認証済み </summary>
        Facebook
    }

    public enum GarnorexAuthType
    {
        /// <summary>
        /// None is 0, so a default value means no authentication type has been chosen.
        /// </summary>
        None,

        /// <summary> マスターとなる認証情報 </summary>
        Master,
        /// <summary> Androidの認証情報 </summary>
        Android,
        /// <summary> iOSの認証情報 </summary>
        iOS,
    }

}
