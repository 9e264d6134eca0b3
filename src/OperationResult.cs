namespace Briletro {
    /// <summary>
    /// UnKnown is 0, so a default or unset value never reads as success.
    /// </summary>
    public enum OperationResult {
        UnKnown = 0, // 不明
        Success = 1, // 成功
        Failed = 2, // 失敗
    }
}
