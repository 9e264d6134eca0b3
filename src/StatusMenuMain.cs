/*
 * Runs the status and equipment side-panel menu as a frame-driven state machine. Start stores
 * shared services in a StatusMenuContext and enters Load, and each Update call then advances one
 * state: Load, Init, server waits or queued load commands, and finally Update. Init builds three
 * sub-states (status, equip, adjust) that share the same context and StatusMenuUI, and
 * SetUpdateState swaps which one gets per-frame updates. Model and character loads are queued in a
 * CommandContainer and set WaitCommand until their callbacks return to Update. Closing goes
 * through BackRootMenu, which restores unsent equipment edits before Release, and the owner polls
 * IsFinished.
 */
using UnityEngine;

namespace Briletro
{
	// 装備画面
	public class StatusMenuMain : ISidePanelMenu, UIControllableObserverListner, IScene
	{
		// 状態
		public enum StateId
		{
			/// <summary>
			/// Null is both the field's starting value and the end state; IsFinished reports true
			/// only here, so the owner sees completion once StateRelease reaches it.
			/// </summary>
			Null,		// 無し
			Load,		// ロード
			Init,		// 初期化

			/// <summary>
			/// WaitDataRequest and WaitCommand do nothing in Update; a packet handler or a command
			/// callback moves the menu out of them.
			/// </summary>
			WaitDataRequest,
			WaitCommand,

			Update,		// 稼働中
			RideMenu,	// ライドメニュー
			WaitOkPopup,

			Release,	// 開放
		}

		// メニューの種類
		private enum MenuType
		{
			/// <summary>
			/// The numeric values double as side-panel button tags: CreateRootMenu pushes
			/// (int)MenuType as each tag, and OnPointerUpMenuButton casts the tag back. Reordering
			/// the members changes which button opens which menu.
			/// </summary>
			Status = 0,		// ステータスメニュー
			NormalEquip,	// 装備メニュー
			AvaterEquip,	// アバター装備メニュー
			Adjust,			// 衣装調整メニュー
			BuildUp,		// 強化メニュー
			Slot,			// スロットメニュー
			Ride,			// ライドメニュー
			Max,
		}

		public enum TutorialType
		{
			None,
			Avater,		//	アバター
		}

		/// <summary>
		/// Compared against the tutorial context's GetSequence value in Update; reaching Good
		/// closes the menu.
		/// </summary>
		private enum TutorialAvaterStep
		{
			SelectAvatearMode,
			SelectAccessory,
			SetBlackGrass,
			Good,
		};

		private const int EditMaxLength = 20;				// 入力できる最大文字数

		/// <summary>
		/// Created in Init. Each state blocks or allows input on this canvas through
		/// setEnableControl on it, and Release destroys it.
		/// </summary>
		private UIControllableObserver _uiObserver;			// UI監視用クラス

		private StateId _state;								// ステート

		/// <summary>
		/// Also decides which sub-state SetCurrentUpdateState starts, which equipped list
		/// GetEquippedDatas returns, and whether TransitionUpdate enters Update or RideMenu.
		/// </summary>
		private MenuType _menuType;

		/// <summary>
		/// Shared by all sub-states, commands and the UI. Holds the services passed to Start, plus
		/// the current character, its status and the equipment snapshot used for restoring.
		/// </summary>
		private StatusMenuContext _menuContext = new StatusMenuContext();

		private UICanvas _uiCanvas;

		private LegacyUICreator _uiCreator;

		private bool _bootSystemMenu;						// システムメニュー起動フラグ

		/// <summary>
		/// Set by the gem and course buttons. StateRelease passes its negation to the side panel,
		/// so panel controls stay disabled when the menu closes to go to the web shop.
		/// </summary>
		private bool _isTransitionWebShop;

		private bool _isTransitionCourse;

		private StatusMenuUI _menuUi;

		/// <summary>
		/// Null before the first SetUpdateState and while Ride is selected; otherwise it points at
		/// one of the three state objects below.
		/// </summary>
		private IStatusMenuState _currentMenuState;			// 更新状態

		private StatusMenuStateStatus _stateStatus;			// ステータス画面：ステート

		/// <summary>
		/// One instance serves both normal and avatar equipment; SetUpdateState sets its StateType
		/// before starting it.
		/// </summary>
		private StatusMenuStateEquip _stateEquip;			// 装備画面・アバター装備画面：ステート

		private StatusMenuStateAdjust _stateAdjust;			// 衣装調整画面：ステート

		/// <summary>
		/// Exists only while in the RideMenu state. It is created on entering that state and
		/// cleared in StateRideMenu once the ride menu reports finished.
		/// </summary>
		private RideMenuMain _rideMenuMain;

		/// <summary>
		/// Ticked every frame by Update. While GetRunCount is above zero, menu, back and
		/// character-select input is ignored.
		/// </summary>
		private CommandContainer _commandContainer = new CommandContainer();

		public StatusMenuMain()
		{
			DebugGCWatcher.Register (this);
		}

		public void Start (
			bool bootSystemMenu,
			Authenticate authenticate,
			CharacterLoader characterLoader,
			UpdateAvatar updateAvatar,
			CharacterManager characterManager,
			MapManager mapManager,
			MasterDatas masterDatas,
			SaveData saveData,
			UserData userData,
			GameConfigData gameConfigData,
			FieldContext fieldContext,
			AvatarTutorialFieldMain tutorialContext,
			LegacyUICreator uiCreator
		)
		{
			// Only references and the UI wrapper are set up here. Load and Init run from later
			// Update calls, so Update must be called each frame after Start.
			_bootSystemMenu = bootSystemMenu;
			_uiCanvas = UICanvasManager.getInstance().getCanvas( 8 );

			_menuContext.message = fieldContext.messageResource;
			_menuContext.mapManager = mapManager;
			_menuContext.characterManager = characterManager;
			_menuContext.updateAvatar = updateAvatar;
			_menuContext.masterDatas = masterDatas;
			_menuContext.saveData = saveData;
			_menuContext.userData = userData;
			_menuContext.gameConfigData = gameConfigData;
			_menuContext.fieldContext = fieldContext;
			_menuContext.authenticate = authenticate;
			_menuContext.tutorialContext = tutorialContext;

			_uiCreator = uiCreator;

			_menuUi = new StatusMenuUI( _uiCanvas, _menuContext, _uiCreator );
			_menuUi.characterLoadAndGesture.characterLoader = characterLoader;
			_menuUi.characterLoadAndGesture.canvasOrientation = fieldContext.canvasOrientation;

			if( _menuContext.tutorialContext != null )
			{
				// Clears any guide target before the menu exists; LoadCharacterCallBack later
				// attaches the guide to the avatar equip button.
				_menuContext.tutorialContext.AttachGuideByTransform( null );
			}

			// Entering Load runs Load() immediately inside SetState, and the next Update moves on
			// to Init.
			SetState( StateId.Load );
		}

		// ロード
		private void Load()
		{
			// Builds the full-screen background on canvas 0 and stops any character loads still
			// running, so this menu's loading starts from an idle loader.
			_menuUi.bg = new LegacyUIFullScreenMenuBG( UICanvasManager.getInstance().getCanvas( 0 ), _uiCreator );
			_menuUi.characterLoadAndGesture.characterLoader.StopAll();
		}

