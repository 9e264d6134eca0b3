/*
 * Shows the winning roulette number at the lower right on a plate chosen by result. Odd and even
 * results also get an odd/even label; zero gets neither label. SetRouletteResult chooses the
 * plate, writes the number with one or two digits, and starts a scale-in animation. Update plays
 * that animation over half a second with a back ease. The panel starts hidden, so callers reveal
 * it with SetVisiable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class LegacyUIRouletteResultInfo {
		private const float Width = 256.0f;
		private const float Height = 200.0f;
		private const float AnimationTime = 0.5f;

		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIRawImage _baseImage;
		private NumberRawImage _numberImage;
		private LegacyUIRawImage _infoBack;
		private CustomText _infoText;

		private UICanvas _uiCanvas;
		private FieldMessageResource _message;

		private float _animTimeCount;

		public bool _isAnimation;


		public LegacyUIRouletteResultInfo( UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message, CasinoUIResourceCache uiResource ) {
			_uiCanvas = uiCanvas;
			_message = message;

			Object opacity = UIResource.getResource( UIResource.NUM.LOGO_RES_START );
			Object matUI = UIResource.getResource( UIResource.NUM.TITLE_ILLUST );
			Object opacity2 = uiResource.GetResource( CasinoUIResourceCache.Type.Casino );

			_animObject = new LegacyUIAnimationObjectNew( uiCanvas.canvasTransform, string.Empty );
			_animObject.SetAnchor( RectTransformAnchor.BottomRight );
			_animObject.SetSize( Width, Height );

			RectTransform parent = _animObject.GetTransform();

			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, uiCreator );
			_baseImage.SetParent( parent );
			_baseImage.SetAnchor( RectTransformAnchor.Center );
			_baseImage.SetImage( opacity2 );
			_baseImage.SetUVPixel( 0, 488, 224, 256 );
			// The height uses the Width constant (256), which equals the height of the 224×256
			// plate region in the texture.
			_baseImage.SetSize( 224.0f, Width );

			_numberImage = uiCreator.CreateNumberClipRectRawImage();
			_numberImage.rectTransform.SetParent( parent, false );
			_numberImage.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_numberImage.texture = matUI as Texture2D;
			UIResource.setGraphicAlphaSplitMaterial( _numberImage.texture, true, _numberImage);
			_numberImage.SetBaseUV( new Vector2( 0, 72.0f ) );
			_numberImage.SetBaseSize( new Vector2( 32.0f, 48.0f ) );
			_numberImage.SetAnchor( NumberRawImageAnchor.Center );
			// Puts the number 24 units above the plate's center, above the odd/even label at -40.
			_numberImage.rectTransform.anchoredPosition = new Vector3( 0.0f, 24 );
			_numberImage.rectTransform.sizeDelta = new Vector2( 48, 48 );


			_infoBack = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch, uiCreator );
			_infoBack.SetParent( parent );
			_infoBack.SetAnchor( RectTransformAnchor.Center );
			_infoBack.SetImage( opacity );
			_infoBack.SetUVPixel( 144, 328, 40, 40 );
			_infoBack.SetNinePatchBorder( 16, 0, 16, 0 );
			_infoBack.SetSize( 80, 40 );
			_infoBack.SetPosition( 50.0f, -40 );

			_infoText = uiCreator.CreateClipRectText();
			// The label is parented to its background, so it moves with it.
			_infoText.transform.SetParent( _infoBack.GetRectTransform(), false );
			_infoText.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_infoText.alignment = TextAnchor.MiddleCenter;
			_infoText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_infoText.SetFontSize( 22 );


			LocateObject();

			SetVisiable( false );
		}

		public void Destoy() {
			if( _animObject != null ) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public void LocateObject() {
			float bottom = _uiCanvas.getCoords().getBottomY();
			float right = _uiCanvas.getCoords().getRightX();
			// x is the canvas's right coordinate negated, minus 168; y is the bottom coordinate
			// plus 130.
			_animObject.SetPosition( -right - 128 - 40.0f, bottom + Height / 2 + 30 );
		}

		public void Update() {
			if( !_isAnimation ) {
				return;
			}

			_animTimeCount += Time.deltaTime;
			// Scale goes from 0 to 1 with t = elapsed / 0.5 clamped to 0 to 1; 0.25 seconds gives
			// t = 0.5. Back easing overshoots, so the scale briefly passes its end values.
			_animObject.gameObject.transform.localScale = MathHelper.Lerp( new Vector3( 0, 0, 0 ), new Vector3( 1.0f, 1.0f, 1.0f ), EaseHelper.BackEaseInOut( Mathf.Clamp01( _animTimeCount / AnimationTime ) ) );
			// The frame that reaches 0.5 seconds uses t = 1, so the scale ends at exactly 1 before
			// the animation stops.
			if( AnimationTime <= _animTimeCount ) {
				_isAnimation = false;
			}
		}

		public void SetVisiable( bool b ) {
			_animObject.SetActive( b );
		}

		public void SetRouletteResult( int rouletteResult ) {
			// テキストリセット
			_infoText.text = string.Empty;

			// Results 0 to 9 use one digit, and 10 and up use two.
			int digit = ( rouletteResult >= 10 ) ? 2 : 1;
			_numberImage.SetDigit( digit );
			_numberImage.SetValue( rouletteResult );

			// 0以外
			if( rouletteResult != 0 ) {
				_infoBack.SetActive( true );
				_infoText.SetActive( true );

				// 偶数か奇数か
				if( RouletteUtility.IsOdd( rouletteResult ) ) {
					_infoText.text = _message.casinoMessage.GetMessage( CasinoMsgNo.ROULETTE_RESULT_ODD );
				}
				else {
					_infoText.text = _message.casinoMessage.GetMessage( CasinoMsgNo.ROULETTE_RESULT_EVEN );
				}

				// 赤か黒か
				if( RouletteUtility.IsRed( rouletteResult ) ) {
					_baseImage.SetUVPixel( 0, 488, 224, 256 );
				}
				else {
					_baseImage.SetUVPixel( 224, 488, 224, 256 );
				}

			}
			// 0
			else {
				// Zero gets the third plate at u = 448, and the odd/even label is hidden.
				_baseImage.SetUVPixel( 448, 488, 224, 256 );

				_infoBack.SetActive( false );
				_infoText.SetActive( false );
			}

			// Restarts the animation from scale 0, so the panel does not show at full size for a
			// frame before Update runs.
			_isAnimation = true;
			_animTimeCount = 0;
			_animObject.gameObject.transform.localScale = new Vector3( 0, 0, 0 );
		}
	}
}
