/*
 * Asks the server for the party list; the request has no fields, so Write emits only the request
 * code and a parameter count of zero.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// パーティ一覧取得リクエスト
    /// </summary>
    public class PartyListReq : RequestPacketBase
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PartyListReq()
        {
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.PartyList;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            // A count of zero tells the reader that no code/value pairs follow the request code.
            writer.WriteParameterCount(0);
        }
    }
}