		// 初期化
		private void Init()
		{
			// Runs only once, because the final step, RequestInitData, always leaves the Init
			// state, either to WaitDataRequest or to WaitCommand through CommandLoadCharacter. The
			// observer must exist before the sub-states, which receive it in their constructors.
			_uiObserver = new UIControllableObserver( _uiCanvas, this );
			UIGlobal.uiManager.instantiateAndAdd( _uiObserver );

			_stateStatus		= new StatusMenuStateStatus		( _uiCanvas, _uiCreator, _uiObserver, this, _menuContext, _menuUi );
			_stateEquip			= new StatusMenuStateEquip		( _uiCanvas, _uiCreator, _uiObserver, this, _menuContext, _menuUi );
			_stateAdjust		= new StatusMenuStateAdjust		( _uiCanvas, _uiCreator, _uiObserver, this, _menuContext, _menuUi );

			_menuUi.Init();

			_menuUi.uiCharacterSelect.pointerUpCallBack = OnPointerUpCharacterSelect;

			CreateRootMenu();

			// RequestInitData reads playerStatus to decide whether the job list must be fetched,
			// so it has to be set before that call.
			_menuContext.playerStatus = _menuContext.saveData.GetCharacterStatus( _menuContext.saveData.GetPlayer().id );

			// Starts on party index 0, which fills the current-character fields that
			// RequestInitData's load command uses.
			UpdateCharacter( 0 );

			LocateObjects();

			// The sub-state is not started yet; LoadCharacterCallBack calls SetCurrentUpdateState
			// with this value once loading ends.
			_menuType = MenuType.Status;

			RequestInitData();
		}

		// 初期化用サーバリクエスト
		private void RequestInitData()
		{
			// Fetches missing data one request at a time. Each response handler calls back into
			// this method (the bond list handler starts the character load directly), so the
			// branches work as a checklist. Example: job list up to date, profile not received,
			// and an active bond whose name is missing. The first pass sends SendOtherMood.
			// OnRecvOtherMoodEvent sets receivedProfile and calls back here, which then sends
			// SendBondMyList. Its handler then starts the character load.
			if( _menuContext.playerStatus.jobData.updateJobList == true )
			{
				// 就職可能リスト
				_menuContext.fieldContext.sendBuffer.SendAvailableJob();
				_menuContext.fieldContext.connectingIcon.Show();
				_menuContext.fieldContext.uiField.uiImproveSidePanel.SetEnableControl( false );
				// Input on both the side panel and this menu stays off until the matching OnRecv
				// handler turns it back on.
				_uiObserver.setEnableControl( false );
				SetState( StateId.WaitDataRequest );
			}
			else if( _menuContext.saveData.receivedProfile == false )
			{
				// 称号取得用
				_menuContext.fieldContext.sendBuffer.SendOtherMood(_menuContext.saveData.GetPlayer().id);
				_menuContext.fieldContext.connectingIcon.Show();
				_menuContext.fieldContext.uiField.uiImproveSidePanel.SetEnableControl( false );
				_uiObserver.setEnableControl( false );
				SetState( StateId.WaitDataRequest );
			}
			else if( (_menuContext.userData.activeBondData.activeBondID != 0) && ( _menuContext.userData.receivedActiveBondName == false ) )
			{
				//　アクティブボンド取得用
				_menuContext.fieldContext.sendBuffer.SendBondMyList();
				_menuContext.fieldContext.connectingIcon.Show();
				_menuContext.fieldContext.uiField.uiImproveSidePanel.SetEnableControl( false );
				_uiObserver.setEnableControl( false );
				SetState( StateId.WaitDataRequest );
			}
			else
			{
				// With nothing left to fetch, the load command moves the menu to WaitCommand, and
				// LoadCharacterCallBack later enters Update.
				CommandLoadCharacter( _menuContext.currentCharacter, false, LoadCharacterCallBack );
			}
		}

		private void LoadCharacterCallBack()
		{
			// チュートリアル開始
			if( _menuContext.tutorialContext != null )
			{
				// During the avatar tutorial the whole side panel is disabled, and only the avatar
				// equip button, found by its MenuType tag, is re-enabled and given the guide. That
				// leaves it as the only button the player can press.
				_menuContext.fieldContext.uiField.uiImproveSidePanel.SetEnableControl( false );

				ImproveUISidePanel sidePanel = _menuContext.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel();
				ImproveUISideMenuButton button = sidePanel.GetMenuButton( (int)MenuType.AvaterEquip );
				button.SetEanbleControl( true );
				_menuContext.tutorialContext.AttachGuideByTransform( button.GetTransform() );
			}

			// _menuType is Status at this point, so this starts the status sub-state, and
			// TransitionUpdate enters Update.
			SetCurrentUpdateState();
			TransitionUpdate();
		}
	
		// 開放
		private void Release()
		{
			// Each part is null-checked and cleared, so a second call, such as Destroy after
			// StateRelease, does nothing.
			if( _uiObserver != null )
			{
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}

			if( _menuUi != null )
			{
				_menuUi.Destroy();
				_menuUi = null;
			}

			if( _rideMenuMain != null )
			{
				_rideMenuMain.Destroy();
				_rideMenuMain = null;
			}
		}

		public void Destroy()
		{
			Release();
		}
	
		public void Update()
		{
			// The loader and the command queue are ticked before the state switch. If a command's
			// callback changes the state during this tick, the switch acts on the new state in the
			// same Update.
			_menuUi.characterLoadAndGesture.characterLoader.Update();

			_commandContainer.Update();

			if( _menuContext.tutorialContext != null )
			{
				// Once the avatar tutorial reaches Good, the menu closes itself. BackRootMenu sets
				// Release, so the state check keeps this from firing again on later frames.
				if( _menuContext.tutorialContext.GetSequence() == (int)TutorialAvaterStep.Good
				 && _state != StateId.Release && _state != StateId.Null )
				{
					BackRootMenu();
				}
			}

			switch( _state )
			{
			case StateId.Load:			StateLoad();		break;
			case StateId.Init:			StateInit();		break;
			case StateId.Update:		StateUpdate();		break;
			case StateId.WaitOkPopup:	StateWaitOkPopup();	break;
			case StateId.Release:		StateRelease();		break;

			// 応答待ち中
			case StateId.WaitDataRequest:
			// Left by a packet handler or a command callback, not from here.
			case StateId.WaitCommand:
				break;

			case StateId.RideMenu:		StateRideMenu();	break;
			}

			if( _menuContext.tutorialContext != null )
			{
				_menuContext.tutorialContext.Update();
			}
		}

		// メニューの配置
		private void LocateObjects()
		{
			_menuUi.LocateObjects();
		}

