namespace Briletro
{
	/// <summary>
	/// An NPC's talk window: a window with the NPC's words. Unless disableAutoMove is set it places
	/// itself at the bottom right of the screen when the screen size changes.
	/// </summary>
	public class UITalkWindow : UIBase
	{
		public enum WINDOW_TYPE
		{
			MARKET,
		}

		public bool disableAutoMove;

		private WINDOW_TYPE windowType;
		private UIMessageWindow uiMessageWindow;
		private string contentText = string.Empty;

		public UITalkWindow(UICanvas _uiCanvas, WINDOW_TYPE windowType) : base(_uiCanvas)
		{
			this.windowType = windowType;
		}

		protected override void createObjects()
		{
			uiMessageWindow = new UIMessageWindow(uiCanvas, UIMessageWindow.MESSAGE_TYPE.DEFAULT);
			addOptionalUIAndInstantiate(uiMessageWindow);
			uiMessageWindow.setBackGround(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiMessageWindow.setBackGroundUV(776, 872, 56, 40);
			uiMessageWindow.setBorder(24, 24, 24, 24);
			uiMessageWindow.setFrameWidthHeight(40, 45);
			uiMessageWindow.setAutoReturn(true);
			uiMessageWindow.setSize(width, height);
			uiMessageWindow.setPosition(x, y);
			uiMessageWindow.setTextAndShowAll(contentText);
		}

		public void setContentText(string text)
		{
			contentText = text;
			if (uiMessageWindow != null) uiMessageWindow.setText(text);
		}

		/// <summary>
		/// Places the text's top-left; the text keeps its place in the window from then on.
		/// </summary>
		public void setTextPosition(int textX, int textY)
		{
			if (uiMessageWindow != null)
			{
				uiMessageWindow.setFrameWidthHeight(textX - getLeftX(), textY - getTopY());
			}
		}

		public override void setSize(int _width, int _height)
		{
			base.setSize(_width, _height);
			if (uiMessageWindow != null) uiMessageWindow.setSize(_width, _height);
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			if (uiMessageWindow != null) uiMessageWindow.setPosition(_x, _y);
		}

		public override void CalledChangedScreenSize()
		{
			if (!disableAutoMove)
			{
				setPosition(UIGlobal.uiScreen.getRightX() - width / 2, UIGlobal.uiScreen.getBottomY() - height / 2);
			}
		}
	}
}
