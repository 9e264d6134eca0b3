/*
 * Runs a popup menu that lets the player create a channel (sending the entered password), enter a
 * channel by number and password, return to the common channel, or choose a play mode to switch
 * to. createObjects builds every widget hidden and enters Load, and updateNormal then runs one
 * handler per frame for the current state. SetState shows the matching layout for SelectMode,
 * CreateChannel and SelectChannel. Requests go out through the field context's send buffer and the
 * state stays at WaitEvent until the owner passes the reply to OnRecvCreateChannelEvent or
 * OnRecvChannelSelectEvent. Messages go through ShowAlertPopup, which stores the state to resume
 * after OK, and the owner polls IsFinished and then reads GetChangeModeResult.
 */
using UnityEngine;

namespace Briletro {
	public class UIFieldChannelChange : UIBase {
		/// <summary>
		/// Steps of the popup; Null is both the initial value and the finished value that
		/// IsFinished checks.
		/// </summary>
		private enum StateId {
			Null = 0,
			Load,
			Init,
			SelectMode,
			CreateChannel,
			SelectChannel,
			Alert,
			WaitEvent,
			Release,
		}

		/// <summary>
		/// Mode the player picked; stays None unless a mode button was pressed, and each button
		/// carries its value in buttonTag.
		/// </summary>
		public enum ChangeModeResult {
			None = 0,
			Multi,
			Solo,
			Bond,
		}

		/// <summary>
		/// Current step, read by updateNormal every frame to pick the handler.
		/// </summary>
		private StateId _state;

		private UIPopupWindowBackground uiPopupBackground;
		private UIWrapText uiText;
		private UIInputNumber uiInputChannelNumber;
		private UIInputNumber uiInputPassword;
		private UIMenuButton uiCreateChannelButton;
		private UIMenuButton uiSelectChannelButton;
		private UIMenuButton[] uiChangeModeButtons;
		private UIMenuButton uiCloseButton;
		private UIMenuButton uiCancelButton;
		private UIMenuButton uiEnterButton;
		private UIMenuButton uiOKButton;

		/// <summary>
		/// Last numbers read from the keypads while they are open; both are reset to 0 after a
		/// select reply and password also after a create reply.
		/// </summary>
		private int password;
		private int channelID;
		/// <summary>
		/// True while the keypad was open on the previous frame, so the cleanup that runs when the
		/// keypad closes happens only once per close.
		/// </summary>
		private bool isChannelInput;
		private bool isPassInput;
		
		/// <summary>
		/// State that UpdateStateAlert enters once the alert has finished closing.
		/// </summary>
		private StateId nextState;

		private FieldMessageResource _message;
		private FieldContext _fieldContext;
		private UserData _userData;

		private UIPopupWindow _alert;

		/// <summary>
		/// Stays None when the popup closes by any route other than a mode button.
		/// </summary>
		private ChangeModeResult _changeModeResult;

		// コンストラクタ.
		// canvas ... キャンバス.
		public UIFieldChannelChange( UICanvas canvas, FieldContext fieldContext, UserData userData) : base(canvas) {
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_userData = userData;
		}

		// 状態の切り替え.
		// state ... 新しい状態.
		private void SetState( StateId state ) {
			// Only the three interactive states rebuild the visible widget set; the other states
			// only change _state, so their handlers or ShowAlertPopup handle what is shown.
			_state = state;

			switch (_state) {
			case StateId.SelectMode:
				ShowSelectModePopUp();
				break;

			case StateId.CreateChannel:
				ShowCreateChannelPopUp();
				break;

			case StateId.SelectChannel:
				ShowSelectChannelPopUp();
				break;
			}
		}

		/// <summary>
		/// Null is reached only through UpdateStateRelease, so this turns true one frame after the
		/// Release state is set.
		/// </summary>
		public bool IsFinished() {
			return _state == StateId.Null;
		}