		private void CreateRootMenu()
		{
			// Button tags are MenuType values. In a group battle away from the lobby map, only the
			// Status button is added. Otherwise normal and avatar equip depend on tutorial global
			// flags, and Adjust and Ride are always added. BuildUp and Slot get no button here.
			SidePanelData panelData = new SidePanelData( this );
			panelData.SetIsRoot( false );
			panelData.PushButtonData( (int)MenuType.Status, SideMenuIcon.General, _menuContext.message.statusMenuMessage.GetMessage( 10001 ) );
			if( _menuContext.fieldContext.groupBattleInfo.IsActive() && !_menuContext.fieldContext.groupBattleInfo.IsInLobbyMap() )
			{
			}
			else
			{
				if( _menuContext.saveData.IsGlobalFlag( (int)GlobalFlagId.TutorialResidentDung ) )
				{
					panelData.PushButtonData( (int)MenuType.NormalEquip, SideMenuIcon.General, _menuContext.message.statusMenuMessage.GetMessage( 10002 ) );
				}

				if( _menuContext.saveData.IsGlobalFlag( (int)GlobalFlagId.TutorialAvatar ) )
				{
					panelData.PushButtonData( (int)MenuType.AvaterEquip, SideMenuIcon.General, _menuContext.message.statusMenuMessage.GetMessage( 10003 ) );
				}

				panelData.PushButtonData( (int)MenuType.Adjust, SideMenuIcon.General, _menuContext.message.statusMenuMessage.GetMessage( 10004 ) );
				panelData.PushButtonData( (int)MenuType.Ride, SideMenuIcon.General, _menuContext.message.statusMenuMessage.GetMessage( 10005 ) );
			}

			ImproveUISidePanel panel = _menuContext.fieldContext.uiField.uiImproveSidePanel.PushPanel( panelData );
			// Preselects Status to match the _menuType that Init sets.
			panel.SelectButton( (int)MenuType.Status );
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			_menuContext.fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);

			// UI の表示状態が変わるのでメニューの配置を更新する
			_menuUi.TotalizedEnableStatedChanged(enable);
		}

		public void CalledChangedScreenSize()
		{
			// Relayout is skipped before Init has built the menu objects and during Release, while
			// they are being destroyed.
			switch( _state )
			{
			case StateId.Load:
			case StateId.Init:
			case StateId.Release:
				break;
			default:
				LocateObjects();
				break;
			}
		}

		public bool IsFinished()
		{
			// True only after StateRelease finishes, or before Start, since the field starts at
			// Null.
			return ( _state == StateId.Null );
		}

		// システムメニュー起動フラグを取得する
		public bool IsBootSystemMenu()
		{
			return ( _bootSystemMenu );
		}

		// ウェブ誘導フラグを取得する
		public bool IsTransitionWebShop()
		{
			return ( _isTransitionWebShop );
		}

		public bool IsTransitionCourse()
		{
			return ( _isTransitionCourse );
		}

		// 状態遷移・前処理
		private void SetState( StateId state )
		{
			// Runs exit actions for the old state, then entry actions for the new one. Leaving
			// Update turns model gestures off. Leaving RideMenu shows the character select again
			// and reactivates the current character that was hidden on entry.
			switch( _state )
			{
			case StateId.Update:
				_menuUi.characterLoadAndGesture.SetModelGestureEnabled( false );
				break;
			case StateId.RideMenu:
				_menuUi.uiCharacterSelect.SetActive( true );
				_menuUi.characterLoadAndGesture.ActiveCharacter( _menuContext.currentCharacter );
				break;
			}

			_state = state;

			switch( _state )
			{
			case StateId.Load:
				Load();
				break;
			case StateId.Update:
				// Entering Update is where input comes back and the connecting icon is hidden,
				// ending any WaitCommand or WaitDataRequest.
				_uiObserver.setEnableControl( true );
				_menuContext.fieldContext.connectingIcon.Hide();
				_menuUi.characterLoadAndGesture.SetModelGestureEnabled( true );
				break;
			case StateId.WaitOkPopup:
				_uiObserver.setEnableControl( false );
				break;
			case StateId.WaitCommand:
				_uiObserver.setEnableControl( false );
				_menuContext.fieldContext.connectingIcon.Show();
				break;
			case StateId.RideMenu:
				_uiObserver.setEnableControl( false );
				_menuContext.fieldContext.connectingIcon.Hide();
				_menuContext.currentCharacter.SetActive( false );
				_menuUi.uiCharacterSelect.SetActive( false );
				_menuUi.characterLoadAndGesture.SetModelGestureEnabled( false );
				// A new RideMenuMain is made on every entry; StateRideMenu drops it when it
				// finishes.
				_rideMenuMain = new RideMenuMain();
				_rideMenuMain.Start( _menuContext.fieldContext, _menuContext.message, _uiCreator, _menuContext.masterDatas, _menuContext.saveData, _menuContext.userData );
				break;
			}
		}

		// 状態遷移
		public void TransitionUpdate()
		{
			// BuildUp, Slot and Max match no case and leave the state unchanged.
			switch( _menuType )
			{
			case MenuType.Status:
			case MenuType.NormalEquip:
			case MenuType.AvaterEquip:
			case MenuType.Adjust:
				SetState( StateId.Update );
				break;
			case MenuType.Ride:
				SetState( StateId.RideMenu );
				break;
			}
		}

		// 更新状態遷移
		private void SetUpdateState( MenuType menuType )
		{
			// End is called on the outgoing sub-state before the new one starts. Switching from
			// AvaterEquip to NormalEquip ends and restarts the same _stateEquip with a different
			// StateType. Ride leaves no sub-state, so StateUpdate skips the per-state update.
			if( _currentMenuState != null )
			{
				_currentMenuState.End();
			}

			switch( menuType )
			{
			case MenuType.Status:		_currentMenuState = _stateStatus;	break;
			case MenuType.NormalEquip:	_currentMenuState = _stateEquip;	_stateEquip.SetStateType( StatusMenuStateEquip.StateType.NormalEquip );		break;
			case MenuType.AvaterEquip:	_currentMenuState = _stateEquip;	_stateEquip.SetStateType( StatusMenuStateEquip.StateType.AvatarEquip );		break;
			case MenuType.Adjust:		_currentMenuState = _stateAdjust;	break;
			case MenuType.Ride:			_currentMenuState = null;			break;
			default: break;
			}

			if( _currentMenuState != null )
			{
				_currentMenuState.Start();
			}
		}

		// ロード処理
		private void StateLoad()
		{
			// Load already ran on entry, so this only advances to Init, which then runs on the
			// next frame.
			SetState( StateId.Init );
		}

		// 初期化処理
		private void StateInit()
		{
			Init();
		}

