namespace Briletro
{
    /// <summary>
    /// @brief 住人テンプレートリクエストの処理結果
    /// </summary>
    public enum EquipTemplateResult : byte
    {
        /// <summary>
        /// Zero is the only success value; 254 covers any error without a specific code.
        /// </summary>
        Success = 0x00, //!< 成功
        UnknownError = 254, //!< 不明なエラー
    }
}
