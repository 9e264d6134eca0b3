using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// リクエスト送信
	/// ゲーム内通貨ショップの在庫情報
	/// </summary>
	public class ReferenceThirdCurrencyShopReq : RequestPacketBase
	{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ReferenceThirdCurrencyShopReq()
		{
		}
    /// <summary>
    /// リクエストコードの取得
    /// </summary>
    /// <returns>リクエストコード</returns>
    public override RequestCode GetRequestCode()
		{
		return RequestCode.ReferenceThirdCurrencyShop;
		}

    /// <summary>
    /// 出力
    /// </summary>
    public override void Write(NetworkWriter writer)
		{
			// Fetching shop stock takes no arguments. Only the code and a zero count are written.
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 0 );
		}
	}
}
