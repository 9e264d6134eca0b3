namespace Briletro
{
	/// <summary>
	/// ラインの表示タイプ
	/// </summary>
	public enum UIBattle_DAMAGE_DISPLAY_TYPE
	{
		/// <summary>
		/// 通常
		/// </summary>
		Number,

		/// <summary>
		/// ガード
		/// </summary>
		Guard,

		/// <summary>
		/// 回避
		/// </summary>
		Avoid,

		/// <summary>
		/// 外した時
		/// </summary>
		Miss,

		/// <summary>
		/// 敵が怯み状態に
		/// </summary>
		Combo,

		/// <summary>
		/// 回復
		/// </summary>
		Heal
	}

}