		public override void CalledChangedScreenSize() {
			// Layout is redone only in the interactive states; the widgets are already placed once
			// at the end of createObjects.
			switch( _state ) {
			case StateId.Load:
			case StateId.Init:
			case StateId.Release:
				break;

			default:
				locateObjects();
				break;
			}
			return;
		}

		protected override void createObjects() {
			// The popup size is taken from the background, and each widget is created hidden so
			// that only the state's Show method makes it visible.
			uiPopupBackground = new UIPopupWindowBackground(uiCanvas);
			uiPopupBackground.setTitle(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_TITLE));
			uiPopupBackground.setShowBottomLine(true);
			setSize( uiPopupBackground.getWidth(), uiPopupBackground.getHeight() );
			addOptionalUIAndInstantiate(uiPopupBackground);
			uiPopupBackground.setSuspendImmediately();

			uiText = new UIWrapText(uiCanvas);
			addOptionalUIAndInstantiate(uiText);
			uiText.setColor(UIGlobal.TEXT_COLOR_POPUPWINDOW);
			uiText.setAnchor( UIAnchor.POSX.CENTER, UIAnchor.POSY.TOP );
			uiText.setSize( uiPopupBackground.getFreeAreaWidth(), uiPopupBackground.getFreeAreaHeight() );
			uiText.setSuspendImmediately();

			uiInputChannelNumber = new UIInputNumber(uiCanvas, _message.commonMessage);
			addOptionalUIAndInstantiate(uiInputChannelNumber);
			// Both number fields take 0 to 9999 shown as four digits, and the keypad opens only
			// when the code asks for it.
			uiInputChannelNumber.setLimitNumber( 0, 9999 );
			uiInputChannelNumber.setFillDegit(4);
			uiInputChannelNumber.setAutoOpenInputNumberButtons(false);
			uiInputChannelNumber.setSuspendImmediately();

			uiInputPassword = new UIInputNumber(uiCanvas, _message.commonMessage);
			addOptionalUIAndInstantiate(uiInputPassword);
			uiInputPassword.setLimitNumber( 0, 9999 );
			uiInputPassword.setFillDegit(4);
			uiInputPassword.setAutoOpenInputNumberButtons(false);
			uiInputPassword.setSuspendImmediately();

