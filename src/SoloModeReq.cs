using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;
namespace Briletro
{
	/// <summary>
	/// ソロモード切り替え
	/// </summary>
	public class SoloModeReq : RequestPacketBase
	{
		/// <summary>
		/// ソロモードを設定
		/// </summary>
		public SoloMode soloMode;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="soloMode">ソロモードを設定</param>
		public SoloModeReq(
			SoloMode soloMode
			)
		{
			this.soloMode = soloMode;
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.SoloMode;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			// The solo mode enum is narrowed to one byte under key 210, so its values must fit in
			// 0–255.
			writer.WriteParameterCount( 1 );
			writer.WriteParameterCode( 210 );
			writer.WriteByte((byte)soloMode);
		}
	}
}