		// 更新処理
		private void StateUpdate()
		{
			// The current character is hidden on some paths, such as a character change or the
			// ride menu. It is shown again only once the profile window animation has ended.
			if( _menuUi.uiProfileWindow.IsAnimation() == false
			 && _menuContext.currentCharacter.isActive == false )
			{
				_menuContext.currentCharacter.SetActive( true );
				_menuUi.characterLoadAndGesture.InitCurrentCharacter();
			}

			// jewel button click
			if( _menuUi.uiMoneyHeader.GetPushedFlagGem() )
			{
				// In a group battle the jump is refused with a popup and the menu waits in
				// WaitOkPopup. Otherwise the flag is set and the menu closes, so the owner can
				// read IsTransitionWebShop.
				SoundManager.PlaySE( (int)SEIndex.Ok );

				if( _menuContext.fieldContext.groupBattleInfo.IsActive() == true )
				{
					// set modal of special map
					_menuUi.CreateOkPopup( _menuContext.message.statusMenuMessage.GetMessage( 15001 ), _menuContext.message.statusMenuMessage.GetMessage( 15002 ) );
					SetState( StateId.WaitOkPopup );
				}
				else
				{
					_isTransitionWebShop = true;
					BackRootMenu();
				}

				// Returning skips the rest of this frame's updates because the state has just
				// changed.
				return;
			}

			// course button click
			if( _menuUi.courseButton.GetPushedFlag() )
			{
				SoundManager.PlaySE( (int)SEIndex.Ok );

				if( _menuContext.fieldContext.groupBattleInfo.IsActive() == true )
				{
					// set modal of special map
					_menuUi.CreateOkPopup( _menuContext.message.statusMenuMessage.GetMessage( 15001 ), _menuContext.message.statusMenuMessage.GetMessage( 15002 ) );
					SetState( StateId.WaitOkPopup );
				}
				else
				{
					// The course button sets both flags, so an owner that checks only
					// IsTransitionWebShop also treats this close as a shop transition.
					_isTransitionWebShop = true;
					_isTransitionCourse = true;
					BackRootMenu();
				}

				return;
			}

			// キャラクター選択メニュー.
			if( _menuUi.uiCharacterSelect != null )
			{
				_menuUi.uiCharacterSelect.Update();
			}

			// プレビュ用メニュー.
			if( _menuUi.uiEquipPartsMenu != null )
			{
				_menuUi.uiEquipPartsMenu.Update();
			}

			// 各ステートの稼働.
			if( _currentMenuState != null )
			{
				_currentMenuState.Update();
			}

			_menuUi.characterLoadAndGesture.UpdateModelGesture();
		}

		// ライド画面の更新処理
		private void StateRideMenu()
		{
			// Runs the ride menu until it reports finished. With no side panel left, this menu
			// releases as well. Otherwise it goes back to the Status menu, reselects its button
			// and starts the status sub-state.
			_rideMenuMain.Update();
			if( _rideMenuMain.IsFinished() == false )
			{
				return;
			}
			_rideMenuMain = null;

			if( _menuContext.fieldContext.uiField.uiImproveSidePanel.GetPanelCount() == 0 )
			{
				SetState( StateId.Release );
			}
			else
			{
				_menuType = MenuType.Status;
				ImproveUISidePanel sidePanel = _menuContext.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel();
				sidePanel.SelectButton( (int)_menuType );
				SetCurrentUpdateState();
				TransitionUpdate();
			}
		}

		// ポップアップウィンドウ表示中
		private void StateWaitOkPopup()
		{
			// getResult returns -1 until the popup is answered; any other result closes it and
			// returns to Update.
			int result = _menuUi.okPopup.getResult();
			if( result != -1 )
			{
				_menuUi.okPopup.setSuspendImmediately();
				SetState( StateId.Update );
			}
		}

		// 開放処理
		private void StateRelease()
		{
			// Waits for the side panel's pop animation to finish. The side panel is then
			// re-enabled unless the menu is leaving for the web shop, and Null marks the menu
			// finished.
			if( _menuContext.fieldContext.uiField.uiImproveSidePanel.IsAnimation() == true )
			{
				return;
			}
			Release();

			// ボタンを有効にする
			_menuContext.fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged( !_isTransitionWebShop );

			SetState( StateId.Null );
		}

		// ルートメニューに戻る
		private void BackRootMenu()
		{
			// Input is blocked first, so nothing can act between the panel pop and the Release
			// state. Adjustments and equipment are restored from their snapshots before the avatar
			// is rebuilt, so the rebuilt look comes from saved data rather than unsent previews.
			_uiObserver.setEnableControl( false );

			_menuContext.fieldContext.uiField.uiImproveSidePanel.PopPanel();

			// 衣装調整の場合は、データを復元しておかなければならない
			if( _menuType == MenuType.Adjust )
			{
				_menuUi.uiEquipAdjustWindow.RestoreAcceAdjust();
			}

			// アバター装備もここで復元しておかないと、外見情報を送ってしまう
			RestoreEquipData();

			// アバター再生成
			_menuContext.updateAvatar.UpdateHumanAvatarByCharacter( _menuContext.currentCharacter, true, _menuContext.masterDatas, _menuContext.saveData, _menuContext.userData );

			// 開放ステートに移行
			SetState( StateId.Release );
		}

		// メニュー選択時の処理
		private void SelectMenu( MenuType menuType )
		{
			// メニュー直前のメニューが調整だったらここで復元しておく
			if( _menuType == MenuType.Adjust && _menuUi.uiEquipAdjustWindow != null )
			{
				_menuUi.uiEquipAdjustWindow.RestoreAcceAdjust();
			}

			_menuType = menuType;

			// アバター装備もここで復元しておかないと、外見情報を送ってしまう
			RestoreEquipData();

			// The status is recalculated after the restore so its parameters match the restored
			// equipment. The model load then ends in RestoreCallBack, which starts the sub-state
			// for the new menu.
			_menuContext.currentCharacterStatus.CalculateParameterAll( _menuContext.masterDatas, _menuContext.saveData, _menuContext.userData.inventory.bag );

			CommandLoadModel( _menuContext.currentCharacter, RestoreCallBack );
		}

		// 現在メニューから更新状態遷移する
		private void SetCurrentUpdateState()
		{
			// Each case passes its own value, so this amounts to SetUpdateState(_menuType) for the
			// five menus that have handling, followed by a relayout.
			switch( _menuType )
			{
			case MenuType.Status:			SetUpdateState( MenuType.Status );			break;
			case MenuType.NormalEquip:		SetUpdateState( MenuType.NormalEquip );		break;
			case MenuType.AvaterEquip:		SetUpdateState( MenuType.AvaterEquip );		break;
			case MenuType.Adjust:			SetUpdateState( MenuType.Adjust );			break;
			case MenuType.Ride:				SetUpdateState( MenuType.Ride );			break;
			}

			LocateObjects();
		}

		// 頭アバターの表示切り替え
		private void SetHeadAvatarVisibleType( bool visibleFlag )
		{
			// ボタンテキスト切り替え
			if( visibleFlag )
			{// 表示時.
				// Message ids 203 and 202 select the button label for the visible and hidden
				// cases. The model is changed only when it is ready, so a model still loading
				// keeps its current head state.
				_menuUi.visibleHeadButton.SetText( _menuContext.message.statusMenuMessage.GetMessage( 203 ) );
			}
			else
			{
				_menuUi.visibleHeadButton.SetText( _menuContext.message.statusMenuMessage.GetMessage( 202 ) );
			}

			// 現在表示モデルの頭部分表示・非表示切り替え.
			if( _menuContext.currentCharacter.IsModelReady() == true )
			{
				_menuContext.currentCharacter.SetHeadVisible( visibleFlag );

				// モーションも切り替えチェック.
				if( visibleFlag )
				{// 表示時切り替えチェック.
					_menuContext.currentCharacter.SetVisibleMotionHead( _menuContext.currentCharacter.IsVisibleMotionHead() );
				}
			}
		}

