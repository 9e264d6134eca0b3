using System;

namespace Briletro {
	public class UIBlackSmithEquipStatusItemData {
		public enum ValueType {
			Value,		// 数値 - 数値
			Passive,	// パッシブ
		}
		/// <summary>
		/// -1 marks the entry carrying the supplementary slot list count.
		/// </summary>
		public int allIndex;			// リスト全体のIndex, -1 は補足スロットのリスト数

		public string name;

		public int baseValue;	// 現在の数値と、増加していない数値
		public int changeValue;	// 増えた数値
		public ValueType valueType;
	}
}
