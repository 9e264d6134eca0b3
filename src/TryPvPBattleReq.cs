/*
 * Requests a PvP match against one opponent, sending the target ID as an int under parameter code
 * 0.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
    /// <summary>
    /// PvP勝負リクエスト[C->S]
    /// </summary>
    public class TryPvPBattleReq : RequestPacketBase
    {
        /// <summary>
        /// 対戦相手id, ランキングリスト選択のみ対応, Quserで対戦は未対応，Quserの場合は-1指定
        /// </summary>
        public int targetId;
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inTargetId">対戦相手id</param>
        public TryPvPBattleReq( int inTargetId )
        {
            this.targetId = inTargetId;
        }
        
        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.TryPvPBattle;
        }
        
        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode( GetRequestCode() );
            writer.WriteParameterCount( 1 );
            writer.WriteParameterCode( 0 );
            // Negative values such as -1 pass through unchanged, since Write does no range check.
            writer.WriteInt( this.targetId );
        }
    }
}