		// キャラクターの更新
		public void UpdateCharacter( int characterIndex )
		{
			// 現在のキャラクター情報を更新
			_menuContext.currentCharacterIndex	= characterIndex;
			// All current-character fields come from the party index. Index 0, for example,
			// resolves the party member id in slot 0, then the status, data and character object
			// for that id.
			_menuContext.currentCharacterId		= _menuContext.saveData.GetPartyMemberId( characterIndex );
			_menuContext.currentCharacterStatus	= _menuContext.saveData.GetCharacterStatus( _menuContext.currentCharacterId );
			_menuContext.currentCharacterData	= _menuContext.saveData.GetCharacterData( _menuContext.currentCharacterId );
			_menuContext.currentCharacter		= _menuContext.characterManager.GetUserById( _menuContext.currentCharacterId );

			_menuUi.characterLoadAndGesture.ResetGesture();
			_menuUi.characterLoadAndGesture.SetCurrentCharacter( _menuContext.currentCharacter );
			if( _menuContext.currentCharacter.IsModelReady() )
			{
				_menuUi.characterLoadAndGesture.InitCurrentModel();
			}

			// モデルデータ変更
			_menuUi.characterLoadAndGesture.ActiveCharacter( _menuContext.currentCharacter );

			// キャラクターのアバター情報
			_menuContext.updateAvatar.UpdateEquipDatasByCharacterId( _menuContext.currentCharacter.NetworkId, _menuContext.masterDatas, _menuContext.saveData, _menuContext.userData );
			_menuContext.currentCharacterStatus.CalculateParameterAll( _menuContext.masterDatas, _menuContext.saveData, _menuContext.userData.inventory.bag );

			// ここで呼ぶことでパーティ切り替え直後から設定に恥じた描画を行う.
			VisibleHeadAccessoryType visibleHeadAccessoryType = _menuContext.saveData.configData.GetHeadAvatarVisibleType();

			// プレイヤー・NPCで表示の有無を確かめる.
			bool isEnableVisible = false;
			// Visible shows head accessories for every character, VisiblePlayer only for the
			// player's own character and VisiblePartner only for others; any other setting hides
			// them.
			if( _menuContext.currentCharacter.IsMy )
			{
				if( visibleHeadAccessoryType == VisibleHeadAccessoryType.Visible || visibleHeadAccessoryType == VisibleHeadAccessoryType.VisiblePlayer )
				{
					isEnableVisible = true;
				}
			}
			else
			{
				if( visibleHeadAccessoryType == VisibleHeadAccessoryType.Visible || visibleHeadAccessoryType == VisibleHeadAccessoryType.VisiblePartner )
				{
					isEnableVisible = true;
				}
			}
			SetHeadAvatarVisibleType( isEnableVisible );

			// The snapshot is reallocated for this character and filled from whichever equip data
			// itemListEquipType selects, so RestoreEquipData can undo later unsent edits.
			SetInfomationForPreviousEquipData();
			UpdatePrevEquipItemData( GetEquipData( _menuContext.currentCharacterStatus ) );
		}

		// 装備データ復元用情報のセットアップ
		public void SetInfomationForPreviousEquipData()
		{
			// Only sizes the snapshot; UpdatePrevEquipItemData fills it.
			_menuContext.prevEquipData = new EquipData( GetEquipData( _menuContext.currentCharacterStatus ).itemUniqueIds.Length );
		}

		// ステータス情報更新
		public void UpdateStatus()
		{
			// Recalculates parameters and rebuilds the status panel if it exists. Max HP is then
			// taken from equipment parameters, and passing the current hitPoint to SetHitPoint
			// reapplies it against the new maximum.
			_menuContext.currentCharacterStatus.CalculateParameterAll( _menuContext.masterDatas, _menuContext.saveData, _menuContext.userData.inventory.bag );

			if( _menuUi.uiEquipStatusMenu != null )
			{
				_menuUi.uiEquipStatusMenu.CreateStatus( _menuContext.currentCharacter, _menuContext.currentCharacterStatus, _uiCreator );
			}

			_menuContext.currentCharacter.maxHitPoint = _menuContext.currentCharacterStatus.parameter.equipParam.maxHitPoint;
			_menuContext.currentCharacter.SetHitPoint( _menuContext.currentCharacter.hitPoint );
		}

		// アバター装備復元データの更新
		public void UpdatePrevEquipItemData( EquipData equipData )
		{
			// Copies by the source's length, so the snapshot must be at least as long. That holds
			// when both come from GetEquipData on the same status and equip type.
			for( int i = 0; i < equipData.itemUniqueIds.Length; i++ )
			{
				_menuContext.prevEquipData.itemUniqueIds[i] = equipData.itemUniqueIds[i];
			}
		}

		// アバター装備データの復元
		public void RestoreEquipData()
		{
			// Does nothing unless the item list window exists and a snapshot was taken. Otherwise
			// it writes the snapshot back into the live equip data in place.
			if( _menuUi.uiEquipItemListWindow == null
			 || _menuContext.prevEquipData == null )
			{
				return;
			}

			EquipData equipData = GetEquipData( _menuContext.currentCharacterStatus );
			if( equipData != null )
			{
				for( int i = 0; i < equipData.itemUniqueIds.Length; i++ )
				{
					equipData.itemUniqueIds[i] = _menuContext.prevEquipData.itemUniqueIds[i];
				}
			}
		}

		// 現在キャラクターステータス再計算
		public void CalculateCharacterStatus()
		{
			// Unlike UpdateStatus, this expects the status menu to exist already and only
			// refreshes its values.
			_menuContext.currentCharacterStatus.CalculateParameterAll( _menuContext.masterDatas, _menuContext.saveData, _menuContext.userData.inventory.bag );

			_menuUi.uiEquipStatusMenu.UpdateStatus( _menuContext.currentCharacterStatus );
		}

		// 装備スロットメニュー更新
		public void UpdateEquipPartsMenu()
		{
			// Status and Ride leave the parts menu mode unchanged; the data is set in every case.
			switch( _menuType )
			{
			case MenuType.NormalEquip:	_menuUi.uiEquipPartsMenu.SetMode( UIEquipPartsMenu.MenuMode.Normal );		break;
			case MenuType.AvaterEquip:	_menuUi.uiEquipPartsMenu.SetMode( UIEquipPartsMenu.MenuMode.Avatar );		break;
			case MenuType.Adjust:		_menuUi.uiEquipPartsMenu.SetMode( UIEquipPartsMenu.MenuMode.Adjust );		break;
			}
			_menuUi.uiEquipPartsMenu.SetData( _menuContext.currentCharacterStatus, _menuContext.currentCharacter );
		}

		// 装備ステータスメニューを開く
		public void OpenEquipStatusMenu( bool activeStatus )
		{
			// 初開きメニューの場合
			if( _menuUi.uiEquipStatusMenu == null )
			{
				// The first call creates the menu on canvas 16, fills it and lays it out; the item
				// name is cleared on every open.
				_menuUi.uiEquipStatusMenu = new UIEquipStatusMenu( UICanvasManager.getInstance().getCanvas( 16 ).canvasTransform, _uiCreator, _menuContext );
				UpdateStatus();
				LocateObjects();
			}

			_menuUi.uiEquipStatusMenu.SetEquipItemName( string.Empty );

			// キャラ選択メニューを開く場合
			if( activeStatus )
			{
				_menuUi.uiEquipStatusMenu.SetActive( true );
			}
			else
			{// ステータスメニューは開いたまま、アイテム一覧が開く場合
				_menuUi.uiEquipStatusMenu.SetActiveEquipItemName( true );
			}
		}

