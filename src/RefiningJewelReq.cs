using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 精錬リクエスト
	/// </summary>
	public class RefiningJewelReq : RequestPacketBase
	{
		/// <summary>
		/// ベースジュエルUID
		/// </summary>
		public long BaseJewelUID;
		
		/// <summary>
		/// 素材ジュエルUID
		/// </summary>
		public long MaterialUID;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="baseJewelUID">ベースジュエルUID</param>
		/// <param name="materialUID">素材ジュエルUID</param>
		public RefiningJewelReq( long baseJewelUID, long materialUID )
		{
			BaseJewelUID = baseJewelUID;
			MaterialUID = materialUID;
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.RefiningJewel;
		}

		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			// Two longs: key 0 is the base jewel UID and key 1 is the material UID. Swapping them
			// would refine the wrong jewel, because only the key tells the server which is which.
			writer.WriteParameterCount( 2 );
			writer.WriteParameterCode( 0 );writer.WriteLong(BaseJewelUID);
			writer.WriteParameterCode( 1 );writer.WriteLong(MaterialUID);
		}
	}
}
