using UnityEngine;

namespace Briletro
{

	/// <summary>
	/// UITableVIewのスクロールイベントリスナー
	/// </summary>
	public interface UITableViewScrollChangedListener
	{
		/// <summary>
		/// イベントを受け取る
		/// </summary>
		/// <param name="pos">座標</param>
		void OnScrollChanged(Vector2 pos);
	}
}
