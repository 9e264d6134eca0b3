/*
 * Forwards screen-size changes and the combined enable state from UIControllable to the listener
 * given at construction.
 */
namespace Briletro {
	public class UIControllableObserver : UIControllable {
		private UIControllableObserverListner _listener;

		public UIControllableObserver(UICanvas _uiCanvas, UIControllableObserverListner listener) : base(_uiCanvas) {
			_listener = listener;
		}

		// スクリーンサイズ変更時に呼ばれる
		public override void CalledChangedScreenSize() {
			_listener.CalledChangedScreenSize();
		}

		protected override void totalizedEnableStatedChanged(bool enable) {
			_listener.TotalizedEnableStatedChanged(enable);
		}
	}
}
