/*
 * Base MonoBehaviour for a menu page that keeps its lifecycle state private: OnEntered moves to
 * Prepare and runs the prepare hook, whose base version advances to Playable, and OnExit moves to
 * Hide. Since derived classes can't set _state, a page reaches Playable only by calling
 * base.onPrepareStateEntered. Relase tears down the scroll view object, while ReleaseItems only
 * empties the list.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ショップ画面の1ページ。準備 → 表示 → 操作可能 → 非表示の順に進み、各段階の入口を派生が上書きする
	/// </summary>
	public class MenuPageViewModelBase : MonoBehaviour
	{
		public enum PageState
		{
			None,
			Prepare,
			Playable,
			Hide,
		}

		public ParentActivity ParentActivity;
		public GameObject ScrollViewObject;
		public LegacyUITableView ScrollView;
		public RectTransform ItemContentRectTransform;
		public bool IsShowingThisPage;

		private PageState _state = PageState.None;

		public PageState GetState()
		{
			return _state;
		}

		public virtual void Initialize()
		{
			// Returns the page to None without touching the scroll view or its items.
			_state = PageState.None;
			IsShowingThisPage = false;
		}

		public virtual void InitializePage()
		{
		}

		/// ページが表示された時に呼ばれる.
		public void OnEntered()
		{
			_state = PageState.Prepare;
			onPrepareStateEntered();
		}

		/// ページが閉じられる時に呼ばれる.
		public void OnExit()
		{
			_state = PageState.Hide;
			onHideStateEntered();
		}

		/// <summary>
		/// 準備が済んだら(派生は base を呼んで)操作可能へ進む
		/// </summary>
		protected virtual void onPrepareStateEntered()
		{
			_state = PageState.Playable;
			onPlayableStateEntered();
		}

		protected virtual void onPlayableStateEntered()
		{
		}

		protected virtual void onHideStateEntered()
		{
		}

		/// <summary>
		/// 一覧の項目をスクロールビューから外して破棄する
		/// </summary>
		protected void ReleaseItems()
		{
			if (ScrollView != null)
			{
				ScrollView.ClearItems();
			}
		}

		public virtual void Relase()
		{
			if (ScrollViewObject != null)
			{
				// Unity defers Object.Destroy to the end of the frame; ScrollView is dropped even
				// when no object was set.
				Object.Destroy(ScrollViewObject);
				ScrollViewObject = null;
			}
			ScrollView = null;
			IsShowingThisPage = false;
		}
	}
}
