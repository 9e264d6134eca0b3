/////////////////////////////////////////////////////////////////////
///
/// スロットの用途によって、挙動が異なるので、
/// E_UI_NOTIFY_OPEN_EQUIP_SLOT_INSERTED時に、どこのスロットからよばれたか
/// を定義する
/// 

namespace Briletro
{
	/// <summary>
	/// 可変かどうかを渡すパラメータ
	/// （スライド式に可変じゃないといけないのか２つある）
	/// </summary>
	public enum UIEquipSlotPassiveType
	{
		/// <summary> 固定アクティブスロット、もしくは固定共通スロット </summary>
		Fixed,
		/// <summary> 可変アクティブスロット、もしくは固定共通スロット </summary>
		Free,
	}
}
