using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
/// <summary>
/// 荷物箱参照リクエスト
/// </summary>
	public class ReferenceDeliveryBoxReq : RequestPacketBase
	{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ReferenceDeliveryBoxReq()
		{
		}
    /// <summary>
    /// リクエストコードの取得
    /// </summary>
    /// <returns>リクエストコード</returns>
    public override RequestCode GetRequestCode()
		{
			return RequestCode.ReferenceStoreBox;
		}

    /// <summary>
    /// 出力
    /// </summary>
    public override void Write(NetworkWriter writer)
		{
			// The request code alone asks for the delivery box contents. No parameters follow.
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 0 );
		}
	}
}
