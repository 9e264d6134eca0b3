/*
 * Keeps at most one No/Yes popup and one OK popup, each created on first use and then retitled and
 * resumed. Showing either popup suspends the other, so the Show methods leave only one on screen.
 * GetResult and PopupIsVisual both read whichever popup is not suspended.
 */
using UnityEngine;
namespace Briletro
{
	/// <summary>
	/// サポーター用の汎用Popupクラス
	/// </summary>
	public class UIFieldAssistant
	{
		UIPopupWindow _uiPopupWindowWithNoYes;
		UIPopupWindow _uiPopupWindowWithOK;

		FieldMessageResource _message;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UIFieldAssistant(FieldMessageResource message)
		{
			_message = message;
		}
		
		/// <summary>
		/// 削除
		/// </summary>
		public void Destroy()
		{
			// Fields are nulled after destruction, so the next Show call builds a fresh popup.
			if( _uiPopupWindowWithNoYes != null )
			{
				_uiPopupWindowWithNoYes.setDestroyImmediately();
				_uiPopupWindowWithNoYes = null;
			}
			if( _uiPopupWindowWithOK != null )
			{
				_uiPopupWindowWithOK.setDestroyImmediately();
				_uiPopupWindowWithOK = null;
			}
		}


		/// <summary>
		/// サポーター呼びかけ画面に遷移するか
		/// </summary>
		public void ShowRecruitmentPopup()
		{
			// Only this prompt uses the No/Yes popup; every other Show method uses the OK popup.
			string title = _message.fieldMessage.GetMessage( 6121 );
			string msg =_message.fieldMessage.GetMessage( 6122 );
			ShowPopupWithNoYes( title , msg);
		}


		/// <summary>
		/// 相手にサポーターを呼びかけ中
		/// </summary>
		public void ShowRequestMatchingPopup()
		{
			string title = _message.fieldMessage.GetMessage( 6115 );
			string msg =_message.fieldMessage.GetMessage( 6116 );
			ShowPopupWithOK( title , msg);
		}


		/// <summary>
		/// 既にサポーターと戦闘している場合
		/// </summary>
		public void ShowAlreadyRecruitedPopup()
		{
			string title = _message.fieldMessage.GetMessage( 6123 );
			string msg =_message.fieldMessage.GetMessage( 6124 );
			ShowPopupWithOK( title , msg);
		}



		/// <summary>
		/// サポーター枠へ移動する前に相手プレイヤーが、戦闘終了した
		/// </summary>
		public void ShowTargetBattleFinishedPopup(bool isMove)
		{
			// Both variants share title message 6118 and differ only in body text: 6120 before the
			// move and 6119 after it.
			if( !isMove)
			{
				ShowTargetBattleFinishedBeforMovePopup();
			}else{
				ShowTargetBattleFinishedAfterMovePopup();
			}
		}

		/// <summary>
		/// サポーター枠へ移動する前に相手プレイヤーが、戦闘終了した
		/// </summary>
		public void ShowTargetBattleFinishedBeforMovePopup()
		{
			string title = _message.fieldMessage.GetMessage( 6118 );
			string msg =_message.fieldMessage.GetMessage( 6120 );
			ShowPopupWithOK( title , msg);
		}

		/// <summary>
		/// サポーター枠へ移動した後に相手プレイヤーが、戦闘終了した
		/// </summary>
		public void ShowTargetBattleFinishedAfterMovePopup()
		{
			string title = _message.fieldMessage.GetMessage( 6118 );
			string msg =_message.fieldMessage.GetMessage( 6119 );
			ShowPopupWithOK( title , msg);
		}

		void ShowPopupWithNoYes( string title , string msg )
		{
			if( _uiPopupWindowWithOK != null )
			{
				_uiPopupWindowWithOK.setSuspendImmediately();
			}
			if( _uiPopupWindowWithNoYes == null )
			{
				// Button labels are passed in No, Yes order.
				_uiPopupWindowWithNoYes = UIPopupWindow.createNewPopupWindowWithNoYes( title, msg,_message.commonMessage.GetMessage(103),_message.commonMessage.GetMessage(102));
				UIGlobal.uiManager.instantiateAndAdd( _uiPopupWindowWithNoYes );
			}
			else
			{
				// On reuse only the title and text change. resume runs in both branches, so a
				// suspended popup becomes visible again.
				_uiPopupWindowWithNoYes.setTitle( title );
				_uiPopupWindowWithNoYes.setText( msg );
			}
			_uiPopupWindowWithNoYes.resume();
		}
		

		void ShowPopupWithOK( string title , string msg )
		{
			if( _uiPopupWindowWithNoYes != null )
			{
				_uiPopupWindowWithNoYes.setSuspendImmediately();
			}
			if( _uiPopupWindowWithOK == null)
			{
				_uiPopupWindowWithOK = UIPopupWindow.createNewPopupWindowWithOK( title, msg , _message.commonMessage.GetMessage(101));
				UIGlobal.uiManager.instantiateAndAdd( _uiPopupWindowWithOK );
			}
			else
			{
				_uiPopupWindowWithOK.setTitle( title );
				_uiPopupWindowWithOK.setText( msg );
			}
			_uiPopupWindowWithOK.resume();
		}

		/// <summary>
		/// Hides both popups without destroying them, so a later Show call reuses them.
		/// </summary>
		public void SuspendPopup()
		{
			if( _uiPopupWindowWithNoYes != null )
			{
				_uiPopupWindowWithNoYes.setSuspendImmediately();
			}
			if( _uiPopupWindowWithOK != null )
			{
				_uiPopupWindowWithOK.setSuspendImmediately();
			}
		}

		public int GetResult()
		{
			// Returns -1 when neither popup exists or both are suspended. The OK popup is checked
			// first.
			if( _uiPopupWindowWithOK != null && !_uiPopupWindowWithOK.getSuspendFlag())
			{
				return _uiPopupWindowWithOK.getResult();
			}
			else if( _uiPopupWindowWithNoYes != null && !_uiPopupWindowWithNoYes.getSuspendFlag())
			{
				return _uiPopupWindowWithNoYes.getResult();
			}
			return -1;
		}

		/// <summary>
		/// True when either the Yes/No popup or the OK popup is currently showing.
		/// </summary>
		public bool PopupIsVisual()
		{
			// The No/Yes popup is tested first here, the reverse of GetResult's order.
			if( _uiPopupWindowWithNoYes != null && !_uiPopupWindowWithNoYes.getSuspendFlag() )
			{
				return true;
			}
			else if( _uiPopupWindowWithOK != null )
			{
				return !_uiPopupWindowWithOK.getSuspendFlag();
			}
			return false;
		}


	}

}
