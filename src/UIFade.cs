/*
 * Screen-covering fade, drawn by a child image that is sized to the screen and laid out again on
 * resize. ColorTo and the FadeIn/FadeOut helpers only record a target and a duration. The next
 * updateNormal captures the image's current color and resumes the image, then lerps toward the
 * target each frame by Time.deltaTime until the duration has passed. A transparent target suspends
 * the image at the end; the Force methods set the color at once and cancel any running fade.
 */
using UnityEngine;

namespace Briletro
{
public class UIFade : UIBase
{
	#region Constants

	public const float FadeDuration	= 0.3f;

	enum Step
	{
		None
		,Start
		,Update
	}

	#endregion //Constants

	#region Attributes

	UIWrapImage UIImageFade;
	float duration;		//If passed zero value, fade immediately
	float elapsed;
	Step step;
	Color fromColor;
	Color toColor;

	#endregion //Attributes


	#region UIBase methods

	public UIFade(UICanvas canvas) : base(canvas) {
		UIImageFade = new UIWrapImage(uiCanvas);
		UIImageFade.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.NONE);
	}

	public override void CalledChangedScreenSize() {
		locateObjects();
	}

	protected override void createObjects()
	{
		// As a child, the image shares this UI's suspend, resume and color cascades.
		addOptionalUIAndInstantiate(UIImageFade);
		locateObjects();
	}

	/// <summary>
	/// At the moment of Start we get color value of image.
	/// During Update, we update color and calculate step.
	/// When it reaches to toValue, we stop.
	/// </summary>
	protected override void updateNormal()
	{
		// Reading fromColor here, not in ColorTo, means a fade started in the middle of another
		// continues from the color currently shown.
		if(step == Step.Start) {
			fromColor = UIImageFade.getColor();
			UIImageFade.resume();
			elapsed = 0;
			step = Step.Update;

		} else if(step == Step.Update) {
			elapsed += Time.deltaTime;
			float value = elapsed/duration;
			// Color.Lerp clamps the ratio to 1, so overshooting the duration on the last frame
			// still lands exactly on toColor.
			UIImageFade.setColor(Color.Lerp(fromColor, toColor, value));
			if(elapsed >= duration) { 
				Stop();
			}
		}
	}

	#endregion //UIBase methods

	#region Public methods
	public void ColorTo(float duration, Color to) {
		this.duration = duration;
		toColor = to;
		step = Step.Start;
	}

	public void FadeIn(float duration) {
		ColorTo(duration, Color.clear);
	}

	public void FadeIn() {
		ColorTo(FadeDuration, Color.clear);
	}

	public void FadeOut(float duration) {
		ColorTo(duration, Color.black);
	}

	public void FadeOut() {
		ColorTo(FadeDuration, Color.black);
	}

	public void ForceFadeIn() {
		UIImageFade.setSuspendImmediately();
		UIImageFade.setColor(Color.clear);
		step = Step.None;
	}

	public void ForceFadeOut() {
		UIImageFade.resume();
		UIImageFade.setColor(Color.black);
		step = Step.None;
	}

	public void ForceWhiteOut() {
		UIImageFade.resume();
		UIImageFade.setColor(Color.white);
		step = Step.None;
	}

	public bool IsPlaying() {
		return step != Step.None;
	}

	public void Stop()
	{
		//To ensure that UI does not block, hide it
		if(toColor.a <= Mathf.Epsilon) {
			UIImageFade.setColor(Color.clear);
			UIImageFade.setSuspend();
		}
		step = Step.None;
	}

	public void Finish() {
		// Jumps straight to the target color, skipping the rest of the fade.
		UIImageFade.setColor(toColor);
		Stop();
	}
	#endregion //Public methods

	#region Private methods

	void locateObjects() {
		UIImageFade.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
		UIImageFade.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
	}

	#endregion //Private methods
}
} //namespace Briletro
