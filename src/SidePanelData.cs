/*
 * Describes one entry in the side-panel stack: its menu, up to six button descriptions, display
 * flags, the selected button, and an optional listener. The controller marks the bottom entry as
 * root. It calls PushOverPanel when something covers this entry and PopOverPanel when the entry is
 * uncovered; both go to the listener if one is set.
 */
namespace Briletro
{
	public class SideMenuButtonData
	{
		public int tag;

		public SideMenuIcon icon;

		public string text;

		public SideMenuButtonData(int tag, SideMenuIcon icon, string text)
		{
			this.tag = tag;
			this.icon = icon;
			this.text = text;
		}
	}

	public class SidePanelData
	{
		/// <summary>
		/// Matches the size of _buttonDatas; buttons beyond this count are dropped.
		/// </summary>
		private const int PanelButtonMax = 6;

		private int _buttonCount;

		private ISidePanelMenu _menu;

		private SideMenuButtonData[] _buttonDatas = new SideMenuButtonData[6];

		private bool _isShowAllCloseButton = true;

		private bool _isRoot;

		private bool _isShowStatus;

		private int _selectedIndex;

		private IOverSidePanelListener _overPanelListener;

		public SidePanelData(ISidePanelMenu menu)
		{
			_menu = menu;
			// -1 means no button is selected.
			_selectedIndex = -1;
		}

		public int GetButtonCount()
		{
			return _buttonCount;
		}

		/// <summary>
		/// Indices from GetButtonCount up to 5 return null, and index 6 or more throws.
		/// </summary>
		public SideMenuButtonData GetButtonData(int index)
		{
			return _buttonDatas[index];
		}

		public ISidePanelMenu GetSidePanelMenu()
		{
			return _menu;
		}

		/// <summary>
		/// Once six buttons are stored, further calls are ignored without error.
		/// </summary>
		public void PushButtonData(int tag, SideMenuIcon icon, string text)
		{
			if (_buttonDatas.Length > _buttonCount)
			{
				_buttonDatas[_buttonCount++] = new SideMenuButtonData(tag, icon, text);
			}
		}

		public void SetIsRoot(bool b)
		{
			_isRoot = b;
		}

		public bool IsRoot()
		{
			return _isRoot;
		}

		public void SetIsShowStatus(bool b)
		{
			_isShowStatus = b;
		}

		public bool IsShowStatus()
		{
			return _isShowStatus;
		}

		public void SetIsShowAllCloseButton(bool b)
		{
			_isShowAllCloseButton = b;
		}

		public bool IsShowAllCloseButton()
		{
			return _isShowAllCloseButton;
		}

		public void SelectButton(int index)
		{
			_selectedIndex = index;
		}

		public int GetSelectedIndex()
		{
			return _selectedIndex;
		}

		public void SetOverListener(IOverSidePanelListener listener)
		{
			_overPanelListener = listener;
		}

		/// <summary>
		/// With no listener set, both notifications do nothing.
		/// </summary>
		public void PushOverPanel()
		{
			if (_overPanelListener != null)
			{
				_overPanelListener.PushOverPanel();
			}
		}

		public void PopOverPanel()
		{
			if (_overPanelListener != null)
			{
				_overPanelListener.PopOverPanel();
			}
		}
	}
}
