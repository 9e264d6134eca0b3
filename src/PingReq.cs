/// <summary>
/// ピングリクエスト
/// </summary>
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	public class PingReq : RequestPacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PingReq()
		{
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Ping;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write( NetworkWriter writer)
		{
			// A ping carries no parameters. Only the request code and a zero count go on the wire.
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 0 );
		}
	}

}
