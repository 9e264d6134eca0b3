/*
 * Shows a full-screen black back with two progress bars and percent labels, and recomputes the bar
 * fills from the stored percentages whenever a percentage changes or the screen size changes. The
 * constructor only passes the canvas on, createObjects builds every part, and locateObjects does
 * nothing until the back exists.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The loading screen: a dark back over the whole screen with two progress bars, the total
	/// download and the current item. resumeLoadingScreenOnlyProgressBar shows the bars without
	/// the back.
	/// </summary>
	public class UILoadingScreen : UIBase
	{
		/// <summary>
		/// Full length of both bars in pixels. A percentage maps to BAR_WIDTH * percent / 100, so
		/// 50% fills 240.
		/// </summary>
		private const int BAR_WIDTH = 480;
		private const int BAR_HEIGHT = 8;

		private UIWrapImage uiBack;
		/// <summary>
		/// Index 0 is the total bar and index 1 is the current-item bar, matching the indices
		/// passed by the two public setters.
		/// </summary>
		private UIWrapImage[] uiBarBase = new UIWrapImage[2];
		private UIWrapImage[] uiBar = new UIWrapImage[2];
		private UIWrapText[] uiPercentText = new UIWrapText[2];
		/// <summary>
		/// Last clamped value, 0 to 100, for each bar. It is kept so that a resize can rebuild the
		/// fills.
		/// </summary>
		private int[] percentage = new int[2];

		public UILoadingScreen(UICanvas _uiCanvas, Message commonMessage, MasterDatas masterDatas, SaveData saveData, LegacyUICreator uiCreator)
			: base(_uiCanvas)
		{
		}

		protected override void createObjects()
		{
			uiBack = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiBack);
			uiBack.setColor(new Color(0, 0, 0, 1));
			for (int i = 0; i < uiBar.Length; i++)
			{
				uiBarBase[i] = new UIWrapImage(uiCanvas);
				addOptionalUIAndInstantiate(uiBarBase[i]);
				uiBarBase[i].setColor(UIGlobal.IMAGE_COLOR_GLAY);
				uiBar[i] = new UIWrapImage(uiCanvas);
				addOptionalUIAndInstantiate(uiBar[i]);
				uiBar[i].setColor(UIGlobal.IMAGE_COLOR_ORANGE);
				uiPercentText[i] = new UIWrapText(uiCanvas);
				addOptionalUIAndInstantiate(uiPercentText[i]);
				uiPercentText[i].setFontSize(UIGlobal.FONTSIZE_SMALL);
			}
			// Both percentages are still zero here, so both fills start with zero width.
			locateObjects();
		}

		public void resumeLoadingScreenOnlyProgressBar()
		{
			resume();
			// resume shows every part, including the back. Suspending the back straight afterwards
			// leaves only the bars and labels visible.
			uiBack.setSuspendImmediately();
		}

		public void setTotalProgressBarPercentage(int percent, bool showPercentText)
		{
			setPercentage(0, percent, showPercentText);
		}

		public void setItemProgressBarPercentage(int percent, bool showPercentText)
		{
			setPercentage(1, percent, showPercentText);
		}

		private void setPercentage(int index, int percent, bool showPercentText)
		{
			// Clamping keeps the fill inside its base: 130 becomes 100 and -5 becomes 0.
			percentage[index] = Mathf.Clamp(percent, 0, 100);
			uiPercentText[index].setText(showPercentText ? percentage[index] + "%" : string.Empty);
			// The fill width depends on the percentage, so the layout is redone on every change.
			locateObjects();
		}

		public override void CalledChangedScreenSize()
		{
			locateObjects();
		}

		/// <summary>
		/// The bars sit one above the other near the bottom centre; each grows from its left end.
		/// </summary>
		private void locateObjects()
		{
			if (uiBack == null) return;
			uiBack.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
			uiBack.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			for (int i = 0; i < uiBar.Length; i++)
			{
				// The item bar's y is 32 greater than the total bar's y.
				int barY = UIGlobal.uiScreen.getBottomY() - 96 + i * 32;
				int left = UIGlobal.uiScreen.getCenterX() - BAR_WIDTH / 2;
				// Integer division truncates: 33% gives 480 * 33 / 100 = 158.
				int filled = BAR_WIDTH * percentage[i] / 100;
				uiBarBase[i].setSize(BAR_WIDTH, BAR_HEIGHT);
				uiBarBase[i].setPosition(UIGlobal.uiScreen.getCenterX(), barY);
				uiBar[i].setSize(filled, BAR_HEIGHT);
				// The fill is centred at left + filled / 2, so its left edge stays on the base's
				// left edge. At 50%, filled is 240 and the centre is left + 120.
				uiBar[i].setPosition(left + filled / 2, barY);
				// The label sits 32 pixels past the right end of the bar.
				uiPercentText[i].setPosition(left + BAR_WIDTH + 32, barY);
			}
		}
	}
}
