/*
 * Asks to receive an item from a delivery box: box ID as a long under code 50, quantity as an int
 * under code 5, and the ConvertKariGold flag as a bool under code 1.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
/// <summary>
/// 荷物受取りリクエスト
/// </summary>
	public class RecieveDeliveryReq : RequestPacketBase
	{
    public long BoxId;
    public int Quantity;
    public bool ConvertKariGold;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public RecieveDeliveryReq( long box_id, int quantity, bool convertKariGold )
		{
      BoxId = box_id; Quantity = quantity; ConvertKariGold = convertKariGold;
		}

    /// <summary>
    /// Returns RecieveDelivery, the code Write puts first in the packet.
    /// </summary>
    public override RequestCode GetRequestCode()
		{
			return RequestCode.RecieveDelivery;
		}

    /// <summary>
    /// 出力
    /// </summary>
    public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			// Parameters go out in code order 50, 5, 1, not ascending; each code must stay paired
			// with its value.
			writer.WriteParameterCount( 3 );
			writer.WriteParameterCode( 50 );
			writer.WriteLong(BoxId);
			writer.WriteParameterCode( 5 );
			writer.WriteInt(Quantity);
			writer.WriteParameterCode( 1 );
			writer.WriteBool(ConvertKariGold);
		}
	}
}
