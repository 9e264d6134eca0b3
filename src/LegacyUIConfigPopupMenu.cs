/*
 * A popup for editing one setting, either as a vertical list of choice buttons or as a single
 * slider, over a nine-patch frame with a title. Callers pick the mode with SetConfigType, add
 * buttons with AddCommandButton, then call CalculateSize, whose SetSize override resizes the frame
 * and lays the buttons out. Update polls the buttons each frame and sends a new press through
 * SelectIndex, while slider moves arrive through ValueChangedCallback. Both paths report to
 * onConfigValueChange along with the setting stored by SetConfigSetting. Buttons are pooled:
 * deleting only hides them, and later additions reuse the hidden ones.
 */
using System.Collections.Generic;
using System;

namespace Briletro {
	public class LegacyUIConfigPopupMenu : LegacyUIObjectBase {

		public enum ConfigType {
			Button,
			Slider,
		}

		private const int PopupWidth = 220;
		private const int PopupSliderHeight = 400;
		private const int ButtonWidth       = 200;
		/// <summary>
		/// This is the vertical pitch used for layout and popup height; buttons are created 56 high
		/// and then sized to 64.
		/// </summary>
		private const int ButtonHeight      = 64;

		private LegacyUIRawImage _baseImage;
		private CustomText _titleText;
		private List<LegacyUIRawImageButton> _uiButtonList = new List<LegacyUIRawImageButton>();
		private ConfigType _configType;
		private UIConfigEachSetting _configSetting;
		/// <summary>
		/// Number of pooled buttons in use; list entries at or past this index are hidden and kept
		/// for reuse.
		/// </summary>
		private int _buttonCount;
		/// <summary>
		/// Update compares presses against this, so pressing the already selected button fires no
		/// event.
		/// </summary>
		private int _selectedIndex;
		
		public LegacyUISliderRawImage _slider;

		public delegate void OnConfigValueChange(int selectedIndex, UIConfigEachSetting configSetting);
		public OnConfigValueChange onConfigValueChange;

		public LegacyUIConfigPopupMenu( UnityEngine.RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator )
			: base( parent, "ConfigPopup" ) {
			
			this.SetAnchor( RectTransformAnchor.Center );

			UnityEngine.Object image = UIResource.getResource( UIPreset.GetCommonTexture() );
			
			// プッシュ用白フレームのパネル作成
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch, uiCreator );
			_baseImage.SetAnchor( RectTransformAnchor.Center );
			_baseImage.SetParent( _rectTransform );
			_baseImage.SetImage( image );
			_baseImage.SetUVPixel( 512, 400, 72, 96 );
			_baseImage.SetNinePatchBorder( 32f, 48f, 32f, 48f );

			_titleText = uiCreator.CreateText();
			_titleText.rectTransform.SetAnchor( RectTransformAnchor.Top );
			_titleText.alignment = UnityEngine.TextAnchor.MiddleCenter;
			_titleText.transform.SetParent( _rectTransform, false );
			_titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_titleText.SetFontSize( 22 );
			_titleText.rectTransform.anchoredPosition = new UnityEngine.Vector2( 0.0f, - 28 );

			UnityEngine.GameObject uiSlider = uiCreator.CreateRawImageSlider();
			uiSlider.transform.SetParent( _rectTransform, false );
			_slider = uiSlider.GetComponent<LegacyUISliderRawImage>();

			_slider.SetOrientation( LegacyUISliderOrientation.Vertical );
			_slider.SetPosition( new UnityEngine.Vector2( 0.0f, -16.0f ) );
						
			_slider.SetThumbImage( image );
			_slider.SetThumbUVPixel( 512, 288, 64, 64 );

			// トラックの描画
			_slider.SetTrackImage( image );
			_slider.SetTrackUVPixel( 768, 288, 40, 32 );
			_slider.SetTrackNinePatch( 24f, 0.0f, 24f, 0.0f );

			// Width is 220 + 92 = 312, thickness 32.
			_slider.SetSize( new UnityEngine.Vector2( PopupWidth + 92, 32f ) );
			_slider.valueChanged = ValueChangedCallback;
			
			// Hidden until SetConfigType picks Slider.
			_slider.gameObject.SetActive( false );
		}

		/// <summary>
		/// Leaving Button mode hides every button and resets the count, while entering Button mode
		/// keeps any buttons already added. The slider is shown only in Slider mode.
		/// </summary>
		public void SetConfigType( ConfigType configType ) {
			_configType = configType;
			if( _configType != ConfigType.Button ) {
				DeleteAllCommandButton();
			}

			if( _configType != ConfigType.Slider ) {
				_slider.gameObject.SetActive( false );
			}

			if( _configType == ConfigType.Slider ) {
				_slider.gameObject.SetActive( true );
			}
		}

		/// <summary>
		/// The first pushed button in list order wins. Only a change from _selectedIndex reaches
		/// SelectIndex. Example: with 1 selected, pushing button 2 calls SelectIndex(2) and fires
		/// the callback once; pushing button 1 does nothing.
		/// </summary>
		public void Update() {
			if( this._configType == ConfigType.Button ) {
				int selectedIndex = _selectedIndex;
				for( int index = 0; index < _uiButtonList.Count; index++ ) {
					if( _uiButtonList[ index ].GetPushedFlag() ) {
						selectedIndex = index;
						break;
					}
				}
				if( selectedIndex != _selectedIndex ) {
					this.SelectIndex( selectedIndex );
				}
			}
			else if( this._configType == ConfigType.Slider ) {
				// スライダーを動かしたら自動で値を更新される
			}
		}

