/*
 * Keeps a native WebView in step with a UIControllable window. The window draws the back, title
 * and close button, and locateObjects turns the window's canvas rectangle into the page's
 * screen-pixel margins. visibleFlag records whether the page should be shown, but the page appears
 * only while the window is not suspended. The flag is reapplied on instantiate or resume, while
 * suspend or destroy hides the page without clearing it. setEnableAlertBack must be called before
 * the objects are created, because createObjects is the only place the dark back is made.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A titled window that shows a web page inside its frame, with a close button and, when
	/// enabled, a dark back over the rest of the screen. The page view is shown only while the
	/// window is.
	/// </summary>
	public class UIWebView : UIControllable
	{
		private const int TITLE_HEIGHT = 64;
		/// <summary>
		/// The window is MARGIN * 4 smaller than the screen on each axis, that is 32 on every side,
		/// so a 1280 by 720 screen gives a 1216 by 656 window.
		/// </summary>
		private const int MARGIN = 16;

		private UIWrapImage uiAlertBack;
		private UIMenuBack uiMenuBack;
		private UIWrapText uiTitleText;
		private UIMenuButton uiCloseButton;
		private WebView webView;

		private bool enableAlertBack;
		private bool enableCloseButton = true;
		private bool visibleFlag;
		/// <summary>
		/// Kept so that a setTitle made before createObjects still shows once the title text
		/// exists.
		/// </summary>
		private string title = string.Empty;

		public UIWebView(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			setSize(UIGlobal.uiScreen.getWidth() - MARGIN * 4, UIGlobal.uiScreen.getHeight() - MARGIN * 4);
			setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			// The page view exists for the window's whole life, apart from its objects, and only
			// destroyObjects destroys it.
			webView = new WebView();
			webView.Init();
		}

		protected override void createObjects()
		{
			if (enableAlertBack)
			{
				uiAlertBack = new UIWrapImage(uiCanvas);
				addOptionalUIAndInstantiate(uiAlertBack);
				// A half-transparent black, sized over the whole screen in locateObjects.
				uiAlertBack.setColor(new Color(0, 0, 0, 0.5f));
			}
			uiMenuBack = new UIMenuBack(uiCanvas);
			addOptionalUIAndInstantiate(uiMenuBack);
			uiMenuBack.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
			uiMenuBack.setUVPixel(512, 400, 72, 96);
			uiMenuBack.setNinePatchBorder(32f, 48f, 32f, 48f);

			uiTitleText = new UIWrapText(uiCanvas);
			addOptionalUIAndInstantiate(uiTitleText);
			uiTitleText.setColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			uiTitleText.setText(title);

			uiCloseButton = new UIMenuButton(uiCanvas);
			addOptionalUIAndInstantiate(uiCloseButton);
			uiCloseButton.setDefaultImage();
			uiCloseButton.setSize(48, 48);
			uiCloseButton.setText("×");
			uiCloseButton.setPushedSEId(UIGlobal.SE_BUTTON_WINDOW_CLOSE);
			// Kept in step with setEnableCloseButton, which sets the same flag and suspends or
			// resumes the button once it exists.
			uiCloseButton.setIndependentResumeFlag(!enableCloseButton);
			if (!enableCloseButton) uiCloseButton.setSuspendImmediately();
			// Called last, because it places the parts created above.
			locateObjects();
		}

		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);
			// Reapplies the stored wish, since suspending hid the page without changing
			// visibleFlag.
			webView.SetVisible(visibleFlag);
		}

		protected override void afterCalledSetSuspendOrSetDestroy(bool suspend)
		{
			base.afterCalledSetSuspendOrSetDestroy(suspend);
			// Hides only the page and leaves visibleFlag alone, so a resume shows the page again
			// if it was visible before.
			webView.SetVisible(false);
		}

		protected override void destroyObjects()
		{
			webView.Destroy();
		}

		public void setTitle(string _title)
		{
			title = _title;
			// Before createObjects the text does not exist yet, and the stored title is used when
			// it is made.
			if (uiTitleText != null) uiTitleText.setText(title);
		}

		public void setEnableAlertBack(bool flag)
		{
			// Read only in createObjects, so changing it after the objects exist neither adds nor
			// removes the back.
			enableAlertBack = flag;
		}

		public void setEnableCloseButton(bool flag)
		{
			enableCloseButton = flag;
			if (uiCloseButton != null)
			{
				uiCloseButton.setIndependentResumeFlag(!flag);
				if (flag) uiCloseButton.resume(); else uiCloseButton.setSuspendImmediately();
			}
		}

		public bool getPushedCloseButton()
		{
			// True only while the button exists, is not suspended and was pushed, so a disabled
			// button never reports a push.
			return uiCloseButton != null && !uiCloseButton.getSuspendFlag() && uiCloseButton.getPushedFlag();
		}

		public void loadURL(string url)
		{
			webView.LoadURL(url);
		}

		public void postURL(string url, string data)
		{
			webView.PostURL(url, data);
		}

		public void setVisible(bool flag)
		{
			visibleFlag = flag;
			// While the window is suspended the page stays hidden, but the wish is still recorded
			// for the next resume.
			webView.SetVisible(flag && !getSuspendFlag());
		}

		/// <summary>
		/// Hides the page and clears it, so the next page does not open over the last one.
		/// </summary>
		public void hideAndBlank()
		{
			setVisible(false);
			webView.LoadHTMLString(string.Empty, string.Empty);
		}

		public override void CalledChangedScreenSize()
		{
			// Recomputes the window for the new screen with the same rule as the constructor, then
			// places everything again.
			setSize(UIGlobal.uiScreen.getWidth() - MARGIN * 4, UIGlobal.uiScreen.getHeight() - MARGIN * 4);
			setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			locateObjects();
		}

		/// <summary>
		/// The page fills the window below its title; its margins are in screen pixels.
		/// </summary>
		private void locateObjects()
		{
			// A screen size change can arrive before createObjects, when there is nothing to place
			// yet.
			if (uiMenuBack == null) return;
			if (uiAlertBack != null)
			{
				uiAlertBack.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
				uiAlertBack.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			}
			uiMenuBack.setSize(width, height);
			uiMenuBack.setPosition(x, y);
			uiTitleText.setPosition(x, getTopY() + TITLE_HEIGHT / 2);
			// 24 is half the button's 48 width, so its right edge sits MARGIN inside the window's
			// right edge, and it is centred vertically in the title strip.
			uiCloseButton.setPosition(getRightX() - 24 - MARGIN, getTopY() + TITLE_HEIGHT / 2);

			UICoordinateSystem coords = uiCanvas.getCoords();
			// Each margin is a distance from a screen edge, first in canvas units and then
			// converted to actual screen pixels. With a window from 32 to 1248 on a 1280-wide
			// canvas, both the left margin (32 + 16) and the right margin (1280 - 1248 + 16) are
			// 48.
			webView.SetMargins(
				coords.convertToActualScreenWidth(getLeftX() + MARGIN),
				coords.convertToActualScreenHeight(getTopY() + TITLE_HEIGHT),
				coords.convertToActualScreenWidth(uiCanvas.getWidth() - getRightX() + MARGIN),
				coords.convertToActualScreenHeight(uiCanvas.getHeight() - getBottomY() + MARGIN));
		}
	}
}
