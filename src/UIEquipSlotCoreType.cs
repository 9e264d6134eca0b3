/////////////////////////////////////////////////////////////////////
///
/// 装備コアの用途によって、挙動が異なるのでタイプ分けを行います。
/// C#では #defineが使えないので enumをdefineの代わりに使っています
/// 

namespace Briletro
{
	/// <summary>
	/// システムダイアログに用途のパラメータを渡す
	/// アーティファクトスロットは使わないため、
	/// </summary>
	public enum UIEquipSlotCoreType
	{
		/// <summary> コアレベルアップ </summary>
		LevelUp,
		/// <summary> 空きスロットにアタッチする </summary>
		Attach,
		/// <summary> スロットに付いているのをデタッチ </summary>
		Detach,
	}
}
