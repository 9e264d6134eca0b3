namespace Briletro
{
	/// <summary>
	/// 所持鞄からドレッサーへの移動結果 (ItemDresserMoveResultParameter が1バイトで受け取る)
	/// </summary>
	public enum ItemDresserMoveResult : byte
	{
		Success = 0,
		Failed = 1,
	}
}
