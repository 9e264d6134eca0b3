/*
 * Holds one buff list row: its text, bond point value and validity flag.
 */
namespace Briletro {
	public class UIBondStatusBuffItemData
	{
		public int				allIndex	= 0;			// 絞り込み考慮済み.
		public string			name		= null;			// 未取得のときには説明ではなく取得条件が入る.
		public int				bondPoint	= 0;
		public bool				valid		= false;
	}
}
