/*
 * Drives a page through a fixed sequence of states in which each entry step switches straight to
 * the next one. OnEntered therefore runs Prepare, FadeInStart and Playable within one call, and
 * OnExit runs FadeOutStart and then Hide. Subclasses hook in by overriding onPrepareStateEntered
 * and onHideStateEntered.
 */
using UnityEngine;

namespace Briletro {
	public class MenuPageWindowBase {
		public RankingParentWindow ParentActivity;

		private enum MenuObjectState {
			None,
			Wait,               // 通常状態、準備OK.
			Prepare,            // 汎用ステートマシンの残滓感ある、状態コントロール.
			FadeInStart,        // フェードインを開始しています。この時、背景暗幕をフェードさせるためにFadeInするわけでなく
								// 背景暗幕の上に現れる要素のみ不透明度を上げていきます。
			Playable,           // 情報表示が終了した状態、アイテムの取得などを行います。
			FadeOutStart,       // FadeOutっぽい感じで非表示開始
			Hide,               // FadeOut終了後ステート.
		};


		private MenuObjectState currentState {
			get { return (MenuObjectState)currentStateIntProperty; }
			set { currentStateIntProperty = (int)value; }
		}
		/// <summary>
		/// Backing value for currentState; its starting value 0 corresponds to None.
		/// </summary>
		private int currentStateIntProperty = 0;

		public MenuPageWindowBase() {
		}

		public void SetParent(RankingParentWindow parentActivity) {
			ParentActivity = parentActivity;
		}



		/// ページが表示された時に呼ばれる.
		public void OnEntered() {
			switchState(MenuObjectState.Prepare);
		}

		/// ページが閉じられる時に呼ばれる.
		public void OnExit() {
			switchState(MenuObjectState.FadeOutStart);
		}




		//==========================================
		void onStateEntered(MenuObjectState newState) {
			switch (newState) {
			case MenuObjectState.Prepare:
				onPrepareStateEntered();
				break;
			case MenuObjectState.FadeInStart:
				showPage();
				break;
			case MenuObjectState.Playable:
				break;
			case MenuObjectState.FadeOutStart:
				hidePage();
				break;
			case MenuObjectState.Hide:
				onHideStateEntered();
				break;
			}
		}

		/// <summary>
		/// The base version continues to FadeInStart; an override that does not call it leaves the
		/// page in Prepare.
		/// </summary>
		protected virtual void onPrepareStateEntered() {
			switchState(MenuObjectState.FadeInStart);
		}

		/// <summary>
		/// Last step reached from OnExit; it does nothing by default.
		/// </summary>
		protected virtual void onHideStateEntered() {
		}

		//==========================================
		void showPage() {
			switchState(MenuObjectState.Playable);
		}

		void hidePage() {
			switchState(MenuObjectState.Hide);
		}

		void switchState(MenuObjectState newState) {
			// The state is stored before the entry handler runs, so the handler and any switch it
			// chains already see the new state.
			currentState = newState;
			onStateEntered(newState);
		}
	}
}
