/*
 * Reports a fishing result: bait UID as a long under code 0, catch ID as an int under code 1, and
 * size as an int under code 3.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// ミニゲーム結果報告リクエスト
    /// </summary>
    public class TryFishingReq : RequestPacketBase
    {
        /// <summary>
        /// 64-bit UID of the bait, sent with WriteLong to keep the full range.
        /// </summary>
        public long FishingBaitUID;
        public int CatchID;
        public int Size;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TryFishingReq(long fishingBaitUID, int catchID, int size)
        {
            FishingBaitUID = fishingBaitUID;
            CatchID = catchID;
            Size = size;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.TryFishing;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(0); writer.WriteLong(FishingBaitUID);
            writer.WriteParameterCode(1); writer.WriteInt(CatchID);
            // Size uses code 3, skipping 2; codes are tags, not positions, so the gap leaves the
            // count at 3.
            writer.WriteParameterCode(3); writer.WriteInt(Size);
        }

    }
}
