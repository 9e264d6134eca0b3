namespace Briletro
{
    /// <summary>
    /// Failure is 0, so a default or unset code reads as a failed login. Success is 1, not 0.
    /// </summary>
    public enum LoginResponseCode
    {
        /// <summary>
        /// ログインに失敗しました。
        /// </summary>
        Failure,
        /// <summary>
        /// ログインに成功しました。
        /// </summary>
        Success,
        /// <summary>
        /// ログイン可能人数を超過しています。
        /// </summary>
        Full,
        /// <summary>
        /// アカウント中断
        /// </summary>
        AccountBan
    }
}
