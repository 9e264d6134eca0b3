/*
 * Holds four UI pieces for bond features, each driven by an owner that calls Update every frame
 * and watches IsFinished. BondCreateMenu pushes a side panel, shows a popup with Create, Close
 * and, when allowed, an Extension button, then either takes a bond name and sends a create request
 * or runs a BondContributionMenu until it finishes. BondAcceptInviteMenuMain asks the player to
 * accept or refuse an invite, sends the answer and shows the server's reply. BondInviteMenuMain
 * sends an invite as soon as it starts and shows the reply. BondMenuExplanation is a bottom-right
 * panel that slides in and out.
 */
using System;

namespace Briletro
{
	/// <summary>
	/// State machine polled through Update: Load, Init, Update, then CreateGuild or Contribution,
	/// then Release and finally Null, where IsFinished returns true. Server replies arrive through
	/// the OnRecv methods and move the state on between frames.
	/// </summary>
	public class BondCreateMenu : ISidePanelMenu, UIControllableObserverListner, IPostUpdateable, IScene
	{
		/// <summary>
		/// Maximum length of the bond name field, applied only when the name window is first built
		/// in TryCreateGuild.
		/// </summary>
		private const int EditMaxLength = 12;

		/// <summary>
		/// Set to true only after a successful create while the channel type is SoloMode.Bond;
		/// nothing in this class resets it.
		/// </summary>
		public bool bondCreatedFlag;
		/// <summary>
		/// Starts as StateId.Null, so IsFinished is already true before Start is called.
		/// </summary>
		private StateId _state;

		private FieldMessageResource message;
		private FieldContext fieldContext;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData userData;
		private GameConfigData _gameConfigData;
		private LegacyUICreator _uiCreator;
		/// <summary>
		/// Kept from Start only so IsBootSystemMenu can report it.
		/// </summary>
		private bool _bootSystemMenu;

		/// <summary>
		/// Created in Init and also handed to the contribution menu. Its control is turned off
		/// while a create request is pending, while the contribution menu runs and when leaving the
		/// menu.
		/// </summary>
		private UIControllableObserver _uiObserver;
		/// <summary>
		/// One OK popup reused for every message; ShowAlert builds it once and resumes it after
		/// that.
		/// </summary>
		private UIPopupWindow _alert;

		//BondList
		private UIPopupWindow bondselect;
		//bondname input
		private UIPopupWindow nameWindow;

		/// <summary>
		/// True when the field UI was suspended at Load; StateRelease uses it to suspend the field
		/// UI again and leave full screen.
		/// </summary>
		private bool _isEventScene;
		private UICanvas _uiCanvas;

		/// <summary>
		/// Decides in Init whether the Extension button is added to the bond list.
		/// </summary>
		private bool bondExtensionEnabled;

		/// <summary>
		/// Sub-state of the create flow. It is read only while _state is CreateGuild, but
		/// OnRecvBondCreateEvent writes it whenever a reply arrives.
		/// </summary>
		private CreateGuildStateId _createGuildState;
		/// <summary>
		/// Name sent with the last create request, put into the success message.
		/// </summary>
		private string bondName;
		/// <summary>
		/// Placeholder text preset in the name field; submitting it unchanged counts as no input.
		/// </summary>
		private string defaultBondName;

		/// <summary>
		/// Built on the first Extension press and kept for later presses until Release destroys it.
		/// </summary>
		BondContributionMenu _bondContributionMenu;

		/// <summary>
		/// Stores the shared context and data, then enters Load. SetState runs Load at once, so the
		/// side panel is pushed during this call, before the first Update.
		/// </summary>
		public void Start( bool bootSystemMenu, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator )
		{
			_bootSystemMenu = bootSystemMenu;
			this.message = fieldContext.messageResource;
			this.fieldContext = fieldContext;
			this._masterDatas = masterDatas;
			this._saveData = saveData;
			this.userData = userData;
			this._gameConfigData = gameConfigData;
			this._uiCreator = uiCreator;

			SetState( StateId.Load );
		}

		/// <summary>
		/// Releases the popups, the observer and the contribution menu. It does not undo the side
		/// panel or event-scene changes; StateRelease does that.
		/// </summary>
		public void Destroy()
		{
			Release();
		}

	    /// <summary>
	    /// Runs the handler for the current state once per frame. Null has no case, so a finished
	    /// menu does nothing.
	    /// </summary>
	    public void Update()
	    {
			switch( _state )
			{
				case StateId.Load:			StateLoad();			break;
				case StateId.Init:			StateInit();			break;
				case StateId.Update:		StateUpdate();			break;
				case StateId.CreateGuild:	StateCreateGuild();		break;
				case StateId.Contribution:	StateContribution();	break;
				case StateId.Release:		StateRelease();			break;
			}
		}

