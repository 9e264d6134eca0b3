/*
 * Requests the remaining raid head count from the server; with no fields, Write sends only the
 * request code and a zero parameter count.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// レイド残り人数取得リクエスト
    /// </summary>
    public class RaidListCountReq : RequestPacketBase
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RaidListCountReq()
        {
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            // The request code alone identifies this query; nothing in the instance changes what
            // is sent, so one instance can be reused.
            return RequestCode.RaidListCountReq;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }

    }
}
