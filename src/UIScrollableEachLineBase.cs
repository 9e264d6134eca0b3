/*
 * Base for one row of a scrollable message window: the row takes the window's width, starts 28 px
 * tall and can only grow.
 */
namespace Briletro
{
	public abstract class UIScrollableEachLineBase : UIBase
	{
		private UIScrollableMessageWindowEX scrollableMessageWindoePointer;
		private UIScrollableEachLineBase(UICanvas _uiCanvas) : base(_uiCanvas)
		{
		}
		public UIScrollableEachLineBase(UICanvas _uiCanvas, UIScrollableMessageWindowEX _scrollableWindow) : base(_uiCanvas)
		{
			this.scrollableMessageWindoePointer = _scrollableWindow;
			this.setSize(this.scrollableMessageWindoePointer.getWidth(), 28);
		}
		protected int getWindowWidth()
		{
			return this.scrollableMessageWindoePointer.getWidth();
		}
		/// <summary>
		/// Keeps the larger of the current and requested heights; a smaller value is ignored.
		/// </summary>
		public void calculateHeight(int newHeight)
		{
			if (newHeight > this.height)
			{
				this.height = newHeight;
			}
		}
	}
}
