/*
 * Wraps a LegacyUIAlert in a dimming fade image, forwards content setup to it, and animates show
 * and hide over 0.2 seconds through a single animation slot. Show activates the object and pushes
 * the alert as focus. Hide pops focus, deactivates the object and raises didHide when its
 * animation completes. Interaction stays off while either animation runs and comes back on when
 * the show animation completes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIAlertController : MonoBehaviour
	{
		public void SetTitle(string title)
		{
			_alert.SetTitle(title);
		}

		public void AddAction(LegacyUIAlertAction action)
		{
			AddAction(action, new UnityEngine.Color(0x14 / 255.0f, 0x93 / 255.0f, 0xff / 255.0f, 1.0f));
		}

		public void AddAction(LegacyUIAlertAction action, Color textColor)
		{
			_alert.AddAction(action, textColor);
		}

		public void RemoveActoinAll()
		{
			_alert.RemoveActoinAll();
		}

		/// <summary>
		/// Alpha is zeroed first because a delayed animation calls no update until its delay
		/// passes. Play comes before the rest because it stops any running hide, whose completion
		/// handler pops focus and deactivates the object; the later SetActive,
		/// SetUserInteractionEnabled and PushFocus calls then take effect.
		/// </summary>
		public void Show(float delay)
		{
			_startColor = _fade.color;
			_alert.SetAlpha(0.0f);
			_uiAnimationGroup.Play(FadeDuration, delay, (int)AnimationId.Fade, null, ShowAnimationUpdate, ShowAnimationComplete);
			gameObject.SetActive(true);
			_alert.SetUserInteractionEnabled(false);
			LegacyUIFocusManager.PushFocus(_alert);
		}

		public void Show()
		{
			Show(0.0f);
		}

		/// <summary>
		/// Starts from the current fade color and scale, so a hide during a show continues from
		/// where the show stopped. Interaction is disabled after Play because stopping a running
		/// show calls ShowAnimationComplete, which turns interaction back on.
		/// </summary>
		public void Hide()
		{
			_startColor = _fade.color;
			_startScale = _alert.rectTransform.localScale;
			_uiAnimationGroup.Play(FadeDuration, (int)AnimationId.Fade, null, HideAnimationUpdate, HideAnimationComplete);
			_alert.SetUserInteractionEnabled(false);
		}

		/// <summary>
		/// The fade image and its collider are both sized to the whole canvas.
		/// </summary>
		public void Resize(LegacyUICanvasAutorotation sender)
		{
			Vector2 size = sender.GetCanvasSize();
			_fade.rectTransform.sizeDelta = size;
			if (GetBoxCollider() != null) GetBoxCollider().size = size;
		}

		public bool HasFocus()
		{
			return LegacyUIFocusManager.GetFocus() == _alert;
		}

		/// <summary>
		/// Clears previous actions, so the alert always ends up with exactly one button.
		/// </summary>
		public void SetOK(string title, string okTitle, LegacyUIAlertAction.Callback okAction)
		{
			RemoveActoinAll();
			SetTitle(title);
			AddAction(new LegacyUIAlertAction(okTitle, okAction), UIGlobal.BUTTON_YES_COLOR);
		}

		/// <summary>
		/// The no button is added first, so it is index 0, the one the back action picks.
		/// </summary>
		public void SetNoYes(string title, string noTitle, LegacyUIAlertAction.Callback noAction, string yesTitle, LegacyUIAlertAction.Callback yesAction)
		{
			RemoveActoinAll();
			SetTitle(title);
			AddAction(new LegacyUIAlertAction(noTitle, noAction), UIGlobal.BUTTON_NO_COLOR);
			AddAction(new LegacyUIAlertAction(yesTitle, yesAction), UIGlobal.BUTTON_YES_COLOR);
		}

		/// <summary>
		/// Gives the fade and the alert fixed depths, with the alert 50 units further along
		/// negative z.
		/// </summary>
		private void Awake()
		{
			Vector3 pos = _fade.rectTransform.anchoredPosition3D;
			pos.z = -500.0f;
			_fade.rectTransform.anchoredPosition3D = pos;
			pos = _alert.rectTransform.anchoredPosition3D;
			pos.z = -550.0f;
			_alert.rectTransform.anchoredPosition3D = pos;
		}

		private void Update()
		{
			_uiAnimationGroup.Update();
		}

		private void OnDestroy()
		{
			didHide = null;
		}

		private void ShowAnimationUpdate(float t, object param)
		{
			_fade.color = Color.Lerp(_startColor, FadeColor, t);
			_alert.rectTransform.localScale = MathHelper.Lerp(AlertStartScale, Vector3.one, EaseHelper.BackEaseOut(t));
			_alert.SetAlpha(MathHelper.Lerp(0.0f, 1.0f, t));
		}

		/// <summary>
		/// The finished flag is ignored, so interaction is re-enabled even when the show is stopped
		/// early.
		/// </summary>
		private void ShowAnimationComplete(bool finished)
		{
			_alert.SetUserInteractionEnabled(true);
		}

		private void HideAnimationUpdate(float t, object param)
		{
			_fade.color = Color.Lerp(_startColor, Color.clear, t);
			_alert.rectTransform.localScale = MathHelper.Lerp(_startScale, AlertStartScale, EaseHelper.QuadEaseIn(t));
			_alert.SetAlpha(MathHelper.Lerp(1.0f, 0.0f, t));
		}

		/// <summary>
		/// Also runs when the hide is stopped early by a new Show, which then re-activates the
		/// object and pushes focus again.
		/// </summary>
		private void HideAnimationComplete(bool finished)
		{
			LegacyUIFocusManager.PopFocus();
			gameObject.SetActive(false);
			if (didHide != null) didHide();
		}

		private BoxCollider2D GetBoxCollider()
		{
			if (_collider == null)
			{
				_collider = _fade.GetComponent<BoxCollider2D>();
			}
			return _collider;
		}

		private enum AnimationId
		{
			Fade
		};
		private const float FadeDuration = 0.2f;
		public DidHideCallback didHide;
		[SerializeField]
		private LegacyUIAlert _alert;
		[SerializeField]
		private Image _fade;
		private Color _startColor;
		private Vector3 _startScale;
		private BoxCollider2D _collider;

		private LegacyUIAnimationGroup _uiAnimationGroup = new LegacyUIAnimationGroup();
		private static readonly Color FadeColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
		private static readonly Vector3 AlertStartScale = new Vector3(0.0f, 0.0f, 0.0f);

		public delegate void DidHideCallback();
	}
}
