namespace Briletro
{
	/// <summary>
	/// 特殊なワールドマップのタイプ
	/// </summary>
	public enum WorldMapType
	{
		/// <summary>
		/// 通常
		/// </summary>
		Default,
		/// <summary>
		/// 遷移に使われる
		/// </summary>
		Warp,
	}
}
