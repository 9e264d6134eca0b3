/*
 * Plain record with public fields only and no logic, so callers fill, read and reset every field
 * themselves.
 */
namespace Briletro
{
	// キャラ表示の初期化済み確認用: キャラクター id ごとのフラグと、表示に使ったフィールドのキャラの元の位置・向き・大きさ
	public class LegacyUICharacterStoreData
	{
		public int characterId;
		public bool init;
		public Character character;
		public UnityEngine.Vector3 position;
		public UnityEngine.Quaternion rotation;
		public float scale;
	}
}
