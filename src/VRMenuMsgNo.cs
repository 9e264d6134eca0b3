namespace Briletro
{
	//作成日:2016/1/13
	/// <summary>
	/// VRメニューメッセージ番号(メッセージマスタには無い)
	/// </summary>
	public static class VRMenuMsgNo
	{
		/// <summary> 値変動しています(MSG_SEQ:1) </summary>
		public const int VR_MSG_1_TITLE = 1;
		/// <summary> 変更する(MSG_SEQ:2) </summary>
		public const int VR_MSG_2_CHANGE = 2;
		/// <summary> 「%s」になった時に表示する説明文(MSG_SEQ:3) </summary>
		public const int VR_MSG_3_TITLE_DESC = 3;
		/// <summary> OFF(MSG_SEQ:4) </summary>
		public const int VR_MSG_4_OFF = 4;
		/// <summary> 2D表示(MSG_SEQ:5) </summary>
		public const int VR_MSG_5_2D = 5;
		/// <summary> 3D表示(MSG_SEQ:6) </summary>
		public const int VR_MSG_6_3D = 6;
		/// <summary> アナグリフ(MSG_SEQ:7) </summary>
		public const int VR_MSG_7_ANAGLYPH = 7;
		/// <summary> ルート値変動は円形磁気ディスク型で仕切られます。が(MSG_SEQ:8) </summary>
		public const int VR_MSG_8_DISC = 8;
	}
}
