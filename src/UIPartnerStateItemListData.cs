/*
 * Public fields only, with no behaviour of its own.
 */
namespace Briletro
{
	// パートナー状態一覧の1行: 項目名と値
	public class UIPartnerStateItemListData
	{
		public string _title;
		public int _value;
	}
}
