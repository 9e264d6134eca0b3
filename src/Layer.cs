namespace Briletro
{
	// 当たり判定に使うエンジンのレイヤー番号 (ユーザーレイヤーは 8 から)
	public enum Layer
	{
		// nothing in src fixes these numbers: numbered in the order callers first use them
		Attract = 8,
		Field,
		Model,
	}
}
