/*
 * Sends a trade request of a given TradeType with a trade ID and sub-ID: the type as a byte under
 * code 71, then the two ints under codes 70 and 76.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using Briletro;

namespace Briletro
{
	/// <summary>
	/// 買取要求
	/// </summary>
	public class TradeReq : RequestPacketBase
	{
		public TradeType tradeType;
		public int tradeId;
		public int tradeSubId;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TradeReq( TradeType tradeType, int tradeId, int tradeSubId )
		{
			this.tradeType = tradeType;
			this.tradeId = tradeId; 
			this.tradeSubId = tradeSubId; 
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコードの取得</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Trade;
		}
		
		/// <summary>
		/// パケット出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 3 );
			writer.WriteParameterCode( 71 );
			// The type is narrowed to a byte, so TradeType values must fit in one byte.
			writer.WriteByte( ( byte )tradeType );
			writer.WriteParameterCode( 70 );
			writer.WriteInt( tradeId );
			writer.WriteParameterCode( 76 );
			writer.WriteInt( tradeSubId );
		}
	}
}
