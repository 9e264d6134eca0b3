/*
 * Manages a single free-moving character registered with a CharacterManager; it has no model
 * object and collides with both ground and walls. Create replaces any earlier one and records its
 * start position and yaw for Reset. The overload taking a source character also records how far
 * that character's head sits above its root. Move queues a new position, Reset puts the character
 * back at its start, and needRespawn reports a fall below KillY.
 */
using UnityEngine;
namespace Briletro
{
	/// <summary>
	/// カメラのスナップ機能を使用時、自由に動き回らせるためのスナップマンクラスです。
	/// </summary>
	public class CameraSnapman
	{
		/// <summary>
		/// 自由移動時スナップマンの移動スピード
		/// </summary>
		private const float	MoveSpeed	= 2.0f;
		/// <summary>
		/// スナップマンが視界外（Y値、大切な場所に行った時）に行った時のY値
		/// </summary>
		private const float KillY		= -20.0f;

		/// <summary>
		/// 生成されるキャラクターオブジェクト
		/// </summary>
		private	Character		character;

		/// <summary>
		/// スナップマンの初期位置
		/// </summary>
		private	Vector3	defaultPosition;

		/// <summary>
		/// スナップマンの初期回転値(度)
		/// </summary>
		private	float	defaultEulerAngle;

		/// <summary>
		/// Height from the source character's root to its head; it stays zero unless the Character
		/// overload found a ready model.
		/// </summary>
		private float headOffset;



		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CameraSnapman()
		{
			this.character				= null;
			this.defaultPosition		= Vector3.zero; ;
			this.defaultEulerAngle		= 0.0f;
			this.headOffset = 0.0f;
		}

		/// <summary>
		/// スナップマンの作成
		/// </summary>
		/// <param name="_manager">キャラクターマネージャ</param>
		/// <param name="_position">開始座標</param>
		/// <param name="_eulerAngleY">Y軸方向の角度（度）</param>
		public void Create(CharacterManager _manager, Vector3 _position, float _eulerAngleY)
		{
			// Removing any previous character first keeps at most one alive and zeroes the stored
			// defaults and head offset.
			Destroy(_manager);

			// キャラクターの重複の為に0をidに設定
			this.character				= _manager.AddUnknownCharacter(_position, _eulerAngleY, 0, null);
			this.defaultPosition		= _position;
			this.defaultEulerAngle		= _eulerAngleY;

			// モデルオブジェクトを使用しない
			this.character.useModelObject	= false;
			// 頭の上の名前表示はしない
			this.character.displayNameVisible	= false;
			// 地面との衝突をさせる
			this.character.SetGroundCollisionEnabled(/*enable*/true);
			// 壁との衝突をさせる
			this.character.SetWallCollisionEnabled(/*enable*/true);
			// 移動スピードを設定
			this.character.anyMoveSpeed	= MoveSpeed;

			// 座標、回転をセット
			this.character.SetField();
		}



		/// <summary>
		/// Only position and yaw are copied from the source. headOffset must be set after the inner
		/// Create, because that Create's Destroy call resets it to zero.
		/// </summary>
		public void Create(CharacterManager _manager, Character _character)
		{
			Create(_manager,_character.Position, _character.Rotation.eulerAngles.y);
			if(_character.IsModelReady() == true)
			{
				// For example, a head at y 1.6 over a root at y 0.1 gives 1.5.
				this.headOffset	= _character.modelObject.GetHeadPositionFromRoot().y - _character.Position.y;
            }
		}

		/// <summary>
		/// スナップマンの削除
		/// </summary>
		/// <param name="_manager">キャラクターマネージャ</param>
		public void Destroy(CharacterManager _manager)
		{
			if(this.character != null)
			{
				// Must be the same manager the character was added to in Create.
				_manager.RemoveCharacter(this.character);
				this.character	= null;
			}
			this.defaultPosition		= Vector3.zero;
			this.defaultEulerAngle		= 0.0f;
			this.headOffset				= 0.0f;
		}

		/// <summary>
		/// スナップマンの移動
		/// </summary>
		/// <param name="_dtMove">移動量</param>
		public void Move(Vector3 _dtMove)
		{
			if(this.character == null)
			{
				return;
			}

			// The delta is added to the current position and queued through SetNextPosition rather
			// than written directly.
			Vector3	nextPosition	= this.character.Position + _dtMove;
			this.character.SetNextPosition(nextPosition);
		}

		/// <summary>
		/// スナップマンをリセットする
		/// </summary>
		public void Reset()
		{
			if(this.character == null)
			{
				return;
			}

			// Unlike Move, this writes Position directly; only the yaw is restored, with pitch and
			// roll set to zero.
			this.character.Position	= this.defaultPosition;
			// XZで平面に配置
			this.character.Rotation	= Quaternion.Euler(0.0f, this.defaultEulerAngle, 0.0f);
		}

		public bool needRespawn()
		{
			if(this.character != null)
			{
				// Only a strict fall below -20 counts, and the check is false while no character
				// exists.
				if(this.character.Position.y < KillY)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// キャラクターを返す
		/// </summary>
		/// <returns>キャラクター</returns>
		public Character GetCharacter()
		{
			return this.character;
		}

		/// <summary>
		/// Characterのモデル部分の頭位置をスナップマン位置から返す
		/// 高さ方向のみ取得できる
		/// </summary>
		/// <returns>頭位置へのオフセット</returns>
		public Vector3 GetHeadOffset()
		{
			// Only the vertical component is ever non-zero.
			return new Vector3(0.0f, headOffset, 0.0f);
		}
	}
}
