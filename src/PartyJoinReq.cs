/*
 * Carries a yes/no answer and a party ID, used both to join a party and to answer an invite, and
 * serializes them for the server. Write emits the request code, a count of 2, then parameter 0 as
 * the bool answer and parameter 1 as the int party ID.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// パーティ参加、招待回答リクエスト
    /// </summary>
    public class PartyJoinReq : RequestPacketBase
    {
        /// <summary>
        /// 回答
        /// </summary>
        public bool Result;
        /// <summary>
        /// パーティID
        /// </summary>
        public int PartyId;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result">回答</param>
        /// <param name="partyId">パーティID</param>
        public PartyJoinReq(bool result, int partyId)
        {
            this.Result = result;
            PartyId = partyId;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.PartyJoin;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            // The count of 2 matches the two code/value pairs below, so adding a parameter means
            // raising it as well.
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            writer.WriteBool(Result);
            writer.WriteParameterCode(1);
            writer.WriteInt(PartyId);
        }
    }
}
