/*
 * Asks for a page of the raid ranking: start index, count, filter and sort, each sent as an int
 * under parameter codes 0 to 3 in that order.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// レイドランキング取得リクエスト
    /// </summary>
    public class RaidRankingReq : RequestPacketBase
    {
        public int StartIndex;

        public int ReqCount;

        /// <summary>
        /// Filter and sort selectors are plain ints with no enum or range check; Write sends them
        /// unchanged.
        /// </summary>
        public int ReqFilter;

        public int ReqSort;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RaidRankingReq(int startIndex, int reqCount, int reqFilter, int reqSort)
        {
            StartIndex = startIndex;
            ReqCount = reqCount;
            ReqFilter = reqFilter;
            ReqSort = reqSort;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.RaidRankingReq;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            // The count of 4 must match the four code/value pairs written below.
            writer.WriteParameterCount(4);
            writer.WriteParameterCode(0);
            writer.WriteInt(StartIndex);
            writer.WriteParameterCode(1);
            writer.WriteInt(ReqCount);
            writer.WriteParameterCode(2);
            writer.WriteInt(ReqFilter);
            writer.WriteParameterCode(3);
            writer.WriteInt(ReqSort);
        }

    }
}
