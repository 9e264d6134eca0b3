/*
 * Requests the reward for one raid, identified by a 64-bit raid ID sent as a long under parameter
 * code 27.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// レイド報酬リクエスト
    /// </summary>
    public class RaidRewardReq : RequestPacketBase
    {
        public long RaidId;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="raidId">レイドID</param>
        public RaidRewardReq(long raidId)
        {
            RaidId = raidId;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.RaidRewardReq;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            // Code 27 rather than 0 tags the raid ID, and WriteLong keeps the full 64-bit value.
            writer.WriteParameterCode(27);
            writer.WriteLong(RaidId);
        }
    }
}
