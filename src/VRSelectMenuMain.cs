/*
 * Runs a side-panel menu for picking a VR button type, stepping one state per Update from Load
 * through Init to Select, then to Release and Null. Start seeds result from the save data. Init
 * builds the config window and explanation panel, pushes a side panel and preselects that value.
 * Each option change stores the chosen index in result. The back button starts the close
 * animations and enters Release, which waits for the config window's animation before destroying
 * everything. The explanation panel animates in PostUpdate, which is registered in Init and
 * removed in Release.
 */
using UnityEngine;

namespace Briletro{
	public class VRSelectMenuMain : ISidePanelMenu, UIControllableObserverListner, IPostUpdateable, IScene
	{
		enum StateId 
		{
			Null,
			Load,
			Init,
			Select,
			Release,
		}
		private StateId _state;
		
		enum MenuType 
		{
			Back = 0,
			VRSelect,
		}
		/// <summary>
		/// The current choice: it starts as the saved value and changes with each option picked.
		/// </summary>
		public VRType result;

		private FieldContext		_fieldContext;
		private FieldMessageResource _message;

		private LegacyUICreator		_uiCreator;
		private UICanvas			_uiCanvas;

		private bool _bootSystemMenu;

		private UIControllableObserver		_uiObserver;
		private bool _isClose;
		
		private LegacyUIConfigWindow	_uiConfigWindow;
		private LegacyUIConfigExplanation	_uiConfigExplanation;

		public VRSelectMenuMain ()
		{
			DebugGCWatcher.Register (this);
		}

		public void Start(bool bootSystemMenu, FieldContext fieldContext, SaveData saveData, LegacyUICreator uiCreator)
		{
			_fieldContext = fieldContext;
			result = saveData.vrButtonType;
			_bootSystemMenu = bootSystemMenu;
			_message = fieldContext.messageResource;
			_uiCreator = uiCreator;
			SetState( StateId.Load );
		}
		
		public void Destroy()
		{
			Release();
		}

