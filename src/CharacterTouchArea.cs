/*
 * Keeps two camera-facing square touch targets at a character's head and hips and tests screen
 * touches against them. Update must run once the model is ready, rebuilding the corners from bone
 * positions and the camera position; Contains then casts the camera ray through the touch point
 * against the last squares built, each split into two triangles.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// キャラクターのタッチ範囲管理
/// </summary>
public class CharacterTouchArea
{

	private enum CharacterTouchAreaParts
	{
		Head		= 0,		// キャラクターの頭部
		Hip			= 1,		// キャラクターの腰部
		/// <summary>
		/// Max is also the number of parts and must match the two rows of partnerTouchAreas.
		/// </summary>
		Max			= 2,
	}

	// タッチ判定の四角形の板ポリのオフセット
	public static readonly Vector3[] characterTouchAreaOffset = new Vector3[]
	{
		new Vector3(-0.3f,  0.3f ,0),
		new Vector3( 0.3f,  0.3f ,0),
		new Vector3( 0.3f, -0.3f ,0),
		new Vector3(-0.3f, -0.3f ,0)
	};

	// タッチ判定を入れる
	private Vector3[][] partnerTouchAreas = new Vector3[][]
	{
		new Vector3[4],
		new Vector3[4],
	};
	
	// キャラクター
	Character	_character	;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="character">タッチ判定を入れるキャラクタ</param>
	public CharacterTouchArea( Character character )
	{
		this._character = character;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		// モデルがセットされていないなら更新しない
		if(Character.IsNullOrDestroy(_character) || !_character.IsModelReady())
		{
			return ;
		}
		for(int partsIndex=0 ; partsIndex < (int)CharacterTouchAreaParts.Max ; partsIndex ++)
		{
			UpdateTouchArea( (CharacterTouchAreaParts)partsIndex );
		}

	}


	/// <summary>
	/// タッチ判定エリアの更新
	/// MEMO: 頭と腰
	/// </summary>
	/// <param name="partsIndex">部位インデックス</param>
	private void UpdateTouchArea( CharacterTouchAreaParts partsIndex)
	{
		if(partsIndex >= CharacterTouchAreaParts.Max)
		{
			return ;
		}

		// Each square is turned to look along the line from the camera to the part, so it faces
		// the camera, and is then moved onto the part; the four ±0.3 offsets become the corners of
		// a square 0.6 wide.
		for(int i =0 ; i < characterTouchAreaOffset.Length ; i ++)
		{
			// ハードコーディング
			Vector3 position;
			// The part position is fetched again for each of the four corners.
			if( partsIndex == CharacterTouchAreaParts.Head ){
				// 頭座標
				position = _character.modelObject.GetHeadPosition();
			}else if(partsIndex == CharacterTouchAreaParts.Hip){
				position = _character.modelObject.GetHipsPosition();
			}else{
				// キャラクター座標
				position = _character.GetPosition();
			}

			// キャラクターの頭座標を起点に向きベクトルを計算して四角の板ポリの初期値オフセットと回転を合わせる
            partnerTouchAreas[(int)partsIndex][i] = Quaternion.LookRotation(position - CameraManager.CameraPos) * characterTouchAreaOffset[i] + position;
		}
	}

	/// <summary>
	/// タッチ位置に対して四角の板ポリゴンが含まれているかどうかの計算
	/// </summary>
	/// <param name="touchPos">タッチの位置</param>
	/// <returns>判定された場合(true)</returns>
	public bool Contains( Vector3 touchPos)
	{
		bool isHit = false;
		Ray touchRay = CameraManager.Camera.ScreenPointToRay( touchPos);

        float u, v, d;
        Vector3 rayPos = touchRay.origin;
        Vector3 rayDir = touchRay.direction;
		for(int i=0 ; i < partnerTouchAreas.Length ; i ++)
		{
			Vector3[] touchArea = partnerTouchAreas[i];
            // Triangles 0-1-2 and 2-3-0 together cover the square, and the first part hit ends the
            // search.
            if (CollisionHelper.IntersectRayTriangle(ref rayPos, ref rayDir, ref touchArea[0], ref touchArea[1], ref touchArea[2], out u, out v, out d) ||
                CollisionHelper.IntersectRayTriangle(ref rayPos, ref rayDir, ref touchArea[2], ref touchArea[3], ref touchArea[0], out u, out v, out d))
            {
				isHit = true;
				break;
			}
		}

		return isHit;
	}


}

}
