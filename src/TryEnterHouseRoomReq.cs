/*
 * Requests entry into a house room: character, room and portal IDs, each an int under codes 0, 1
 * and 2.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// ハウス開始
    /// </summary>
    public class TryEnterHouseRoomReq : RequestPacketBase
    {
        /// <summary>
        /// The constructor sets nothing, so callers assign all three fields before Write; any left
        /// unassigned go out as 0.
        /// </summary>
        public int CharacterId;
        public int RoomId;
        public int PortalId;
		
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TryEnterHouseRoomReq()
        {
        }
        
        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.TryEnterHouseRoom;
        }
        
        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode( GetRequestCode() );
            // Count 3 matches the three code/value pairs that follow.
            writer.WriteParameterCount( 3 );
            writer.WriteParameterCode(0);writer.WriteInt( CharacterId );
            writer.WriteParameterCode(1);writer.WriteInt( RoomId );
            writer.WriteParameterCode(2);writer.WriteInt( PortalId );
        }
    }
}