		public void SetConfigSetting( UIConfigEachSetting setting ) {
			_configSetting = setting;
		}

		public UIConfigEachSetting GetConfigSetting() {
			return _configSetting;
		}

		/// <summary>
		/// Updates the highlight and notifies the listener. SetSelectedIndex does the same without
		/// notifying, for setting the initial state.
		/// </summary>
		public void SelectIndex( int selectedIndex ) {

			this.SetSelectedIndex( selectedIndex );

			if( onConfigValueChange != null ) {
				onConfigValueChange( _selectedIndex, _configSetting );
			}
		}

		public void SetSelectedIndex( int selectedIndex ) {
			this.SelectButton( selectedIndex );
			_selectedIndex = selectedIndex;
		}

		/// <summary>
		/// Gives the chosen button a different texture region and every other button the normal
		/// one; an out-of-range index leaves all of them normal.
		/// </summary>
		private void SelectButton( int selectedIndex ) {
			for( int index = 0; index < _uiButtonList.Count; index++ ) {
				if( index == selectedIndex ) {
					_uiButtonList[ index ].baseImage.SetUVPixel( 624, 352, 56, 48 );
				}
				else {
					_uiButtonList[ index ].baseImage.SetUVPixel( 512, 352, 56, 48 );
				}
			}
		}

		/// <summary>
		/// The slider value is passed where a button index would go, so the listener gets the same
		/// kind of int in either mode.
		/// </summary>
		public void ValueChangedCallback( LegacyUISliderRawImage sender ) {
			
			if( onConfigValueChange != null ) {
				onConfigValueChange( sender.GetValue(), _configSetting );
			}
		}

		public void SetSliderValue( int value ) {
			_slider.SetValue( value );
		}
		public void SetSliderLevel( int min, int max ) {
			_slider.SetRange( min, max );
		}
		public void SetTitle( string text ) {
			_titleText.text = text;
		}

		public void SetSliderText( string min, string max ) {
			_slider.SetText( min, max );
		}

		/// <summary>
		/// Reuses the pooled button at _buttonCount if there is one, setting its text and showing
		/// it; otherwise it creates and appends a new one. Example: after three buttons and
		/// DeleteAllCommandButton, the next three calls reuse entries 0 to 2 and a fourth creates
		/// one. Position is set later by LocateObjects.
		/// </summary>
		public void AddCommandButton( string command, LegacyUICreator uiCreator ) {
			
			LegacyUIRawImageButton button = null;

			if( this._buttonCount >= _uiButtonList.Count ) {
				// ボタンalloc
				button = uiCreator.CreateChoiceButton( this._rectTransform, UIResource.getResource( UIPreset.GetCommonTexture() ), ButtonWidth, 56, command );
				button.SetAnchor( RectTransformAnchor.Top );
				button.SetSize( 200, 64 );
				button.SetTextColor( UIPreset.GetNormalTextColor() );

				_uiButtonList.Add( button );
			}
			else {
				button = _uiButtonList[ this._buttonCount ];
				button.SetText( command );
				button.gameObject.SetActive( true );
			}
			this._buttonCount++;
		}

		public void DeleteAllCommandButton() {
			for( int i = 0; i < this._uiButtonList.Count; i++ ) {
				this._uiButtonList[ i ].gameObject.SetActive( false );
			}
			this._buttonCount = 0;
		}

		/// <summary>
		/// Button mode: 64 per button plus 80, so three buttons give 3*64+80 = 272. Slider mode is
		/// a fixed 400. Call this after adding buttons, because SetSize is what positions them.
		/// </summary>
		public void CalculateSize() {
			if( _configType == ConfigType.Button ) {
				this.SetSize( PopupWidth, this._buttonCount * ButtonHeight + 80 );
			}
			else if( this._configType == ConfigType.Slider ) {
				this.SetSize( PopupWidth, PopupSliderHeight );
			}
		}

		/// <summary>
		/// Stacks the in-use buttons down from the top anchor at y = -(n*64 + 85): button 0 at -85,
		/// button 1 at -149.
		/// </summary>
		private void LocateObjects() {
			for( int index = 0; index < _buttonCount; index++ ) {
				_uiButtonList[ index ].SetPosition( 0, - ( index * ButtonHeight + 85 ) );
			}
		}

		/// <summary>
		/// Every resize also resizes the frame and re-lays out the buttons.
		/// </summary>
		public override void SetSize( float width, float height ) {
			base.SetSize( width, height );

			_baseImage.SetSize( width, height );
			LocateObjects();
		}

		/// <summary>
		/// Only in-use buttons are toggled, so hidden pooled ones keep their old state. The slider
		/// is toggled whatever the mode.
		/// </summary>
		public void SetEnabled( bool b ) {

			for( int index = 0; index < _buttonCount; index++ ) {
				_uiButtonList[ index ].SetEnableControlAndColor( b );
			}

			_slider.SetEnabled( b );
		}
	}
}
