/*
 * Requests the next battle by sending only the request code and a zero parameter count.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	// 次の戦闘を要求する
	public class TryNextBattleReq : RequestPacketBase
	{
		// ソロモードの指定
		public bool soloMode;

		// コンストラクタ
		public TryNextBattleReq( bool soloMode )
		{
			this.soloMode = soloMode;
		}

		// リクエストコードを返す
		public override RequestCode GetRequestCode()
		{
			return RequestCode.TryNextBattle;
		}

		// 出力
		public override void Write( NetworkWriter writer )
		{
			writer.WriteRequestCode( GetRequestCode() );
			// A zero count ends the packet right after the request code.
			writer.WriteParameterCount( 0 );
		}
	}
}
