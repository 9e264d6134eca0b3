/*
 * Runs the community side-panel menu, which hosts the friend, bond and party sub-menus, as a small
 * state machine driven by Update. Start stores dependencies and enters Load. The next two Update
 * calls pass through Init, which builds the list menu, the friend and bond sub-menus and the
 * side-panel buttons, and then settle in the Update state. There each live sub-menu is ticked
 * every frame, and the list is reopened whenever a sub-menu hands control back. When any sub-menu
 * closes, or the back button is pressed, BackRootMenu closes the list, pops the panel and enters
 * Release. Release waits for the close animation, frees everything and sets Null, where IsFinished
 * returns true. Network packet handlers forward to the sub-menus; the bond and party ones do so
 * only while that sub-menu exists.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
//! 交流メニュー（メニューパネルから提供されるUI）
//////////////////////////////////////////////////////////////////////////
namespace Briletro
{

    public class CommunityMenuMain : ISidePanelMenu,
          UIControllableObserverListner,
          IScene
    {
        /// <summary>
        /// Adapter that Init registers with GameMain's post-update list so that this menu's
        /// UpdateAnimation runs in that phase; Release unregisters it.
        /// </summary>
        public class AnimationPostUpdateable : IPostUpdateable
        {
            private CommunityMenuMain _menu;

            public AnimationPostUpdateable(CommunityMenuMain menu)
            {
                _menu = menu;
            }

            public void PostUpdate()
            {
                _menu.UpdateAnimation();
            }
        }
        
        /// <summary>
        /// Null is both the default value before Start and the final state after StateRelease, so
        /// IsFinished is true in both cases.
        /// </summary>
        private enum StateId
        {
            Null,
            Load,
            Init,
            Update,
            Release
        }

        /// <summary>
        /// Values double as side-panel button tags: CreateRootMenu pushes (int)MenuType and
        /// OnPointerUpMenuButton casts the tag back. None (0) is the initial value, so the first
        /// tap on any tab is never treated as a repeat.
        /// </summary>
        private enum MenuType
        {
            None,
            Friend,
            Bond,            
            Party
        }

        private UICanvas _uiCanvas;
        private FieldMain _field;
        private FieldContext _fieldContext;
        private MasterDatas _masterDatas;
        private SaveData _saveData;
        private UserData _userData;
        private GameConfigData _gameConfigData;
        private LegacyUICreator _uiCreator;
        private UIControllableObserver _uiObserver;
        private AnimationPostUpdateable _animation;
        private StateId _state;
        private MenuType _menuType;
        /// <summary>
        /// Pending direct jump to a list item; None means no jump is pending, and that is also the
        /// field's default value.
        /// </summary>
        private UICommunityMenu.ItemType _transitionMenuMode;
        // メニュー.
        private UICommunityMenu _uiSystemMenu;
        private FriendListMain _friendListMain;
        /// <summary>
        /// Created in Init and nulled in Release, so the bond packet handlers null-check it.
        /// </summary>
        private BondMenuMain _bondMenuMain=null;
        /// <summary>
        /// Created lazily by the first TransitionPartyMember and reused afterwards; it stays null
        /// until then, so the party handlers must null-check it.
        /// </summary>
        private PartyMenuMain _partyMenuMain=null;
        /// <summary>
        /// Identifies this menu's entry on the side-panel stack; OnPointerUpSystemMenuButton
        /// ignores taps unless this panel is the current one.
        /// </summary>
        private SidePanelData _sidePanelData;

        public CommunityMenuMain() {
            DebugGCWatcher.Register(this);
        }

        /// <summary>
        /// Only collects dependencies and fetches the canvas. SetState(Load) runs the no-op Load,
        /// and no UI exists until the second Update call runs Init, so Start must be called before
        /// Update.
        /// </summary>
        public void Start(FieldMain field, 
                          FieldContext fieldContext,
                          MasterDatas masterDatas, 
                          SaveData saveData,
                          UserData userData,
                          GameConfigData gameConfigData,
                          LegacyUICreator uiCreator)
        {
            _uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.eUICanvasType.UI_CANVAS_14);
            _field = field;
            _fieldContext = fieldContext;
            _masterDatas = masterDatas;
            _saveData = saveData;
            _userData = userData;
            _gameConfigData = gameConfigData;
            _uiCreator = uiCreator;
            SetState(StateId.Load);
        }

        /// <summary>
        /// Frees resources immediately in any state. Unlike the Release state, it does not wait for
        /// the close animation, pop the side panel or re-enable the panel.
        /// </summary>
        public void Destroy() {
            Release();
        }


        /// <summary>
        /// Runs one state handler per call. The first call only moves Load to Init; the second
        /// builds everything and switches to Update. Null has no case, so a finished menu does
        /// nothing.
        /// </summary>
        public void Update() {
            switch (_state) {
            case StateId.Load:
                StateLoad();
                break;

            case StateId.Init:
                StateInit();
                break;

            case StateId.Update:
                StateUpdate();
                break;

            case StateId.Release:
                StateRelease();
                break;
            }
        }

        public void UpdateAnimation() {

        }

        public bool IsFinished() {
            return _state == StateId.Null;
        }

        /// <summary>
        /// Forwards the enable state to both the side panel and the list menu; the list menu exists
        /// only after Init has run.
        /// </summary>
        public void TotalizedEnableStatedChanged( bool enable ){
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged( enable );
            _uiSystemMenu.TotalizedEnableStatedChanged( enable );
        }


        // 画面サイズ変更時.
        public void CalledChangedScreenSize() {
            // During Load and Init the list menu has not been built yet, and during Release it is
            // closing, so layout is recomputed only in the other states.
            switch (_state) {
            case StateId.Load:
            case StateId.Init:
            case StateId.Release:
                break;

            default:
                LocateObjects();
                break;
            }
        }

        // メニュー選択.
        public void OnPointerUpMenuButton( ImproveUISidePanel panel, int tag ) {
            // A repeated tap on the active tab is ignored, so the list is not rebuilt and its open
            // animation is not restarted.
            if( (int)_menuType == tag ){
                return;
            }

            SelectMenu( panel, (MenuType)tag );
        }

        /// <summary>
        /// Rebuilds the list contents for the chosen tab, starts the open animation and highlights
        /// the matching side-panel button, which uses the same int tag.
        /// </summary>
        private void SelectMenu( ImproveUISidePanel panel, MenuType menuType ){
            _menuType = menuType;
            switch( menuType )
            {
            case MenuType.Friend:
                _uiSystemMenu.CreateFriendMenu();
                break;

            case MenuType.Bond:                
                _uiSystemMenu.CreateBondMenu();
                break;

            case MenuType.Party:                
                _uiSystemMenu.CreatePartyMenu();
                break;
            }
            
            _uiSystemMenu.Open();
            panel.SelectButton( (int)menuType );
        }
        
        // 戻る.
        public void OnPointerUpMenuBackButton( bool close ) {
            // Every back press tears down the whole community menu; the close argument is not
            // consulted.
            BackRootMenu();
        }


        // 遷移先指定
        public void SetTransitionMenu( UICommunityMenu.ItemType itemType ) {
            // Checked both in Init and on each StateUpdate. The jump happens on the first update
            // in which both the friend and bond menus report ready, and the field is then reset to
            // None.
            _transitionMenuMode = itemType;
        }


        //////////////////////////////////////////////////////////////////////////
        // フォロー対象用.
        //////////////////////////////////////////////////////////////////////////
        public void SetFollowTargetList( LikeTargetList followTargetList ) {
            //NOP.
        }


        // フレンド所属おもてなし設定時の異変イベント受信.
        public void OnRecvFriendDifferenceEventForRefused( FriendDifferenceEvent packet ) {
            // The friend handlers forward without a null check, so they rely on Init having
            // created the friend list and on Release not having run yet.
            _friendListMain.OnRecvFriendDifferenceEventForRefused( packet );
        }

        // フレンド所属拒否操作の結果を受信.
        public void OnRecvFriendRefusalEventForRelation( FriendRefusalEvent packet ) {
            _friendListMain.OnRecvFriendRefusalEventForRelation( packet );
        }

        // フレンド会話詳細表示前情報取得(異変データ)の結果を受信.
        public void OnRecvFriendRefusalEventForTalk( FriendRefusalEvent packet ) {
            _friendListMain.OnRecvFriendRefusalEventForTalk( packet );
        }

        // フレンド過去ログ表示前情報取得(異変データ)の結果を受信.
        public void OnRecvFriendRefusalEventForPastLog( FriendRefusalEvent packet ) {
            _friendListMain.OnRecvFriendRefusalEventForPastLog( packet );
        }

        // フレンドメッセージ受信ログ表示前情報取得(異変データ)の結果を受信.
        public void OnRecvFriendRefusalEventForUnreadLog( FriendRefusalEvent packet ) {
            _friendListMain.OnRecvFriendRefusalEventForUnreadLog( packet );
        }

        // フレンド会話詳細最新取得の結果を受信.
        public void OnRecvFriendTalkListEvent( FriendTalkListEvent packet ) {
            _friendListMain.OnRecvFriendTalkListEvent( packet );
        }



        // フレンド所属おもてなし設定時の異変イベント受信.
        public void OnRecvFriendDifferenceEventForEstablishment( FriendDifferenceEvent packet ) {
            //NOP.
        }

        // フレンド所属おもてなし設定時拒否の受信.
        public void OnRecvFriendRefusalEventForAttract( FriendRefusalEvent packet ) {
            //NOP.
        }


        //絆メニューイベント受信.
        public void OnRecvBondMyListEvent( BondMyListEvent packet ) {
            // Bond packets are dropped while the bond menu does not exist, that is, before Init
            // and after Release.
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondMyListEvent( packet );
            }
        }

        public void OnRecvBondDetailEvent( BondDetailEvent packet ){
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondDetailEvent( packet );
            }
        }

        public void OnRecvBondChangeActiveEvent( BondChangeActiveEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondChangeActiveEvent(packet);
            }
        }

        public void OnRecvBondLeaveEvent( BondLeaveEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondLeaveEvent( packet );
            }
        }

        public void OnRecvBondModifyRoleEvent( BondModifyRoleEvent roleEvent ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondModifyRoleEvent( roleEvent );
            }
        }

        public void OnRecvBondExplusionEvent( BondExplusionEvent explusionEvent ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondExplusionEvent( explusionEvent );
            }
        }

        public void OnRecvBondNoteMessageListEvent( BondNoteMessageListEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondNoteMessageListEvent( packet );
            }
        }

        public void OnRecvBondApplicationReferenceEvent( BondApplicationReferenceEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondApplicationReferenceEvent( packet );            
            }
        }

        public void OnRecvBondApplicationApprovalEvent( BondApplicationApprovalEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondApplicationApprovalEvent( packet );
            }
        }

        public void OnRecvBondRecruitmentEvent( BondRecruitmentEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondRecruitmentEvent( packet );
            }
        }

        public void OnRecvBondContributionEvent( BondContributionInfoEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondContributionEvent( packet );
            }
        }

        public void OnRecvBondLevelUpEvent( BondContributionEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondLevelUpEvent( packet );
            }
        }

        public void OnRecvBondDonationPointEvent( BondDonationPointEvent packet ) {
            if( _bondMenuMain != null ) {
                _bondMenuMain.OnRecvBondDonationPointEvent( packet );
            }
        }

        public void OnRecvBondInviteResponseEvent( BondInviteResponseEvent packet ) {
            //NOP.
        }


        //パーティーメニューイベント受信.
        public void OnRecvPartyListEvent( PartyListEvent packet ) {
            // Party packets arriving before the first party transition are dropped, because the
            // party menu is created only then.
            if( _partyMenuMain != null ) {
                _partyMenuMain.OnRecvPartyListEvent( packet );
            }
        }

        public void OnRecvPartyLeaveEvent( PartyLeaveEvent packet ) {
            if( _partyMenuMain != null ) {
                _partyMenuMain.OnRecvPartyLeaveEvent( packet );
            }
        }

        public void OnRecvPartyInviteEvent( PartyInviteEvent packet ) {
            //NOP.
        }


        //行動制限設定イベント受信.
        public void OnRecvCommunityContactBlockEvent( CommunityContactBlockEvent packet ) {
            //NOP.
        }


        /// <summary>
        /// Only Load has an entry action here; Init, Update and Release do their work from the
        /// Update dispatch. Init ends by switching to Update, so it runs exactly once.
        /// </summary>
        private void SetState(StateId state) {
            _state = state;

            switch( _state ){
            case StateId.Load:
                Load(); 
                break;
            }
        }
        

        // ロード.
        private void Load() {
            // NOP.
        }

        // 初期化.
        private void Init() {

            // アニメーション処理登録.
            _animation = new AnimationPostUpdateable(this);
            // Registered first, so the animation hook is already live while the UI below is being
            // built.
            GameMain.Instance.AddPostUpdatable(_animation);

            // 制御を行えるようにする.

            UICanvas canvas = _uiCanvas;

            // The observer is what setEnableControl toggles; transitions disable input through it,
            // and StateUpdate re-enables it when a sub-menu hands control back.
            _uiObserver = new UIControllableObserver(canvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);


            _uiSystemMenu = new UICommunityMenu( canvas,
                _fieldContext.messageResource, _userData, _uiCreator );
            // Taps on list items arrive in OnPointerUpSystemMenuButton carrying the item's
            // ItemType tag.
            _uiSystemMenu.SetPointerUpCallBack( OnPointerUpSystemMenuButton );

            _friendListMain = new FriendListMain();
            // Both the friend and bond sub-menus are started eagerly in community-menu boot mode,
            // and their IsReady flags gate list taps and pending jumps. The party menu is deferred
            // until it is first used.
            _friendListMain.SetBootCommunityMenu(true);
            _friendListMain.Start( true, _fieldContext, _field, 
                _masterDatas, _saveData, _userData, _gameConfigData, 
                _uiCreator );

            _bondMenuMain = new BondMenuMain();
            _bondMenuMain.SetBootCommunityMenu(true);
            _bondMenuMain.Start( true, false, _fieldContext, _field, 
                _masterDatas, _saveData, _userData, _gameConfigData, 
                _uiCreator );

            // Must follow the creation of _uiSystemMenu, because CreateRootMenu ends with
            // LocateObjects, which sizes and positions the list.
            CreateRootMenu();

            // With a pending jump, input stays disabled and no tab is opened until StateUpdate
            // performs the jump. Otherwise the Friend tab opens by default.
            if( _transitionMenuMode != UICommunityMenu.ItemType.None ){
                _uiObserver.setEnableControl( false );
            }else{
                SelectMenu( _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel(), MenuType.Friend );
            }

            // 更新へ.
            SetState(StateId.Update);
        }

        // 解放.
        private void Release() {
            // アニメーション解除.
            GameMain.Instance.RemovePostUpdatable(_animation);

            // Each member is destroyed and nulled behind a null check. This lets Release run twice
            // without a double destroy, for example StateRelease followed by Destroy, and it skips
            // the party menu if it was never created.
            if (_uiObserver != null) {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }

            if( _uiSystemMenu != null ){
                _uiSystemMenu.Destroy();
                _uiSystemMenu = null;
            }

            if( _friendListMain != null ){
                _friendListMain.Destroy();
                _friendListMain = null;
            }

            if( _bondMenuMain != null ){
                _bondMenuMain.Destroy();
                _bondMenuMain = null;
            }

            if( _partyMenuMain != null ){
                _partyMenuMain.Destroy();
                _partyMenuMain = null;
            }
        }

        // ロード中.
        private void StateLoad() {
            //現状はロードをしていないので、すぐに初期化を呼び出す。
            SetState(StateId.Init);
        }

        // 初期化中.
        private void StateInit() {
            Init();
        }

        // 更新中.
        private void StateUpdate() {
            // A pending jump waits until both eagerly started sub-menus are ready. The return
            // skips all other ticking for that frame.
            if( _transitionMenuMode != UICommunityMenu.ItemType.None
                && _bondMenuMain.IsReady() && _friendListMain.IsReady() ){
                TransitionMenu( _transitionMenuMode );
                _transitionMenuMode = UICommunityMenu.ItemType.None;
                return;
            }

            // For each sub-menu, IsClose ends the whole community menu. The early return stops
            // later sub-menus from ticking once the state is Release. IsStopFlag means the
            // sub-menu has finished its screen: the flag is cleared, input is re-enabled and the
            // list reopens on that sub-menu's tab.
            if( _friendListMain != null ){
                _friendListMain.Update();
                if( _friendListMain.IsClose() ){
                    BackRootMenu();
                    return;
                }else
                if( _friendListMain.IsStopFlag() ){
                    _friendListMain.SetStopFlag( false );
                    _uiObserver.setEnableControl( true );
                    SelectMenu( _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel(), MenuType.Friend );
                }
            }

            if( _bondMenuMain != null ){
                _bondMenuMain.Update();
                if(_bondMenuMain.IsClose()){
                    BackRootMenu();
                    return;
                }else
                if( _bondMenuMain.IsStopFlag() ){
                    _bondMenuMain.SetStopFlag( false );
                    _uiObserver.setEnableControl( true );
                    SelectMenu( _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel(), MenuType.Bond );
                }
            }

            if( _partyMenuMain != null ){
                _partyMenuMain.Update();
                if( _partyMenuMain.IsClose() ){
                    BackRootMenu();
                    return;
                }else
                if( _partyMenuMain.IsStopFlag() ){
                    _partyMenuMain.SetStopFlag( false );
                    _uiObserver.setEnableControl( true );
                    SelectMenu( _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel(), MenuType.Party );
                }
            }

            // Ticked last, and only when no sub-menu closed this frame.
            _uiSystemMenu.Update();
        }

        // 解放中.
        private void StateRelease() {
            // Destruction waits until the close animation started by BackRootMenu has finished.
            if( _uiSystemMenu.IsAnimation() ) {
                return;
            }

            // 解放終了で無にする.
            Release();

            // Re-enables the side panel that this menu was sharing, then Null makes IsFinished
            // true.
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged( true );

            SetState( StateId.Null );
        }

        // 配置ロケーション確定.
        private void LocateObjects() {
            //再計算.
            float left = _uiCanvas.getCoords().getLeftX();
            // Worked example: with left -480 and bottom -270, x = -480 + 160 - 16 = -336 and y =
            // -272. A list of size 300x200 is then centred at (-186, -172), so its bottom-left
            // corner sits at (x, y).
            float bottom = _uiCanvas.getCoords().getBottomY();

            float x, y; //左から, 下から.

            x = left + 160 - 16;
            y = bottom - 2;

            // SetPosition takes the centre, so half the size is added to place the corner at (x,
            // y).
            _uiSystemMenu.SetPosition( x + _uiSystemMenu.GetSize().x * 0.5f,
                                       y + _uiSystemMenu.GetSize().y * 0.5f );

        }

        // ルートメニュー作成
        private void CreateRootMenu() {
            Message message = _fieldContext.messageResource.systemMenuMessage;

            _sidePanelData = new SidePanelData(this);
            // Friend and Bond buttons are always added; Party is added only while no group battle
            // is active. Each button's tag is its MenuType value.
            _sidePanelData.PushButtonData((int)MenuType.Friend, SideMenuIcon.General, message.GetMessage(MessageIndexSystemMenu.COMMUNITY_MENU_TITLE_FRIEND) );
            _sidePanelData.PushButtonData((int)MenuType.Bond, SideMenuIcon.General, message.GetMessage(MessageIndexSystemMenu.COMMUNITY_MENU_TITLE_BOND_CHANGE) );

            if( !_fieldContext.groupBattleInfo.IsActive() ){
                _sidePanelData.PushButtonData((int)MenuType.Party, SideMenuIcon.General, message.GetMessage(MessageIndexSystemMenu.COMMUNITY_MENU_TITLE_PARTY_MEMBER) );
            }

            _fieldContext.uiField.uiImproveSidePanel.PushPanel(_sidePanelData);

            LocateObjects();
        }

        // ルートメニューのコールバック.
        private void OnPointerUpMenu( int tag ) {
        }

        // ルートメニューに戻る.
        private void BackRootMenu() {
            // Only starts the close and pops the panel; the actual teardown happens in
            // StateRelease once the animation ends.
            _uiSystemMenu.Close();
            _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            SetState( StateId.Release );
        }

        // ステータスメニューに戻る.
        private void BackStatusMenu() {
            SetState( StateId.Release );
        }

        //フレンドメニュー遷移処理.
        private void TransitionFriendTalk( FriendListMain.MenuType menuType ) {
            // Each transition disables input and closes the list while a sub-menu takes over.
            // Control comes back through that sub-menu's IsStopFlag in StateUpdate.
            _uiObserver.setEnableControl( false );
            _uiSystemMenu.Close();
            _friendListMain.TransitionFriendMenu();
            _friendListMain.SelectMenu( menuType );
        }

        //絆メニュー遷移処理.
        private void TransitionBondMenu( BondMenuMain.MenuType menuType ) {
            _uiObserver.setEnableControl( false );
            _uiSystemMenu.Close();
            _bondMenuMain.SetNextMenuType( menuType );
            _bondMenuMain.TransitionBondChange();
        }

        //パーティメンバーメニュー遷移処理.
        private void TransitionPartyMember() {
            _uiObserver.setEnableControl( false );
            _uiSystemMenu.Close();

            // The first party transition creates and starts the menu, which opens it. Later
            // transitions reuse the same instance.
            if( _partyMenuMain == null ){
                _partyMenuMain = new PartyMenuMain();
                _partyMenuMain.SetBootCommunityMenu(true);
                _partyMenuMain.Start( true, _fieldContext, _masterDatas, _saveData, _uiCreator );
            }else{
                _partyMenuMain.TransitionPartyMemberMenu();
            }
        }


        //遷移先ID指定で、各種項目へ遷移する.
        private void TransitionMenu( UICommunityMenu.ItemType itemType ) {
            // Maps each list item to a sub-menu entry point; None and Max have no case and do
            // nothing.
            switch( itemType ){
            case UICommunityMenu.ItemType.FriendTalk:
                TransitionFriendTalk( FriendListMain.MenuType.Talk );
                break;

            case UICommunityMenu.ItemType.FriendRemove:
                TransitionFriendTalk( FriendListMain.MenuType.RemoveFriend );
                break;

            case UICommunityMenu.ItemType.BondChange:
                TransitionBondMenu( BondMenuMain.MenuType.ChangeBond );
                break;

            case UICommunityMenu.ItemType.BondApplicant:
                TransitionBondMenu( BondMenuMain.MenuType.BondApplicant );
                break;
                
            case UICommunityMenu.ItemType.BondAppointLeader:
                TransitionBondMenu( BondMenuMain.MenuType.AppointLeader );
                break;
                
            case UICommunityMenu.ItemType.BondDismissalLeader:
                TransitionBondMenu( BondMenuMain.MenuType.DismissalLeader );
                break;
                
            case UICommunityMenu.ItemType.BondRemoveMember:
                TransitionBondMenu( BondMenuMain.MenuType.RemoveMember );
                break;

            case UICommunityMenu.ItemType.BondLeave:
                TransitionBondMenu( BondMenuMain.MenuType.LeaveBond );
                break;

            case UICommunityMenu.ItemType.BondMemberList:
                TransitionBondMenu( BondMenuMain.MenuType.MemberList );
                break;

            case UICommunityMenu.ItemType.BondMessage:
                TransitionBondMenu( BondMenuMain.MenuType.BondNoteMessage );
                break;

            case UICommunityMenu.ItemType.BondJoinSetting:
                TransitionBondMenu( BondMenuMain.MenuType.BondJoinSetting );
                break;

            case UICommunityMenu.ItemType.BondExtend:
                TransitionBondMenu( BondMenuMain.MenuType.BondExtend );
                break;


            case UICommunityMenu.ItemType.PartyMember:
                TransitionPartyMember();
                break;
            }
        }

        private void OnPointerUpSystemMenuButton( UISystemMenuItemData data ) {

            // Taps are ignored while another panel is on top of the side-panel stack, or while the
            // friend or bond menu is not ready yet.
            if( !_fieldContext.uiField.uiImproveSidePanel.IsCurrentPanel(_sidePanelData) ){
                return;
            }

            if( !_bondMenuMain.IsReady() || !_friendListMain.IsReady() ){
                return;
            }

            SoundManager.PlaySE(SoundDefine.SE_DECIDE);

            // itemType holds the tag that UICommunityMenu added as (int)ItemType, so the cast
            // recovers the item.
            TransitionMenu( (UICommunityMenu.ItemType)data.itemType );
        }
    }
}
