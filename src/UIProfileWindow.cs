/*
 * Builds a three-tab window (profile, status and passive) over a translucent black panel inside an
 * animated container, and switches which sub-menu is shown. The profile menu is made in the
 * constructor, but the status and passive menus are created only the first time their tab is
 * chosen, so most methods check them for null. Each frame, Update drives the current menu and
 * polls the other tab buttons, sending a push through ChangeTab. ChangeTab restyles the tabs,
 * refreshes the chosen menu and toggles visibility. Size and position changes end in
 * LocateObjects, which places the tab row along the top and the panel beneath it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro{
	public class UIProfileWindow : IUIAnimationLoop {
		public const float Width			= 512;
		public const float Height			= 620;
		/// <summary>
		/// 630 is the full window height: tabHeight (64) goes to the tab row, leaving 566 for the
		/// panel and menus.
		/// </summary>
		public const float LandscapeHeight	= Height + 10;
		public const float PortRaitHeight	= 540;

		/// <summary>
		/// Values double as indices into _tabButtons and Max gives the array length, so a new tab
		/// also needs a button text in CreateTabs.
		/// </summary>
		public enum TabType
		{
			Profile = 0,
			Status,
			Passive,
			Max,		
		}

		/// <summary>
		/// Three tabs share the 512-wide window, so each is about 170.67 wide.
		/// </summary>
		const float tabWidth = 512.0f/3.0f;
		const float tabHeight = 64;

		private StatusMenuContext	_context;
		private LegacyUICreator _uiCreator;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIRawImage _baseImage;
		/// <summary>
		/// Tab whose menu is shown and updated. Its menu must already exist, which ChangeTab
		/// ensures before storing a new value here.
		/// </summary>
		private TabType _tabType = TabType.Profile;
		private LegacyUIRawImageButton[] _tabButtons = new LegacyUIRawImageButton[(int)TabType.Max];

		/// <summary>
		/// Held until CreatePassiveMenu runs. Only the value stored at that moment reaches the
		/// passive menu; later calls to SetOnPointerUpPassiveFilterButtonCallBack do not reach an
		/// existing one.
		/// </summary>
		private UIPassiveMenu.OnPointerUpFilterButtonCallBack _passiveFilterButtonCallBack;

		private UIProfileMenu _profileMenu;
		private UIStatusMenu _statusMenu;
		private UIPassiveMenu _passiveMenu;

		const int DefaultSyncButtonIndex = -1;

		const int WindowButtonMax = 1;
		const int WindowButtonFilter = 0;

		/// <summary>
		/// The profile menu must exist before SetSize and LocateObjects run, since LocateObjects
		/// resizes it without a null check. The window starts hidden, and no tab is highlighted
		/// until ChangeTab is first called, for example by StartOpenAnimation.
		/// </summary>
		public UIProfileWindow(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			_context = context;
			_uiCreator = uiCreator;

			_animObject = new LegacyUIAnimationObjectNew(parent, "ProfileWindow");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.None);
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);
			
			Object res = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			// The panel is anchored to the bottom of the container, and SetSize leaves tabHeight
			// free above it for the tab row.
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(_animObject.GetTransform());
			_baseImage.SetAnchor(RectTransformAnchor.Bottom);
			_baseImage.SetImage(res);
			_baseImage.SetUVPixel(426, 290, 16, 10);
			_baseImage.SetNinePatchBorder(8, 0, 8, 8);
			_baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_baseImage.SetAlphaColor(0.75f);

			_profileMenu = new UIProfileMenu(_baseImage.GetRectTransform(), _context, uiCreator);
			
			CreateTabs( uiCreator );

			SetSize(Width, LandscapeHeight);
			LocateObjects();
		}

		void CreateStatusMenu()
		{
			if( _statusMenu == null ){
				_statusMenu = new UIStatusMenu(_baseImage.GetRectTransform(), _context, _uiCreator);
			}
		}

		void CreatePassiveMenu()
		{
			if( _passiveMenu == null ){
				_passiveMenu = new UIPassiveMenu(_baseImage.GetRectTransform(), _context, _uiCreator);
				// A new passive menu takes the panel's current size, because SetSize only reaches
				// menus that already exist.
				_passiveMenu.SetSize(_baseImage.GetSize().x, _baseImage.GetSize().y);
				_passiveMenu.pointerUpFilterButtonCallBack = _passiveFilterButtonCallBack;
			}
		}

		void CreateTabs( LegacyUICreator uiCreator )
		{
			Object res = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			for(int i=0; i<_tabButtons.Length; ++i){
				LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
				_tabButtons[i] = button;

				button.SetParent(_animObject.GetTransform());
				button.SetAnchor(RectTransformAnchor.Top);

				button.baseImage.SetImage(res);
				button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
				button.baseImage.SetAlphaColor(0.75f);
				
				button.SetSize(tabWidth, tabHeight);
				button.SetColliderSize(tabWidth, tabHeight);
				button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
				button.SetFontSize(20);

				// The first and last tabs use the same edge piece of the atlas, with the last
				// turned 180 degrees about Y so it faces the other way. Middle tabs use a small
				// square nine-patch.
				if(i == 0){
					button.baseImage.SetUVPixel(374, 244, 23, 23);
					button.baseImage.SetNinePatchBorder(22, 22, 1, 1);
				}
				else if(i == _tabButtons.Length-1){
					button.baseImage.SetUVPixel(374, 244, 23, 23);
					button.baseImage.SetNinePatchBorder(22, 22, 1, 1);
					button.baseImage.SetRotation(0, 180, 0);
				}
				else{
					button.baseImage.SetUVPixel(392, 244, 6, 6);
					button.baseImage.SetNinePatchBorder(2, 2, 2, 2);
				}
			}

			// Texts are set directly for indices 0 to 2, matching the three TabType values before
			// Max.
			_tabButtons[0].SetText( _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_WINDOW_TAB_PROFILE) );
			_tabButtons[1].SetText( _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_WINDOW_TAB_STATUS) );
			_tabButtons[2].SetText( _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_WINDOW_TAB_PASSIVE) );
		}

		/// <summary>
		/// Sub-menus are destroyed before the animated container that holds their parent panel.
		/// Each field is nulled, so a second call finds nothing left to destroy.
		/// </summary>
		public void Destroy()
		{
			if (_profileMenu != null) {
				_profileMenu.Destroy();
				_profileMenu = null;
			}
			
			if( _statusMenu != null){
				_statusMenu.Destroy();
				_statusMenu = null;
			}

			if( _passiveMenu != null){
				_passiveMenu.Destroy();
				_passiveMenu = null;
			}

			if( _animObject != null ){
				_animObject.Destroy();
				_animObject = null;
			}
		}
		
		public void Update()
		{
			// Only the menu of the current tab is updated; hidden menus stay idle.
			switch( _tabType ){
			case TabType.Profile:
				_profileMenu.Update();
				break;
			case TabType.Status:
				_statusMenu.Update();
				break;
			case TabType.Passive:
				_passiveMenu.Update();
				break;
			}

			// The current tab's button is skipped, so pressing it again does nothing. The break
			// allows at most one tab change per frame.
			for(int i=0; i<_tabButtons.Length; ++i){
				if((int)_tabType == i ){
					continue;
				}
				if(_tabButtons[i].GetPushedFlag()){
					SoundManager.PlaySE(1004);
					ChangeTab((TabType)i);
					break;
				}
			}
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
			
			// Example: SetSize(512, 630) gives a 512x630 container and a 512x566 panel and menus.
			_baseImage.SetSize(width, height - tabHeight);

			if( _profileMenu != null ){
				_profileMenu.SetSize(width, height - tabHeight);
			}
			if( _statusMenu != null ){
				_statusMenu.SetSize(width, height - tabHeight);
			}
			if( _passiveMenu != null ){
				_passiveMenu.SetSize(width, height - tabHeight);
			}

			LocateObjects();
		}
		
		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
			LocateObjects();
		}

		private void LocateObjects()
		{
			// Tab centres land at -170.67, 0 and 170.67 from the top-centre anchor, so the three
			// tabs span the 512 width. A y of minus half their height puts their top edge on the
			// container's top.
			for(int i=0; i<_tabButtons.Length; ++i){
				_tabButtons[i].SetPosition( i * tabWidth - tabWidth, -_tabButtons[i].GetSize().y * 0.5f);
			}

			// With a bottom anchor, raising the panel by half its height puts its bottom edge on
			// the container's bottom.
			_baseImage.SetPosition(0, _baseImage.GetSize().y * 0.5f);
			
			// _profileMenu is used without a null check, so this must not run after Destroy.
			_profileMenu.SetSize(_baseImage.GetSize().x, _baseImage.GetSize().y);
			
			if( _statusMenu != null ){
				_statusMenu.SetSize(_baseImage.GetSize().x, _baseImage.GetSize().y);
			}

			if( _passiveMenu != null ){
				_passiveMenu.SetSize(_baseImage.GetSize().x, _baseImage.GetSize().y);
			}
		}

		/// <summary>
		/// Forwards the flag to every tab button and to each menu that exists. The open and close
		/// animations call it with true and false respectively.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool b)
		{
			for(int i=0; i<_tabButtons.Length; ++i){
				_tabButtons[i].SetEnableControl(b);
			}
			
			if (_profileMenu != null) {
				_profileMenu.TotalizedEnableStatedChanged(b);
			}
			
			if( _statusMenu != null ){
				_statusMenu.TotalizedEnableStatedChanged(b);
			}

			if( _passiveMenu != null ){
				_passiveMenu.TotalizedEnableStatedChanged(b);
			}
		}

		public void SetEnableControl(bool b)
		{
			for(int i=0; i<_tabButtons.Length; ++i){
				// Here tab buttons receive SetEnableControlReserve, not the SetEnableControl used
				// in TotalizedEnableStatedChanged.
				_tabButtons[i].SetEnableControlReserve(b);
			}
			
			if (_profileMenu != null) {
				_profileMenu.SetEnableControl(b);
			}
			
			if( _statusMenu != null ){
				_statusMenu.SetEnableControl(b);
			}

			if( _passiveMenu != null ){
				_passiveMenu.SetEnableControl(b);
			}
		}

		public void SetCurrentCharacterStatus(CharacterStatus status)
		{
		}

		/**
		 * プロフィールの情報を反映
		 */
		public void SetProfile()
		{
			// Refreshes only menus that exist and are active. A hidden menu gets its refresh when
			// ChangeTab next selects it.
			if( _profileMenu != null && _profileMenu.IsActive()){
				_profileMenu.SetProfile();
			}

			if( _statusMenu != null && _statusMenu.IsActive()){
				_statusMenu.SetStatus();
			}

			if( _passiveMenu != null && _passiveMenu.IsActive()){
				_passiveMenu.SetPassive();
			}
		}

		public void ChangeTab(TabType tabType)
		{
			// The old button is read before _tabType changes. If the same tab is passed, before
			// and after are one button, and it ends highlighted because the orange styling is
			// applied second.
			LegacyUIRawImageButton before = _tabButtons[(int)_tabType];
			LegacyUIRawImageButton after = _tabButtons[(int)tabType];

			before.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			before.baseImage.SetAlphaColor(0.75f);
			before.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			before.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			
			after.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
			after.baseImage.SetAlphaColor(0.75f);
			after.SetTextColor( new Color32(255, 255, 0xCC, 0xFF) );
			after.SetTextOutlineColor( new Color32(180, 77, 6, 255) );

			_tabType = tabType;

			switch(_tabType)
			{
			case TabType.Profile:
				_profileMenu.SetProfile();
				break;
			case TabType.Status:
				// Creating the menu here is what keeps Update from reaching a null status or
				// passive menu.
				CreateStatusMenu();
				_statusMenu.SetStatus();
				break;
			case TabType.Passive:
				CreatePassiveMenu();
				_passiveMenu.SetPassive();
				break;
			}

			_profileMenu.SetActive(_tabType == TabType.Profile);

			if( _statusMenu != null ){
				_statusMenu.SetActive(_tabType == TabType.Status );
			}

			if(_passiveMenu != null ){
				_passiveMenu.SetActive(_tabType == TabType.Passive );
			}

			// Also gives any menu created just now the panel's size.
			LocateObjects();
		}

		public TabType GetTabType()
		{
			return _tabType;
		}

		public bool GetPushedEditMoodButton()
		{
			return _profileMenu.GetPushedEditMoodButon();
		}

		public bool GetPushedJobButon()
		{
			return _profileMenu.GetPushedJobButon();
		}
		
		public void SetFilterList(SortFilterTypeData[] filterList)
		{
			if(_passiveMenu != null){
				_passiveMenu.SetFilterList(filterList);
			}
		}

		/// <summary>
		/// Returns an empty array, never null, while the passive tab has not been opened.
		/// </summary>
		public SortFilterTypeData[] GetFilterList()
		{
			if(_passiveMenu == null){
				return new SortFilterTypeData[]{};
			}

			return _passiveMenu.GetFilterList();
		}

		public void SetOnPointerUpPassiveFilterButtonCallBack(UIPassiveMenu.OnPointerUpFilterButtonCallBack callback)
		{
			_passiveFilterButtonCallBack = callback;
		}

		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void StartOpenAnimation()
		{
			// The window always reopens on the profile tab, refreshed and highlighted, before
			// input is enabled.
			ChangeTab(TabType.Profile);
			
			_animObject.StartOpenAnimation();
			TotalizedEnableStatedChanged(true);
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			TotalizedEnableStatedChanged(false);
		}

		/// <summary>
		/// Unlike Update, every created menu receives the loop animation time, whether shown or
		/// not.
		/// </summary>
		public void UpdateLoopAnimation(float t)
		{
			_profileMenu.UpdateLoopAnimation(t);

			if( _statusMenu != null ){
				_statusMenu.UpdateLoopAnimation(t);
			}

			if( _passiveMenu != null ){
				_passiveMenu.UpdateLoopAnimation(t);
			}
		}
	}
}