		public bool IsFinished()
		{
			return ( _state == StateId.Null );
		}

		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}

		public void TotalizedEnableStatedChanged( bool enable )
		{
			fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged( enable );

			if( _bondContributionMenu != null )
			{
				_bondContributionMenu.TotalizedEnableStatedChanged( enable );
			}
		}

		/// <summary>
		/// Ignored while loading or releasing. Otherwise LocateObjects passes the size change to
		/// the contribution menu if one exists.
		/// </summary>
		public void CalledChangedScreenSize()
		{
			switch( _state )
			{
				case StateId.Load:
				case StateId.Release:
					break;
				default:
					LocateObjects();
					break;
			}
		}

		public void PostUpdate()
		{
			if( _bondContributionMenu != null )
			{
				_bondContributionMenu.PostUpdate();
			}
		}

		public void OnPointerUpMenuButton( ImproveUISidePanel panel, int tag )
		{
		}

		/// <summary>
		/// With close set, it always leaves the menu. Without it, the Contribution state only asks
		/// the contribution menu to close, and StateContribution keeps polling it until it reports
		/// finished.
		/// </summary>
		public void OnPointerUpMenuBackButton( bool close )
		{
			if( close )
			{
				BackRootMenu();
			}
			else
			{
				switch( _state )
				{
					case StateId.Contribution:
						_bondContributionMenu.CloseMenu();
						break;
					default:
						BackRootMenu();
						break;
				}
			}
		}

