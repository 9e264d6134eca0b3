namespace Briletro
{
	/// <summary>
	/// 呼び出される側が持つインターフェース
	/// </summary>
	public interface UIControllableObserverListner
	{
		// ------------------------------------------------------------

		/// <summary>
		/// 画面サイズが変更されました。
		/// </summary>
		void CalledChangedScreenSize();
		// ------------------------------------------------------------

		/// <summary>
		/// 集計ステートの有効無効を切り替えます
		/// </summary>
		/// <param name="enable">集計ステートの有効可否</param>
		void TotalizedEnableStatedChanged(bool enable);
	}
}
