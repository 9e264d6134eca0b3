using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;
namespace Briletro
{
	/// <summary>
	/// 対象のBAN処理を行う
	/// </summary>
	public class SilenceReq : RequestPacketBase
	{
		/// <summary>
		/// BANのレベルを設定
		/// </summary>
		public BanLevel level;
		
		/// <summary>
		/// 指定キャラID
		/// </summary>
		public int characterId;
		
		/// <summary>
		/// BANの期間(分)を指定
		/// </summary>
		public int periodMinite;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="level">BANのレベルを設定</param>
		/// <param name="characterId">指定キャラID</param>
		/// <param name="periodMinite">BANの期間(分)を指定</param>
		public SilenceReq(
			BanLevel level,
			int characterId,
			int periodMinite
			)
		{
			this.level = level;
			this.characterId = characterId;
			this.periodMinite = periodMinite;
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Silence;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			// Ban level under key 51, character ID under key 32, duration in minutes under key
			// 223, all as ints. For example, 60 means one hour.
			writer.WriteParameterCount( 3 );
			writer.WriteParameterCode( 51 );
			writer.WriteInt((int)level);
			writer.WriteParameterCode( 32 );
			writer.WriteInt(characterId);
			writer.WriteParameterCode( 223 );
			writer.WriteInt(periodMinite);
		}
	}
}
