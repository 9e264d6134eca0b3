namespace Briletro
{
	// 作成日：2016/1/12

	/// <summary>
	/// VRの種類
	/// </summary>
	public enum VRType
	{
		/// <summary> OFF </summary>
		Off,
		/// <summary> 2D表示 </summary>
		VR2D,
		/// <summary> 3D表示 </summary>
		VR3D,
		/// <summary> アナグリフ </summary>
		Anaglyph,
		VRType2D = VR2D,
	}

	/// <summary>
	/// VRUIの種類
	/// </summary>
	public enum VRUIType
	{
		/// <summary> なし </summary>
		None,
		/// <summary> カーソル </summary>
		Cursor,
		/// <summary> メニューアイコン </summary>
		MenuIcon,
	}
}
