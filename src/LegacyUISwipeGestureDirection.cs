namespace Briletro
{
	/// <summary>
	/// スワイプ方向
	/// </summary>
	public enum LegacyUISwipeGestureDirection
	{
		/// <summary>左方向へスワイプ</summary>
		Left,
		/// <summary>右方向へスワイプ</summary>
		Right,
		/// <summary>上方向へスワイプ</summary>
		Up,
		/// <summary>下方向へスワイプ</summary>
		Down
	}
}
