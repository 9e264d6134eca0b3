namespace Briletro
{
    /// <summary>
    /// 入室リクエストの処理結果
    /// 
    /// 一番最後の入室に失敗したら、フィールドに戻す
    /// </summary>
    public enum EnterHouseRoomResult
    {
        /// <summary>
        /// 入室失敗（他の要因で失敗した）
        /// </summary>
        Failure = 0,

        /// <summary>
        /// 入室成功
        /// </summary>
        Success = 1,

        /// <summary>
        /// 部屋が無かったので作成リクエスト（作成は部屋所持者のみ）
        /// </summary>
        NotCreateRoom = 2,

        /// <summary>
        /// 入室上限の為失敗
        /// </summary>
        Max_Member = 3
    }
}
