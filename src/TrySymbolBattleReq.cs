/*
 * Requests a battle with one field enemy: its ID as an int under code 30 and the solo flag as a
 * bool under code 120.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	// 符合戦闘を要求する
	public class TrySymbolBattleReq : RequestPacketBase
	{
		// 戦いを要求するフィールドエネミーのid
		public int fieldEnemyId;

		// ソロモードの利用の指定
		public bool soloMode;
		
		public TrySymbolBattleReq( int fieldEnemyId, bool soloMode )
		{
			this.fieldEnemyId = fieldEnemyId;
			this.soloMode = soloMode;
		}

		// リクエストコードを返す
		public override RequestCode GetRequestCode()
		{
			return RequestCode.TrySymbolBattle;
		}

		// 出力
		public override void Write( NetworkWriter writer )
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 2 );
			writer.WriteParameterCode( 30 );
			writer.WriteInt( fieldEnemyId );
			// Code 120 for the solo flag is the same one the quest battle request uses.
			writer.WriteParameterCode( 120 );
			writer.WriteBool( soloMode );
		}
	}
}
