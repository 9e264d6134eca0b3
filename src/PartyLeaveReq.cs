/*
 * Builds a party-leave request naming the character that leaves, and serializes it as the request
 * code, a count of 1 and parameter 0 holding the character ID as an int.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// パーティ脱退リクエスト
    /// </summary>
    public class PartyLeaveReq : RequestPacketBase
    {
        /// <summary>
        /// パーティから離脱するキャラクターのID
        /// </summary>
        public int CharacterId;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="characterId">パーティから離脱するキャラクターのID</param>
        public PartyLeaveReq(int characterId)
        {
            CharacterId = characterId;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.PartyLeave;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            // Parameter code 0 carries the leaving character's ID exactly as the caller gave it,
            // with no range or membership check before sending.
            writer.WriteParameterCode(0);
            writer.WriteInt(CharacterId);
        }

    }
}
