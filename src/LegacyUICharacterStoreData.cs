namespace Briletro
{
	// キャラ表示の初期化済み確認用: キャラクター id ごとのフラグ
	public class LegacyUICharacterStoreData
	{
		public int characterId;
		public bool init;
	}
}
