using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ストーリー進行状況の更新要求
	/// </summary>
	public class StoryProgressUpdateReq : RequestPacketBase
	{
		/// <summary>
		/// ストーリー進行フラグ
		/// </summary>
		public byte[] flags; 

		/// <summary>
		/// 依頼可否リスト
		/// </summary>
		public byte[] offerQuests;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="flags">ストーリー進行フラグ</param>
		/// <param name="offerQuests">依頼可否リスト</param>
		public StoryProgressUpdateReq( byte[] flags, byte[] offerQuests )
		{
			this.flags = flags;
			this.offerQuests = offerQuests;
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.StoryProgressUpdate;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 1 );
			// Flags and offer list are packed together into one StoryProgressPacket under key 205,
			// so the count is 1, not 2.
			writer.WriteParameterCode( 205 );
			writer.WriteParameterPacket( new StoryProgressPacket( flags, offerQuests ));
		}
	}
}
