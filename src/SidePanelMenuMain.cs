// The shell the port's side-panel menus share: push one page of buttons on Start, pop it on Back.
namespace Briletro
{
	public abstract class SidePanelMenuMain : ISidePanelMenu, IScene
	{
		private enum StateId { Null, Init, Update, Release }

		private StateId _state = StateId.Null;
		private readonly int _backTag;
		private int _menuType;
		protected FieldContext _fieldContext;
		protected FieldMessageResource _message;

		/// <param name="backTag">The button tag that closes the menu.</param>
		protected SidePanelMenuMain(int backTag)
		{
			_backTag = backTag;
			DebugGCWatcher.Register(this);
		}

		/// <summary>
		/// Called from the menu's Start: the side panel is pushed on the next Update.
		/// </summary>
		protected void Begin(FieldContext fieldContext)
		{
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			SetState(StateId.Init);
		}

		/// <summary>
		/// Pushes the menu's buttons onto its page and gives the tag of the page first selected.
		/// </summary>
		protected abstract int PushButtons(SidePanelData panelData);

		/// <summary>
		/// True while the menu is open, between its panel's push and pop.
		/// </summary>
		protected bool IsOpen
		{
			get { return _state == StateId.Update; }
		}

		public void Update()
		{
			switch (_state) {
			case StateId.Init: Init(); break;
			case StateId.Update: UpdateMenu(); break;
			case StateId.Release: StateRelease(); break;
			}
		}

		/// <summary>
		/// Nothing of its own to free: the side panel goes with the field's UI.
		/// </summary>
		public void Destroy()
		{
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
			if (tag == _backTag) {
				BackRootMenu();
				return;
			}
			_menuType = tag;
			OnSelect(tag);
		}

		/// <summary>
		/// A page's button was chosen (not Back); a menu with screens of its own opens the page's screen here.
		/// </summary>
		protected virtual void OnSelect(int tag)
		{
		}

		/// <summary>
		/// Each frame while the menu is open; closes its screens when the panel is popped.
		/// </summary>
		protected virtual void UpdateMenu()
		{
		}

		protected virtual void OnClose()
		{
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			BackRootMenu();
		}

		private void SetState(StateId state)
		{
			_state = state;
		}

		/// <summary>
		/// Pushes this menu's side panel: one button a page, the first one selected.
		/// </summary>
		private void Init()
		{
			SidePanelData panelData = new SidePanelData(this);
			int first = PushButtons(panelData);
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_menuType = first;
			SetState(StateId.Update);
		}

		/// <summary>
		/// Pops the panel pushed in Init; only from Update, so the panel is popped once.
		/// </summary>
		private void BackRootMenu()
		{
			if (_state != StateId.Update) {
				return;
			}
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			OnClose();
			SetState(StateId.Release);
		}

		private void StateRelease()
		{
			SetState(StateId.Null);
		}
	}
}
