using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ホームポイント設定要請
	/// </summary>
	public class SetHomePointReq : RequestPacketBase
	{
		/// <summary>
		/// ホームポイントID
		/// </summary>
		public int pointId;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pointId">ホームポイントID</param>
		public SetHomePointReq( int pointId )
		{
			this.pointId = pointId;
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.SetHomePoint;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer )
		{
			writer.WriteRequestCode( GetRequestCode() );
			// One parameter: the home point ID as an int under key 0.
			writer.WriteParameterCount( 1 );
			writer.WriteParameterCode( 0 );
			writer.WriteInt( pointId );
		}
	}
}
