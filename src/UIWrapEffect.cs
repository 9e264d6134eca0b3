/*
 * Hosts an effect created from a prefab through EffectManager and keeps it placed at the UI
 * position on the canvas camera. setPrefab has to be called before createObjects, which builds the
 * effect. The effect is played on instantiate or resume and disabled when it finishes, or on
 * suspend if suspendForceReset is set. destroyObjects destroys it and clears iEffect, after which
 * the methods that use iEffect must not be called.
 */
using UnityEngine;

namespace Briletro {
	public sealed class UIWrapEffect : UIBase {
		private IEffect iEffect;

		private Object prefabObj;

		public bool suspendForceReset = true;

		public UIWrapEffect(UICanvas _canvasPartsManager) : base(_canvasPartsManager) { }

		public void setPrefab(Object _prefab) {
			prefabObj = _prefab;
		}

		public IEffect getEffect() {
			return iEffect;
		}

		protected override void createObjects() {
			createEffect();
		}

		protected override void afterInstantiateOrResume(bool instantiate) {
			base.afterInstantiateOrResume(instantiate);
			iEffect.SetEnabled(true);
			iEffect.Play();
		}

		private void createEffect() {
			iEffect = EffectManager.CreateEffect(prefabObj);
			// The effect object is kept across scene loads; destroyObjects releases it through
			// EffectManager.
			Object.DontDestroyOnLoad(iEffect.gameObject);
			iEffect.SetLayer(5);
			iEffect.SetOrderInLayer(uiCanvas.getOrderInLayer());
			iEffect.EffectFinished = delegate (IEffect effect) {
				effect.SetEnabled(false);
			};
			setRotation(0,0,0);
		}

		public override void CalledChangedScreenSize() {
			locateObjects();
		}

		protected override void resetParamtersAtSuspend() {
			base.resetParamtersAtSuspend();
			if (suspendForceReset) {
				iEffect.SetEnabled(false);
			}
		}

		protected override void destroyObjects() {
			EffectManager.DestroyEffect(iEffect);
			iEffect = null;
		}

		public override void setPosition(int _x, int _y) {
			if (x == _x && y == _y) {
				return;
			}
			base.setPosition(_x, _y);

			locateObjects();
		}

		public override void setColor(Color color) {
			base.setColor(color);
			iEffect.SetColor(color);
		}

		public void setColor(int index, Color color) {
			iEffect.SetColor(index, color);
		}

		public override void setAlphaColor(float alphaF) {
			base.setAlphaColor(alphaF);
		}

		public override void setScale(float scaleX, float scaleY, bool setNormalScaleFlag) {
			base.setScale(scaleX, scaleY, setNormalScaleFlag);
			iEffect.SetScale(new Vector3(scaleX, scaleY, 1.0f));
		}
		public void setRotation(float rotateX, float rotateY, float rotateZ) {
			// Adds 180 degrees to the Y angle, so createEffect's setRotation(0,0,0) leaves the
			// effect turned half a turn about Y.
			iEffect.selfTransform.localRotation = Quaternion.Euler(rotateX, rotateY + 180.0f, rotateZ);
		}
		public void setSpeed(float speed) {
			iEffect.SetSpeed(speed);
		}

		/// <summary>
		/// Converts UI coordinates to actual screen pixels and uses the camera's orthographic size
		/// as the depth for ScreenToWorldPoint. It then negates y before setting the local
		/// position.
		/// </summary>
		private void locateObjects() {
			Vector3 wPos;
			wPos.x = UIGlobal.uiScreen.coords.convertToActualScreenWidth(x);
			wPos.y = UIGlobal.uiScreen.coords.convertToActualScreenHeight(y);
			wPos.z = uiCanvas.getWorldCamera().orthographicSize;
			Vector3 result = uiCanvas.getWorldCamera().ScreenToWorldPoint(wPos);
			result.y *= -1.0f;

			iEffect.selfTransform.localPosition = result;
		}
	}
}