		/// <summary>
		/// Hides the connecting icon and restores control that was disabled when the request was
		/// sent. It then shows a message for the result. Every reply moves the sub-state to
		/// WaitPopupOK, so the next OK press leaves the menu.
		/// </summary>
		public void OnRecvBondCreateEvent( BondCreateEvent packet )
		{
			fieldContext.connectingIcon.Hide();
			_uiObserver.setEnableControl(true);
			if( packet.Result == BondCreateEvent.BondCreateResult.SUCCESS )
			{
				// TextUtil.Replace puts the name that was sent into the success message.
				ShowAlert( string.Empty,TextUtil.Replace(message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_INFO_CREATE ),bondName));
				if( userData.channelType == SoloMode.Bond )
				{
					//絆状態が変わったので、絆フィールド状態を再開をさせる
					bondCreatedFlag = true;
				}
			}
			else
			{
				switch( packet.Result )
				{
					case BondCreateEvent.BondCreateResult.ERROR_EXISTS:	ShowAlert( string.Empty, message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ERROR_EXIST ) ); break;
					case BondCreateEvent.BondCreateResult.ERROR_LIMIT:	ShowAlert( string.Empty, message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ERROR_CREATE_LIMIT ) ); break;
					case BondCreateEvent.BondCreateResult.ERROR_NOT_AVAILABLE:	ShowAlert( string.Empty, message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ERROR_NOT_AVAILABLE ) ); break;
					case BondCreateEvent.BondCreateResult.ERROR_UNKNOWN:		ShowAlert( string.Empty, message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ERROR_UNKNOWN ) ); break;
					// Over-length takes its text from the field message table instead of the bond
					// create table.
					case BondCreateEvent.BondCreateResult.ERROR_OVER_LENGTH:	ShowAlert( string.Empty, message.fieldMessage.GetMessage( 905 ) ); break;
				}
			}

			SetCreateGuildState( CreateGuildStateId.WaitPopupOK );
		}

		public void OnRecvBondContributionEvent( BondContributionInfoEvent packet )
		{
			_bondContributionMenu.OnRecvBondContributionInfoEvent( packet );
		}

		public void OnRecvBondLevelUpEvent( BondContributionEvent packet )
		{
			_bondContributionMenu.OnRecvBondLevelUpEvent( packet );
		}

		public void OnRecvBondDonationPointEvent( BondDonationPointEvent packet )
		{
			_bondContributionMenu.OnRecvBondDonationPointEvent( packet );
		}

		/// <summary>
		/// Only Load has an entry action. The other states do their work in their per-frame
		/// handler.
		/// </summary>
		private void SetState( StateId state )
		{
			_state = state;

            switch( _state )
            {
                case StateId.Load:
                	Load();
                    break;
            }
		}

		/// <summary>
		/// If the field UI is suspended, it is resumed, put in full screen and the side panel is
		/// shown. Then this menu's panel is pushed with its control off until Init turns it back
		/// on.
		/// </summary>
		private void Load()
		{
			_isEventScene = (
				fieldContext.uiField.getSuspendFlag() == true );

			if( _isEventScene == true )
			{
				fieldContext.uiField.resume();
				fieldContext.uiField.startFullScreen( true );
				fieldContext.uiField.uiImproveSidePanel.SetActive( true );
			}

			CreateRootMenu();
			fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SetEnableControl( false );
		}

		/// <summary>
		/// Runs once the side panel has stopped animating. It registers for PostUpdate, creates the
		/// observer and builds the bond list popup.
		/// </summary>
		private void Init()
		{
			GameMain.Instance.AddPostUpdatable( this );
			_uiCanvas = UICanvasManager.getInstance().getCanvas(14);
			_uiObserver = new UIControllableObserver( _uiCanvas, this );

			UIGlobal.uiManager.instantiateAndAdd( _uiObserver );

			fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SetEnableControl( true );

			// The Extension button needs both a network version later than 3 and an active bond;
			// otherwise it is never offered.
			if( _gameConfigData.IsNetworkVersionLater( 3 ) )
			{
				bondExtensionEnabled = userData.activeBondData.IsActiveBond();
			}
			else
			{
				bondExtensionEnabled = false;
			}


			//bondList
			bondselect = UIPopupWindow.createNewPopupWindow( UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup), UIPopupWindow.POPUPWINDOW_TYPE.ONLINE_MESSAGE_AND_BUTTON );

			// One button per row. Extension, when present, is added before Create and Close.
			bondselect.setColumnMax( 1 );
			if( bondExtensionEnabled )
			{
				bondselect.addCommand( message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_EXTENSION_BUTTON ), (int)BondAlertCommand.Extension );
			}
			bondselect.addCommand( message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_CREATE ), (int)BondAlertCommand.Create);
			bondselect.addCommandWithSE( message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_CLOSE ), UIGlobal.BUTTON_NO_COLOR, (int)BondAlertCommand.Close, 1001);
			// Called after Close is added, so Close is the last command in the list.
			bondselect.setBackKeyLastButton();
			bondselect.setText( message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_CREATE ) );

			UIGlobal.uiManager.instantiateAndAdd( bondselect );


			// Only takes effect if a contribution menu already exists.
			LocateObjects();
		}

		/// <summary>
		/// Every popup is destroyed and its field set to null. A second call finds them null and
		/// only repeats RemovePostUpdatable.
		/// </summary>
		private void Release()
		{
		    GameMain.Instance.RemovePostUpdatable( this );
			if( _uiObserver != null )
			{
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}

			if( bondselect != null )
			{
				bondselect.setDestroyImmediately();
				bondselect = null;
			}

			if( nameWindow != null )
			{
				nameWindow.setDestroyImmediately();
				nameWindow = null;
			}

			if( _alert != null )
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}

			if( _bondContributionMenu != null )
			{
				_bondContributionMenu.Destroy();
				_bondContributionMenu = null;
			}
		}

		#region STATE_METHODS

		private void StateLoad()
		{
			SetState( StateId.Init );
		}

		/// <summary>
		/// Waits while the side panel pushed in Load is still animating, then builds the UI and
		/// moves to Update in the same frame.
		/// </summary>
		private void StateInit()
		{
			if( fieldContext.uiField.uiImproveSidePanel.IsAnimation() )
			{
				return;
			}

			Init();
			SetState( StateId.Update );
		}

		/// <summary>
		/// getResult returns -1 until a button is pressed. The chosen button's tag is cast back to
		/// BondAlertCommand.
		/// </summary>
		private void StateUpdate()
		{
			int result = bondselect.getResult();

			if( result != -1 )
			{
				switch ((BondAlertCommand)bondselect.getButton( result ).buttonTag )
				{
					case BondAlertCommand.Create:
						// The list is suspended, not destroyed, so a cancelled name entry or a
						// finished contribution menu can resume it.
						bondselect.setSuspendImmediately();
						TryCreateGuild();
						SetState( StateId.CreateGuild );
						break;
					case BondAlertCommand.Close:
						BackRootMenu();
						break;
					case BondAlertCommand.Extension:
						bondselect.setSuspendImmediately();
						// Control stays off while the contribution menu runs; StateContribution
						// turns it back on.
						_uiObserver.setEnableControl( false );
						if( _bondContributionMenu == null )
						{
							_bondContributionMenu = new BondContributionMenu();
						}

						// Start is called on every Extension press, even when the menu object is
						// reused, with the active bond id and this menu's canvas and observer.
						_bondContributionMenu.Start( userData.activeBondData.activeBondID, fieldContext, _masterDatas, _saveData, userData, _gameConfigData, _uiCanvas, _uiObserver, _uiCreator);

						SetState( StateId.Contribution );
						break;
				}
			}
		}

		private void StateCreateGuild()
		{
			switch( _createGuildState )
			{
				// After a rejected name is acknowledged, the name window comes back for another
				// try.
				case CreateGuildStateId.WaitErrorNamePopupOK:
				{
					int result = _alert.getResult();

					if( result != -1 )
					{
						_alert.setSuspendImmediately();
						nameWindow.resume();
						SetCreateGuildState( CreateGuildStateId.WaitGuildName );
					}
				}
				break;

			// After the server's reply is acknowledged, the sub-state is cleared and the whole
			// menu is left.
			case CreateGuildStateId.WaitPopupOK:
			{
				int result = _alert.getResult();

				if( result != -1)
				{
					_alert.setSuspendImmediately();
					SetCreateGuildState( CreateGuildStateId.None );
					BackRootMenu();
				}
			}
			break;

			case CreateGuildStateId.WaitGuildName:
				if( nameWindow != null )
				{
					// The window was built with Cancel then Enter, so index 1 is Enter and any
					// other index other than -1 is treated as cancel.
					int idx = nameWindow.getInputTextResult();

					if( idx != -1 )
					{
						if( idx == 1 )
						{
							//はいではじめる
							string newName = nameWindow.getUIInputText().getInputedText();

							//HACK: Chatと同じつくり、末尾のもじが功績される必要があるのか不明
							newName = CharCode.TrimEnd( newName );

							// The name is trimmed first and then compared with the placeholder. If
							// the player leaves the preset text untouched, it shows the no-input
							// message instead of sending.
							if( newName == defaultBondName )
							{
								ShowAlert( string.Empty,message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_NOINPUT ) );
								SetCreateGuildState( CreateGuildStateId.WaitErrorNamePopupOK );
							}
							else if( !NgWord.CheckNgWord(newName) )
							{
								ShowAlert( string.Empty,message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_NG_WORD ) );
								SetCreateGuildState( CreateGuildStateId.WaitErrorNamePopupOK );
							}
							else
							{
								// The request goes out with control off and the connecting icon
								// shown until OnRecvBondCreateEvent. The name is kept for the
								// success message.
								SetCreateGuildState( CreateGuildStateId.CreateGuild );
								fieldContext.connectingIcon.Show();
								fieldContext.sendBuffer.SendBondCreate( newName );
								_uiObserver.setEnableControl( false );
								bondName = newName;
							}
						}
						else
						{
							// Cancel returns to the bond list and its Update state.
							SetCreateGuildState( CreateGuildStateId.None );
							bondselect.resume();
							SetState( StateId.Update );
						}
						// Reached after any button press, so on a name error the window is hidden
						// behind the alert and resumed later.
						nameWindow.setSuspendImmediately();
					}
				}
				break;
			// Nothing is polled here; OnRecvBondCreateEvent moves the sub-state on.
			case CreateGuildStateId.CreateGuild:
				break;
			}
		}

		/// <summary>
		/// Forwards Update to the contribution menu. Once it reports finished, control and the bond
		/// list come back, and the menu object is kept for reuse.
		/// </summary>
		private void StateContribution()
		{
			_bondContributionMenu.Update();

			if( _bondContributionMenu.IsFinished() )
			{
				_uiObserver.setEnableControl( true );
				bondselect.resume();

				SetState( StateId.Update );
			}
		}

		/// <summary>
		/// Tears down the UI and turns the side panel back on. It undoes the event-scene steps from
		/// Load in reverse order, then sets Null so IsFinished returns true.
		/// </summary>
		private void StateRelease()
		{
			Release();

			fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged( true );
			
			if( _isEventScene == true )
			{
				fieldContext.uiField.uiImproveSidePanel.SetActive( false );
				fieldContext.uiField.stopFullScreen( true );
				fieldContext.uiField.setSuspend();
			}

			SetState( StateId.Null );
		}

		#endregion

		/// <summary>
		/// Pops the panel pushed by CreateRootMenu. The teardown itself happens in StateRelease on
		/// the next Update.
		/// </summary>
		private void BackRootMenu()
		{
			_uiObserver.setEnableControl( false );
			fieldContext.uiField.uiImproveSidePanel.PopPanel();
			SetState( StateId.Release );
		}

		private void LocateObjects()
		{
			if( _bondContributionMenu != null )
			{
				_bondContributionMenu.CalledChangedScreenSize();
			}
		}

		private void CreateRootMenu()
		{
			SidePanelData panel = new SidePanelData( this );
			fieldContext.uiField.uiImproveSidePanel.PushPanel( panel );
		}

		/// <summary>
		/// Reuses one popup. Title, text and position are reset every time, whether it was just
		/// created or resumed.
		/// </summary>
		private void ShowAlert( string title, string msg )
		{
			if( _alert == null )
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK( title, msg,message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_OK ) );
				_alert.setEnableAlertBack( true );
				UIGlobal.uiManager.instantiateAndAdd( _alert );
			}
			else
			{
				_alert.resume();
			}

			_alert.setTitle( title );
			_alert.setText( msg );
			_alert.setDefaultPosition();
		}

		private void OnPointerUpMenu( int tag )
		{

		}

		#region BOND_MENU
		/// <summary>
		/// Values are used as button tags in the bond list: Create is 1, Close is 2 and Extension
		/// is 3.
		/// </summary>
		private enum BondAlertCommand
		{
			Create = 1,
			Close,
			Extension
		}

		private void SetCreateGuildState( CreateGuildStateId state )
		{
			_createGuildState = state;
		}

		/// <summary>
		/// Builds the name input window the first time only. On every call it resets the title,
		/// message and preset placeholder text, then waits for the name.
		/// </summary>
		private void TryCreateGuild()
		{
			string title =message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_INPUT_NAME_TITLE );
			string msg = message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_INPUT_NAME_CONTENT );

		
			if( nameWindow == null )
			{
				nameWindow = UIPopupWindow.createNewPopupWindowWithForInputText( UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup), title, msg, message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_CANCEL ), message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_ENTER ) );
				UIGlobal.uiManager.instantiateAndAdd( nameWindow );
				nameWindow.getUIInputText().setEditLength( EditMaxLength );
			}

			nameWindow.setTitle( title );
			nameWindow.setText( msg );

			defaultBondName = message.bondCreateMenuMessage.GetMessage( BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_INPUT_NAME_PLACEHOLDER );
			nameWindow.getUIInputText().setText( defaultBondName );

			nameWindow.resume();

			SetCreateGuildState( CreateGuildStateId.WaitGuildName );
		}
		#endregion

		/// <summary>
		/// Null is the default value, which IsFinished treats as done.
		/// </summary>
		private enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			CreateGuild,
			Contribution,
			Release,
		}

		private enum CreateGuildStateId
		{
			None,
			WaitGuildName,
			CreateGuild,
			WaitPopupOK,
			WaitErrorNamePopupOK,
		}
	}

	/// <summary>
	/// Shows a Yes/No confirm for joining the named bond, sends the answer and waits for the
	/// server. It then shows the result and finishes once that alert is dismissed.
	/// </summary>
	public class BondAcceptInviteMenuMain : IScene
	{
		public BondAcceptInviteMenuMain()
		{
			DebugGCWatcher.Register( this );
		}

		private StateId _state;
		private FieldMessageResource _message;
		private FieldContext _fieldContext;
		private UIPopupWindow _alert;
		private UIPopupWindow _confirm;
		private int _bondID;
		private string _bondName;

		/// <summary>
		/// Stores the bond id and name; the confirm appears on the first Update, in StateInit.
		/// </summary>
		public void Start( int bondid, string name, FieldContext fieldContext )
		{
			_bondID = bondid;
			_bondName = name;
			_message = fieldContext.messageResource;
			_fieldContext = fieldContext;
			SetState( StateId.Init );
		}

		public void Destroy()
		{
			Release();
		}

		public void Update()
		{
			switch( _state )
			{
				case StateId.Init:							StateInit();							break;
				case StateId.WaitingClosePopupThenConfirm:	StateWaitingClosePopupThenConfirm();	break;
				case StateId.WaitingConfirm:				StateWaitingConfirm();					break;
				case StateId.WaitingClosePopupThenFinish:	StateWaitingClosePopupThenFinish();		break;
			}
		}

		public bool IsFinished()
		{
			return ( _state == StateId.Finished );
		}

		/// <summary>
		/// Each result, including values not listed, which share the server-busy message, shows an
		/// alert and moves to WaitingClosePopupThenFinish.
		/// </summary>
		public void OnRecvBondConfirmEvent( BondConfirmEvent packet )
		{
			_fieldContext.connectingIcon.Hide();

			switch( packet.result )
			{
				case BondConfirmEvent.BondConfirmResult.SUCCESS:		
				{
					ShowAlert( string.Empty, TextUtil.Replace(_message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_INFO_JOIN ), _bondName) );
				}
				SetState( StateId.WaitingClosePopupThenFinish );
				break;
			case BondConfirmEvent.BondConfirmResult.ERROR_MY_LIMIT:
				ShowAlert( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_MYLIMIT ) );
				SetState( StateId.WaitingClosePopupThenFinish );
				break;
			case BondConfirmEvent.BondConfirmResult.CANCEL:
			{
				ShowAlert( string.Empty, TextUtil.Replace(_message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_INFO_CANCEL ), _bondName));
			}
			SetState( StateId.WaitingClosePopupThenFinish );
			break;
			case BondConfirmEvent.BondConfirmResult.ERROR_TARGET_AFFILIATE:
				ShowAlert( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_TARGET_AFFILIATE ) );
				SetState( StateId.WaitingClosePopupThenFinish );
				break;
			case BondConfirmEvent.BondConfirmResult.ERROR_BOND_LIMIT:
				ShowAlert( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_BOND_LIMIT ) );
				SetState( StateId.WaitingClosePopupThenFinish );
				break;
			case BondConfirmEvent.BondConfirmResult.SERVER_BUSY:
			default:
				ShowAlert( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_SERVER_BUSY ) );
				SetState( StateId.WaitingClosePopupThenFinish );
				break;
			}
		}

		/// <summary>
		/// Only stores the state; each state's work is done by its handler in Update.
		/// </summary>
		private void SetState( StateId state )
		{
			_state = state;
		}

		private void Release()
		{
			if( _alert != null )
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}

			if( _confirm != null )
			{
				_confirm.setDestroyImmediately();
				_confirm = null;
			}
		}

		private void StateInit()
		{
			ShowConfirm( string.Empty, TextUtil.Replace(_message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ALERT_INVITE_ACCEPT ), _bondName) );
			SetState( StateId.WaitingClosePopupThenConfirm );
		}

		/// <summary>
		/// -1 means no answer yet. 1 sends join as true and 0 sends join as false, both followed by
		/// waiting for the server's reply.
		/// </summary>
		private void StateWaitingClosePopupThenConfirm()
		{
			int result = _confirm.getResult();

			if( result != -1 )
			{
				_confirm.setSuspendImmediately();

				if( result == 1 )
				{
					SendBondConfirm( _bondID, true );
					SetState( StateId.WaitingConfirm );
				}
				else if( result == 0 )
				{
					SendBondConfirm( _bondID, false );
					SetState( StateId.WaitingConfirm );
				}
			}
		}

		/// <summary>
		/// Nothing to poll; OnRecvBondConfirmEvent replaces this state when the reply arrives.
		/// </summary>
		private void StateWaitingConfirm()
		{
			
		}

		/// <summary>
		/// Once the result alert is dismissed, the popups are destroyed before reporting Finished.
		/// </summary>
		private void StateWaitingClosePopupThenFinish()
		{
			int result = _alert.getResult();

			if( result != -1 )
			{
				_alert.setSuspendImmediately();
				Release();
				SetState( StateId.Finished );
			}
		}

		/// <summary>
		/// The connecting icon shown here is hidden again in OnRecvBondConfirmEvent.
		/// </summary>
		private void SendBondConfirm( int bondID, bool joinFlag )
		{
			_fieldContext.sendBuffer.SendBondConfirm( bondID, joinFlag );
			_fieldContext.connectingIcon.Show();
		}

		private void ShowAlert( string title, string msg )
		{
			if( _alert == null )
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK( title, msg,_message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_OK ) );
				_alert.setEnableAlertBack( true );
				UIGlobal.uiManager.instantiateAndAdd( _alert );
			}
			else
			{
				_alert.resume();
			}

			_alert.setTitle( title );
			_alert.setText( msg );
			_alert.setDefaultPosition();
		}

		/// <summary>
		/// Same reuse pattern as ShowAlert, for the No/Yes popup.
		/// </summary>
		private void ShowConfirm( string title, string msg )
		{
			if( _confirm == null )
			{
				_confirm = UIPopupWindow.createNewPopupWindowWithNoYes( title, msg, _message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_NO ), _message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_YES ) );
				_confirm.setEnableAlertBack( true );
				UIGlobal.uiManager.instantiateAndAdd( _confirm );
			}
			else
			{
				_confirm.resume();
			}

			_confirm.setTitle( title );
			_confirm.setText( msg );
			_confirm.setDefaultPosition();
		}

		/// <summary>
		/// Init is 0, so a new instance starts in Init; Start must still run first to supply the
		/// message resource used by StateInit.
		/// </summary>
		private enum StateId
		{
			Init = 0,
			WaitingClosePopupThenConfirm,
			WaitingConfirm,
			WaitingClosePopupThenFinish,
			Finished,
		}
	}

	/// <summary>
	/// Sends an invite to a character for the user's active bond as soon as Start runs. It waits
	/// for the response, shows the matching message and finishes after OK is pressed.
	/// </summary>
	public class BondInviteMenuMain : IScene
	{
		public BondInviteMenuMain()
		{
			DebugGCWatcher.Register( this );
		}

		private StateId _state;
		private int _targetId;
		private string _targetName;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		private UserData _userData;
		private UIPopupWindow _alert;

		public void Start( int charaId, string name, FieldContext fieldContext, UserData userData )
		{
			_targetId = charaId;
			_targetName = name;
			this._message = fieldContext.messageResource;
			_fieldContext = fieldContext;
			_userData = userData;
			// Entering Load sends the invite and shows the connecting icon during this call.
			SetState( StateId.Load );
		}

		public void Destroy()
		{
			Release();
		}

		public void Update()
		{
			switch( _state )
			{
				case StateId.Load:		StateLoad();		break;
				case StateId.Init:		StateInit();		break;
				case StateId.Update:	StateUpdate();		break;
				case StateId.Release:	StateRelease();		break;
			}
		}

		public bool IsFinished()
		{
			return ( _state == StateId.Null );
		}

		/// <summary>
		/// Shows the message for the response, with unlisted results using the connection-error
		/// text, and moves to Init so the next frames wait for OK.
		/// </summary>
		public void OnRecvBondInviteResponseEvent( BondInviteResponseEvent packet )
		{
			_fieldContext.connectingIcon.Hide();

			switch( packet.result )
			{
				case BondInviteResponseEvent.BondInviteResponseResult.SUCCESS:
					CreatePopupOK( string.Empty, TextUtil.Replace(_message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_INFO_INVITE ), _targetName));
					break;
				case BondInviteResponseEvent.BondInviteResponseResult.ERROR_NOT_FOUND:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_NOT_FOUND ) );
					break;
				case BondInviteResponseEvent.BondInviteResponseResult.ERROR_NOT_AFFILIATION:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_NOT_AFFILIATION ) );
					break;
				case BondInviteResponseEvent.BondInviteResponseResult.ERROR_TARGET_AFFILIATE:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_TARGET_AFFILIATE ) );
					break;
				case BondInviteResponseEvent.BondInviteResponseResult.ERROR_NOT_CONNECT:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_NOT_CONNECT ) );
					break;
				case BondInviteResponseEvent.BondInviteResponseResult.ERROR_NOT_LEADER:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_NOT_LEADER ) );
					break;
				case BondInviteResponseEvent.BondInviteResponseResult.ERROR_BOND_LIMIT:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_BOND_LIMIT ) );
					break;
				case BondInviteResponseEvent.BondInviteResponseResult.ERROE_TARGET_BOND_LIMIT:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROE_TARGET_BOND_LIMIT ) );
					break;
				default:
					CreatePopupOK( string.Empty, _message.bondInviteMenuMessage.GetMessage( BondInviteMenuMsgNo.BOND_INVITE_MENU_MSG_ERROR_CONNECT ) );
					break;
			}

			SetState( StateId.Init );
		}

		private void SetState( StateId state )
		{
			_state = state;

            switch( _state )
            {
                case StateId.Load:
                	Load();
                    break;
            }
		}

		private void Load()
		{
			_fieldContext.sendBuffer.SendBondInvite( _targetId, _userData.activeBondData.activeBondID );
			_fieldContext.connectingIcon.Show();
		}

		private void Init()
		{

		}

		private void Release()
		{
			if( _alert != null )
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}
		}

		#region STATE_METHODS

		/// <summary>
		/// Nothing to do while the invite is pending; the response handler changes the state.
		/// </summary>
		private void StateLoad()
		{

		}

		private void StateInit()
		{
			Init();
			SetState( StateId.Update );
		}

		/// <summary>
		/// Waits for OK on the result alert, then moves to Release, which destroys it and ends in
		/// Null.
		/// </summary>
		private void StateUpdate()
		{
			int result = _alert.getResult();

			if( result != -1 )
			{
				_alert.setSuspendImmediately();
				SetState( StateId.Release );
			}
		}

		private void StateRelease()
		{
			Release();
			SetState( StateId.Null );
		}

		#endregion

		private void CreatePopupOK( string title, string msg )
		{
			if( _alert == null )
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK( title, msg, _message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_OK ) );
				_alert.setEnableAlertBack( true );
				UIGlobal.uiManager.instantiateAndAdd( _alert );
			}
			else
			{
				_alert.resume();
			}

			_alert.setTitle( title );
			_alert.setText( msg );
			_alert.setDefaultPosition();
		}

		/// <summary>
		/// Null is the default, so IsFinished is true before Start.
		/// </summary>
		private enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			Release,
		}
	}

	/// <summary>
	/// Fixed-size window holding a wrapped text block, anchored at the canvas bottom-right. Open
	/// and Close start a horizontal slide that the owner must advance by calling UpdateAnimation
	/// each frame.
	/// </summary>
	public class BondMenuExplanation : LegacyUIObjectBase
	{
		private enum AnimationType
		{
			None,

			Open,
			Close,
		}

		private const int Width = 488;

		private const int Height = 512;

		/// <summary>
		/// Size of the text area inside the 488 by 512 window.
		/// </summary>
		private const float ExplanationWidth = 396f;
		private const float ExplanationHeight = 376f;

		private LegacyUIMenuWindow window;
		private CustomText explanation;

		private UICanvas uiCanvas;

		private AnimationType animType;
		private UnityEngine.Vector2 animOffset;
		/// <summary>
		/// Resting position recorded by SetPosition(x, y); both animations are measured from it.
		/// </summary>
		private UnityEngine.Vector2 rootAnimPosition;
		private float currentAnimTime;
		private float animDuration;

		public BondMenuExplanation( UICanvas _uiCanvas, LegacyUICreator _uiCreator )
			: base( _uiCanvas.canvasTransform, "BondExplanation" )
		{
			uiCanvas = _uiCanvas;
			window = new LegacyUIMenuWindow( _rectTransform, _uiCreator );

			explanation = _uiCreator.CreateText();
			RectTransformExtension.SetAnchor( explanation.rectTransform, RectTransformAnchor.Center );
			explanation.alignment = UnityEngine.TextAnchor.UpperLeft;
			explanation.transform.SetParent( _rectTransform, false );
			explanation.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			explanation.SetFontSize( 22 );
			explanation.horizontalOverflow = UnityEngine.HorizontalWrapMode.Wrap;
			explanation.rectTransform.sizeDelta = new UnityEngine.Vector2( ExplanationWidth, ExplanationHeight );

			// Size is set first because SetPosition reads GetSize.
			SetSize( Width, Height );
			SetPosition();
		}

		public override void SetSize( float _width, float _height )
		{
			base.SetSize( _width, _height );

			window.SetSize( _width, _height );
		}

		/// <summary>
		/// Besides moving the panel, it records the new spot as the resting position used by the
		/// animations.
		/// </summary>
		public override void SetPosition( float _x, float _y )
		{
			base.SetPosition( _x, _y );

			rootAnimPosition = new UnityEngine.Vector2( _x, _y );
		}

		/// <summary>
		/// Puts the panel flush with the canvas bottom-right corner. For the 488 by 512 size, the
		/// position is 244 left of the right edge and 256 above the bottom.
		/// </summary>
		public void SetPosition()
		{
			if( uiCanvas != null )
			{
				float x = uiCanvas.getCoords().getRightX();
				float y = uiCanvas.getCoords().getBottomY();
				SetAnchor( RectTransformAnchor.BottomRight );
				SetPosition( x - GetSize().x * 0.5f, y + GetSize().y * 0.5f );
			}
		}

		public void SetEnabled( bool _enable )
		{
			window.SetEnableControl( _enable );
		}

		public void SetTitle( string _text )
		{
			window.SetTitle( _text );
		}

		public void SetExplanation( string _text )
		{
			explanation.text = _text;
		}

		public void Open()
		{
			StartOpenAnimation();
		}

		public void Close()
		{
			StartCloseAnimation();
		}

		/// <summary>
		/// Starts one panel width to the right of rest and made active, with controls off until the
		/// 0.2 second slide ends.
		/// </summary>
		public void StartOpenAnimation()
		{
			animType = AnimationType.Open;

			currentAnimTime = 0f;
			animDuration = 0.2f;

			animOffset = new UnityEngine.Vector2( GetSize().x, 0 );
			_rectTransform.anchoredPosition = rootAnimPosition + animOffset;

			SetEnabled( false );
			SetActive( true );
		}


		/// <summary>
		/// Starts at rest and slides right by the panel width over 0.15 seconds. It stays active
		/// until UpdateAnimation finishes it.
		/// </summary>
		public void StartCloseAnimation()
		{
			animType = AnimationType.Close;

			currentAnimTime = 0f;
			animDuration = 0.15f;

			animOffset = new UnityEngine.Vector2( GetSize().x, 0 );
			_rectTransform.anchoredPosition = rootAnimPosition;

			SetEnabled( false );
		}

		public bool IsAnimation()
		{
			return ( animType != AnimationType.None );
		}

		/// <summary>
		/// t is elapsed time over duration; for example, 0.1 seconds into opening gives t = 0.5,
		/// eased by QuadEaseOut. t can pass 1 on the last frame, so the end step puts the panel
		/// back at rest.
		/// </summary>
		public void UpdateAnimation()
		{
			if( animType == AnimationType.None )
			{
				return;
			}

			// Uses Unity's scaled frame time, so the slide follows Time.timeScale.
			currentAnimTime += UnityEngine.Time.deltaTime;

			float t = currentAnimTime / animDuration;

			switch( animType )
			{
				case AnimationType.Open:
				{
					_rectTransform.anchoredPosition = MathHelper.Lerp(
						rootAnimPosition + animOffset,
						rootAnimPosition,
						EaseHelper.QuadEaseOut( t ) );
				}
				break;

				case AnimationType.Close:
				{
					_rectTransform.anchoredPosition = MathHelper.Lerp(
						rootAnimPosition,
						rootAnimPosition + animOffset,
						EaseHelper.QuadEaseOut( t ) );
				}
				break;

				default:
					break;
			}

			// At the end, opening turns controls on and closing deactivates the panel. Both put it
			// back at rest so the next slide starts from the same base.
			if( currentAnimTime >= animDuration )
			{
				if( animType == AnimationType.Open )
				{
					SetEnabled( true );
				}
				else
				{
					SetActive( false );
				}
				_rectTransform.anchoredPosition = rootAnimPosition;
				animType = AnimationType.None;
			}
		}
	}
}
