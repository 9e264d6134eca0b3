using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	/// <summary>
	/// シナリオインプット要求
	/// </summary>
	public class ScenarioInputReq : RequestPacketBase
	{
		/// <summary>
		/// シナリオid
		/// </summary>
		public int scenarioId;

		/// <summary>
		/// 入力文字列
		/// </summary>
		public string inputString;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="scenarioId">シナリオid</param>
		/// <param name="inputString">入力文字列</param>
		public ScenarioInputReq( int scenarioId, string inputString )
		{
			this.scenarioId = scenarioId;
			this.inputString = inputString;
		}
		
		/// <summary>
		/// リクエストコードの取得
		/// </summary>
		/// <returns>リクエストコード</returns>
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ScenarioInput;
		}
		
		/// <summary>
		/// 出力
		/// </summary>
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 2 );
			// Scenario ID under key 206 and the player's input text under key 207. Both are always
			// written, so inputString is sent even when it is empty.
			writer.WriteParameterCode( 206 );
			writer.WriteInt(scenarioId);
			writer.WriteParameterCode( 207 );
			writer.WriteString(inputString);
		}
	}
}
