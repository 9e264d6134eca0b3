/*
 * Builds a fixed-size message panel anchored to the left of its parent: a nine-patch frame cut
 * from the common texture, with white, upper-left aligned, wrapping text over it. The constructor
 * does all the layout. SetText only swaps the string, so the panel size never follows the text
 * length.
 */
using System;

namespace Briletro {

	public class LegacyUIConfigMessageWindow : LegacyUIObjectBase {

		private const int Width = 312;
		private const int Height = 512;

		private LegacyUIRawImage _baseImage;
		private CustomText _messageText;

		public LegacyUIConfigMessageWindow( UnityEngine.RectTransform parent, LegacyUICreator uiCreator )
			: base( parent, "MessageWindow" ) {

			this.SetAnchor( RectTransformAnchor.Left );

			UnityEngine.Object image = UIResource.getResource( UIPreset.GetCommonTexture() );

			// プッシュ用白フレームのパネル作成
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch, uiCreator );
			_baseImage.SetAnchor( RectTransformAnchor.Center );
			_baseImage.SetParent( _rectTransform );
			_baseImage.SetImage( image );
			_baseImage.SetUVPixel( 968, 328, 56, 72 );
			_baseImage.SetNinePatchBorder( 24f, 40f, 24f, 24f );
			
			_messageText = uiCreator.CreateText();

			_messageText.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_messageText.alignment = UnityEngine.TextAnchor.UpperLeft;
			_messageText.transform.SetParent( _rectTransform, false );
			_messageText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_messageText.SetFontSize( 22 );
			_messageText.rectTransform.anchoredPosition = new UnityEngine.Vector2( 0.0f, - 46 );
			_messageText.horizontalOverflow = UnityEngine.HorizontalWrapMode.Wrap;

			// The root and the frame get the same 312 by 512 size, so the frame covers the whole
			// window.
			_rectTransform.sizeDelta = new UnityEngine.Vector2( Width, Height );
			_baseImage.SetSize( Width, Height );

			// The text box is 290 wide, 22 units narrower than the 312 frame, and as tall as the
			// whole window; it sits 46 units below center, set earlier.
			_messageText.rectTransform.sizeDelta = new UnityEngine.Vector2( 290, Height );
		}

		public void SetText( string text ) {
			_messageText.text = text;
		}
	}
}
