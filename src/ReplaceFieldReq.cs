/*
 * Requests moving to another map: map ID as an int under code 17, start position as a
 * Vector3Parameter under 23, and Y rotation as a float under 113.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	// 場面リプレース要求
	public class ReplaceFieldReq : RequestPacketBase
	{
		// マップの固有ID
		public int mapGameId;
		// 転移先の場面開始座標
		public Vector3 position;
		// 転移先の場面での見ている方向(オイラー角)
		public float rotationY;

		// コンストラクタ
		public ReplaceFieldReq(
			int mapGameId,
			Vector3 position,
			float rotationY
			)
		{
			this.mapGameId = mapGameId;
			this.position = position;
			this.rotationY = rotationY;
		}
		
		//リクエストコードの取得
		public override RequestCode GetRequestCode()
		{
			return RequestCode.ReplaceField;
		}
		
		//出力
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode( 17 );
			writer.WriteInt( mapGameId );
			writer.WriteParameterCode( 23 );
			// The Vector3 is split into its x, y, z floats and wrapped in a Vector3Parameter,
			// written as one nested packet rather than three separate parameters.
			writer.WriteParameterPacket(new Vector3Parameter(position.x, position.y, position.z));
			writer.WriteParameterCode( 113 );
			writer.WriteFloat( rotationY );
		}
	}
}
