/*
 * Builds a vertical slider panel for choosing a grid level in housing edit. It has a rotated
 * backing image, two arrow buttons, two labelled buttons, and title and value texts, all parented
 * to one root RectTransform. After the constructor runs, Update must be called each frame so the
 * arrow repeat buttons can step the slider. Every slider change passes through OnValueChange,
 * which refreshes the value text and forwards to the handler registered with
 * SetValueChangeCallBack. The two labelled buttons are only polled here, and the caller pushes
 * their new look back through SetSwitchState and SetToggleState. Destroy releases each child and
 * then the root.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 地面の高さ指定スライダー
	/// </summary>
	public class LegacyUIHousingHeightSlider
	{
        /// <summary>
        /// Offset of the slider from the root's centre anchor. Both values are zero, which keeps
        /// the 312-long track centred (half-length 156), so the arrows at y 170 and -170 sit just
        /// past its ends.
        /// </summary>
        private const float SLIDER_CENTER_POS_X = 0.0f;
        private const float SLIDER_CENTER_POS_Y = 0.0f;

        //--------------------------------------------------------------------
        private RectTransform _rootRect;
        private LegacyUIRawImage _baseImage;
        private LegacyUISliderRawImage _slider;
        private LegacyUIRawImageButton _upArrowButton;
        /// <summary>
        /// Repeat wrappers made from the arrow buttons. Update reads their pushed flags, not the
        /// plain buttons', to step the slider.
        /// </summary>
        private LegacyUIRawImageRepeatButton _upArrowRepeatButton;
        private LegacyUIRawImageButton _downArrowButton;
        private LegacyUIRawImageRepeatButton _downArrowRepeatButton;
        private CustomText _titleText;
        private CustomText _valueText;
        /// <summary>
        /// These two are only exposed through GetPushedSwitch and GetPushedToggle. A press changes
        /// no label or image here; the caller answers with SetSwitchState or SetToggleState.
        /// </summary>
        private LegacyUIRawImageButton _gridSwitchButton;
        private LegacyUIRawImageButton _gridCullingToggle;

        //--------------------------------------------------------------------
        // オプション引数が必要なためデリゲートで登録されないのでこっちで保持しておく
        private LegacyUISliderRawImage.ValueChangedCallback resister_value_change_callback;

		//--------------------------------------------------------------------
		public LegacyUIHousingHeightSlider( RectTransform parent , LegacyUICreator uiCreator , FieldMessageResource message )
		{
			// One shared texture supplies every image below, and each element picks its own region
			// with a pixel rectangle.
			UnityEngine.Object texture = UIResource.getResource( UIPreset.GetCommonTexture() );

			//----------------------------------------------------------------
			GameObject resource = new GameObject( "HeightSlider" );
			_rootRect = resource.AddComponent<RectTransform>();
			_rootRect.SetParent( parent );
			// Anchoring both corners at (0, 0.5) pins the root to the middle of the parent's left
			// edge. SetPosition's x is therefore measured from that edge, and y from the vertical
			// centre.
			_rootRect.anchorMax = new Vector2( 0.0f , 0.5f );
			_rootRect.anchorMin = new Vector2( 0.0f , 0.5f );
			_rootRect.localScale = Vector3.one;
			_rootRect.localRotation = Quaternion.identity;
			_rootRect.localPosition = Vector3.zero;

			//----------------------------------------------------------------
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch , uiCreator );
			_baseImage.SetParent( _rootRect );
			_baseImage.SetAnchor( RectTransformAnchor.Center );
			_baseImage.SetImage( texture );
			_baseImage.SetUVPixel( ( 512 + 256 + 40 ) , 288 , 56 , 40 );
			_baseImage.SetNinePatchBorder( 24 , 24 , 24 , 24 );
			_baseImage.SetSize( 456 , 76 );
			// Rotating by 90 turns the 456 by 76 nine-patch into a tall strip behind the vertical
			// track, and the 32 offset raises it slightly above the root's centre.
			_baseImage.SetRotation( 90 );
			_baseImage.SetPosition( 0.0f , 32.0f );

			//----------------------------------------------------------------
			GameObject object_slider = uiCreator.CreateRawImageSlider();
			object_slider.transform.SetParent( _rootRect , false );
			_slider = object_slider.GetComponent< LegacyUISliderRawImage >();
			_slider.SetAnchor( RectTransformAnchor.Center );
			_slider.SetOrientation( LegacyUISliderOrientation.Vertical );
			_slider.SetPosition( new Vector2( SLIDER_CENTER_POS_X , SLIDER_CENTER_POS_Y ) );
			_slider.SetThumbImage( texture );
			_slider.SetThumbUVPixel( ( 512 ) , 288 , 64 , 64 );
			_slider.SetTrackImage( texture );
			_slider.SetTrackUVPixel( ( 512 + 256 ) , 288 , 40 , 32 );
			_slider.SetTrackNinePatch( 24 , 0 , 24 , 0 );
			_slider.SetSize( new Vector2( 312 , 32 ) );
			// Slider changes are routed through OnValueChange, which updates the value text and
			// then calls any registered outside handler.
			_slider.valueChanged = OnValueChange;

			//----------------------------------------------------------------
			_upArrowButton = new LegacyUIRawImageButton( uiCreator );
			_upArrowButton.SetParent( _rootRect );
			_upArrowButton.SetAnchor( RectTransformAnchor.Center );
			_upArrowButton.baseImage.SetImage( texture );
			_upArrowButton.baseImage.SetUVPixel( 920 , 288 , 32 , 32 );
			// The up and down arrows use the same texture region; only the rotation differs, 270
			// here and 90 for the down arrow.
			_upArrowButton.baseImage.SetRotation( 270 );
			_upArrowButton.SetSize( 32 , 32 );
			_upArrowButton.SetPosition( 0 , 170 );
			// Update polls this repeat wrapper for presses. The underlying button is still the one
			// used for layout, enabling, activation and Destroy.
			_upArrowRepeatButton = _upArrowButton.CreateRepeat();
			_upArrowRepeatButton.SetInterval( 0.00f );

			//----------------------------------------------------------------
			_downArrowButton = new LegacyUIRawImageButton( uiCreator );
			_downArrowButton.SetParent( _rootRect );
			_downArrowButton.SetAnchor( RectTransformAnchor.Center );
			_downArrowButton.baseImage.SetImage( texture );
			_downArrowButton.baseImage.SetUVPixel( 920 , 288 , 32 , 32 );
			_downArrowButton.baseImage.SetRotation( 90 );
			_downArrowButton.SetSize( 32 , 32 );
			_downArrowButton.SetPosition( 0 , -170 );

			_downArrowRepeatButton = _downArrowButton.CreateRepeat();
			_downArrowRepeatButton.SetInterval( 0.00f );

			// The grid-axis button sits at y 300, above the title. It uses the same nine-patch
			// region as the culling toggle, and only its label text tells them apart.
			_gridSwitchButton = new LegacyUIRawImageButton( uiCreator );
			{
				_gridSwitchButton.SetParent( _rootRect );
				_gridSwitchButton.SetAnchor( RectTransformAnchor.Center );
				_gridSwitchButton.baseImage.SetImage( texture );
				_gridSwitchButton.baseImage.SetUVPixel( ( 512 + 128 + 56 ) , ( 128 + 16 ) , 56 , 56 );
				_gridSwitchButton.baseImage.SetNinePatchBorder( 24 , 24 , 24 , 24 );
				_gridSwitchButton.SetSizeAndColliderSize( 110 , 80 );
				_gridSwitchButton.SetPosition( 17 , 300 );
				_gridSwitchButton.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
				_gridSwitchButton.SetText( message.housingNpcuiMessage.GetMessage( 10085 ) );
			}

			// The culling toggle sits at y -240, below the down arrow. SetToggleState later moves
			// its UV x between two neighbouring cells.
			_gridCullingToggle = new LegacyUIRawImageButton( uiCreator );
			{
				_gridCullingToggle.SetParent( _rootRect );
				_gridCullingToggle.SetAnchor( RectTransformAnchor.Center );
				_gridCullingToggle.baseImage.SetImage( texture );
				_gridCullingToggle.baseImage.SetUVPixel( ( 512 + 128 + 56 ) , ( 128 + 16 ) , 56 , 56 );
				_gridCullingToggle.baseImage.SetNinePatchBorder( 24 , 24 , 24 , 24 );
				_gridCullingToggle.SetSizeAndColliderSize( 110 , 80 );
				_gridCullingToggle.SetPosition( 17 , -240 );
				_gridCullingToggle.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
				_gridCullingToggle.SetText( message.housingNpcuiMessage.GetMessage( 10086 ) );
			}


            // The title sits at y 225 and the value at 200, both between the grid button at 300
            // and the up arrow at 170.
            _titleText = uiCreator.CreateText();
            _titleText.transform.SetParent( _rootRect , false );
            _titleText.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_titleText.alignment = TextAnchor.MiddleCenter;
			_titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_titleText.SetOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
			_titleText.SetOutlineEnabled( true);
            _titleText.SetFontSize( 22 );
            _titleText.rectTransform.anchoredPosition = new Vector2( 0 , 225 );

            _valueText = uiCreator.CreateText();
            _valueText.transform.SetParent( _rootRect , false );
            _valueText.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_valueText.alignment = TextAnchor.MiddleCenter;
			_valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_valueText.SetOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
			_valueText.SetOutlineEnabled( true);
            _valueText.SetFontSize( 22 );
            _valueText.rectTransform.anchoredPosition = new Vector2( 0 , 200 );

			// These initial labels are the same messages as the Y case of SetSwitchState, so a new
			// slider shows the Y-axis texts until SetSwitchState is called.
			_slider.SetText( message.housingNpcuiMessage.GetMessage( 10003 ) , message.housingNpcuiMessage.GetMessage( 10002 ) );
			// The slider is set to 0 only after both texts exist, because OnValueChange writes
			// _valueText without a null check.
			_titleText.text = message.housingNpcuiMessage.GetMessage( 10001 );

			//----------------------------------------------------------------
			_slider.SetValue( 0 );

		}

		//--------------------------------------------------------------------
		// 変動しない場合はSetPosition
		public void SetPosition( float x , float y )
		{
			// Moves the root relative to its left-middle anchor. LegacyUIHousingMenu.LocateObjects
			// calls this once with x = left + 50 and y = 0.
			_rootRect.anchoredPosition = new Vector2( x , y );
		}

		//--------------------------------------------------------------------
		public void Update()
		{
			// The repeat buttons are updated before their flags are read, so the flags reflect
			// this frame's input.
			_upArrowRepeatButton.Update();
			_downArrowRepeatButton.Update();

			// Up wins when both arrows report a press in the same frame, and the else branch
			// allows at most one step per frame. With value 5 and step 1, up sets 6 and down sets
			// 4; any range limits are left to the slider's own SetValue.
			if (	_upArrowRepeatButton.GetPushedFlag() == true ){
				SoundManager.PlaySE(1003);
				_slider.SetValue(	_slider.GetValue() + _slider.GetStep() );
			}
			else if( _downArrowRepeatButton.GetPushedFlag() == true ){
				SoundManager.PlaySE(1003);
				_slider.SetValue(	_slider.GetValue() - _slider.GetStep() );
			}
		}

		//--------------------------------------------------------------------
		public void Destroy()
		{
			// Clearing the stored handler releases the outside object it points to before the
			// children are torn down.
			resister_value_change_callback = null;

            // ゲームオブジェクトの参照はComponent経由
			//--------------------------------
			if( null != _titleText )
            {
                // The texts and the slider are components, so their game objects are destroyed
                // directly. The wrapper types free themselves through their own Destroy.
                Component.DestroyImmediate(_titleText.gameObject);
				_titleText = null;
			}

			//--------------------------------
			if( null != _valueText )
            {
                Component.DestroyImmediate(_valueText.gameObject);
				_valueText = null;
			}

			//--------------------------------
			if( _baseImage != null )
			{
				_baseImage.Destroy();
				_baseImage = null;
			}

			//--------------------------------
			if( _upArrowButton != null )
			{
				_upArrowButton.Destroy();
				_upArrowButton = null;
			}

			//--------------------------------
			if( _downArrowButton != null )
			{
				_downArrowButton.Destroy();
				_downArrowButton = null;
			}

			//--------------------------------
			if( null != _slider )
            {
				Component.DestroyImmediate( _slider.gameObject );
				_slider = null;
			}

			//--------------------------------
			if( _gridSwitchButton != null )
			{
				_gridSwitchButton.Destroy();
				_gridSwitchButton = null;
			}

			//--------------------------------
			if( _gridCullingToggle != null )
			{
				_gridCullingToggle.Destroy();
				_gridCullingToggle = null;
			}

			//--------------------------------
			if( null != _rootRect )
            {
				// The root goes last, after each child has been released on its own. Every field
				// is nulled, so a second Destroy skips each block. Update, SetActive and the
				// setters must not be called afterwards, because they dereference the cleared
				// fields.
				GameObject.DestroyImmediate( _rootRect.gameObject );
				_rootRect = null;
			}
		}

		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		// UIイベント
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------

		//--------------------------------------------------------------------
		private void OnValueChange( LegacyUISliderRawImage sender )
		{
			// Reads the value from the sender rather than from _slider. The sound plays on every
			// change before the outside handler runs.
			int value = sender.GetValue();

			_valueText.text = value.ToString();

			SoundManager.PlaySE( 1003 );

			// The handler is optional; when none is registered, only the text and sound update.
			if(	resister_value_change_callback != null )
			{
				resister_value_change_callback( sender );
			}
		}

		/// <summary>
		/// Holds a single handler, so a later call replaces the earlier one and passing null
		/// unregisters it.
		/// </summary>
		public void SetValueChangeCallBack( LegacyUISliderRawImage.ValueChangedCallback onValueChange )
		{
			resister_value_change_callback = onValueChange;
		}

		//--------------------------------------------------------------------
		public void SetValue( int newValue )
		{
			_slider.SetValue( newValue );
		}

		public void SetMax( int lengthY )
		{
			// Forwards the upper bound unchanged to the slider.
			_slider.SetMax( lengthY );
		}

		//--------------------------------------------------------------------
		public void SetEnableControl(bool b)
		{
			// Switches input only. The texts and backing image keep showing, and the repeat
			// wrappers are not passed the flag.
			_slider.SetEnabled(b);
			_upArrowButton.SetEnableControl(b);
			_downArrowButton.SetEnableControl(b);

			_gridSwitchButton.SetEnableControl(b);
			_gridCullingToggle.SetEnableControl(b);

		}

		public void SetActive(bool b)
		{
			// Shows or hides the visible parts, including the texts and backing image that
			// SetEnableControl leaves alone.
			_slider.gameObject.SetActive( b );
			_upArrowButton.SetActive(b);
			_downArrowButton.SetActive(b);
			_baseImage.SetActive(b);
			_titleText.SetActive(b);
			_valueText.SetActive(b);

			_gridSwitchButton.SetActive(b);
			_gridCullingToggle.SetActive(b);
		}

		public bool GetPushedSwitch()
		{
			// Returns the grid-axis button's pushed flag; this class does not react to it.
			return _gridSwitchButton.GetPushedFlag();
		}

		public void SetSwitchState( HousingEditGridType gridType , FieldMessageResource message )
		{
			// Each axis sets its own title and pair of slider end labels. A value other than Y, Z
			// or X matches no case and leaves the texts unchanged.
			switch( gridType )
			{
				case HousingEditGridType.Y:
					{
						_titleText.text = message.housingNpcuiMessage.GetMessage( 10001 );
						_slider.SetText( message.housingNpcuiMessage.GetMessage( 10003 ) , message.housingNpcuiMessage.GetMessage( 10002 ) );
					}break;

				case HousingEditGridType.Z:
					{
						_titleText.text = message.housingNpcuiMessage.GetMessage( 10079 );
						_slider.SetText( message.housingNpcuiMessage.GetMessage( 10081 ) , message.housingNpcuiMessage.GetMessage( 10080 ) );
					}break;

				case HousingEditGridType.X:
					{
						_titleText.text = message.housingNpcuiMessage.GetMessage( 10082 );
						_slider.SetText( message.housingNpcuiMessage.GetMessage( 10084 ) , message.housingNpcuiMessage.GetMessage( 10083 ) );
					}break;
			}
		}

		public bool GetPushedToggle()
		{
			// Returns the culling toggle's pushed flag; its image changes only when SetToggleState
			// is called.
			return _gridCullingToggle.GetPushedFlag();
		}

		public void SetToggleState( bool active )
		{
			// Active moves the UV 56 pixels right to the neighbouring cell (x 752 instead of 696).
			// Inactive returns to the cell set by the constructor.
			if( active == true )
			{
				_gridCullingToggle.baseImage.SetUVPixel( ( 512 + 128 + 56 + 56 ) , ( 128 + 16 ) , 56 , 56 );
			}
			else
			{
				_gridCullingToggle.baseImage.SetUVPixel( ( 512 + 128 + 56 ) , ( 128 + 16 ) , 56 , 56 );
			}
		}
	}
}
