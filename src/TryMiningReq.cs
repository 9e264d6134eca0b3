/*
 * Reports a mining result: the mining tool UID as a long under code 0 and the catch ID as an int
 * under code 1.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// ミニゲーム結果報告リクエスト
    /// </summary>
    public class TryMiningReq : RequestPacketBase
    {
        /// <summary>
        /// The tool UID is 64-bit and is written with WriteLong to keep the full range.
        /// </summary>
        public long MiningToolUID;
        public int CatchID;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TryMiningReq(long miningToolUID, int catchID)
        {
            MiningToolUID = miningToolUID;
            CatchID = catchID;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.TryMining;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            // Each value follows its code on the same line; codes 0 and 1 line up with the count
            // of 2.
            writer.WriteParameterCode(0); writer.WriteLong(MiningToolUID);
            writer.WriteParameterCode(1); writer.WriteInt(CatchID);
        }

    }
}
