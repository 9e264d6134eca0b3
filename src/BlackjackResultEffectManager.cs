/*
 * Plays the end-of-round result banner: win or lose with a medal count, or push, together with a
 * particle effect. The effect resources are loaded through Load and IsLoadEnd, and the images are
 * built in LoadEnd. These steps must finish before StartAnimation is used. Once started, Update
 * moves through a short intro scale-in, then a looping pulse (Wait), then a shrink-out (Out). The
 * pulse ends when the near-full-screen button is pressed or about five seconds pass. When Out
 * completes, the banner is hidden and the effect is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class BlackjackResultEffectManager
	{
		private const int Width = 128;
		private const int Height = 64;
		private LegacyUIAnimationObjectNew _animationObject;
		/// <summary>
		/// Index 0 holds the win effect, 1 the lose effect and 2 the push effect, matching the
		/// numeric values of Win, Lose and Push.
		/// </summary>
		private IResource[] _effectRes = new IResource[3];
		private UnityEngine.RectTransform _transform;
		private LegacyUIRawImage _resultImage;
		private NumberRawImage _rewardImage;
		private LegacyUIRawImage _signImage;
		private LegacyUIRawImageButton _button;
		private UICanvas _uiCanvas;
		private IEffect _effectObject;
		private bool _isAnimation;
		private AnimationType _animationType;
		private float _animationTimeCount;
		private float _animationAllTime;
		private Vector3 _endScale;
		public enum AnimationType {
			Win = 0,
			Lose = 1,
			Push = 2,
			Wait = 3,
			Out = 4,
		}
		public BlackjackResultEffectManager(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message)
		{
			_uiCanvas = uiCanvas;
			_animationObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "");
			_animationObject.SetAnchor(RectTransformAnchor.Center);
			_animationObject.SetPosition(0, 0);
			_animationObject.SetSize(128, 64);
			_transform = _animationObject.GetTransform();
			
			_button = new LegacyUIRawImageButton(uiCreator);
			_button.SetParent(uiCanvas.canvasTransform);
			_button.SetAnchor(RectTransformAnchor.Center);
			_button.SetPosition(0, 0);
			_button.baseImage.SetActive(false);
			_button.GetTextTransform().gameObject.SetActive(false);
			// LocateObject is called right after this and overrides the size with 80% of the
			// canvas.
			_button.SetSizeAndColliderSize(_uiCanvas.getWidth() * 0.7f, _uiCanvas.getHeight() * 0.7f);
			_button.SetActive(false);
			LocateObject();
			_animationObject.SetActive(false);
		}
		public void Load()
		{
			for (int i = 0; i < 3; i++)
			{
				// Each load returns a handle whose IsReady is polled in IsLoadEnd, so the effects
				// are not usable straight away.
				_effectRes[i] = ResourceManager.Load("effects/system_casino_" + (i + 4).ToString());
			}
		}
		public bool IsLoadEnd()
		{
			for (int i = 0; i < 3; i++)
			{
				if (_effectRes[i].IsReady() == false)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// StartAnimation uses the images created here, so this must run before any result is
		/// shown.
		/// </summary>
		public void LoadEnd(CasinoUIResourceCache uiResource, LegacyUICreator uiCreator)
		{
			_resultImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_resultImage.SetParent(_animationObject.GetTransform());
			_resultImage.SetAnchor(RectTransformAnchor.Center);
			_resultImage.SetImage(uiResource.GetResource(CasinoUIResourceCache.Type.Localize));
			_resultImage.SetUVPixel(0, Height, 1024, 112);
			_resultImage.SetSize(1024, 112);
			_resultImage.SetPosition(0, 10);

			_signImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_signImage.SetParent(_animationObject.GetTransform());
			_signImage.SetAnchor(RectTransformAnchor.Center);
			_signImage.SetImage(uiResource.GetResource(CasinoUIResourceCache.Type.Localize));
			_signImage.SetUVPixel(0, 400, Height, 88);
			_signImage.SetSize(Height, 88);

			_rewardImage = uiCreator.CreateNumberClipRectRawImage();
			_rewardImage.rectTransform.SetParent(_animationObject.GetTransform(), false);
			_rewardImage.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_rewardImage.texture = uiResource.GetResource(CasinoUIResourceCache.Type.Localize) as Texture2D;
			UIResource.setGraphicAlphaSplitMaterial(_rewardImage.texture, true, _rewardImage);
			_rewardImage.SetBaseUV(new Vector2(128, 400));
			_rewardImage.SetBaseSize(new Vector2(64, 88));
			_rewardImage.SetAnchor(NumberRawImageAnchor.Center);
			_rewardImage.rectTransform.sizeDelta = new Vector2(64, 88);
			_rewardImage.rectTransform.anchoredPosition = new Vector2(0.0f, -50);
			_rewardImage.SetActive(false);
		}
		public void Destroy()
		{
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
			if (_effectObject != null)
			{
				EffectManager.DestroyEffect(_effectObject);
				_effectObject = null;
			}
			if (_button != null)
			{
				_button.Destroy();
				_button = null;
			}
			for (int i = 0; i < 3; i++)
			{
				if (_effectRes[i] != null)
				{
					ResourceManager.UnloadImmidiate(_effectRes[i]);
					_effectRes[i] = null;
				}
			}
		}
		public void LocateObject()
		{
			_button.SetSizeAndColliderSize(_uiCanvas.getWidth() * 0.8f, _uiCanvas.getHeight() * 0.8f);
		}
		public void Update()
		{
			if (_isAnimation == false)
			{
				return;
			}
			switch (_animationType)
			{
				case AnimationType.Win:
					WinAnimation();
					break;
				case AnimationType.Lose:
					LoseAnimation();
					break;
				case AnimationType.Push:
					PushAnimation();
					break;
				case AnimationType.Wait:
					WaitAnimation();
					break;
				case AnimationType.Out:
					OutAnimation();
					break;
			}
		}
		private void WinAnimation()
		{
			_animationTimeCount += Time.deltaTime;
			// Scales from a flat banner (x and z at zero) up to _endScale with a quad ease-in over
			// _animationAllTime. Then it resets the counter and moves to Wait. Lose and Push below
			// do the same thing.
			_transform.localScale = MathHelper.Lerp(new Vector3(0, 1, 0), _endScale,
				EaseHelper.QuadEaseIn(Mathf.Clamp01(_animationTimeCount / _animationAllTime)));
			if (_animationAllTime < _animationTimeCount)
			{
				_animationType = AnimationType.Wait;
				_animationTimeCount = 0.0f;
			}
		}
		private void LoseAnimation()
		{
			_animationTimeCount += Time.deltaTime;
			_transform.localScale = MathHelper.Lerp(new Vector3(0, 1, 0), _endScale,
				EaseHelper.QuadEaseIn(Mathf.Clamp01(_animationTimeCount / _animationAllTime)));
			if (_animationAllTime < _animationTimeCount)
			{
				_animationType = AnimationType.Wait;
				_animationTimeCount = 0.0f;
			}
		}
		private void PushAnimation()
		{
			_animationTimeCount += Time.deltaTime;
			_transform.localScale = MathHelper.Lerp(new Vector3(0, 1, 0), _endScale,
				EaseHelper.QuadEaseIn(Mathf.Clamp01(_animationTimeCount / _animationAllTime)));
			if (_animationAllTime < _animationTimeCount)
			{
				_animationType = AnimationType.Wait;
				_animationTimeCount = 0.0f;
			}
		}
		private void WaitAnimation()
		{
			// The doubled time makes PingPong move t from 0 to 1 and back once per second. OutQuad
			// takes x from 1.05 down to 0.95 as t rises, while z runs the opposite way, so the
			// banner pulses.
			_animationTimeCount += (Time.deltaTime * 2);
			float t = Mathf.PingPong(_animationTimeCount, 1);
			float scaleFactorX = OutQuad(t, 1, 0.95f, 1.05f);
			float scaleFactorZ = OutQuad(1 - t, 1, 0.95f, 1.05f);
			var scale = _transform.localScale;
			scale.x = scaleFactorX;
			scale.z = scaleFactorZ;
			_transform.localScale = scale;
			// The effect's y follows the z factor and is halved to match the 0.5 base scale set in
			// StartAnimation.
			scale.y = scaleFactorZ;
			_effectObject.SetScale(scale * 0.5f);

			// The counter runs at double speed, so 10 here is about five real seconds.
			if (_button.GetPushedFlag() || (10.0f < _animationTimeCount))
			{
				_button.SetActive(false);
				_animationType = AnimationType.Out;
				_animationTimeCount = 0.0f;
				_animationAllTime = 1.0f;
			}
		}
		/// <summary>
		/// Quadratic ease-out that returns min at t = 0 and max at t = total. With max 0.95 and min
		/// 1.05 it gives 1.05 at t = 0 and 0.95 at t = 1.
		/// </summary>
		private float OutQuad(float t, float total, float max, float min)
		{
			max -= min;
			t /= total;
			return -max * t * (t - 2) + min;
		}
		private void OutAnimation()
		{
			_animationTimeCount += Time.deltaTime;
			// Division binds first, so with _animationAllTime at 1 the eased input is 1 minus the
			// elapsed time. For example, 0.25 s gives 0.75, so the banner and effect shrink from
			// _endScale toward zero over one second.
			var scale = MathHelper.Lerp(new Vector3(0, 0, 0), _endScale,
				EaseHelper.BackEaseOut(Mathf.Clamp01(_animationAllTime - _animationTimeCount / _animationAllTime)));
			_transform.localScale = scale;
			_effectObject.SetScale(scale * 0.5f);

			if (_animationAllTime < _animationTimeCount)
			{
				// After this, GetIsAnimation returns false and StartAnimation will accept a new
				// result.
				_isAnimation = false;
				_animationObject.SetActive(false);
				EffectManager.DestroyEffect(_effectObject);
				_effectObject = null;
			}
		}
		public bool GetIsAnimation() { return _isAnimation; }
		public void StartAnimation(AnimationType type, int rewardMedalNum)
		{
			if (_isAnimation == true)
			{
				return;
			}

			// Wait and Out are reached only from the intro animations, so they cannot be requested
			// directly.
			if (type == AnimationType.Out || type == AnimationType.Wait)
			{
				return;
			}

			_animationObject.SetActive(true);
			_button.SetActive(true);
			_isAnimation = true;
			_animationTimeCount = 0.0f;
			_animationType = type;

			// digit is the decimal digit count, for example 250 gives 3. Each digit is 60 units
			// wide, so 250 is 180 wide, and the sign is placed half that width (-90) to its left.
			int digit = (int)Mathf.Log10(rewardMedalNum) + 1;
			switch (_animationType)
			{
				case AnimationType.Win:
					_resultImage.SetUVPixel(0, Height, 1024, 112);
					_rewardImage.SetBaseUV(new Vector2(128, 400));
					_rewardImage.rectTransform.sizeDelta = new Vector2(60 * digit, 88);
					_rewardImage.SetDigit(digit);
					_rewardImage.SetValue(rewardMedalNum);
					_rewardImage.SetActive(true);
					_signImage.SetUVPixel(0, 400, Height, 88);
					_signImage.SetPosition(-60.0f * digit / 2, -50);
					_signImage.SetActive(true);
					_endScale = new Vector3(1, 1, 1);
					_effectObject = EffectManager.CreateEffect(_effectRes[0].GetResource());
					break;
				case AnimationType.Lose:
					_resultImage.SetUVPixel(0, 176, 1024, 112);
					_rewardImage.SetBaseUV(new Vector2(128, 488));
					_rewardImage.rectTransform.sizeDelta = new Vector2(60 * digit, 88);
					_rewardImage.SetDigit(digit);
					_rewardImage.SetValue(rewardMedalNum);
					_rewardImage.SetActive(true);
					_signImage.SetUVPixel(Height, 488, Height, 88);
					_signImage.SetPosition(-60.0f * digit / 2, -50);
					_signImage.SetActive(true);
					_endScale = new Vector3(1, 1, 1);
					_effectObject = EffectManager.CreateEffect(_effectRes[1].GetResource());
					break;
				case AnimationType.Push:
					_resultImage.SetUVPixel(0, 288, 1024, 112);
					_rewardImage.SetActive(false);
					_signImage.SetActive(false);
					_endScale = new Vector3(1, 1, 1);
					_effectObject = EffectManager.CreateEffect(_effectRes[2].GetResource());
					break;
			}
			UICanvas canvas			= UICanvasManager.getInstance().getCanvas(UICanvasManager.eUI_CANVAS.MINIGAME);
			// Layer 5 is Unity's built-in UI layer. The effect also takes the minigame canvas's
			// sorting order.
			_effectObject.SetLayer(5);
			_effectObject.SetOrderInLayer(canvas.getOrderInLayer());
			_effectObject.selfTransform.localScale		= new Vector3(0.5f, 0.5f, 0.5f);
			_effectObject.selfTransform.localPosition	= new Vector3(0.0f, -1.0f, 0.0f);
			_animationObject.SetPosition(0, -100);
			// The intro lasts 0.5 s, and WaitAnimation sets the duration to 1 s for Out.
			_animationAllTime = 0.5f;
		}
	}
}
