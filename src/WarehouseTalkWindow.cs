/*
 * Wraps a 560 by 200 market-style talk window for the warehouse screen. Init creates and registers
 * the window and an observer, then suspends the window so it stays hidden until Show positions and
 * resumes it. SetMessage replaces the text, and the window is placed again whenever the screen
 * size changes.
 */
using UnityEngine;

namespace Briletro
{
	public class WarehouseTalkWindow : UIControllableObserverListner
	{
		private const int TALK_WINDOW_SIZE_WIDTH = 560;

		private const int TALK_WINDOW_SIZE_HEIGHT = 200;

		private UITalkWindow talkWindow;

		private UIControllableObserver observer;

		public WarehouseTalkWindow()
		{
			this.talkWindow = null;
			this.observer = null;
		}

		public void Init(UICanvas _canvas, UIManager _manager)
		{
			this.observer = new UIControllableObserver(_canvas, this);
			_manager.instantiateAndAdd(this.observer);
			this.talkWindow = new UITalkWindow(_canvas, UITalkWindow.WINDOW_TYPE.MARKET);
			_manager.instantiateAndAdd(this.talkWindow);
			this.talkWindow.setSize(560, 200);
			this.talkWindow.disableAutoMove = true;
			// Hidden right after creation; Show positions and resumes it.
			this.talkWindow.setSuspendImmediately();
		}

		public void Show()
		{
			this.SetPosition(UIGlobal.uiScreen);
			this.talkWindow.resume();
		}

		public void Close()
		{
			this.talkWindow.setSuspend();
		}

		public void SetNPCMessage()
		{
		}

		public void SetMessage(string _message)
		{
			this.talkWindow.setContentText(_message);
		}

		public void Destroy()
		{
			if (this.observer != null)
			{
				this.observer.setDestroyImmediately();
				this.observer = null;
			}
			if (this.talkWindow != null)
			{
				this.talkWindow.setDestroyImmediately();
				this.talkWindow = null;
			}
		}

		private void SetPosition(UIScreen _uiScreen)
		{
			if (this.talkWindow == null)
			{
				return;
			}
			// Landscape anchors the window to the bottom right, and portrait to the top right,
			// offset by half the height plus 125. If getWidth reports 560, the window's x is the
			// right edge minus 280 and the text starts 240 further left, with its y 50 less than
			// the window's in both layouts.
			if (_uiScreen.getLandScapeFlag())
			{
				this.talkWindow.setPosition(_uiScreen.getRightX() - this.talkWindow.getWidth() / 2, _uiScreen.getBottomY() - this.talkWindow.getHeight());
				this.talkWindow.setTextPosition(_uiScreen.getRightX() - this.talkWindow.getWidth() / 2 - 240, _uiScreen.getBottomY() - this.talkWindow.getHeight() - 50);
			}
			else
			{
				this.talkWindow.setPosition(_uiScreen.getRightX() - this.talkWindow.getWidth() / 2, _uiScreen.getTopY() + this.talkWindow.getHeight() / 2 + 125);
				this.talkWindow.setTextPosition(_uiScreen.getRightX() - this.talkWindow.getWidth() / 2 - 240, _uiScreen.getTopY() + this.talkWindow.getHeight() / 2 + 125 - 50);
			}
		}

		public void CalledChangedScreenSize()
		{
			this.SetPosition(UIGlobal.uiScreen);
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
		}
	}
}
