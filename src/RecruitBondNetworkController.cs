/*
 * Runs the client side of four bond requests: the affiliation list, the recruitment reference
 * list, posting a recruitment and applying to one. Each Req method sends one packet through
 * fieldContext.sendBuffer, shows the connecting icon, disables observer control and stores one
 * callback. The matching Res method clears that busy state, stores the server data and then calls
 * the callback, or shows an OK popup for the error results it knows. Update polls that popup and,
 * once it is dismissed, ends the request by calling the callback with false. Only one request can
 * be pending, because connectingFlag and resPacketEvent both gate every Req method.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RecruitBondNetworkController
    {
        /// <summary>
        /// Supplies the send buffer, the connecting icon and the message resources; Destroy sets it
        /// to null.
        /// </summary>
        private FieldContext fieldContext = null;
        /// <summary>
        /// Set by each Req method and cleared by every Res method, whatever the result.
        /// </summary>
        private bool connectingFlag = false;
        /// <summary>
        /// Replaced by ResAffiliatedBond on SUCCESS or ERROR_NOT_AFFILIATION; null until then,
        /// which GetAffiliationBondCount reports as 0.
        /// </summary>
        private BondParameter[] affiliationBond = null;
        private BondParameter activeBond = null;
        /// <summary>
        /// Stays 0 until the first affiliation response, so MaxBondAffiliation returns true before
        /// then (0 &gt;= 0).
        /// </summary>
        private int maxBondAffiliation = 0;
        /// <summary>
        /// Filled by ResBondRecruitmentReference, which stores the packet's array without checking
        /// any result.
        /// </summary>
        private BondRecruitmentParameter[] refRecruitBond = null;
        /// <summary>
        /// Overwritten by every ResBondRecruitment, whether that response succeeded or failed.
        /// </summary>
        private BondRecruitmentParameter[] recruitBond = null;
        private UIManager uiManager = null;
        /// <summary>
        /// At most one popup is held; ShowErrorPopup destroys the old one before it creates a new
        /// one, and Update polls this one.
        /// </summary>
        private UIPopupWindow errorPopup = null;
        /// <summary>
        /// Callback for the pending request; it is set to null before each call so the callback can
        /// start another request.
        /// </summary>
        private ResPacketEventDelegate resPacketEvent = null;
        /// <summary>
        /// Optional; every use is null-checked.
        /// </summary>
        private UIControllableObserver observer = null;

        /// <summary>
        /// Receives true on success, and false on an unhandled result code or after an error popup
        /// is dismissed.
        /// </summary>
        public delegate void ResPacketEventDelegate(bool _success);
        private delegate void UpdateErrorPopupEventDelegate(int _inputCode);

        /// <summary>
        /// Chosen by the Res methods and turned into a message ID by GetErrorMessage; None and
        /// Unknown give an empty message.
        /// </summary>
        private enum ErrorMessageType
        {
            None,                   // なし.
            Unknown,                // 不明なエラー.
            NotAffiliation,         // 絆に所属していない.
            NotAvariable,           // 絆が利用できない.
            AlreadyRecruited,       // すでに募集中.
            UpperLimitOfMembers,    // メンバー数が上限なので募集できない.
            NoRight,                // 絆に対する権利がない.
            NotRecruited,           // 募集していない.
            AlreadyBelong,          // 所属している.
            UpperLimitOfBonds,      // 所属している絆の上限.
            AlreadyResult,          // すでに募集の締め切り.           
        }

        public RecruitBondNetworkController(FieldContext _fieldContext, UIManager _uiManager, UIControllableObserver _observer)
        {
            fieldContext = _fieldContext;
            connectingFlag = false;
            affiliationBond = null;
            activeBond = null;
            maxBondAffiliation = 0;
            uiManager = _uiManager;
            errorPopup = null;
            resPacketEvent = null;
            observer = _observer;
        }

        // 所属している絆の数を取得する.
        public int GetAffiliationBondCount()
        {
            return affiliationBond != null ? affiliationBond.Length : 0;
        }

        // 絆の所属数が上限に達しているか？.
        public bool MaxBondAffiliation()
        {
            // With 3 bonds and a maximum of 3, 3 >= 3 gives true; with 2 bonds it gives false.
            int bondCount = GetAffiliationBondCount();
            return bondCount >= maxBondAffiliation;
        }

        public BondParameter GetActiveBond()
        {
            return activeBond;
        }

        // 重視している絆IDを取得する.
        public int GetActiveBondId()
        {
            // Returns 0 when ResAffiliatedBond found no bond flagged as active, or before any
            // response.
            return activeBond == null ? 0 : activeBond.BondID;
        }

        public BondRecruitmentParameter[] GetRefRecruitBond()
        {
            return refRecruitBond;
        }

        /// <summary>
        /// Linear search that skips null entries and returns the first entry whose BondId matches,
        /// or null.
        /// </summary>
        public BondRecruitmentParameter GetRefRecruitBond(int _bondId)
        {
            if( refRecruitBond == null )
            {
                return null;
            }

            for( int i = 0; i < refRecruitBond.Length; i++ )
            {
                var refRecruit = refRecruitBond[ i ];
                if( refRecruit != null &&
                    refRecruit.BondId == _bondId )
                {
                    return refRecruit;
                }
            }

            return null;
        }

        public BondRecruitmentParameter GetRecruitBond()
        {
            // Returns the first stored entry, or null when no response has arrived or the array is
            // empty.
            return recruitBond != null && recruitBond.Length > 0 ? recruitBond[ 0 ] : null;
        }

        /// <summary>
        /// Entries are read without a null check, so the stored array is expected to hold no null
        /// elements; returns the first match or null.
        /// </summary>
        public BondRecruitmentParameter GetRecruitBond( int _bondId )
        {
            if( recruitBond != null )
            {
                for( int i = 0; i < recruitBond.Length; i++ )
                {
                    var recruit = recruitBond[ i ];
                    if( recruit.BondId == _bondId )
                    {
                        return recruit;
                    }
                }
            }

            return null;
        }

        // 募集開始時間が降順になるように並び替える.
        public void SortRegistrationByDescending( BondRecruitmentParameter[] _params )
        {
            if( _params != null )
            {
                // Sorts the whole array in place; the delegate binds to the private two-argument
                // overload of the same name, which orders by start time.
                SortHelper.Sort<BondRecruitmentParameter>( _params, 0, _params.Length, new SortCallback<BondRecruitmentParameter>( SortRegistrationByDescending ) );
            }
        }

        // 募集開始時間が昇順になるように並び替える.
        public void SortRegistrationByAscending( BondRecruitmentParameter[] _params )
        {
            if( _params != null )
            {
                SortHelper.Sort<BondRecruitmentParameter>( _params, 0, _params.Length, new SortCallback<BondRecruitmentParameter>( SortRegistrationByAscending ) );
            }
        }

        // 絆の所属状態をリクエスト.
        public bool ReqAffiliatedBond( ResPacketEventDelegate _resPacketEvent )
        {
            // すでにパケットの送受信をしていたら"false"を返す.
            if( connectingFlag ||
                resPacketEvent != null )
            {
                // A refused call sends nothing and keeps the earlier callback, so the caller's
                // callback is not called for this attempt.
                return false;
            }

            // The flag is set before sending, so any second Req call made before the response
            // returns false.
            connectingFlag = true;
            SetConnectingIconEnable( true );
            if( observer != null )
            {
                // Input stays disabled until the Res method turns it back on.
                observer.setEnableControl( false );
            }

            resPacketEvent = _resPacketEvent;

            // The reply reaches ResAffiliatedBond, which clears the busy state.
            fieldContext.sendBuffer.SendBondMyList();

            return true;
        }

        // 募集の参照情報リクエスト.
        public bool ReqBondRecruitmentReference( ResPacketEventDelegate _resPacketEvent )
        {
            // すでにパケットの送受信をしていたら"false"を返す.
            if( connectingFlag ||
                resPacketEvent != null )
            {
                return false;
            }

            // Same gating and busy sequence as ReqAffiliatedBond; the reply is handled by
            // ResBondRecruitmentReference.
            connectingFlag = true;
            SetConnectingIconEnable( true );
            if( observer != null )
            {
                observer.setEnableControl( false );
            }

            resPacketEvent = _resPacketEvent;

            fieldContext.sendBuffer.SendBondRecruitmentReference();

            return true;
        }

        // 募集のリクエスト.
        public bool ReqBondRecruitment( int _bondId, BondRecruitmentType _type, string _message, ResPacketEventDelegate _resPacketEvent )
        {
            // すでにパケットの送受信をしていたら"false"を返す.
            if( connectingFlag ||
                resPacketEvent != null )
            {
                return false;
            }

            // Same busy sequence; the reply goes to ResBondRecruitment, which stores its parameter
            // list even on failure.
            connectingFlag = true;
            SetConnectingIconEnable( true );
            if( observer != null )
            {
                observer.setEnableControl( false );
            }

            resPacketEvent = _resPacketEvent;

            fieldContext.sendBuffer.SendBondRecruitment( _bondId, _type, _message );

            return true;
        }

        // 申し込みのリクエスト.
        public bool ReqBondApplication( int _bondId, string _message, ResPacketEventDelegate _resPacketEvent )
        {
            // すでにパケットの送受信をしていたら"false"を返す.
            if( connectingFlag ||
                resPacketEvent != null )
            {
                return false;
            }

            // Same busy sequence; the reply goes to ResBondApplication, which stores no data.
            connectingFlag = true;
            SetConnectingIconEnable( true );
            if( observer != null )
            {
                observer.setEnableControl( false );
            }

            resPacketEvent = _resPacketEvent;

            fieldContext.sendBuffer.SendBondApplication( _bondId, _message );

            return true;
        }

        // 更新.
        public void Update()
        {
            // Must be called repeatedly, for example once per frame, for a dismissed error popup
            // to finish the request; without a popup it does nothing.
            if( errorPopup == null )
            {
                return;
            }

            // -1 means no button has been pressed yet; any other code counts as a dismissal, and
            // its value is not otherwise used.
            int inputCode = errorPopup.getResult();
            if( inputCode != -1 )
            {
                errorPopup.setDestroyImmediately();
                errorPopup = null;
                // The request held back by ShowErrorPopup ends here: control is turned back on and
                // the callback receives false.
                if( resPacketEvent != null )
                {
                    if( observer != null )
                    {
                        observer.setEnableControl( true );
                    }
                    // The callback is copied and cleared before the call, so a new Req made inside
                    // it passes the resPacketEvent check.
                    var packetEvent = resPacketEvent;
                    resPacketEvent = null;
                    packetEvent( false );
                }
            }
        }

        // 終了.
        public void Destroy()
        {
            // Releases the references and destroys any open popup; a pending callback is dropped
            // without being called.
            fieldContext = null;
            connectingFlag = false;
            affiliationBond = null;
            activeBond = null;
            maxBondAffiliation = 0;
            uiManager = null;

            if( errorPopup != null )
            {
                errorPopup.setDestroyImmediately();
                errorPopup = null;
            }
            resPacketEvent = null;
            observer = null;
        }

        // 絆の所属状態回答.
        public void ResAffiliatedBond( BondMyListEvent _packet )
        {
            // The busy state is cleared first, before the result is looked at, so the error paths
            // leave the controller ready for a new request.
            connectingFlag = false;
            SetConnectingIconEnable( false );
            if( observer != null )
            {
                observer.setEnableControl( true );
            }

            // Not being in any bond is treated like success: the list and the limit are still
            // stored, and the callback receives true.
            switch( _packet.result )
            {
                case BondMyListResult.SUCCESS:             // 成功.
                case BondMyListResult.ERROR_NOT_AFFILIATION:    // 所属していない.
                    affiliationBond = _packet.BondList;
                    maxBondAffiliation = _packet.MaxBondAffiliation;

                    // アクティブな絆を取得する.
                    activeBond = null;
                    // Picks the first bond flagged ActiveBond; if none is flagged, activeBond
                    // stays null. BondList is read without a null check.
                    for( int i = 0; i < affiliationBond.Length; i++ )
                    {
                        var bond = affiliationBond[ i ];
                        if( bond.ActiveBond )
                        {
                            activeBond = bond;
                            break;
                        }
                    }

                    if( resPacketEvent != null )
                    {
                        var packetEvent = resPacketEvent;
                        resPacketEvent = null;
                        packetEvent( true );
                    }
                    break;
                // The callback is not called here; Update calls it with false once the popup is
                // dismissed.
                case BondMyListResult.ERROR_NOT_AVARIABLE:       // 絆が利用できない.
                    // エラーポップアップを表示する.
                    ShowErrorPopup( ErrorMessageType.NotAvariable );
                    break;
                // Any other result ends the request at once with false and shows no popup.
                default:
                    if( resPacketEvent != null )
                    {
                        var packetEvent = resPacketEvent;
                        resPacketEvent = null;
                        packetEvent( false );
                    }
                    break;
            }
        }

        // 募集の参照情報の回答.
        public void ResBondRecruitmentReference( BondRecruitmentReferenceEvent _packet )
        {
            connectingFlag = false;
            SetConnectingIconEnable( false );
            if( observer != null )
            {
                observer.setEnableControl( true );
            }
            // No result field is checked, so this response always counts as success.
            refRecruitBond = _packet.Params;
            if( resPacketEvent != null )
            {
                var packetEvent = resPacketEvent;
                resPacketEvent = null;
                packetEvent( true );
            }
        }

        // 募集への返答.
        public void ResBondRecruitment( BondRecruitmentEvent _packet )
        {
            connectingFlag = false;
            SetConnectingIconEnable( false );
            if( observer != null )
            {
                observer.setEnableControl( true );
            }
            // Stored before the result is looked at, so GetRecruitBond reflects failed responses
            // as well.
            recruitBond = _packet.Params;

            switch( _packet.Result )
            {
                case BondRecruitmentResult.Success:                     // 成功.
                    if( resPacketEvent != null )
                    {
                        var packetEvent = resPacketEvent;
                        resPacketEvent = null;
                        packetEvent( true );
                    }
                    break;
                // These four results each show a popup, and the callback waits for Update; any
                // other failure goes to the default case and fails at once.
                case BondRecruitmentResult.AlreadyRecruited:            // すでに募集している.
                    ShowErrorPopup( ErrorMessageType.AlreadyRecruited );
                    break;
                case BondRecruitmentResult.UpperLimitOfMembers:         // メンバー数の上限.
                    ShowErrorPopup( ErrorMessageType.UpperLimitOfMembers );
                    break;
                case BondRecruitmentResult.NoRight:                     // 募集する権利がない.
                    ShowErrorPopup( ErrorMessageType.NoRight );
                    break;
                case BondRecruitmentResult.NotRecruited:                // 募集していない.
                    ShowErrorPopup( ErrorMessageType.NotRecruited );
                    break;
                default:
                    if( resPacketEvent != null )
                    {
                        var packetEvent = resPacketEvent;
                        resPacketEvent = null;
                        packetEvent( false );
                    }
                    break;
            }
        }

        // 応募への回答.
        public void ResBondApplication( BondApplicationEvent _packet )
        {
            connectingFlag = false;
            SetConnectingIconEnable( false );
            if( observer != null )
            {
                observer.setEnableControl( true );
            }

            // Success calls back with true, four known errors show a popup that Update completes
            // with false, and anything else calls back with false at once.
            switch( _packet.Result )
            {
                case BondApplicationResult.Success:            // 成功.
                    if( resPacketEvent != null )
                    {
                        var packetEvent = resPacketEvent;
                        resPacketEvent = null;
                        packetEvent( true );
                    }
                    break;
                case BondApplicationResult.AlreadyBelong:      // 既に絆に所属している.
                    ShowErrorPopup( ErrorMessageType.AlreadyBelong );
                    break;
                case BondApplicationResult.UpperLimitOfBonds:  // 絆に所属している数が上限に達している.
                    ShowErrorPopup( ErrorMessageType.UpperLimitOfBonds );
                    break;
                case BondApplicationResult.AlreadyResult:       // 既に締め切られている.
                    ShowErrorPopup( ErrorMessageType.AlreadyResult );
                    break;
                case BondApplicationResult.NotRecruited:        // 募集していない.
                    ShowErrorPopup( ErrorMessageType.NotRecruited );
                    break;
                default:
                    if( resPacketEvent != null )
                    {
                        var packetEvent = resPacketEvent;
                        resPacketEvent = null;
                        packetEvent( false );
                    }
                    break;
            }
        }

        // つながっているアイコンの表示の切り替え.
        private void SetConnectingIconEnable( bool _enable )
        {
            // Both branches go through fieldContext without a null check, so this must not be
            // called after Destroy.
            if( _enable )
            {
                fieldContext.connectingIcon.Show();
            }
            else
            {
                fieldContext.connectingIcon.Hide();
            }
        }

        // エラーポップアップの表示.
        private void ShowErrorPopup( ErrorMessageType _type )
        {
            // Replaces any popup that is still open, so only the latest error is shown.
            if( errorPopup != null )
            {
                errorPopup.setDestroyImmediately();
                errorPopup = null;
            }

            // Control is disabled again while the popup is up; Update turns it back on on
            // dismissal, but only when a callback is pending.
            if( observer != null )
            {
                observer.setEnableControl( false );
            }

            var message = GetErrorMessage( _type );

            // Empty title, the mapped error text, and common message 101 as the button label.
            errorPopup = UIPopupWindow.createNewPopupWindowWithOK(
                    String.Empty
                   , message
                   , GetCommonMessage( 101 ) );
            // The popup is added to the UI manager before it is positioned.
            uiManager.instantiateAndAdd( errorPopup );
            errorPopup.setDefaultPosition();
        }


        // エラーメッセージ取得.
        private string GetErrorMessage( ErrorMessageType _type )
        {
            // The enum values from NotAffiliation to AlreadyResult map in order to IDs 1000 to
            // 1008; None, Unknown and any other value return an empty string.
            string message = string.Empty;

            switch( _type )
            {
                case ErrorMessageType.None:
                    break;
                case ErrorMessageType.Unknown:
                    break;
                case ErrorMessageType.NotAffiliation:
                    message = GetNoticeBoardRecruitBondMessage( 1000 );
                    break;
                case ErrorMessageType.NotAvariable:
                    message = GetNoticeBoardRecruitBondMessage( 1001 );
                    break;
                case ErrorMessageType.AlreadyRecruited:
                    message = GetNoticeBoardRecruitBondMessage( 1002 );
                    break;
                case ErrorMessageType.UpperLimitOfMembers:
                    message = GetNoticeBoardRecruitBondMessage( 1003 );
                    break;
                case ErrorMessageType.NoRight:
                    message = GetNoticeBoardRecruitBondMessage( 1004 );
                    break;
                case ErrorMessageType.NotRecruited:
                    message = GetNoticeBoardRecruitBondMessage( 1005 );
                    break;
                case ErrorMessageType.AlreadyBelong:
                    message = GetNoticeBoardRecruitBondMessage( 1006 );
                    break;
                case ErrorMessageType.UpperLimitOfBonds:
                    message = GetNoticeBoardRecruitBondMessage( 1007 );
                    break;
                case ErrorMessageType.AlreadyResult:
                    message = GetNoticeBoardRecruitBondMessage( 1008 );
                    break;
                default:
                    break;
            }

            return message;
        }

        // 募集開始時間降順ソート.
        private int SortRegistrationByDescending( BondRecruitmentParameter _left, BondRecruitmentParameter _right )
        {
            // Only the sign of the tick difference is used, so the result is always -1, 0 or 1.
            // With left at 200 ticks and right at 100, compTime is 100, which returns -1 and puts
            // the later entry first.
            var compTime = _left.StartTime.ticksOfUniversalTime - _right.StartTime.ticksOfUniversalTime;

            if( compTime < 0 )
            {
                return 1;
            }
            else if( compTime > 0 )
            {
                return -1;
            }

            return 0;
        }

        // 募集開始時間昇順ソート.
        private int SortRegistrationByAscending( BondRecruitmentParameter _left, BondRecruitmentParameter _right )
        {
            // The reverse mapping: with left at 100 ticks and right at 200, compTime is -100,
            // which returns -1 and puts the earlier entry first; equal start times give 0.
            var compTime = _left.StartTime.ticksOfUniversalTime - _right.StartTime.ticksOfUniversalTime;

            if( compTime < 0 )
            {
                return -1;
            }
            else if( compTime > 0 )
            {
                return 1;
            }

            return 0;
        }

        // 共通メッセージ取得.
        private string GetCommonMessage( int _id )
        {
            // Returns an empty string when the context, the resource set or the common table is
            // missing, including after Destroy.
            if( fieldContext !=null &&
                fieldContext.messageResource != null &&
                fieldContext.messageResource.commonMessage != null )
                {
                    return fieldContext.messageResource.commonMessage.GetMessage( _id );
                }

            return string.Empty;
        }

        // 絆募集掲示板のメッセージ取得.
        private string GetNoticeBoardRecruitBondMessage( int _id )
        {
            // Same null chain as GetCommonMessage, but it reads the recruitment board table that
            // GetErrorMessage uses.
            if( fieldContext !=null &&
                fieldContext.messageResource != null &&
                fieldContext.messageResource.noticeBoardRecruitBondMessage != null )
                {
                    return fieldContext.messageResource.noticeBoardRecruitBondMessage.GetMessage( _id );
                }

            return string.Empty;
        }
    }
}
