namespace Briletro
{
    /// <summary>
    /// フィールドにいるキャラクターの移動形態
    /// </summary>
    public enum FieldEntrantMoveMode
    {
        /// <summary>
        /// Zero is the default, so a character with no mode set stands still.
        /// </summary>
        Stop = 0,            //!< 停止中
        RandomMove = 1,      //!< ランダム移動
        RambleInClient = 2,  //!< その場でランダムな歩行
        Circle = 3,          //!< 自分を中心とした回転行動
    }
}
