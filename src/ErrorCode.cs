namespace Briletro
{
    /// <summary>
    /// @brief The error code which occurred in the connection.
    ///        If (connection information).ErrorCode != 0, then it is an error.
    ///        
    ///        接続において発生したエラーコード
    ///        (接続情報)。"!= ERROR0のErrorCode"であればエラー
    /// </summary>
    public enum ErrorCode : int
    {
        /// <summary>
        /// All connection errors are counted up from int.MinValue, so every one of them is
        /// negative.
        /// </summary>
        Unknown = int.MinValue,     //!< Disconnect without knowing reason
                                    //!< 原因不明切断
        NetworkError = Unknown + 1, //!< Error
                                    //!< エラー

        /// <summary>
        /// @brief The exception generated in connection processing
        ///
        /// 本当は非同期処理等が在るので、サーバー側で
        /// 例外を通知することが出来る仕組みが望ましい
        ///
        /// 接続処理で生成した例外
        /// 
        /// 副要因として、非同期処理の途中でゲーム終了、
        /// 等で例外が生まれる可能性があるが、
        /// その場合は通知が出来ないので、処理不要と判断
        /// </summary>
        NetworkException = NetworkError + 1, //!< Exception which happened in the connection process
                                            //!< 接続処理で発生した例外
        NetworkSendError = NetworkException + 1, //!< An error occurred while sending processing
                                                        //!< 送信処理で発生したエラー
        /// <summary>
        /// 接続の際、接続試行で発生した例外
        /// </summary>
        NetworkExceptionOnConnect = NetworkSendError + 1, //!< Exception when attempting to connect, which occurred, during connecting
        /// <summary>
        /// Each code is the previous one plus one; inserting a new code shifts every later value.
        /// </summary>
        NetworkSecurityExceptionOnConnect = NetworkExceptionOnConnect + 1, //!< A security-related exception occurred 
                                                                            //!< during the connection

        /// <summary>
        /// 接続中、受信要求処理で発生した例外
        /// </summary>
        NetworkExceptionOnReceive = NetworkSecurityExceptionOnConnect + 1, //!< Exception generated from the receiving process which occurred, during connecting
                                                                            //!< 接続中に発生した受信要求処理から生成された例外
        NetworkTimeoutDisconnect = NetworkExceptionOnReceive + 1, //!< Timeout disconnection
                                                                            //!< タイムアウト切断

        /// <summary>
        /// サーバー側からの通信切断
        /// 事故キック
        /// </summary>
        NetworkDisconnectByServer = NetworkTimeoutDisconnect + 1, //!< Communication cut off from the server side of the robbery kick
                                                                            //!< サーバー側からの通信切断(事故キック)

        /// <summary>
        /// サーバーがユーザーが限界を超えたと判断した場合のサーバー側による切断
        /// </summary>
        NetworkDisconnectByServerUserLimit = NetworkDisconnectByServer + 1, //!< When the server has determined that the server exceeds the limits of the user by the server side of the disconnection
                                                                            //!< サーバーがユーザーが限界を超えたと判断した場合の(不正ユーザー対策として)サーバー側による切断


        /// <summary>
        /// サーバーのロジックによる接続切断
        /// </summary>
        NetworkDisconnectByServerLogic = NetworkDisconnectByServerUserLimit + 1, //!< Connection disconnection by the server-side logic
                                                                            //!< サーバーのロジックによる接続切断

    }
}
