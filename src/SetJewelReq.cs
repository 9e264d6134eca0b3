using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ジュエルセット要求[C->S]
	/// </summary>
	public class SetJewelReq : RequestPacketBase
	{
		/// <summary>
		/// 装備UID
		/// </summary>
		public long EquipUID;

		/// <summary>
		/// ジュエルUID
		/// </summary>
		public long JewelUID;

		/// <summary>
		/// ターゲットスロット番号
		/// </summary>
		public int TargetSlotNum;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SetJewelReq( long equipUID, long jewelUID, int targetSlotNum )
		{
			EquipUID = equipUID;
			JewelUID = jewelUID;
			TargetSlotNum = targetSlotNum;
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.SetJewel;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			// The equipment and jewel UIDs are longs. The slot number is narrowed to a byte, so
			// only 0–255 survives; for example, 256 would arrive as 0.
			writer.WriteParameterCount( 3 );
			writer.WriteParameterCode( 0 );writer.WriteLong(EquipUID);
			writer.WriteParameterCode( 1 );writer.WriteLong(JewelUID);
			writer.WriteParameterCode( 2 );writer.WriteByte((byte)TargetSlotNum);
		}
	}
}
