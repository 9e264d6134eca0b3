/*
 * Shows one seat in the roulette player list: a character icon, a name and a medal count. The seat
 * index chooses both the artwork column and the screen slot. SetEmpty and SetPlayerInfo switch
 * between the vacant and occupied states; SetPlayerInfo splits totalMedal into medals still held
 * and medals placed on bets. Update, run each frame, steps a phase through 0 to 2π. The sine of
 * that phase fades the count text, which shows the held count in white for the first half and the
 * bet count in red for the second. SetMedalNum and ResetMedalUseNum refresh whichever value the
 * current half is showing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class LegacyUIRoulettePlayerInfo {
		private const float PlayerInfoWidth = 256.0f;
		private const float PlayerInfoHeight = 100.0f;
		private const float IconBackSize = 92.0f;
		private const float MedalBackWidth = 164;
		private const float MedalBackHeight = 40;
		private const float NameBackWidth = 190;
		private const float NameBackHeight = 48;

		/// <summary>
		/// π/3 radians per second, so each half-cycle of π takes 3 seconds and a full held/bet
		/// cycle takes 6.
		/// </summary>
		private const float UpdateSpeed = Mathf.PI / 3;
		/// <summary>
		/// Alpha is |sin| / 0.3, clamped to 0 to 1. The text is fully opaque except near the phase
		/// crossings; for example, |sin| 0.15 gives alpha 0.5.
		/// </summary>
		private const float VisibleThreshold = 0.3f;

		private UICanvas _uiCanvas;
		private LegacyUICreator _uiCreator;
		private FieldMessageResource _message;

		private LegacyUIAnimationObjectNew _rootObject;
		private LegacyUIRawImage _icon;
		private LegacyUIRawImage _medalBack;
		private LegacyUIRawImage _medalIcon;
		private CustomText _medalNumText;
		private LegacyUIRawImage _characterNameBack;
		private CustomText _characterName;

		private int _characterID;
		private int _positionID;
		private int _medalNum;
		private int _medalUseNum;

		/// <summary>
		/// Starting at π/2 puts the first frame at the sine peak, with the held count fully
		/// visible.
		/// </summary>
		private float _updateTimeCount = Mathf.PI / 2;


		public LegacyUIRoulettePlayerInfo( UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message, CasinoUIResourceCache uiResource, int index ) {
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_message = message;

			_characterID = 0;
			_positionID = index;


			_rootObject = new LegacyUIAnimationObjectNew( _uiCanvas.canvasTransform, string.Empty );
			_rootObject.SetAnchor( RectTransformAnchor.TopLeft );
			_rootObject.SetSize( PlayerInfoWidth, PlayerInfoHeight );

			RectTransform parent = _rootObject.GetTransform();

			Object obj = uiResource.GetResource( CasinoUIResourceCache.Type.Casino );
			Object opacity = UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );

			// メダル数表示用背景
			_medalBack = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch, _uiCreator );
			_medalBack.SetParent( parent );
			_medalBack.SetAnchor( RectTransformAnchor.Left );
			_medalBack.SetImage( opacity );
			_medalBack.SetUVPixel( 42, 196, 40, 40 );
			_medalBack.SetNinePatchBorder( 19, 19, 19, 19 );
			_medalBack.SetSize( MedalBackWidth, MedalBackHeight );
			_medalBack.SetPosition( 166, -24 );
			_medalBack.SetColor( UIGlobal.IMAGE_COLOR_BLACK );

			// 名前背景
			_characterNameBack = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, _uiCreator );
			_characterNameBack.SetParent( parent );
			_characterNameBack.SetAnchor( RectTransformAnchor.Left );
			_characterNameBack.SetImage( obj );
			_characterNameBack.SetUVPixel( 384, 40, 200, 48 );
			_characterNameBack.SetSize( NameBackWidth, NameBackHeight );
			_characterNameBack.SetPosition( 152, 16 );


			// キャラクターアイコン
			_icon = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, _uiCreator );
			_icon.SetParent( parent );
			_icon.SetAnchor( RectTransformAnchor.Left );
			_icon.SetImage( obj );
			// Each seat uses a 96-pixel column starting at u = 96. Column u = 0 is the vacant icon
			// that SetEmpty selects.
			_icon.SetUVPixel( 96 + 96 * _positionID, 384, 96, 104 );
			_icon.SetSize( 96.0f, 104.0f );
			_icon.SetPosition( 46.0f, 0 );

			// メダルアイコン
			_medalIcon = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, _uiCreator );
			_medalIcon.SetParent( parent );
			_medalIcon.SetAnchor( RectTransformAnchor.Left );
			_medalIcon.SetImage( obj );
			// Medal icon artwork is 40 pixels per seat, starting at u = 384.
			_medalIcon.SetUVPixel( 384 + 40 * _positionID, 0, 40, 40 );
			_medalIcon.SetSize( MedalBackHeight, MedalBackHeight );
			_medalIcon.SetPosition( 90, -24 );


			// キャラクター名
			_characterName = _uiCreator.CreateText();
			_characterName.rectTransform.SetParent( parent, false );
			_characterName.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_characterName.alignment = TextAnchor.MiddleCenter;
			_characterName.fontSize = 24;
			_characterName.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			_characterName.SetPosition( 24, 20 );


			// メダル数
			_medalNumText = _uiCreator.CreateText();
			_medalNumText.rectTransform.SetParent( parent, false );
			_medalNumText.rectTransform.SetAnchor( RectTransformAnchor.Left );
			_medalNumText.alignment = TextAnchor.MiddleRight;
			_medalNumText.fontSize = 24;
			_medalNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_medalNumText.SetPosition( 238, -24 );
			_medalNumText.text = string.Empty;


			SetEmpty();

			LocateObjects();
		}

		public void Update() {
			float weight = Mathf.Sin( _updateTimeCount );
			weight = Mathf.Abs( weight );

			weight = Mathf.Clamp01( weight / VisibleThreshold );
			Color color = _medalNumText.color;
			color.a = weight;
			_medalNumText.color = color;

			// First half (0 to π) shows the held count. When the phase crosses π, the text
			// switches to the bet count in red.
			if( _updateTimeCount < Mathf.PI ) {
				_updateTimeCount += UpdateSpeed * Time.deltaTime;

				if( Mathf.PI <= _updateTimeCount ) {
					_medalNumText.text = TextUtil.GetNumberTextWithComma( _medalUseNum );
					// Alpha 0 matches the sine at the crossing; the next Update sets alpha from
					// the sine again.
					_medalNumText.color = new Color32( 255, 0, 0, 0 );
				}
			}
			else if( _updateTimeCount < Mathf.PI * 2 ) {
				_updateTimeCount += UpdateSpeed * Time.deltaTime;

				// When the phase crosses 2π, the text goes back to the held count in white.
				if( Mathf.PI * 2 <= _updateTimeCount ) {
					_medalNumText.text = TextUtil.GetNumberTextWithComma( _medalNum );
					_medalNumText.color = new Color32( 255, 255, 255, 0 );
				}
			}
			else {
				// Wraps the phase to 0. This frame only resets, and the next frame starts
				// advancing again.
				_updateTimeCount = 0;
			}
		}

		public void LocateObjects() {
			float top = UIGlobal.uiScreen.coords.getTopY();
			if( Hardware.IsLandscape() ) {
				// Landscape puts every seat in one row: x = 128 + 256 × seat + 4, so seat 2 is at
				// 644. y is 54 below the top.
				_rootObject.SetPosition( ( ( PlayerInfoWidth / 2 ) + ( PlayerInfoWidth * _positionID ) + 4.0f ), -top - ( PlayerInfoHeight / 2 ) - 4.0f );
			}
			else {
				// Portrait uses two columns: seat 3 goes to column 1, row 1, giving x = 388 and y
				// = -top - 154.
				_rootObject.SetPosition( ( ( PlayerInfoWidth / 2 ) + ( PlayerInfoWidth * ( _positionID % 2 ) ) + 4.0f ), -top - ( PlayerInfoHeight / 2 ) - ( PlayerInfoHeight * ( _positionID / 2 ) ) - 4.0f );
			}
		}

		public void Destroy() {
			if( _rootObject != null ) {
				_rootObject.Destroy();
				_rootObject = null;
			}
		}

		public void SetVisiable( bool b ) {
			_rootObject.SetActive( b );
		}

		/// <summary>
		/// Character ID 0 marks the seat vacant (GetIsEmpty), and -1 marks the medal counts as
		/// unset.
		/// </summary>
		public void SetEmpty() {
			_icon.SetColor( UIGlobal.GRAYOUT_COLOR );

			_medalBack.SetActive( false );
			_medalIcon.SetVisible( false );
			_medalNumText.SetActive( false );

			_characterName.text = _message.casinoMessage.GetMessage( CasinoMsgNo.ROULETTE_PLAYER_INFO_NAME_EMPTY );
			_characterName.text = string.Empty;

			_characterID = 0;
			_icon.SetUVPixel( 0, 384, 96, 104 );
			_medalNum = -1;
			_medalUseNum = -1;
		}

		/// <summary>
		/// Restores the seat's own icon and zeroes both counters; SetPlayerInfo then fills in the
		/// real values.
		/// </summary>
		private void SetOccupied() {
			_icon.SetColor( UIGlobal.IMAGE_COLOR_WHITE );

			_medalBack.SetActive( true );
			_medalIcon.SetVisible( true );
			_medalNumText.SetActive( true );

			_icon.SetUVPixel( 96 + 96 * _positionID, 384, 96, 104 );
			_medalNum = 0;
			_medalUseNum = 0;
		}

		public void SetPlayerInfo( CasinoRoulettePlayerParameter playerInfo ) {
			SetOccupied();

			_characterID = playerInfo.characterId;
			_characterName.text = playerInfo.characterName;

			// Adds up betMedal over every bet entry. A null betPoint counts as no bet.
			int bet = 0;
			if( playerInfo.betPoint != null ) {
				for( int i = 0; i < playerInfo.betPoint.Length; ++i ) {
					bet += playerInfo.betPoint[i].betMedal;
				}
			}

			// For example, totalMedal 500 with bets of 100 and 50 leaves 350 held and 150 in use.
			_medalNum = playerInfo.totalMedal - bet;
			_medalUseNum = bet;

			// Shows the held count now, whatever the phase; the next phase crossing replaces the
			// text.
			_medalNumText.text = TextUtil.GetNumberTextWithComma( _medalNum );
		}

		public void SetMedalNum( int medalNum ) {
			// A drop in the held count is added to the bet count. For example, going from 350 to
			// 300 moves 150 in use to 200; a rise gives a negative diff and lowers it.
			int diff = ( _medalNum - medalNum );
			_medalUseNum += diff;
			_medalNum = medalNum;

			// Rewrites the text only with the value the current half-cycle is showing.
			if( _updateTimeCount < Mathf.PI ) {
				_medalNumText.text = TextUtil.GetNumberTextWithComma( _medalNum );
			}
			else if( _updateTimeCount < Mathf.PI * 2 ) {
				_medalNumText.text = TextUtil.GetNumberTextWithComma( _medalUseNum );
			}
		}

		/// <summary>
		/// Zeroes the bet count without touching the held count, then refreshes the text in the
		/// same way as SetMedalNum.
		/// </summary>
		public void ResetMedalUseNum() {
			_medalUseNum = 0;

			if( _updateTimeCount < Mathf.PI ) {
				_medalNumText.text = TextUtil.GetNumberTextWithComma( _medalNum );
			}
			else if( _updateTimeCount < Mathf.PI * 2 ) {
				_medalNumText.text = TextUtil.GetNumberTextWithComma( _medalUseNum );
			}
		}

		public int GetMedalNum() {
			return _medalNum;
		}

		public bool GetIsEmpty() {
			return ( _characterID == 0 );
		}

		public int GetCharacterID() {
			return _characterID;
		}

		public int GetPositionID() {
			return _positionID;
		}

		public Vector2 GetPosition() {
			return _rootObject.GetPosition();
		}

		public Vector3 GetWorldPosition() {
			RectTransform rectTransform = _rootObject.GetTransform();
			// Viewport x is the panel's anchored x plus 100, over the canvas width. Viewport y is
			// the canvas height plus the anchored y (negative, measured from the top) minus 70,
			// over the canvas height. z is the roulette camera's distance.
			Vector3 viewportPos = new Vector3( ( rectTransform.anchoredPosition.x + PlayerInfoHeight ) / _uiCanvas.getWidth()
				, ( _uiCanvas.getHeight() + rectTransform.anchoredPosition.y - 70.0f ) / _uiCanvas.getHeight()
				, CameraManager.CameraRoulette.GetDistance() );
			Vector3 wPos = CameraManager.Camera.ViewportToWorldPoint( viewportPos );
			// Sets world y to 1.01 whatever the projection returned.
			wPos.y = 1.01f;
			return wPos;
		}
	}
}
