/////////////////////////////////////////////////////////////////////
/**	定数定義ファイル

	@brief	このファイルにはグローバルな定数、その他シンボルのみを定義して下さい。
			システムパラメータやステータスに類するものは別ファイルで定義して下さい。

 */
/////////////////////////////////////////////////////////////////////


/////////////////////////////////////////////////////////////////////

namespace Briletro
{
	/// <summary>
	/// 目標フレームレートの種別
	/// </summary>
	public enum TargetFrameRateType
	{
		/// <summary>VeryHigh</summary>
		VeryHigh,
		/// <summary>High</summary>
		High,
		/// <summary>Middle</summary>
		Middle,
		/// <summary>Low</summary>
		Low,
		/// <summary>Max</summary>
		Max,
	}
}
