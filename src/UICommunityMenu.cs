/*
 * Builds the community menu's button list for one tab at a time on top of UISimpleButtonListMenu.
 * Each Create* method clears the list, adds items tagged with (int)ItemType, then calls
 * CreateList. Taps reach the caller through the callback set by SetPointerUpCallBack, carrying
 * that tag. Open and Close start animations, and IsAnimation lets the caller wait for them to
 * finish.
 */
using UnityEngine;

namespace Briletro
{

    // 交流メニューのデータ（フレイムワークはUISimpleButtonListMenuを使用）
    public class UICommunityMenu {
        // ここで指定した値がそのまま、項目ごと同一のタグになる.
        public enum ItemType {
            /// <summary>
            /// None (0) is never added as an item, so the caller can use it to mean that no
            /// transition is pending; Max marks the end of the range and is not added either.
            /// </summary>
            None = 0,
            FriendTalk,
            FriendRemove,
            BondChange,
            BondApplicant,
            BondAppointLeader,
            BondDismissalLeader,
            BondRemoveMember,
            BondLeave,
            BondMemberList,
            BondMessage,
            BondJoinSetting,
            BondExtend,
            PartyMember,

            Max,
        };

        private FieldMessageResource _message;
        private UserData _userData;
        // リストメニュー.
        private UISimpleButtonListMenu _listMenu;

        public UICommunityMenu( UICanvas uiCanvas, FieldMessageResource message, UserData userData,
            LegacyUICreator uiCreator ) {
            _message = message;
            _userData = userData;

            _listMenu = new UISimpleButtonListMenu( uiCanvas.canvasTransform, uiCreator );
        }

        /// <summary>
        /// The null check makes repeated calls harmless, but the other methods use _listMenu
        /// directly and require that Destroy has not run.
        /// </summary>
        public void Destroy() {
            if( _listMenu != null ) {
                _listMenu.Destroy();
                _listMenu = null;
            }
        }

        public void Update() {
            _listMenu.Update();
        }
    
        public void TotalizedEnableStatedChanged( bool b ){
            _listMenu.TotalizedEnableStatedChanged(b);
        }

        public void SetEnableControl( bool b ){
            _listMenu.SetEnableControl(b);
        }

        public void SetPosition( float x, float y ) {
            _listMenu.SetPosition( x, y );
        }

        public Vector2 GetSize() {
            return _listMenu.GetSize();
        }


        // パーティーメニュー形成.
        public void CreatePartyMenu(){
            GameConfigData configData = GlobalData.gameConfigData;

            _listMenu.ClearData();
            // The party item is added only when the IsNetworkVersionLater(35) check passes;
            // otherwise the list is built with no items.
            if( configData.IsNetworkVersionLater( 35 ) ) {
                _listMenu.AddData( (int)ItemType.PartyMember, _message.partyMenuMessage.GetMessage( PartyMenuMessageType.MENU_NAME_PARTY ) );
            }
            _listMenu.CreateList();
        }

        // フレンドメニュー形成
        public void CreateFriendMenu() {
            _listMenu.ClearData();
            // The friend tab always has exactly two items, Talk and Remove.
            _listMenu.AddData( (int)ItemType.FriendTalk,  _message.friendListMenuMessage.GetMessage(FriendListMenuMessageType.TALK) );
            _listMenu.AddData( (int)ItemType.FriendRemove,_message.friendListMenuMessage.GetMessage(FriendListMenuMessageType.DETAIL_REMOVE) );
            _listMenu.CreateList();
        }

        //絆メニュー形成
        public void CreateBondMenu() {
            GameConfigData configData = GlobalData.gameConfigData;
            ActiveBondData activeBondData = _userData.activeBondData;

            _listMenu.ClearData();
            // The change item is always first. Leaders then get the applicant item (behind a
            // version check), appoint, dismiss and remove-member items. Members of an active bond
            // get leave, member list, message (behind a version check) and extend. For example, a
            // non-leader in an active bond sees Change, Leave, MemberList, Message if allowed, and
            // Extend.
            _listMenu.AddData( (int)ItemType.BondChange, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_BOND_JOIN) );
            if( activeBondData.IsLeader() ) {
                if( configData.IsNetworkVersionLater( 19 ) ) {
                    _listMenu.AddData( (int)ItemType.BondApplicant, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_APPLICANT) );
                }
                _listMenu.AddData( (int)ItemType.BondAppointLeader, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_APPOINT) );
                _listMenu.AddData( (int)ItemType.BondDismissalLeader, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_DISMISSAL) );
                _listMenu.AddData( (int)ItemType.BondRemoveMember, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_EXCLUSION_MEMBER) );
            }

            if( activeBondData.IsActiveBond() ) {
                _listMenu.AddData( (int)ItemType.BondLeave, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_BOND_LEAVE) );
                _listMenu.AddData( (int)ItemType.BondMemberList, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_MEMBER_INFO) );
                if( configData.IsNetworkVersionLater( 5 ) ) {
                    _listMenu.AddData( (int)ItemType.BondMessage, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_BOND_MESSAGE) );
                }
                // Join settings require the player to be the leader, to have an active bond and to
                // pass its own version check.
                if( activeBondData.IsLeader() && configData.IsNetworkVersionLater( 41 ) ) {
                    _listMenu.AddData( (int)ItemType.BondJoinSetting, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_BOND_JOIN_SETTING) );
                }
                _listMenu.AddData( (int)ItemType.BondExtend, _message.bondMenuMessage.GetMessage(BondMenuMessageType.MENU_NAME_EXTEND_BOND) );
            }
            _listMenu.CreateList();
        }


        // オープン開始.
        public void Open() {
            _listMenu.StartOpenAnimation();
        }

        // クローズ開始.
        public void Close() {
            _listMenu.StartCloseAnimation();
        }

        // アニメーション中か.
        public bool IsAnimation() {
            return _listMenu.IsAnimation();
        }

        public void SetPointerUpCallBack( UISimpleButtonListMenu.OnPointerUpCallBack callBack ){
            // Assigning replaces any earlier callback, so only one listener receives taps.
            _listMenu.pointerUpCallBack = callBack;
        }
    }


}
