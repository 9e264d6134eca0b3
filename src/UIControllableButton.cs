/*
 * Abstract base for touch buttons: subclasses supply the enter and push actions, and
 * checkPointerInButton tests a pointer against the box centred on x, y.
 */
using UnityEngine;

namespace Briletro {
	public abstract class UIControllableButton : UIControllable {
		// ボタン用クラス、タイトルへもどるボタン、射撃ボタンや攻撃ボタンを実装する際に利用する

		protected	bool	absolutelyEnterEffectFlag	= false;

		public UIControllableButton(UICanvas _uiCanvas) : base(_uiCanvas) {

		}

		// 標準で呼ばれる処理
		abstract public void doEnterAction(int _touchedX, int _touchedY);
		abstract public void doPushedAction(int _pushedX, int _pushedY);

		virtual public bool checkPointerInButton(int _pushedX, int _pushedY) {
			// ボタンが押された時の処理

			bool	hitFlag;

			// The test is inclusive, so a point exactly half a width away counts; width 11 gives a
			// half-width of 5.
			int		distanceX	= _pushedX - x;
			int		distanceY	= _pushedY - y;

			// ボタンのサイズ測定
			if(MathHelper.Abs(distanceX) <= width/2 && MathHelper.Abs(distanceY) <= height/2) {
				// 押された
				hitFlag	= true;
			} else {
				hitFlag	= false;
			}
			return hitFlag;
		}

		public void setAbsolutelyEnterEffect() {
			absolutelyEnterEffectFlag	= true;
		}
	}

}