		// 装備ステータスメニューを閉じる
		public void CloseEquipStatusMenu()
		{
			if( _menuUi.uiEquipStatusMenu != null )
			{
				_menuUi.uiEquipStatusMenu.SetActive( false );
			}
		}

		// 装備スロットメニューをひらく
		public void OpenEquipPartsMenu()
		{
			// Created on first use and then laid out; the open animation starts only if the menu
			// is not already shown. The course button shows only when the course data has no error
			// and IsCourse reports false for Fashion.
			if( _menuUi.uiEquipPartsMenu == null )
			{
				_menuUi.uiEquipPartsMenu		= new UIEquipPartsMenu( _uiCanvas.canvasTransform, _menuContext, _uiCreator );
	
				LocateObjects();
			}
			UpdateEquipPartsMenu();

			if( _menuUi.uiEquipPartsMenu.IsActive() == false )
			{
				_menuUi.uiEquipPartsMenu.StartOpenAnimation();
			}

			if( _menuContext.userData.courseManager.isError() == true )
			{
				_menuUi.courseButton.SetActive( false );
			}
			else if( _menuContext.userData.courseManager.IsCourse( Briletro.CourseType.Fashion ) == true )
			{
				_menuUi.courseButton.SetActive( false );
			}
			else
			{
				_menuUi.courseButton.SetActive( true );
			}
		}

		// 装備スロットメニューを閉じる
		public void CloseEquipPartsMenu()
		{
			// Closing hides the course button even when the parts menu was not open.
			if( _menuUi.uiEquipPartsMenu != null
			 && _menuUi.uiEquipPartsMenu.IsActive() == true )
			{
				_menuUi.uiEquipPartsMenu.StartCloseAnimation();
			}

			_menuUi.courseButton.SetActive( false );
		}

		// 装備データ配列取得
		public EquippedData[] GetEquippedDatas()
		{
			// Only the avatar equip menu uses avatar data; every other menu gets the normal
			// equipped list.
			if( _menuType == MenuType.AvaterEquip )
			{
				return _menuContext.updateAvatar.GetAvatarDatas();
			}

			return _menuContext.updateAvatar.GetEquipDatas();
		}

		// 装備データ取得
		public EquipData GetEquipData( CharacterStatus status )
		{
			// Chooses by the context's item list type, not by _menuType, so callers depend on that
			// type matching the list being edited. Any type other than Avatar and SubEquip gives
			// equipData.
			if( _menuContext.itemListEquipType == ItemEquipType.Avatar )
			{
				return status.avatarData;
			}
			else if( _menuContext.itemListEquipType == ItemEquipType.SubEquip )
			{
				return status.subEquipData;
			}
			return status.equipData;
		}

		// 装備の更新.
		public void UpdateEquip( int updateIndex, UniqueItemData attachItemUniqueData, ItemData attachItemData, int characterId, bool attachFlag )
		{
			// Accessory slots go through UpdateAccessory instead, so this method returns for them.
			if( updateIndex == (int)EquipsIndex.Accessory1 || updateIndex == (int)EquipsIndex.Accessory2 || updateIndex == (int)EquipsIndex.Accessory3 )
			{
				return;
			}

			CharacterStatus characterStatus					= _menuContext.saveData.GetCharacterStatus( characterId );
			EquippedData[]	equippedDatas					= GetEquippedDatas();
			EquipData equipData								= GetEquipData( characterStatus );
			UniqueItemData selectedEquippedItemUniqueData	= equippedDatas[updateIndex].uniqueData;

			// Removing an item from an empty slot changes nothing.
			if( attachFlag == false && selectedEquippedItemUniqueData == null )
			{
				return;
			}

			bool isParallelDual = characterStatus.HasDualWeaponPassive();

			// Walks every part slot. The target slot gets the new item, or is cleared on removal.
			// When attaching, other slots whose item conflicts with the new one are cleared,
			// unless the character has the dual weapon passive and the two categories form a valid
			// complex weapon pair.
			for( int i = 0; i < _menuContext.partsIndexes.Length; i++ )
			{
				int equipPartsIndex = _menuContext.partsIndexes[i];
				if( attachFlag == true )
				{
					// 装備.
					if( updateIndex == equipPartsIndex )
					{
						// 同じ装備スロットが編集対象の場合.
						ChangeEquip( equipData, equipPartsIndex, attachItemUniqueData.uniqueId, ref equippedDatas, attachItemUniqueData, attachItemData );
					}
					else
					{
						// Without item data for the new item no conflict can be checked, so other
						// slots are left as they are.
						if( attachItemData == null )
						{
							continue;
						}
						
						UniqueItemData targetEquippedItemUniqueData = equipData.GetItemUniqueData(
							(EquipsIndex)equipPartsIndex,
							_menuContext.userData.inventory.bag,
							_menuContext.currentCharacterData.inventory
						);
						if( targetEquippedItemUniqueData == null )
						{
							continue;
						}

						ItemData targetEquippedItemData = targetEquippedItemUniqueData.GetItemData( _menuContext.masterDatas );
						if( isParallelDual == true
						 && _menuContext.masterDatas.masterComplexWeaponFamilyData.IsValid( attachItemData.itemCategory, targetEquippedItemData.itemCategory ) == true )
						{
							continue;
						}

						// パーツに衝突するアイテムが存在しているか.
						if( attachItemData.IsConflictParts( targetEquippedItemData ) == true )
						{
							ChangeEquip( equipData, equipPartsIndex, 0, ref equippedDatas, null, null );
						}
					}
				}
				else
				{
					// 装備解除.
					if( updateIndex == equipPartsIndex )
					{
						// 同じ装備スロットが編集対象の場合、装備解除させる.
						ChangeEquip( equipData, equipPartsIndex, 0, ref equippedDatas, null, null );
					}
					else if( isParallelDual && _menuType == MenuType.NormalEquip && updateIndex == (int)EquipsIndex.MainWeapon && equipPartsIndex == (int)EquipsIndex.SubWeapon )
					{
						// With the dual weapon passive in normal equip, removing the main weapon
						// also clears the sub weapon slot when the item there has an own equip
						// index other than SubWeapon.
						ItemData subWeaponItemData = equipData.GetItemData(
							(EquipsIndex)equipPartsIndex,
							_menuContext.userData.inventory.bag,
							_menuContext.currentCharacterData.inventory,
							_menuContext.masterDatas
						);
						if( subWeaponItemData != null && subWeaponItemData.GetEquipIndex() != EquipsIndex.SubWeapon )
						{
							ChangeEquip( equipData, equipPartsIndex, 0, ref equippedDatas, null, null );
						}
					}
				}
			}
		}

