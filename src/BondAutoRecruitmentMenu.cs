/*
 * Runs a server-backed bond recruitment flow. It first requests the player's bond list, optionally
 * asks before requesting an auto bond invite, then shows the recruiting bond's name and message in
 * a yes/no dialog and sends acceptance if the player agrees. The OnRecv handlers are called from
 * outside when responses arrive and move the state forward, while Update only polls the dialog
 * that is open. Each request shows the connecting icon and locks controls, and each handler hides
 * the icon and unlocks them. Every path ends in an alert (or a "no" answer) that sets the state to
 * Null, which is what IsFinished reports.
 */
using UnityEngine;

namespace Briletro {
	public class BondAutoRecruitmentMenu {

		//=========================================================================
		// state method
		//=========================================================================

		//==============================================
		private enum StateId {
			/// <summary>
			/// Null is both the state before Start and the finished state, so IsFinished is already
			/// true before Start is called.
			/// </summary>
			Null,
			/// <summary>
			/// The Wait states do nothing in Update; only the matching OnRecv handler moves the
			/// flow out of them.
			/// </summary>
			WaitBondMyList,

			AutoBondInviteConfirm,
			WaitAutoBondInvite,

			BondJoinConfirm,
			WaitBondJoin,

			AlertToRelease,
		};
		private StateId _state = StateId.Null;

		private FieldMessageResource _message = null;
		private FieldContext _fieldContext = null;
		/// <summary>
		/// Set by Start; when false, the auto invite request is sent as soon as the bond list
		/// arrives, with no confirmation dialog.
		/// </summary>
		private bool _autoBondInviteConfirmEnabled = false;
		private UIControllableObserver _uiObserver = null;
		/// <summary>
		/// Both popups are created on first use by ShowAlert/ShowConfirm and then suspended and
		/// resumed rather than recreated; Destroy is the only place they are torn down.
		/// </summary>
		private UIPopupWindow _alert = null;
		private UIPopupWindow _confirm = null;

		// ローカル処理で持つパラメータ.
		private BondRecruitmentParameter _bondRecruitment = null;

		//==============================================
		// construction destruction method
		//==============================================
		public BondAutoRecruitmentMenu() {
			DebugGCWatcher.Register( this );
		}
		/// <summary>
		/// The caller must have created the observer, because it is locked here and unlocked by the
		/// handlers; the bond list request goes out before the state becomes WaitBondMyList.
		/// </summary>
		public void Start( FieldContext fieldContext , bool autoBondInviteConfirmEnabled , UIControllableObserver observer ) {
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_autoBondInviteConfirmEnabled = autoBondInviteConfirmEnabled;
			_uiObserver = observer;

			// 絆リストを取得する.
			SendBondMyList();

			// コントロール抑止をする.
			_uiObserver.setEnableControl( false );

			// 通信要求送信.
			SetState( StateId.WaitBondMyList );
		}
		/// <summary>
		/// Only the two popups are destroyed here; the observer passed to Start is left to its
		/// owner.
		/// </summary>
		public void Destroy() {
			if ( _alert != null ) {
				_alert.setDestroyImmediately();
				_alert = null;
			}
			if ( _confirm != null ) {
				_confirm.setDestroyImmediately();
				_confirm = null;
			}
		}

