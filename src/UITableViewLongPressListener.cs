using UnityEngine;

namespace Briletro
{

	/// <summary>
	/// UITableVIewの長押しイベントリスナー
	/// </summary>
	public interface UITableViewLongPressListener
	{

		/// <summary>
		/// イベントを受け取る
		/// </summary>
		/// <param name="e">EventData</param>
		/// <param name="viewIndex">ボタンに登録されているインデックス</param>
		void OnLongPress(UnityEngine.EventSystems.PointerEventData e, int viewIndex);
	}
}
