/*
 * Wraps one character ID in a party-invite request for the server: Write emits the request code
 * from GetRequestCode, a parameter count of 1, then parameter 0 carrying the ID as an int.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// パーティ招待リクエスト
    /// </summary>
    public class PartyInviteReq : RequestPacketBase
    {

        /// <summary>
        /// 対象キャラクターID
        /// </summary>
        public int TargetId;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="targetId">対象キャラクターID</param>
        public PartyInviteReq(int targetId)
        {
            TargetId = targetId;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.PartyInvite;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            // Parameter code 0 tags the target ID; the count written above must match the number
            // of code/value pairs that follow it.
            writer.WriteParameterCode(0);
            writer.WriteInt(TargetId);
        }

    }
}
