/*
 * Adds two control switches to UIBase, an own enable flag and an exclusive-control lock, and on
 * every change reports their combination (enabled only when enabled and not locked) to subclasses
 * through totalizedEnableStatedChanged. Enabling and disabling can cascade to controllable
 * children; the lock cascades only when it is released.
 */
using UnityEngine;

namespace Briletro {
	public abstract class UIControllable : UIBase {
		// 「触れたら実行」などタッチ操作できるUI用のクラス
		private	bool			enableControl;
		private	bool			lockFlagByExclusiveControl;

		public UIControllable(UICanvas _uiCanvas) : base(_uiCanvas) {
			enableControl		= true;
			lockFlagByExclusiveControl	= false;
		}

		public void setEnableControl(bool _flag) {
			enableControl	= _flag;
			checkEnableControl();
		}

		public bool getEnableControl() {
			return enableControl;
		}

		public void setEnableControlWithChildren(bool _flag) {
			setEnableControl(_flag);

			// The destroyedFlag check is needed because destroy sets optionalUI to null.
			if(!destroyedFlag) {
				for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
					UIControllable	childUI	= optionalUI[i] as UIControllable;
					if(childUI != null) {
						if(!childUI.destroyedFlag) {
							childUI.setEnableControlWithChildren(_flag);
						}
					}
				}
			}
		}

		/// <summary>
		/// Called on every set, even when the combined state has not changed.
		/// </summary>
		virtual protected void totalizedEnableStatedChanged(bool enable) {
		}

		public void setLockByExclusiveControl(bool _flag) {
			lockFlagByExclusiveControl	= _flag;
			checkEnableControl();

			if(!_flag) {
				// ロックを解除するときは子UI達も解除していく
				if(!destroyedFlag) {
					for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
						UIControllable	childUI	= optionalUI[i] as UIControllable;
						if(childUI != null) {
							if(!childUI.destroyedFlag) {
								childUI.setLockByExclusiveControl(_flag);
							}
						}
					}
				}
			}
		}

		public bool getLockFlagByExclusiveControl() {
			return lockFlagByExclusiveControl;
		}

		private void checkEnableControl() {
			bool	enable;

			if(enableControl && !lockFlagByExclusiveControl) {
				enable	= true;
			} else {
				enable	= false;
			}

			totalizedEnableStatedChanged(enable);
		}
	}
}