			// Every menu button shares this 304 by 56 size; SetPosition spaces columns 320 apart
			// and rows 70 apart, so neighbouring buttons do not overlap.
			int width = 304;
			int height = 56;
			uiCreateChannelButton = new UIMenuButton( uiCanvas );
			addOptionalUIAndInstantiate(uiCreateChannelButton);
			uiCreateChannelButton.setDefaultImage();
			uiCreateChannelButton.setSize( width, height );
			SoloMode channelType = _userData.channelType;
			// In a user channel this button is labelled differently and, in UpdateStateSelectMode,
			// sends the return-to-common request instead of opening the create form.
			if (channelType == SoloMode.UserChannel) {
				// チャンネル移動中.
				uiCreateChannelButton.setText( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_CREATE_BUTTON_USER) );
			} else {
				// コモンチャンネル.
				uiCreateChannelButton.setText( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_CREATE_BUTTON) );
			}
			uiCreateChannelButton.setSuspendImmediately();

			// マルチモード切り替え選択ボタン作成.
			int changeMdoeCount = 0;
			// マルチ.
			if (channelType != SoloMode.None && channelType != SoloMode.UserChannel) {
				changeMdoeCount++;
			}
			// 単発.
			if (channelType != SoloMode.Solo) {
				changeMdoeCount++;
			}
			// ボンド単発.
			if (channelType != SoloMode.Bond && _userData.activeBondData.IsActiveBond()) {
				changeMdoeCount++;
			}
			// The three checks above count which modes differ from the current one. For example,
			// channelType Solo with an active bond counts Multi and Bond, giving 2 buttons. The
			// same checks are repeated below in the same order to fill the array.
			uiChangeModeButtons = new UIMenuButton[changeMdoeCount];
			for (int i = 0; i < uiChangeModeButtons.Length; i++) {
				UIMenuButton button = new UIMenuButton( uiCanvas );
				addOptionalUIAndInstantiate(button);
				button.setDefaultImage();
				button.setSize( width, height );
				button.setSuspendImmediately();
				uiChangeModeButtons[i] = button;
			}
			// Reused as the fill index. It must follow the same condition order as the count above
			// or the array would be under- or over-filled.
			changeMdoeCount = 0;
			// マルチ.
			if (channelType != SoloMode.None && channelType != SoloMode.UserChannel) {
				UIMenuButton button = uiChangeModeButtons[changeMdoeCount++];
				button.buttonTag = (int)ChangeModeResult.Multi;
				button.setText( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_CHANGE_MULTIMODE) );
			}
			// 単発.
			if (channelType != SoloMode.Solo) {
				UIMenuButton button = uiChangeModeButtons[changeMdoeCount++];
				button.buttonTag = (int)ChangeModeResult.Solo;
				button.setText( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_CHANGE_SOLOMODE) );
			}
			// ボンド単発.
			if (channelType != SoloMode.Bond && _userData.activeBondData.IsActiveBond()) {
				UIMenuButton button = uiChangeModeButtons[changeMdoeCount++];
				button.buttonTag = (int)ChangeModeResult.Bond;
				button.setText( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_CHANGE_BONDMODE) );
			}

			uiSelectChannelButton = new UIMenuButton( uiCanvas );
			addOptionalUIAndInstantiate(uiSelectChannelButton);
			uiSelectChannelButton.setDefaultImage();
			uiSelectChannelButton.setSize( width, height );
			uiSelectChannelButton.setText( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_SELECT_BUTTON) );
			uiSelectChannelButton.setSuspendImmediately();

			uiCloseButton = new UIMenuButton(uiCanvas);
			addOptionalUIAndInstantiate(uiCloseButton);
			uiCloseButton.setDefaultImage();
			uiCloseButton.setSize( width, height );
			uiCloseButton.setText( _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_CLOSE) );
			uiCloseButton.setBackColor( UIGlobal.BUTTON_NO_COLOR );
			uiCloseButton.setPushedSEId(1001);
			uiCloseButton.setSuspendImmediately();

			uiCancelButton = new UIMenuButton( uiCanvas );
			uiCancelButton.setButtonType( UIMenuButton.BUTTON_TYPE.IMAGE_AND_TEXT );
			addOptionalUIAndInstantiate(uiCancelButton);
			uiCancelButton.setDefaultImage();
			uiCancelButton.setSize( width, height );
			uiCancelButton.setText( _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL) );
			uiCancelButton.setBackColor( UIGlobal.BUTTON_NO_COLOR );
			uiCancelButton.setSuspendImmediately();

			uiEnterButton = new UIMenuButton( uiCanvas );
			uiEnterButton.setButtonType( UIMenuButton.BUTTON_TYPE.IMAGE_AND_TEXT );
			addOptionalUIAndInstantiate(uiEnterButton);
			uiEnterButton.setDefaultImage();
			uiEnterButton.setSize( width, height );
			uiEnterButton.setText( _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER) );
			uiEnterButton.setBackColor( UIGlobal.BUTTON_YES_COLOR );
			uiEnterButton.setSuspendImmediately();

			uiOKButton = new UIMenuButton( uiCanvas );
			uiOKButton.setButtonType( UIMenuButton.BUTTON_TYPE.IMAGE_AND_TEXT );
			addOptionalUIAndInstantiate(uiOKButton);
			uiOKButton.setDefaultImage();
			uiOKButton.setSize( width, height );
			uiOKButton.setText( _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK) );
			uiOKButton.setBackColor( UIGlobal.BUTTON_YES_COLOR );
			uiOKButton.setSuspendImmediately();

			// Places everything before the first state, because CalledChangedScreenSize skips
			// layout while in Load.
			locateObjects();
			SetState( StateId.Load );
		}

		protected override void updateNormal() {
			// One handler per state runs each frame; WaitEvent does nothing and only the OnRecv
			// callbacks move it on.
			switch (_state) {
			case StateId.Load:
				UpdateStateLoad();
				break;

			case StateId.Init:
				UpdateStateInit();
				break;

			case StateId.SelectMode:
				UpdateStateSelectMode();
				break;

			case StateId.CreateChannel:
				UpdateStateCreateChannel();
				break;

			case StateId.SelectChannel:
				UpdateStateSelectChannel();
				break;
				
			case StateId.Alert:
				UpdateStateAlert();
				break;

			case StateId.WaitEvent:
				UpdateStateWaitEvent();
				break;

			case StateId.Release:
				UpdateStateRelease();
				break;
			}
		}

		// 各UI部品を破棄する.
		protected override void destroyObjects() {
			// Teardown goes through the same Release step that UpdateStateRelease runs.
			Release();
		}

		private void Release() {
		}
		
		public ChangeModeResult GetChangeModeResult() {
			// Meaningful only after IsFinished is true; it is None unless a mode button ended the
			// popup.
			return _changeModeResult;
		}

		public void OnRecvCreateChannelEvent(ChannelCreateEvent ev) {
			// Cleared first, so a later create attempt starts without the old password.
			password = 0;
			// Failure lets the player choose again, success closes the popup, and any other result
			// shows a message and then closes.
			switch (ev.result) {
			case ChannelCreateEvent.ChannelCreateResut.Failure:
				ShowAlertPopup(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_CREATE_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_CREATE_FAILED), StateId.SelectMode);
				break;

			case ChannelCreateEvent.ChannelCreateResut.Success:
				SetState(StateId.Release);
				break;

			default:
				ShowAlertPopup(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_CREATE_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_CREATE_NO_CHANGE), StateId.Release);
				break;
			}
		}
		
		public void OnRecvChannelSelectEvent(ChannelSelectEvent ev) {			
			// Rejections return to the channel form so the player can retry; success closes the
			// popup, and unknown results show a message and then close.
			switch (ev.result) {
			case ChannelSelectEvent.ChannelSelectResult.FoundChannel:
				ShowAlertPopup(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SEARCH_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SELECT_NOT_FOUND), StateId.SelectChannel);
				break;

			case ChannelSelectEvent.ChannelSelectResult.FieldPlayersMax:
				ShowAlertPopup(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SELECT_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SELECT_PLAYER_MAX), StateId.SelectChannel);
				break;

			case ChannelSelectEvent.ChannelSelectResult.MissPassWord:
				// No password was sent and the password keypad is not already open, so the player
				// is asked for one instead of being shown an error.
				if (password == 0 && !uiInputPassword.isShowingInputNumberButtons()) {
					// パスワード入力をする.
					SetInputPasswordMode();
					// Set directly instead of through SetState so ShowSelectChannelPopUp does not
					// reset the form. Returning here also skips the reset below, so the channel ID
					// the player entered stays for the resend with a password.
					_state = StateId.SelectChannel;	// すぐにパス入力出来るように.
					return;
				} else {
					ShowAlertPopup(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SELECT_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SELECT_MISS_PASSWORD), StateId.SelectChannel);
				}
				break;

			case ChannelSelectEvent.ChannelSelectResult.Success:
				SetState(StateId.Release);
				break;

			default:
				ShowAlertPopup(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SELECT_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_RECV_ALERT_SELECT_NO_CHANGE), StateId.Release);
				break;
			}
			// 入力途中の番号をリセット.
			channelID = 0;
			// Every other path clears both numbers, so the form reopens empty through
			// ShowSelectChannelPopUp.
			password = 0;
		}

		public void SendCreateChannelReq() {
			// WaitEvent keeps every input idle until the create reply arrives.
			_fieldContext.sendBuffer.SendCreateChannel(password);
			SetState(StateId.WaitEvent);
		}

		public void SendChannelSelectReq() {
			_fieldContext.sendBuffer.SendSelectChannel(channelID,password);
			SetState(StateId.WaitEvent);
		}

		public void SendReturnCommonChannelReq() {
			// Channel 0 with password 0 is the request used to leave a user channel for the common
			// channel.
			_fieldContext.sendBuffer.SendSelectChannel(0,0);
			SetState(StateId.WaitEvent);
		}

		// 基準点の移動.
		private void locateObjects() {
			SetPosition();
		}

		private void SetPosition() {
			// The popup and background are centred on the screen; buttons are placed upward from
			// the bottom row.
			int x = UIGlobal.uiScreen.getCenterX();
			int y = UIGlobal.uiScreen.getCenterY();
			setPosition(x, y);
			int base_y;
			int distanceCloseY = 70;
			uiPopupBackground.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			uiText.setPosition(uiPopupBackground.getFreeAreaCenterX(), uiPopupBackground.getFreeAreaTopY() + 6);
			// The bottom row sits one button height above the background's bottom. Close and OK
			// share the centre, and Cancel and Enter sit half a button width to the left and
			// right.
			base_y = uiPopupBackground.getBottomY() - uiCloseButton.getHeight();
			uiCloseButton.setPosition(x, base_y);
			uiCancelButton.setPosition(x - uiCancelButton.getWidth() / 2, base_y);
			uiEnterButton.setPosition(x + uiCancelButton.getWidth() / 2, base_y);
			uiOKButton.setPosition(x, base_y);

			// The password field sits two field heights above the bottom row, and the channel
			// field sits directly above it.
			uiInputPassword.setPosition( x, uiCloseButton.getY() - uiInputPassword.getHeight() * 2 );
			uiInputPassword.setNumberButtonsPosition(x, uiInputPassword.getY() + 52 );

			// Both keypads open at the same point below the password field; SetInputChannelMode
			// and SetInputPasswordMode close one before the other is used.
			uiInputChannelNumber.setPosition( x, uiInputPassword.getY() - uiInputChannelNumber.getHeight() );
			uiInputChannelNumber.setNumberButtonsPosition( x, uiInputPassword.getY() + 52 );
			
			// マルチ切り替えボタン.
			for (int i = 0; i < uiChangeModeButtons.Length; i++) {
				// Two columns at x-160 and x+160, filled from the row 140 above Close. For
				// example, i=0 gives (x-160, closeY-140), i=1 gives (x+160, closeY-140), and i=2
				// gives (x-160, closeY-70).
				uiChangeModeButtons[i].setPosition( x + (i % 2) * 320 - 160, uiCloseButton.getY() - distanceCloseY * (2 - (i / 2)) );
			}
			
			// Create and Select sit one row above the highest mode row, 210 above Close.
			uiCreateChannelButton.setPosition( x - 160, uiCloseButton.getY() - distanceCloseY * 3 );
			uiSelectChannelButton.setPosition( x + 160, uiCloseButton.getY() - distanceCloseY * 3 );
		}

		private void SetInputChannelMode() {
			// Opens this keypad and closes the other so only one takes input at a time.
			uiInputChannelNumber.showInputNumberButtons();
			uiText.setText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_CHANNEL_CONTENT));
			if (uiInputPassword.isShowingInputNumberButtons()) {
				uiInputPassword.hideInputNumberButtons();
			}
		}

		private void SetInputPasswordMode() {
			uiInputPassword.showInputNumberButtons();
			uiText.setText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_PASSWORD_CONTENT));
			if (uiInputChannelNumber.isShowingInputNumberButtons()) {
				uiInputChannelNumber.hideInputNumberButtons();
			}
		}

		private void UpdateStateLoad() {
			// Load holds for one frame, and the next frame decides in Init.
			SetState(StateId.Init);
		}

		private void UpdateStateInit() {
			// With no channel type and channel 0, changing is not allowed, so an alert is shown
			// and the popup then closes.
			if (_userData.channelType == SoloMode.None && _userData.channelId == 0 ) {
				ShowAlertPopup( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_CHANGE_CHANGE_DISABLED_ALERT_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_CHANGE_CHANGE_DISABLED_ALERT_CONTENT), StateId.Release );
			} else {
				SetState(StateId.SelectMode);
			}
		}

		private void UpdateStateSelectMode() {
			// チャンネルの作成.
			if( uiCreateChannelButton.getPushedFlag()) {
				SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
				// In a user channel the create button means return to the common channel, which
				// sends straight away without a form.
				if (_userData.channelType == SoloMode.UserChannel) {
					SendReturnCommonChannelReq();
				} else {
					SetState(StateId.CreateChannel);
				}
				return;
			}

			// チャンネルの入場.
			if( uiSelectChannelButton.getPushedFlag() ) {
				SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
				SetState(StateId.SelectChannel);
				return;
			}
			
			// モード切り替え.
			for (int i = 0; i < uiChangeModeButtons.Length; i++) {
				UIMenuButton button = uiChangeModeButtons[i];
				if (button.getPushedFlag()) {
					SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
					// The tag set in createObjects becomes the result that the owner reads after
					// the popup closes.
					_changeModeResult = (ChangeModeResult)button.buttonTag;
					SetState(StateId.Release);
					return;
				}
			}

			// Close or the back key ends the popup with the result still None.
			if (uiCloseButton.getPushedFlag() || KeyConfig.ActionBackDown()) {
				SetState(StateId.Release);
				return;
			}
		}

		private void UpdateStateCreateChannel() {
			if( uiInputPassword.getPushedFlag() ) {
				SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
				uiInputPassword.showInputNumberButtons();
				return;
			}
			if( uiEnterButton.getPushedFlag() ) {
				SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
				SendCreateChannelReq();
				return;
			}
			// The back key counts only while Cancel is visible; this keeps it from acting in
			// frames where the form is not shown.
			if( uiCancelButton.getSuspendFlag() == false && (uiCancelButton.getPushedFlag() || KeyConfig.ActionBackDown()) ) {
				SoundManager.PlaySE( 1001 );
				SetState(StateId.SelectMode);
				return;
			}

			if( uiInputPassword.isShowingInputNumberButtons() ) {
				password = uiInputPassword.getResultNumber();
				// A value of 1000 or more has a non-zero leading digit, so all four places are
				// filled and the keypad closes by itself.
				if ( password >= 1000 ) {
					uiInputPassword.hideInputNumberButtons();
				}
				isPassInput = true;
			} else {
				// パスワード入力後対処。
				if (isPassInput && password == 0 ) {
					// If the keypad closed with 0, the placeholder text is shown again.
					uiInputPassword.setDefaultText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_PASSWORD));
				}
				isPassInput = false;
			}
		}

		private void UpdateStateSelectChannel() {
			if (uiInputChannelNumber.getPushedFlag()) {
				SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
				SetInputChannelMode();
				return;
			}
			if (uiInputPassword.getPushedFlag()) {
				SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
				SetInputPasswordMode();
				return;
			}
			if( uiCancelButton.getSuspendFlag() == false && (uiCancelButton.getPushedFlag() || KeyConfig.ActionBackDown()) ) {
				// Cancel with the password keypad open steps back to channel entry instead of
				// leaving the form.
				if( uiInputPassword.isShowingInputNumberButtons() ) {
					SetInputChannelMode();
					return;
				} else {
					SoundManager.PlaySE( 1001 );
				}
				if( uiInputChannelNumber.isShowingInputNumberButtons() ) {
					uiInputChannelNumber.hideInputNumberButtons();
				}
				SetState(StateId.SelectMode);
				return;
			}

			// Only four-digit channel numbers are accepted; anything else shows an alert and
			// returns to a fresh channel form. The password is sent as it stands.
			if( uiEnterButton.getPushedFlag() ) {
				// 入力値が１０００未満はエラー.
				if (channelID < 1000 || channelID > 9999) {
					SoundManager.PlaySE(1004);	// ポップアップウィンドウ内.
					ShowAlertPopup(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_ENTER_TITLE), _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_ENTER_CONTENT), StateId.SelectChannel);
					return;
				}
				// Both keypads are closed before sending so neither stays open while waiting for
				// the reply.
				uiInputChannelNumber.hideInputNumberButtons();
				uiInputPassword.hideInputNumberButtons();
				SendChannelSelectReq();
				return;
			}

			if( uiInputChannelNumber.isShowingInputNumberButtons() ) {
				// The number is copied every frame while the keypad is open, so channelID always
				// holds the latest entry.
				channelID = uiInputChannelNumber.getResultNumber();
				if ( channelID >= 1000 ) {
					uiInputChannelNumber.hideInputNumberButtons();
				}
				isChannelInput = true;
			} else {
				// 番号入力後対処。入力値が１０００未満の場合はリセット.
				if (isChannelInput && (channelID < 1000 || channelID > 9999)) {
					// When the keypad closes with fewer than four digits, for example 42, the ID
					// is cleared and the placeholder is shown again.
					channelID = 0; 
					uiInputChannelNumber.setDefaultText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_CHANNEL));
				}
				isChannelInput = false;
			}

			if( uiInputPassword.isShowingInputNumberButtons() ) {
				password = uiInputPassword.getResultNumber();
				if ( password >= 1000 ) {
					uiInputPassword.hideInputNumberButtons();
				}
				isPassInput = true;
			} else {
				// パスワード入力後対処。
				if (isPassInput && password == 0 ) {
					uiInputPassword.setDefaultText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_PASSWORD));
				}
				isPassInput = false;
			}
		}
		
		private void UpdateStateAlert() {
			// Suspension starts when OK is pressed; the state changes only once the window reports
			// it has finished, so the next layout does not overlap the alert.
			if( _alert.getSuspendFlag() ) {
				if( _alert.getSuspendedFlagWithOutClosing() ) {
					SetState( nextState );
				}
			} else {
				// -1 means no choice yet, and any other index starts hiding the window.
				int retChosenIdx = _alert.getResult();
				if( retChosenIdx != -1 ) {
					_alert.setSuspendImmediately();
				}
			}
		}
		
		/// <summary>
		/// Left only by OnRecvCreateChannelEvent or OnRecvChannelSelectEvent, which the owner calls
		/// when a reply arrives.
		/// </summary>
		private void UpdateStateWaitEvent() {
		}

		private void UpdateStateRelease() {
			Release();
			// Reaching Null makes IsFinished return true.
			SetState(StateId.Null);
		}

		private void ShowSelectModePopUp() {
			uiPopupBackground.resume();
			uiPopupBackground.setTitle(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_TITLE));

			uiText.setSuspendImmediately();
			uiInputChannelNumber.setSuspendImmediately();
			uiInputPassword.setSuspendImmediately();

			// Create, Select and Close are always shown; the mode buttons are shown only when
			// housing is inactive and global flag 2 is set.
			uiCreateChannelButton.resume();
			uiSelectChannelButton.resume();
			if (_fieldContext.housingManager.IsActive() == false
				&& GlobalData.saveData.IsGlobalFlag(2)) {
				// Otherwise the mode buttons stay hidden from createObjects or from the form that
				// was shown last.
				for (int i = 0; i < uiChangeModeButtons.Length; i++) {
					uiChangeModeButtons[i].resume();
				}
			}
			uiCloseButton.resume();

			uiCancelButton.setSuspendImmediately();
			uiEnterButton.setSuspendImmediately();
			uiOKButton.setSuspendImmediately();
		}
		
		private void ShowCreateChannelPopUp() {
			uiPopupBackground.resume();
			uiPopupBackground.setTitle( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_ALERT_CREATE_TITLE) );

			uiText.resume();
			uiText.setText( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_ALERT_CREATE_MSG) );
			uiInputChannelNumber.setSuspendImmediately();
			// Only the password field is used here; the channel number field stays hidden.
			uiInputPassword.setDefaultText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_PASSWORD));
			uiInputPassword.resume();

			uiCreateChannelButton.setSuspendImmediately();
			uiSelectChannelButton.setSuspendImmediately();
			for (int i = 0; i < uiChangeModeButtons.Length; i++) {
				uiChangeModeButtons[i].setSuspendImmediately();
			}
			uiCloseButton.setSuspendImmediately();

			uiCancelButton.resume();
			uiEnterButton.resume();
			uiOKButton.setSuspendImmediately();

			// Clearing these keeps a keypad left over from earlier from running the close cleanup
			// on the first frame.
			isChannelInput = false;
			isPassInput = false;
		}
		
		private void ShowSelectChannelPopUp() {
			uiPopupBackground.resume();
			uiPopupBackground.setTitle( _message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_ALERT_ENTER_TITLE) );
			
			uiText.resume();
			uiText.setText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_ALERT_ENTER_MSG));
			// Placeholders are reset each time, so reopening the form after an alert shows empty
			// fields.
			uiInputChannelNumber.setDefaultText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_CHANNEL));
			uiInputChannelNumber.resume();
			uiInputPassword.setDefaultText(_message.channelMenuMessage.GetMessage(ChannelMenuMsgNo.CHANNEL_MENU_MSG_INPUT_PASSWORD));
			uiInputPassword.resume();
			
			uiCreateChannelButton.setSuspendImmediately();
			uiSelectChannelButton.setSuspendImmediately();
			for (int i = 0; i < uiChangeModeButtons.Length; i++) {
				uiChangeModeButtons[i].setSuspendImmediately();
			}
			uiCloseButton.setSuspendImmediately();

			uiCancelButton.resume();
			uiEnterButton.resume();
			uiOKButton.setSuspendImmediately();

			isChannelInput = false;
			isPassInput = false;
		}

		private void ShowAlertPopup( string title, string msg, StateId state ) {
			// Every widget of this popup is hidden so only the alert window takes input.
			uiPopupBackground.setSuspendImmediately();
			uiText.setSuspendImmediately();
			uiInputChannelNumber.setSuspendImmediately();
			uiInputPassword.setSuspendImmediately();
			
			uiCreateChannelButton.setSuspendImmediately();
			uiSelectChannelButton.setSuspendImmediately();
			for (int i = 0; i < uiChangeModeButtons.Length; i++) {
				uiChangeModeButtons[i].setSuspendImmediately();
			}
			uiCloseButton.setSuspendImmediately();
			uiCancelButton.setSuspendImmediately();
			uiEnterButton.setSuspendImmediately();
			uiOKButton.setSuspendImmediately();
			
			// The alert window is created on first use and then reused; only its title and text
			// change.
			if( _alert == null ) {
				_alert = UIPopupWindow.createNewPopupWindowWithOK( title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK) );
				_alert.setEnableAlertBack(true);
				addOptionalUIAndInstantiate(_alert);
			} else {
				_alert.resume();
			}
			_alert.setTitle(title);
			_alert.setText(msg);
			_alert.setDefaultPosition();
			
			// Stored before switching, because UpdateStateAlert reads it once the window has
			// finished hiding.
			nextState = state;
			SetState( StateId.Alert );			
		}
	}
}
