namespace Briletro {
	public class UIBondStatusItemData
	{
		public string		name;			// 項目名.

		/// <summary>
		/// The number shown as text. It can differ from value, which sets the gauge fill.
		/// </summary>
		public long			displayValue;	// 数値表示がある場合の表示値.
		public long			value;			// valueMode が true ならゲージの数値.
		public int			maxValue;		// ゲージの最大値.

		public string		message;		// メッセージ表示する場合の表示文字列.

		/// <summary>
		/// When false, only message is used. When true, the number and gauge fields are used.
		/// </summary>
		public bool			valueMode;			// 表示モード false:メッセージ表示 true:ゲージと数値表示.
	}
}