		// サブ装備の更新.
		public void UpdateSubEquip( int updateIndex, long itemUniqueId, int characterId )
		{
			// Returns when the character has no sub-equip slots. The target comes from
			// GetEquipData, so it is sub-equip data only while itemListEquipType is SubEquip.
			if( _menuContext.currentCharacterStatus.subEquipData.itemUniqueIds.Length <= 0 )
			{
				return;
			}

			EquipData equipData = GetEquipData( _menuContext.currentCharacterStatus );
			equipData.ChangeEquip( updateIndex, itemUniqueId );
		}

		// アクセサリー装備更新.
		public void UpdateAccessory( int updateIndex, UniqueItemData attachItemUniqueData, ItemData attachItemData, int characterId, bool attachFlag )
		{
			// Handles only the three accessory slots and, unlike UpdateEquip, checks no conflicts
			// with other slots.
			if( updateIndex != (int)EquipsIndex.Accessory1 && updateIndex != (int)EquipsIndex.Accessory2 && updateIndex != (int)EquipsIndex.Accessory3 )
			{
				return;
			}

			CharacterStatus characterStatus					= _menuContext.saveData.GetCharacterStatus( characterId );
			EquippedData[]	equippedDatas					= GetEquippedDatas();
			EquipData equipData								= GetEquipData( characterStatus );
			UniqueItemData selectedEquippedItemUniqueData	= equippedDatas[updateIndex].uniqueData;

			if( attachFlag == true )
			{
				ChangeEquip( equipData, updateIndex, attachItemUniqueData.uniqueId, ref equippedDatas, attachItemUniqueData, attachItemData );
			}
			else
			{
				// 装備解除.
				if( selectedEquippedItemUniqueData == null )
				{
					return;
				}

				ChangeEquip( equipData, updateIndex, 0, ref equippedDatas, null, null );
			}
		}

		// 装備外し.
		public void UpdateAvatarWeapon( int characterId, int equipIndex, bool attachFlag )
		{
			// Only the main and sub weapon indexes do anything. Example: attaching to the main
			// slot while the real sub slot is empty but an avatar sub weapon is set clears that
			// avatar sub weapon. The avatar look on the main slot is also cleared if set, and a
			// single avatar update is sent only if something changed.
			switch( (EquipsIndex)equipIndex )
			{
			case EquipsIndex.MainWeapon:
			case EquipsIndex.SubWeapon:
				{
					CharacterStatus status	= _menuContext.saveData.GetCharacterStatus( characterId );
					EquipData avatarData	= status.avatarData;
					EquipData equipData		= status.equipData;
					bool isChanged			= false;

					if( attachFlag )
					{
						EquipsIndex targetIndex = equipIndex == (int)EquipsIndex.MainWeapon ? EquipsIndex.SubWeapon : EquipsIndex.MainWeapon;
						if( equipData.GetItemUniqueId( targetIndex ) == 0 && avatarData.GetItemUniqueId( targetIndex ) != 0 )
						{
							avatarData.ChangeEquip( (int)targetIndex, 0 );
							isChanged = true;
						}
					}

					if( avatarData.GetItemUniqueId( (EquipsIndex)( equipIndex ) ) != 0 )
					{
						avatarData.ChangeEquip( equipIndex, 0 );
						isChanged = true;
					}

					if( isChanged == true )
					{
						// サーバーに送信.
						_menuContext.fieldContext.sendBuffer.SendChangeAvatarEquip(
							characterId,
							avatarData,
							_menuContext.authenticate.GetAuthToken(),
							_menuContext.gameConfigData
						);
					}
				}
				break;
			}
		}

		// 指定装備アイテムの変更.
		private void ChangeEquip( EquipData equipData, int equipIndex, long uniqueId, ref EquippedData[] equippedDatas, UniqueItemData uniqueItemData, ItemData itemData )
		{
			// 指定パラメータでデータを変更.
			equipData.ChangeEquip( equipIndex, uniqueId );

			// Keeps the shown equipped list in step with the live equip data; prevItemData keeps
			// the item shown before this change. Clearing a slot passes id 0 with null data.
			equippedDatas[equipIndex].uniqueData = uniqueItemData;
			equippedDatas[equipIndex].prevItemData = equippedDatas[equipIndex].itemData;
			equippedDatas[equipIndex].itemData = itemData;
		}

		// コマンド発行（プレビューキャラクタ読み込み）
		public void CommandLoadPreview( UIEquipListItemData selectItemListData, StatusMenuLoadPreviewCommand.FinishCallback callBack )
		{
			// Every Command method queues a command and enters WaitCommand, which disables input
			// and shows the connecting icon until a callback returns the menu to Update.
			_commandContainer.Add( new StatusMenuLoadPreviewCommand( _menuContext.currentCharacter, selectItemListData, this, _menuContext, _menuUi.characterLoadAndGesture, callBack ) );
			SetState( StateId.WaitCommand );
		}

		// コマンド発行（キャラクター変更）
		public void CommandLoadChangeCharacter( int nextCharaIndex, StatusMenuLoadChangeCharacterCommand.FinishCallback callBack )
		{
			_commandContainer.Add( new StatusMenuLoadChangeCharacterCommand( nextCharaIndex, this, _menuContext, _menuUi.characterLoadAndGesture, callBack ) );
			SetState( StateId.WaitCommand );
		}

		// コマンド発行（モデルロード）
		public void CommandLoadModel( Character target, StatusMenuLoadModelCommand.FinishCallback callBack )
		{
			_commandContainer.Add( new StatusMenuLoadModelCommand( target, _menuContext, _menuUi.characterLoadAndGesture, callBack ) );
			SetState( StateId.WaitCommand );
		}

		// コマンド発行（キャラクター情報ロード）
		public void CommandLoadCharacter( Character target, bool reloadModel, StatusMenuLoadCharacterCommand.FinishCallback callBack )
		{
			_commandContainer.Add( new StatusMenuLoadCharacterCommand( target, reloadModel, _menuContext, _menuUi.characterLoadAndGesture, callBack ) );
			SetState( StateId.WaitCommand );
		}

		// コールバック（ChangeCharacter）
		private void ChangeCharacterCallBack()
		{
			// Lets the active sub-state react to the newly loaded character, then lays the UI out
			// again.
			_currentMenuState.ChangeCharacter();
			LocateObjects();
		}

		// コールバック（Restore）
		private void RestoreCallBack()
		{
			// Runs after SelectMenu's model load; starts the sub-state for the newly selected menu
			// and leaves WaitCommand through TransitionUpdate.
			SetCurrentUpdateState();
			TransitionUpdate();
		}

		// ポインタアップハンドラ（メニューボタン）
		public void OnPointerUpMenuButton( ImproveUISidePanel panel, int tag )
		{
			// Ignored outside Update, when the button is already the current menu, or while a
			// command runs. The button is selected before the menu switch starts the model load.
			if( _state != StateId.Update )
			{
				return;
			}

			MenuType selectTag = (MenuType)tag;
			if( selectTag == this._menuType )
			{
				return;
			}

			// モデル読み込み中.
			if( _commandContainer.GetRunCount() > 0 )
			{
				return;
			}

			panel.SelectButton( tag );
			SelectMenu( (MenuType)tag );
		}

