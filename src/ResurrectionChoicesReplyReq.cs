/*
 * Replies to resurrection choices with a ReplyEnum and an identifier string, sent as an int under
 * code 0 and a string under code 200.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	/// <summary>
	/// 蘇生選択肢返答[C->S]
	/// </summary>
	public class ResurrectionChoicesReplyReq : RequestPacketBase
	{

		/// <summary>
		/// Values start at 1, so a default ReplyEnum of 0 matches none of the choices.
		/// </summary>
		public enum ReplyEnum
		{
			NoReviveHere = 0x01, 		//ここでは蘇生しない
			ReviveHereUseGem = 0x02,	//ここで蘇生（ジェムを消費する）
			ReviveHereUseFreeCoupon = 0x03,	//ここで蘇生（フリークーポンを消費する） 
			ReviveHereUseItem = 0x04, 	//ここで蘇生（アイテムを消費する（このフラグがセットされている場合は、Identifierで使用アイテムを識別する））
		}

		public ReplyEnum Reply;
		public string Identifier;

		//コンストラクタ
		public ResurrectionChoicesReplyReq( ReplyEnum Reply, string Identifier )
		{
			this.Reply = Reply;
			this.Identifier = Identifier;
		}
		
		//リクエストコードの取得
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ResurrectionChoicesReply;
		}
		
		//出力
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount(2);
			writer.WriteParameterCode( 0 );
			writer.WriteInt( (int)Reply);
			writer.WriteParameterCode( 200 );
			// Identifier is written whatever the reply, not only for ReviveHereUseItem.
			writer.WriteString( Identifier );
		}
	}
}
