using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 訪れたことのあるワールドマップ一覧を取得する為のリクエスト
	/// </summary>
	public class TraveledWorldMapListReq : RequestPacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TraveledWorldMapListReq()
		{
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.TraveledWorldMapList;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			// Fetching the visited world map list needs no arguments.
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 0 );
		}
	}
}