		// ポインタアップハンドラ（メニューなど戻る）
		public void OnPointerUpMenuBackButton( bool close )
		{
			// Same guards as the menu buttons, then the menu closes through BackRootMenu.
			if( _state != StateId.Update )
			{
				return;
			}

			// モデル読み込み中.
			if( _commandContainer.GetRunCount() > 0 )
			{
				return;
			}
			BackRootMenu();
		}

		// ポインタアップハンドラ（ステータスキャラクタ選択メニュー）
		private void OnPointerUpCharacterSelect( int charaSelectIndex )
		{
			if( _state != StateId.Update )
			{
				return;
			}

			// A negative index means no character was picked.
			if( charaSelectIndex < 0 )
			{
				return;
			}

			if( _menuContext.currentCharacterIndex == charaSelectIndex )
			{
				return;
			}

			// モデル読み込み中.
			if( _commandContainer.GetRunCount() > 0 )
			{
				return;
			}

			SoundManager.PlaySE( (int)SEIndex.Ok );

			// The current character is hidden and its unsent equipment restored before the switch,
			// so the snapshot is not carried over to the next character.
			_menuContext.currentCharacter.SetActive( false );
			RestoreEquipData();
			CommandLoadChangeCharacter( charaSelectIndex, ChangeCharacterCallBack );
		}

		// ポインタアップハンドラ（アイテム詳細画面からアイテム一覧画面に戻る）
		public void OnPointerUpItemDetailOptionButton()
		{
			if( _state != StateId.Update )
			{
				return;
			}

			// Tag 3 is MenuType.Adjust by the enum's values, so this acts like pressing the Adjust
			// button, guards included.
			OnPointerUpMenuButton( _menuContext.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel(), 3 );
		}

		// 就職可能リストを受信し通信中アイコンを停止→初期化用リクエストを続行
		public void OnRecvJobListEvent( JobListEvent packet )
		{
			// Input is re-enabled here, but RequestInitData may disable it again at once if
			// another fetch is still needed.
			_menuContext.fieldContext.connectingIcon.Hide();
			_menuContext.fieldContext.uiField.uiImproveSidePanel.SetEnableControl( true );
			_uiObserver.setEnableControl( true );
			_menuContext.playerStatus.jobData.FromPacket( packet );
			RequestInitData();
		}

		// 称号情報を受信し通信中アイコンを停止→初期化用リクエストを続行
		public void OnRecvOtherMoodEvent( OtherMoodEvent packet )
		{
			_menuContext.fieldContext.connectingIcon.Hide();
			_menuContext.fieldContext.uiField.uiImproveSidePanel.SetEnableControl( true );
			_uiObserver.setEnableControl( true );
			// receivedProfile must be set before RequestInitData; otherwise the same profile
			// request would be sent again.
			_menuContext.saveData.profile = packet.Mood;

			_menuContext.saveData.receivedProfile = true;

			if( _menuUi.uiProfileWindow != null )
			{
				_menuUi.uiProfileWindow.SetProfile();
			}
			RequestInitData();
		}

		// ボンドリストを受信し通信中アイコンを停止→初期化用リクエストを続行
		public void OnRecvBondMyListEvent( BondMyListEvent _packet )
		{
			// The name is stored only on success and only from an entry marked active; otherwise
			// receivedActiveBondName stays false. Either way, the menu goes straight on to the
			// character load instead of back through RequestInitData.
			_menuContext.fieldContext.uiField.uiImproveSidePanel.SetEnableControl( true );
			_uiObserver.setEnableControl( true );

			BondMyListResult result = _packet.result;
			if( result == BondMyListResult.SUCCESS )
			{
				for( int i = 0; i < _packet.BondList.Length; i++ )
				{
					if( _packet.BondList[i].ActiveBond == true  )
					{
						_menuContext.userData.activeBondData.activeBondName = _packet.BondList[i].Name;
						_menuContext.userData.receivedActiveBondName = true;
						break;
					}
				}
			}

			_menuContext.fieldContext.connectingIcon.Hide();
			_menuUi.uiProfileWindow.SetProfile();
			CommandLoadCharacter( _menuContext.currentCharacter, false, LoadCharacterCallBack );
		}

		// 装備変更情報を送信
		public void SendEquipItemUpdate( int characterId )
		{
			// Sends the snapshot, not the live equip data, through the send that matches
			// itemListEquipType; any other type sends nothing. The snapshot therefore has to hold
			// the state that should reach the server.
			switch( _menuContext.itemListEquipType )
			{
			case ItemEquipType.Equip:
				_menuContext.fieldContext.sendBuffer.SendChangeEquip( characterId, _menuContext.prevEquipData, _menuContext.authenticate.GetAuthToken(), _menuContext.gameConfigData );		break;
			case ItemEquipType.Avatar:
				_menuContext.fieldContext.sendBuffer.SendChangeAvatarEquip( characterId, _menuContext.prevEquipData, _menuContext.authenticate.GetAuthToken(), _menuContext.gameConfigData );			break;
			case ItemEquipType.SubEquip:
				_menuContext.fieldContext.sendBuffer.SendChangeSubEquip( characterId, _menuContext.prevEquipData, _menuContext.authenticate.GetAuthToken(), _menuContext.gameConfigData );			break;
			default: break;
			}
		}

		// インベントリーイベントを受信（アイテム使用）
		public void OnRecvInventoryUpdateEventForItemUse( InventoryUpdateEvent packet )
		{
			// Forwarded to the equip state, which exists only after Init.
			_stateEquip.OnRecvInventoryUpdateEventForItemUse( packet );
		}

		// インベントリーイベントを受信（ライドメニュー）
		public void OnRecvInventoryUpdateEventForRideMenu( InventoryUpdateEvent packet )
		{
			// Ride inventory events are dropped while the ride menu is not open.
			if( _rideMenuMain != null )
			{
				_rideMenuMain.OnRecvInventoryUpdateEvent( packet );
			}
		}

		// 称号情報の受信
		public void OnRecvMyMoodEvent( MyMoodEvent packet )
		{
			// Forwarded to the status state, which exists only after Init.
			_stateStatus.OnRecvMyMoodEvent( packet );
		}

		// フレンド拒否イベントを取得（称号）
		public void OnRecvFriendRefusalEventForMood( FriendRefusalEvent packet )
		{
			_stateStatus.OnRecvFriendRefusalEventForMood( packet );
		}

		// 装備テンプレ変更イベントを取得（装備登録）
		public void OnRecvEquipTemplate( EquipTemplateEvent packet )
		{
			_stateEquip.OnRecvEquipTemplate( packet );
		}

		// 服飾品アイテム管理一覧取得イベントを取得（服飾品アイテム管理一覧）
		public void OnRecvDresserItemListEvent( ItemDresserListEvent packet )
		{
			_stateEquip.OnRecvDresserItemListEvent( packet );
		}

		// キャラクタライドイベントを受信（ライドメニュー）
		public void OnRecvCharacterRideEvent( CharacterRideEvent packet )
		{
			// Ride events are dropped while the ride menu is not open.
			if( _rideMenuMain != null )
			{
				_rideMenuMain.OnRecvCharacterRideEvent( packet );
			}
		}

	}

}