		public void Update ()
		{
			switch( _state )
			{
			case StateId.Load:		StateLoad();		break;
			case StateId.Init:		StateInit();		break;
			case StateId.Select:	StateSelect();	break;
			case StateId.Release:	StateRelease();	break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public bool IsBootSystemMenu(){
			return _bootSystemMenu;
		}

		public void TotalizedEnableStatedChanged (bool enable) {
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
			_uiConfigWindow.SetEnableControl (enable);
		}

		
		public void CalledChangedScreenSize()
		{
			switch( _state )
			{
			// Only Select repositions: before Init the windows do not exist, and once Release
			// starts they are about to be destroyed.
			case StateId.Null:
			case StateId.Load:
			case StateId.Init:
			case StateId.Release:
				break;
			default:	
				LocateObjects();		
				break;
			}
		}

		public void PostUpdate(){
			// Runs only while registered, which Init does and Release undoes.
			_uiConfigExplanation.UpdateAnimation ();
		}

		private void SetState( StateId state )
		{
			_state = state;
			switch( _state )
			{
			case StateId.Load:		Load();		break;
			}
		}
		
		private void Load()
		{
		}
		
		private void Init()
		{
			GameMain.Instance.AddPostUpdatable (this);
			_uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.OmotenashiSendSelect);
			// The observer is created and registered before the side panel is pushed, and its
			// input is switched on only at the end of Init.
			_uiObserver = new UIControllableObserver( _uiCanvas, this );
			UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

			SidePanelData sidePanelData = new SidePanelData (this);
			sidePanelData.SetIsRoot (false);
			_fieldContext.uiField.uiImproveSidePanel.PushPanel (sidePanelData);

			_uiConfigWindow = new LegacyUIConfigWindow( _uiCanvas, _message, _uiCreator );
			_uiConfigWindow.pointerUpSelectedCallBack = OnChangeConfig;
			// The window's own close button is hidden; closing goes through
			// OnPointerUpMenuBackButton.
			_uiConfigWindow.SetActiveCloseButton (false);

			_uiConfigExplanation = new LegacyUIConfigExplanation (_uiCanvas, _message, _uiCreator);
			_uiConfigExplanation.SetAnchor (RectTransformAnchor.BottomLeft);
			
			UIConfigData configData = new UIConfigData();
			configData.title = _message.vrMenuMessage.GetMessage(VRMenuMessage.Text.VRMenuTitle);
			configData.explanation = _message.vrMenuMessage.GetMessage(VRMenuMessage.Text.SelectVRButtonExplanation);
			configData.detailExplanation = _message.vrMenuMessage.GetMessage(VRMenuMessage.Text.SelectVRButtonExplanation);
			// Preselects the saved option; the four labels below are options 0 to 3, and the
			// picked index is cast back to VRType in OnChangeConfig.
			configData.SetInt((int)result);
			configData.SetConfigTypeButton(new string[]{
				_message.vrMenuMessage.GetMessage(VRMenuMessage.Text.VRType_1),
				_message.vrMenuMessage.GetMessage(VRMenuMessage.Text.VRType_2),
				_message.vrMenuMessage.GetMessage(VRMenuMessage.Text.VRType_3),
				_message.vrMenuMessage.GetMessage(VRMenuMessage.Text.VRType_4),
			});
			_uiConfigWindow.Open (configData);
			_uiConfigExplanation.Open (configData);

			_uiConfigWindow.StartOpenAnimation();
			_uiConfigExplanation.StartOpenAnimation();
			
			LocateObjects();
			_uiObserver.setEnableControl(true);
			SetState( StateId.Select );
		}
		
		private void Release()
		{
			GameMain.Instance.RemovePostUpdatable (this);
			
			// The null checks let Release run again, as from Destroy after StateRelease, without
			// touching objects already destroyed.
			if (_uiObserver != null) {
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}
			
			if ( _uiConfigWindow != null )
			{
				_uiConfigWindow.Destroy();
				_uiConfigWindow = null;
			}

			if(_uiConfigExplanation != null )
			{
				_uiConfigExplanation.Destroy();
				_uiConfigExplanation = null;
			}
		}
		
		private void StateLoad()
		{
			SetState( StateId.Init );
		}
		
		private void StateInit()
		{
			Init();
		}

		private void StateSelect()
		{
			_uiConfigWindow.Update ();
			_uiConfigExplanation.Update();
		}
		
		private void StateRelease()
		{
			// Only the config window's close animation is awaited before teardown.
			if ( _uiConfigWindow.IsAnimation() ) {
				return;
			}

			Release();
			
			SetState( StateId.Null );
		}
		
		private void LocateObjects()
		{
			float left = _uiCanvas.getCoords().getLeftX();
			float right = -_uiCanvas.getCoords().getRightX();
			float bottom = _uiCanvas.getCoords().getBottomY();
			float top = -_uiCanvas.getCoords().getTopY();
			// Worked example: with a left edge at -640, basePositionX is -640 + 160 - 16 = -496.
			// The window center sits half its width to the right of that and half its height above
			// the bottom, less 2.
			float basePositionX = left + 160.0f - 16.0f;
			_uiConfigWindow.SetPosition(basePositionX + _uiConfigWindow.GetSize().x*0.5f, bottom + _uiConfigWindow.GetSize().y*0.5f - 2.0f);
			if (Hardware.IsLandscape ()) {
				float uiSafeHeight = _uiCanvas.getCoords().getHeight();
				_uiConfigExplanation.SetPosition(right - _uiConfigExplanation.GetSize().x * 0.5f, top + _uiConfigExplanation.GetSize().y * 0.5f + 88.0f - uiSafeHeight);
			} else {
				_uiConfigExplanation.SetPosition(right - _uiConfigExplanation.GetSize().x * 0.5f, top - _uiConfigExplanation.GetSize().y * 0.5f - 88.0f);
			}
		}

		private void SelectMenu( MenuType tag )
		{
		}

		private void BackRootMenu()
		{
			// Input through the observer is cut first, before the panel pops and the close
			// animations start.
			_uiObserver.setEnableControl(false);
			_fieldContext.uiField.uiImproveSidePanel.PopPanel ();
			_uiConfigWindow.StartCloseAnimation ();
			_uiConfigExplanation.StartCloseAnimation();
			SetState( StateId.Release );
		}
		
		private void OnChangeConfig( UIConfigData data )
		{
			SoundManager.PlaySE( SEID.CHANGING_UI_SETTINGS_2 );
			int configValue = data.GetInt();
			_uiConfigExplanation.SetExplanation (data);
			// The value is the picked option index, cast directly to VRType.
			result = (VRType)configValue;
		}
		
		private void OnPointerUpMenu( int tag )
		{
			SelectMenu( (MenuType)tag );
		}

		// パネルのボタンが押されたら
		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag){

		}


		public void OnPointerUpMenuBackButton(bool close){
			_isClose = close;
			BackRootMenu ();
		}

		/// <summary>
		/// Reports the flag passed with the last back-button press.
		/// </summary>
		public bool IsClose(){
			return _isClose;
		}
	}
}
