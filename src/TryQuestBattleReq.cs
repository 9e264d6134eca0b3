/*
 * Requests a quest battle, sending the enemy party ID as an int under code 24 and the solo flag as
 * a bool under code 120.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	// クエスト戦闘を要求する
	public class TryQuestBattleReq : RequestPacketBase
	{
		// ソロモードの指定
		public bool soloMode;

		// 戦う相手のパーティID, 未指定は-1
		public int enemyPartyId;

		// コンストラクタ
		public TryQuestBattleReq( bool soloMode, int enemyPartyId )
		{
			this.soloMode = soloMode;
			this.enemyPartyId = enemyPartyId; 
		}

		// リクエストコードを返す
		public override RequestCode GetRequestCode()
		{
			return RequestCode.TryQuestBattle;
		}

		// 出力
		public override void Write( NetworkWriter writer )
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 2 );
			// The enemy party ID goes first even though soloMode is the first constructor
			// argument; wire order follows Write, not the fields.
			writer.WriteParameterCode( 24 );
			writer.WriteInt( enemyPartyId );			
			writer.WriteParameterCode( 120 );
			writer.WriteBool( soloMode );
		}
	}
}