		//==============================================
        // action method
		//==============================================
		public void Update() {
			// Null has no case, so once finished Update does nothing.
			switch ( _state ) {
			case StateId.WaitBondMyList:
				StateWaitBondMyList();
				break;

			case StateId.AutoBondInviteConfirm:
				StateAutoBondInviteConfirm();
				break;
			case StateId.WaitAutoBondInvite:
				StateWaitAutoBondInvite();
				break;

			case StateId.BondJoinConfirm:
				StateBondJoinConfirm();
				break;
			case StateId.WaitBondJoin:
				StateWaitBondJoin();
				break;

			case StateId.AlertToRelease:
				StateAlertToRelease();
				break;
			}
		}
		public bool IsFinished() {
			return( _state == StateId.Null );
		}
		public void OnRecvBondMyListEvent( BondMyListEvent packet ) { 
			// 通信アイコンを非表示にする.
			_fieldContext.connectingIcon.Hide();
			// コントロール抑止を解除する.
			_uiObserver.setEnableControl( true );

			// SUCCESS and ERROR_NOT_AFFILIATION both carry a usable list; any other result ends
			// the flow with the not-available alert.
			switch ( packet.result ) {
			case BondMyListResult.SUCCESS:
			case BondMyListResult.ERROR_NOT_AFFILIATION:
				// パラメータチェック.
				if ( packet.BondList.Length >= packet.MaxBondAffiliation ) {
					// 打診できる絆がない場合はダイアログを表示.
					ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_UPPER_LIMIT_OF_BONDS_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_UPPER_LIMIT_OF_BONDS_ALERT_CONTENT ) );
					// With 5 entries and a maximum of 5 (or more entries than the maximum) no slot
					// is free, so the flow stops at the upper-limit alert without requesting an
					// invite.
					SetState( StateId.AlertToRelease );
				} else {
					// 絆が有る場合は確認ダイアログを表示する.
					if( _autoBondInviteConfirmEnabled ) {
						// The answer is read each frame by StateAutoBondInviteConfirm.
						ShowConfirm( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SEARCH_CONFIRM_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SEARCH_CONFIRM_CONTENT ) );
						SetState( StateId.AutoBondInviteConfirm );
					} else {
						// 確認せず絆打診自動受付を要求する.
						SendAutoBondApplication();
						// コントロール抑止をする.
						_uiObserver.setEnableControl( false );
						// 通信要求送信.
						SetState( StateId.WaitAutoBondInvite );
					}
				}
				break;
			default:
				// 絆取得に失敗した場合はダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_NOT_AVAILABLE_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_NOT_AVAILABLE_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			}
		}
		public void OnRecvAutoBondInviteEvent( AutoBondInviteEvent packet ) {
			// 通信アイコンを非表示にする
			_fieldContext.connectingIcon.Hide();
			// コントロール抑止を解除する.
			_uiObserver.setEnableControl( true );
			switch( packet.Result ) {
			case BondApplicationResult.Success:
				// 絆友達情報が有るかチェック.
				if( packet.Params.Length>0 ) {
					// 招待メッセージを表示する.
					_bondRecruitment = packet.Params[0];
					// Only the first entry of Params is used; any others are ignored. It is kept
					// in _bondRecruitment so StateBondJoinConfirm can send its BondId.
					string bondName = _bondRecruitment.BondName;
					string msg = _bondRecruitment.Message;
					if( string.IsNullOrEmpty( msg ) ) {
						msg = _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_COMMENT_NONE );
					} else {
						// 1行が56バイトを超える場合は改行を挿入する.
						System.Text.StringBuilder sb = new System.Text.StringBuilder( msg.Length );
						// curBytes is the byte width of the current line, as measured by
						// CharCode.GetLengthByte, and copyIdx is the start of the part not yet
						// copied into sb.
						int curBytes = 0;
						int copyIdx = 0;
						for( int idx=0 ; idx<msg.Length ; ++idx ) {
							int lengthByte = CharCode.GetLengthByte( msg[idx] );
							// If every character weighed 2, the 29th would make 58 > 56, so the
							// first 28 characters are copied, a newline is appended, and the 29th
							// starts the next line.
							if( (curBytes+lengthByte)>56 ) {
								// 改行出力する.
								sb.Append( msg , copyIdx , idx-copyIdx );
								// When the overflowing character is the last one, no newline is
								// appended, and the remainder copy below puts it straight after
								// the previous line.
								if( (idx+1)<msg.Length ) {
									sb.Append( '\n' );
								}
								// 現在行の文字数をクリアする.
								copyIdx = idx;
								// After the reset, the overflowing character's own width is added
								// below, so it counts as the first character of the new line.
								curBytes = 0;
							}
							// 現在行の文字バイト数を増やす.
							curBytes += lengthByte;
						}
						// 変更点がある場合は新しい文字列に置き換える.
						if( 0<copyIdx ) {
							// 残りの部分を挿入する.
							sb.Append( msg , copyIdx , msg.Length-copyIdx );
							// copyIdx stays 0 when no line overflowed, so in that case sb is
							// dropped and the original message is shown unchanged.
							msg = sb.ToString();
						}
					}
					// TextUtil.Replace fills the content template with the bond name and the
					// wrapped message.
					ShowConfirm( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_CONFIRM_TITLE ) , TextUtil.Replace( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_CONFIRM_CONTENT ) , bondName , msg ) );
					SetState( StateId.BondJoinConfirm );
				} else {
					// 絆登録できない場合はダイアログを表示する.
					ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_CONFIRM_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_NOT_RECRUITED_ALERT_CONTENT ) );
					SetState( StateId.AlertToRelease );
				}
				break;
			// Shows the same alert as the full-list case in OnRecvBondMyListEvent.
			case BondApplicationResult.UpperLimitOfBonds:
				// すでに絆打診の上限に達している場合はダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_UPPER_LIMIT_OF_BONDS_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_UPPER_LIMIT_OF_BONDS_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			// NotRecruited, the default case and an empty Params all show the same not-recruited
			// alert.
			case BondApplicationResult.NotRecruited:
				// 打診に失敗した場合はダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_CONFIRM_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_NOT_RECRUITED_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			default:
				// 打診に失敗した場合はダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_JOIN_CONFIRM_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_NOT_RECRUITED_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			}
		}
		/// <summary>
		/// Called with the result of the acceptance request. Every result, success included, shows
		/// an alert and waits in AlertToRelease; unknown results reuse the server-busy texts.
		/// </summary>
		public void OnRecvBondConfirmEvent( BondConfirmEvent packet ) {
			// 通信アイコンを非表示にする.
			_fieldContext.connectingIcon.Hide();
			// コントロール抑止を解除する.
			_uiObserver.setEnableControl( true );
			switch( packet.result ) {
			case BondConfirmEvent.BondConfirmResult.SUCCESS:
				// 成功ダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SUCCESS_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SUCCESS_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			case BondConfirmEvent.BondConfirmResult.ERROR_TARGET_AFFILIATE:
				// 相手の絆所属数上限を超えている場合はダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_TARGET_AFFILIATE_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_TARGET_AFFILIATE_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			case BondConfirmEvent.BondConfirmResult.ERROR_BOND_LIMIT:
				// 相手の絆数上限を超えている場合はダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_BOND_LIMIT_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_BOND_LIMIT_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			case BondConfirmEvent.BondConfirmResult.ERROR_MY_LIMIT:
				// 自分の絆数上限を超えている場合はダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_MY_LIMIT_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_ERROR_MY_LIMIT_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			case BondConfirmEvent.BondConfirmResult.CANCEL:
				// キャンセルダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_CANCEL_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_CANCEL_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			case BondConfirmEvent.BondConfirmResult.SERVER_BUSY:
				// サーバー混雑中ダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SERVER_BUSY_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SERVER_BUSY_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			default:
				// エラーダイアログを表示する.
				ShowAlert( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SERVER_BUSY_ALERT_TITLE ) , _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_AUTO_RECRUITMENT_MENU_MSG_SERVER_BUSY_ALERT_CONTENT ) );
				SetState( StateId.AlertToRelease );
				break;
			}
		}

		//==============================================
		// sub method
		//==============================================
		private void SetState( StateId state ) {
			// Only assigns the state; no entry action runs, unlike SetState in
			// BondAutoRecruitmentMenuMain.
			_state = state;
		}

		//==============================================
		// State
		//==============================================
		void StateWaitBondMyList() {
			// 通常はNC_GT.BondMyListで処理待ち.
		}
		/// <summary>
		/// getResult is -1 while the dialog is unanswered. Any other value suspends the dialog, but
		/// only 1 (yes) and 0 (no) change the state.
		/// </summary>
		void StateAutoBondInviteConfirm() {
			int result = _confirm.getResult();
			if( result!=-1 ) {
				// Suspending instead of destroying keeps _confirm non-null, so the next
				// ShowConfirm takes its resume branch and reuses this popup.
				_confirm.setSuspendImmediately();
				if( 1==result ) {
					// はいが押された場合は絆自動受付を要求する.
					SendAutoBondApplication();
					// コントロール抑止をする.
					_uiObserver.setEnableControl( false );
					// 通信要求送信.
					SetState( StateId.WaitAutoBondInvite );
				} else if( 0==result ) {
					// キャンセルが押された場合は終了する.
					BackRootMenu();
				}
			}
		}
		void StateWaitAutoBondInvite() {
		}
		void StateBondJoinConfirm() {
			int result = _confirm.getResult();
			if( result!=-1 ) {
				// 確認ダイアログを抑止する（揮発している場合は確認ダイアログ再表示後にダイアログを処理する）.
				_confirm.setSuspendImmediately();
				if( 1==result ) {
					// はいが押された場合は絆受諾を要求する.
					SendBondConfirm( _bondRecruitment.BondId );
					// コントロール抑止をする.
					_uiObserver.setEnableControl( false );
					// 通信要求送信.
					SetState( StateId.WaitBondJoin );
				} else if( 0==result ) {
					// キャンセルが押された場合は終了する.
					BackRootMenu();
				}
			}
		}
		void StateWaitBondJoin() {
		}
		/// <summary>
		/// Any answer to the alert ends the flow, since the alert has only an OK button.
		/// </summary>
		void StateAlertToRelease() {
			int result = _alert.getResult();
			if( result!=-1 ) {
				// ダイアログを抑止する（揮発している場合はダイアログ再表示後にダイアログを処理する）.
				_alert.setSuspendImmediately();
				BackRootMenu();
			}
		}

		//==============================================
		// send method
		//==============================================
		private void SendBondMyList() {
			// Each send shows the connecting icon, and the matching OnRecv handler hides it.
			_fieldContext.sendBuffer.SendBondMyList();
			// 通信アイコンを表示.
			_fieldContext.connectingIcon.Show();
		}
		private void SendAutoBondApplication() {
			_fieldContext.sendBuffer.SendAutoBondApplication();
			// 通信アイコンを表示.
			_fieldContext.connectingIcon.Show();
		}
		private void SendBondConfirm( int bondId ) {
			_fieldContext.sendBuffer.SendBondConfirm( bondId , true );
			// 通信アイコンを表示.
			_fieldContext.connectingIcon.Show();
		}

		//==============================================
		// dialog method
		//==============================================
		private void BackRootMenu() {
			// ルートメニューに戻る.
			SetState( StateId.Null );
		}
		/// <summary>
		/// On the first call this creates an OK popup, enables its back behaviour and registers it
		/// with the UI manager; later calls resume the suspended one. The title and text are set in
		/// both cases so a resumed popup drops its earlier message.
		/// </summary>
		private void ShowAlert( string title , string msg ) {
			if( _alert==null ) {
				_alert = UIPopupWindow.createNewPopupWindowWithOK( title , msg , _message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_OK ) );
				_alert.setEnableAlertBack( true );
				UIGlobal.uiManager.instantiateAndAdd( _alert );
			} else {
				_alert.resume();
			}
			_alert.setTitle( title );
			_alert.setText( msg );
			_alert.setDefaultPosition();
		}
		private void ShowConfirm( string title , string msg ) {
			if( _confirm==null ) {
				// The No label is passed before Yes; StateAutoBondInviteConfirm and
				// StateBondJoinConfirm read 0 as no and 1 as yes.
				_confirm = UIPopupWindow.createNewPopupWindowWithNoYes( title , msg , _message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_NO ) , _message.commonMessage.GetMessage( CommonMsgNo.COMMON_MSG_ALERT_YES ) );
				_confirm.setEnableAlertBack( true );
				UIGlobal.uiManager.instantiateAndAdd( _confirm );
			} else {
				_confirm.resume();
			}
			_confirm.setTitle( title );
			_confirm.setText( msg );
			_confirm.setDefaultPosition();
		}
	}
}
