using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 精錬成功率リクエスト
	/// </summary>
	public class RefiningJewelSuccessRateReq : RequestPacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RefiningJewelSuccessRateReq()
		{
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.RefiningJewelSuccessRate;
		}

		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			// Querying the refining success rate sends no parameters.
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 0 );
		}
	}
}
