/*
 * Sends a respawn request carrying the chosen ReviveType under parameter code 209.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	//蘇生要求
	// 戦闘中ではない、戦闘不能のプレイヤーによって送られてくるリクエスト
	public class RespawnReq : RequestPacketBase
	{
		public ReviveType reviveType;
		//コンストラクタ
		public RespawnReq( ReviveType reviveType )
		{
			this.reviveType = reviveType;
		}
		
		//リクエストコードの取得
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Respawn;
		}
		
		//出力
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 1 );
			writer.WriteParameterCode( 209 );
			// The enum is sent as a full int, not a byte, so any ReviveType value fits.
			writer.WriteInt( (int)reviveType );
		}
	}
}
