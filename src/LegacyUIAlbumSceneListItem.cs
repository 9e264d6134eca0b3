/*
 * Builds and fills one row of the cutscene list: a nine-patch background, a divider line, a button
 * image and three labels under the row's rect transform. The first row is made with the parent
 * constructor and CreateObjects, and copies come from the plain constructor and Duplicate, which
 * looks the parts up by child index. SetData puts the cutscene's title and description into the
 * labels and keeps the entry, and GetPushedFlag reports a pointer event inside the button image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro{
	public class LegacyUIAlbumSceneListItem : LegacyUITableViewItemBase{
		public const int Width = 512;
		public const int Height = 136;

		//シーンアルバムデータ.
		public UIAlbumSceneItemData	albumData	= null;

		private LegacyUIRawImage _baseImage		= null;
		private LegacyUIRawImage _lineImage		= null;

		private CustomText		_titleText		= null;
		private CustomText		_explanationText= null;

		/// <summary>
		/// GetPushedFlag tests only this image, so presses elsewhere on the row are ignored.
		/// </summary>
		private LegacyUIRawImage	_button		= null;
		private CustomText	_buttonText		= null;
		
		/// <summary>
		/// Holds the play label and the title template; both constructors set it, so cloned rows
		/// can run SetData as well.
		/// </summary>
		private FieldMessageResource _fieldMessage = null;
		
		public LegacyUIAlbumSceneListItem( RectTransform parentTransform, FieldMessageResource inMessageResource )
			:base( parentTransform )
		{
			_fieldMessage = inMessageResource;
			rectTransform.SetAnchor( RectTransformAnchor.TopLeft );
		}
		/// <summary>
		/// Leaves gameObject and rectTransform unset, so Duplicate has to be called before anything
		/// else on this row.
		/// </summary>
		public LegacyUIAlbumSceneListItem( FieldMessageResource inMessageResource ){
			_fieldMessage = inMessageResource;
		}
		
		public void CreateObjects( LegacyUICreator uiCreator ){
			Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
			Color textColor = UIPreset.GetNormalTextColor();
			// _baseImage.
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator);
			_baseImage.SetParent( rectTransform );
			_baseImage.SetAnchor( RectTransformAnchor.Center );
			_baseImage.SetImage( commonTexture );
			_baseImage.SetUVPixel( 512,88, 56,56 );
			_baseImage.SetNinePatchBorder( 24,24, 24,24 );
			// Drawn 140 pixels tall, 4 more than the 136 row height applied at the end.
			_baseImage.SetSize( 512,136+4 );
			// _lineImage.
			_lineImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator);
			_lineImage.SetParent( rectTransform );
			_lineImage.SetAnchor( RectTransformAnchor.Center );
			_lineImage.SetImage( commonTexture );
			_lineImage.SetUVPixel( 536,496, 24,8 );
			_lineImage.SetNinePatchBorder( 8,0, 8,0 );
			_lineImage.SetSize( 488,8 );
			_lineImage.SetPosition( 0,17 );
			// _button.
			_button = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator);
			_button.SetParent( rectTransform );
			_button.SetAnchor( RectTransformAnchor.BottomRight );
			_button.SetImage( commonTexture );
			_button.SetUVPixel( 584,400, 56,48 );
			_button.SetNinePatchBorder( 24,0, 24,0 );
			_button.SetSize( 104,48 );
			// The same bottom-right anchor and (-76, 56) offset are used for _buttonText, placing
			// the label on top of the button image.
			_button.SetPosition( -76, 56 );
			// _titleText.
			_titleText = uiCreator.CreateClipRectText();
			_titleText.transform.SetParent( rectTransform, false );
			_titleText.rectTransform.SetAnchor( RectTransformAnchor.TopLeft );
			_titleText.alignment	= TextAnchor.UpperLeft;
			_titleText.color		= textColor;
			_titleText.SetFontSize( 22 );
			{
				Vector2 textSize = new Vector2( 512-138,22 );
				_titleText.rectTransform.sizeDelta	= textSize;
				// The label is 374 by 22 (512 - 138); with a centred pivot its centre lands at (42
				// + 187, -(23 + 11)) = (229, -34) from the top-left corner, giving a 42-pixel left
				// margin and a 23-pixel top margin.
				_titleText.rectTransform.anchoredPosition = new Vector2( 42+textSize.x*0.5f, -(23+textSize.y*0.5f) );
			}
			// _explanationText.
			_explanationText = uiCreator.CreateClipRectText();
			_explanationText.transform.SetParent( rectTransform, false );
			_explanationText.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_explanationText.alignment	= TextAnchor.UpperLeft;
			_explanationText.color		= textColor;
			_explanationText.SetFontSize( 22 );
			_explanationText.rectTransform.sizeDelta		= new Vector2( 0, 22+22*2 );
			// The box is 66 tall, three 22-pixel lines, and its y comes to -(2 + 33) + 11 = -24
			// from the row's centre.
			_explanationText.rectTransform.anchoredPosition	= new Vector2( -236, -(2+_explanationText.rectTransform.sizeDelta.y/2)+11 );
			// _buttonText.
			_buttonText = uiCreator.CreateClipRectText();
			_buttonText.transform.SetParent( rectTransform, false );
			_buttonText.rectTransform.SetAnchor( RectTransformAnchor.BottomRight );
			_buttonText.alignment	= TextAnchor.MiddleCenter;
			_buttonText.color		= UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_buttonText.SetOutlineEnabled( true );
			_buttonText.SetOutlineColor( new Color32( 180,68,1,255 ) );
			_buttonText.SetFontSize( 22 );
			_buttonText.rectTransform.anchoredPosition	= new Vector2( -76, 56 );
			// The play label is written only here, so clones made through Duplicate inherit it.
			_buttonText.text = _fieldMessage.albumMenuMessage.GetMessage( AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_BUTTON_PLAY );
			
			SetSize( 512,136 );
		}
		/// <summary>
		/// Adopts an existing GameObject, such as an Instantiate copy of a built row, and reparents
		/// it without keeping world position. The children are fetched by index in the order
		/// CreateObjects adds them (background, line, button, title, explanation, button label);
		/// both methods must keep the same order.
		/// </summary>
		public void Duplicate( RectTransform parentTransform, GameObject baseObject ){
			_parent		= parentTransform;
			gameObject	= baseObject;
			rectTransform = gameObject.GetComponent<RectTransform>();
			rectTransform.SetParent( _parent, false );
			
			int nChild = 0;
			Transform t = gameObject.transform;
			_baseImage		= new LegacyUIRawImage( t.GetChild( nChild++ ).GetComponent<RawImage>() );
			_lineImage		= new LegacyUIRawImage( t.GetChild( nChild++ ).GetComponent<RawImage>() );
			_button			= new LegacyUIRawImage( t.GetChild( nChild++ ).GetComponent<RawImage>() );
			_titleText		= t.GetChild( nChild++ ).GetComponent<CustomText>();
			_explanationText= t.GetChild( nChild++ ).GetComponent<CustomText>();
			_buttonText		= t.GetChild( nChild++ ).GetComponent<CustomText>();
		}
		 
		//シーンアルバムデータの設定.
		public void SetData( UIAlbumSceneItemData itemData ){
			albumData = itemData;
			CutsceneData cutsceneData = albumData.cutsceneData;
			// The title is the scene template filled by TextUtil.Replace with the cutscene's
			// titleName; albumData is kept so OnPointerUp in the list can hand this entry to its
			// callback.
			_titleText.text = TextUtil.Replace(_fieldMessage.albumMenuMessage.GetMessage( AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_ITEM_TITLE_SCENE ),cutsceneData.titleName);
			_explanationText.text = cutsceneData.description;
		}
		
		public bool GetPushedFlag( UnityEngine.EventSystems.PointerEventData e ){
			// Hit-tests the event's screen position against the button's rectangle, using the
			// press event's camera.
			if( _button.GetRectTransform().RectangleContainsScreenPoint( e.position,e.pressEventCamera ) ){
				return true;
			}
			return false;
		}
	}
}
