/*
 * Holds one row of LegacyUIDirectDataList; by default it has no icon, is unselected and carries
 * tag -1.
 */
namespace Briletro
{
	/// <summary>
	/// LegacyUIDirectDataListに表示する1行分のデータ
	/// </summary>
	public class UIDirectData
	{
		public string title;
		public string desc;
		public int iconId;
		public IconType iconType;
		public string buttonText;
		public bool buttonFlag;
		/// <summary>
		/// Left at 0 by the constructor; the list reports this value on tap in Index mode.
		/// </summary>
		public int allIndex;
		public int tag;
		public bool selected;
		public bool disable;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UIDirectData()
		{
			selected = false;
			disable = false;
			iconType = IconType.NONE;
			tag = -1;
		}
	}
}
