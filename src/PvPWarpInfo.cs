/*
 * Packs PvP warp data into a fixed 21-byte buffer: a flag byte at offset 0, the map ID as an int
 * at 1, position x, y, z as floats at 5, 9 and 13, and the rotation float at 17. Floats go through
 * FloatInt so they are stored with the same int writer and reader as the map ID.
 */
using UnityEngine;
using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
	/// <summary>
	/// PvPワープ附帯情報
	/// </summary>
	public class PvPWarpInfo
	{
		private const int IndexOfFlags = 0;
		private const int IndexOfMapId = IndexOfFlags + sizeof( byte );
		private const int IndexOfPosX = IndexOfMapId + sizeof( int );
		private const int IndexOfPosY = IndexOfPosX + sizeof( float );
		private const int IndexOfPosZ = IndexOfPosY + sizeof( float );
		private const int IndexOfRot = IndexOfPosZ + sizeof( float );

		/// <summary>
		/// Public buffer sized 17 + 4 = 21; anything loading bytes into it must keep this offset
		/// layout.
		/// </summary>
		public byte[] work = new byte[ IndexOfRot + sizeof( float ) ];

		// PvPフラグを返す
		public PvPFlag GetPvPFlag()
		{
			// The byte is cast straight to PvPFlag, so flag values must fit in one byte.
			return (PvPFlag)work[IndexOfFlags];
		}

		// PvPフラグの設定
		public void SetPvPFlag( PvPFlag flag )
		{
			work[IndexOfFlags] = (byte)flag;
		}

		// 場所IDを設定する
		public void SetMapId( int mapId )
		{
			ByteArrayOutputStream.WriteInt(work, IndexOfMapId, mapId );
		}
		
		// 場所IDを取得する
		public int GetMapId()
		{
			return ByteArrayInputStream.ReadInt(work, IndexOfMapId );
		}
		
		// 配置座標を取得する
		public Vector3 GetPosition()
		{
			return new Vector3( GetFloat( IndexOfPosX ), GetFloat( IndexOfPosY ), GetFloat( IndexOfPosZ ) );
		}
		
		// 配置座標を設定する
		public void SetPosition( Vector3 pos )
		{
			SetFloat( IndexOfPosX, pos.x );
			SetFloat( IndexOfPosY, pos.y );
			SetFloat( IndexOfPosZ, pos.z );
		}
		
		// 方向(オイラー角)を取得する
		public float GetRotation()
		{
			return GetFloat( IndexOfRot );
		}
		
		// 方向(オイラー角)を設定する
		public void SetRotation( float rot )
		{
			SetFloat( IndexOfRot, rot );
		}
		
		// floatを設定する
		private void SetFloat( int index, float value )
		{
			// The float is set on FloatInt and its int member is written, so floats share the int
			// writer's byte layout; GetFloat reads the int back and returns the float member.
			FloatInt fi = new FloatInt();
			fi.f = value;
			ByteArrayOutputStream.WriteInt( work, index, fi.i );
		}
		
		// floatを取得する
		private float GetFloat( int index )
		{
			FloatInt fi = new FloatInt();
			fi.i = ByteArrayInputStream.ReadInt( work, index );
			return fi.f;
		}
	}
}
