using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;
namespace Briletro
{
	/// <summary>
	/// 探す一覧リクエスト
	/// </summary>
	public class SearchRoomListReq : RequestPacketBase
	{
		/// <summary>
		/// 取得リスト種別
		/// </summary>
		public SearchRoomListCategory Category;
		
		/// <summary>
		/// 希望取得数
		/// </summary>
		public byte RequestNum;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SearchRoomListReq()
		{
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.SearchRoomList;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 2 );
			// Category is sent as an int under key 0 and the requested count as a byte under key
			// 1. Both come from public fields, because the constructor leaves them at their
			// defaults.
			writer.WriteParameterCode( 0 ); writer.WriteInt(( int ) Category );
			writer.WriteParameterCode( 1 ); writer.WriteByte( RequestNum );
		}
	}
}
