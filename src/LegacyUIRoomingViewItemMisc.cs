/*
 * Builds the reusable widgets of a rooming view: layout and tool icon tiles, content and choice
 * rows, a room information panel, a ruler header and a vertical scroll bar. Every nested class
 * derives from LegacyUIRoomingViewItem and follows one path: its constructor calls
 * createUIGridItemParts, which fills a RoomingUIResource whose image and text arrays are sized by
 * the Max members of private ImageId and TextId enums. CreateObjects then turns those parts into
 * the item, and the public setters reach the same parts again by the same enum values. Copy
 * constructors clone an existing item's GameObject instead of building parts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Briletro
{
/// <summary>
/// Only a container: it holds no state and every widget type is nested inside it.
/// </summary>
public class LegacyUIRoomingViewItemMisc
{
	// ------------------------------------------ //
	// ソート・コンテンツ・ツールアイコン
	// ------------------------------------------ //
	public class LayoutIcon : LegacyUIRoomingViewItem
	{
		/// <summary>
		/// Each member's value is its slot in the image array, so the order decides which part a
		/// setter reaches and Max must stay last to size the array.
		/// </summary>
		private enum ImageId
		{
			Base=0,
			Veil,
			Focus,

			Max,
		}

		private enum TextId
		{
			Title=0,

			Max,
		}
		
		private const float icon_width=112.0f;
		private const float icon_height=112.0f;

		/// <summary>
		/// Parts are built and registered through CreateObjects before SetAnchor and SetSize run on
		/// the item, so the whole tile is centred and sized to width by height.
		/// </summary>
		public LayoutIcon( RectTransform parent, float width, float height, LegacyUICreator uiCreator ) : base( parent )
		{
			RoomingUIResource resources=createUIGridItemParts( width, height, uiCreator );
			CreateObjects( resources );
			
			SetAnchor( RectTransformAnchor.Center );
			SetSize( width, height );

			// Slots 1 and 2 are Veil and Focus; moving Veil and then Focus to the end of the
			// sibling order puts both after the base and the title in UI draw order, with Focus
			// last of all, so it draws above the veil.
			_images[1].GetRectTransform().SetAsLastSibling();
			_images[2].GetRectTransform().SetAsLastSibling();
		}
		
		/// <summary>
		/// Uses the default 112 by 112 tile size.
		/// </summary>
		public LayoutIcon( RectTransform parent, LegacyUICreator uiCreator ) : this( parent, icon_width, icon_height, uiCreator )
		{
			
		}

		/// <summary>
		/// Builds nothing: the original's GameObject is cloned with Instantiate and the clone is
		/// passed to Duplicate under the new parent.
		/// </summary>
		public LayoutIcon( LayoutIcon original, UnityEngine.RectTransform parent )
		{
			GameObject newObj=UnityEngine.Object.Instantiate( original.gameObject );
			Duplicate( parent, newObj );
		}
		
		// パーツ生成
		private RoomingUIResource createUIGridItemParts( float width, float height, LegacyUICreator uiCreator )
		{
			// This common texture is used only for the focus frame; the base and veil read
			// baseTexture, which depends on the preset.
			var texture=UIResource.getResource( UIPreset.GetCommonTexture() );
			RoomingUIResource resources=new RoomingUIResource(
				(int)ImageId.Max,
				(int)TextId.Max
				);
			
			UnityEngine.Object baseTexture=null;
			// The Type2 preset takes its frame from a different texture, so the UV rectangle and
			// the nine-patch border below must switch on the same preset check.
			if( UIPreset.GetPresetType()==UIPreset.PresetType.Type2 )
			{
				baseTexture=UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );
			}
			else
			{
				baseTexture=UIResource.getResource( UIPreset.GetCommonTexture() );
			}
			resources.Images[(int)ImageId.Base]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Base].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Base].SetImage( baseTexture );
			if( UIPreset.GetPresetType()==UIPreset.PresetType.Type2 )
			{
				resources.Images[(int)ImageId.Base].SetUVPixel( 40, 194, 44, 44 );
				resources.Images[(int)ImageId.Base].SetNinePatchBorder( 19.0f, 19.0f, 19.0f, 19.0f );
			}
			else
			{
				resources.Images[(int)ImageId.Base].SetUVPixel( 512, 88, 56, 56 );
				resources.Images[(int)ImageId.Base].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			}
			resources.Images[(int)ImageId.Base].SetSize( width, height );
			
			// The veil covers the whole tile with the same frame shape; in Type2 it is tinted
			// black, otherwise it uses its own tex_uv region of the common texture.
			resources.Images[(int)ImageId.Veil]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Veil].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Veil].SetImage( baseTexture );
			if( UIPreset.GetPresetType()==UIPreset.PresetType.Type2 )
			{
				resources.Images[(int)ImageId.Veil].SetUVPixel( 40, 194, 44, 44 );
				resources.Images[(int)ImageId.Veil].SetNinePatchBorder( 19.0f, 19.0f, 19.0f, 19.0f );
				resources.Images[(int)ImageId.Veil].SetColor( UIPreset.ImageColorBlack );
			}
			else
			{
				tex_uv.Veil.SetToUVPixel( resources.Images[(int)ImageId.Veil] );
				resources.Images[(int)ImageId.Veil].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			}
			resources.Images[(int)ImageId.Veil].SetSize( width, height );
			// It is drawn at alpha 0.8 and starts hidden, so a new tile is never veiled until
			// SetVeil(true) is called.
			resources.Images[(int)ImageId.Veil].SetAlphaColor( 0.8f );
			resources.Images[(int)ImageId.Veil].SetActive( false );

			// The focus frame also starts hidden and is shown only through SetFocus.
			resources.Images[(int)ImageId.Focus]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Focus].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Focus].SetImage( texture );
			resources.Images[(int)ImageId.Focus].SetUVPixel( 736, 88, 56, 56 );
			resources.Images[(int)ImageId.Focus].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			resources.Images[(int)ImageId.Focus].SetSize( width, height );
			resources.Images[(int)ImageId.Focus].SetActive( false );
						
			resources.Texts[(int)TextId.Title]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Title].alignment=TextAnchor.MiddleCenter;
			resources.Texts[(int)TextId.Title].color=UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			resources.Texts[(int)TextId.Title].SetFontSize( 22 );
			resources.Texts[(int)TextId.Title].SetPosition( 0.0f, 0.0f );
			// Zero width with 22 height, centred, paired with MiddleCenter alignment so the title
			// sits at the tile centre.
			resources.Texts[(int)TextId.Title].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Title].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			return resources;
		}
		
		// コンポーネントのIDにタイトルをセット
		public void SetTitle( string title )
		{
			_resources.Texts[(int)TextId.Title].text=title;
		}

		// コンポーネントのIDにフォーカスをセット
		public void SetFocus( bool enable )
		{
			_images[(int)ImageId.Focus].SetActive( enable );
		}
		
		// コンポーネントのIDにベールをセット
		public void SetVeil( bool enable )
		{
			_images[(int)ImageId.Veil].SetActive( enable );
			SetEnableControl( !enable );
		}

		// Veilの後にセットすること
		// コンポーネントのIDにベースカラーをセット
		public void SetBaseColor( Color col )
		{
			_images[(int)ImageId.Base].SetColor( col );
			// In the Type2 preset alpha 0.75 is applied right after the colour, so the alpha
			// carried by col does not remain in that preset.
			if( UIPreset.GetPresetType()==UIPreset.PresetType.Type2 )
			{
				_images[(int)ImageId.Base].SetAlphaColor( 0.75f );
			}
		}
		
		
		// テクスチャの座標
		private struct tex_uv
		{
			// ベール
			public static readonly RoomingUtility.RectInt Veil
				=new RoomingUtility.RectInt( 682, 88, 56, 56 );
		}
	}
	
	
	/// <summary>
	/// A tile made of a frame, a swappable icon, a title plaque along the bottom and a hidden focus
	/// frame.
	/// </summary>
	public class ToolIcon : LegacyUIRoomingViewItem
	{
		private enum ImageId
		{
			Base=0,
			Icon,
			Plaque,
			Focus,

			Max,
		}

		private enum TextId
		{
			Title=0,

			Max,
		}
		
		/// <summary>
		/// The ordinal of each member is the index into IconUVs, so the two must stay in the same
		/// order.
		/// </summary>
		public enum IconType
		{
			None=0,
			Create,
			Replace,
			Edit,
			Setting,
			Entrance,
			Remove,
		}

		/// <summary>
		/// None is a zero-sized rectangle, which gives the icon image no visible texture area.
		/// </summary>
		public static readonly RoomingUtility.RectInt[] IconUVs=new RoomingUtility.RectInt[] // U, V, Width, Height
		{
			new RoomingUtility.RectInt( 0, 0, 0, 0 ), // None
			new RoomingUtility.RectInt( 208, 104, 104, 104 ), // Create
			new RoomingUtility.RectInt( 208, 0, 104, 104 ), // Replace
			new RoomingUtility.RectInt( 0, 0, 104, 104 ), // Edit
			new RoomingUtility.RectInt( 104, 0, 104, 104 ), // Setting
			new RoomingUtility.RectInt( 0, 104, 104, 104 ), // Entrance
			new RoomingUtility.RectInt( 104, 104, 104, 104 ), // Remove
		};

		/// <summary>
		/// With the default 120 by 120 size the icon becomes 116 by 116 and the plaque 108 by 38.
		/// </summary>
		private const float icon_width=120.0f;
		private const float icon_height=120.0f;

		public ToolIcon( RectTransform parent, float width, float height, LegacyUICreator uiCreator ) : base( parent )
		{
			RoomingUIResource resources=createUIGridItemParts( width, height, uiCreator );
			CreateObjects( resources );
			
			SetAnchor( RectTransformAnchor.Center );
			SetSize( width, height );
		}
		
		public ToolIcon( RectTransform parent, LegacyUICreator uiCreator ) : this( parent, icon_width, icon_height, uiCreator )
		{
			
		}

		/// <summary>
		/// Clones the original's GameObject and hands it to Duplicate; no parts are rebuilt.
		/// </summary>
		public ToolIcon( ToolIcon original, UnityEngine.RectTransform parent )
		{
			GameObject newObj=UnityEngine.Object.Instantiate( original.gameObject );
			Duplicate( parent, newObj );
		}
		
		// パーツ生成
		private RoomingUIResource createUIGridItemParts( float width, float height, LegacyUICreator uiCreator )
		{
			var texture=UIResource.getResource( UIPreset.GetCommonTexture() );
			// The icon reads a separate texture from the frame, plaque and focus, so the IconUVs
			// rectangles refer to that texture.
			var icon_texture=UIResource.getResource( UIResource.NUM.IMG_006_HOUSING );
			
			RoomingUIResource resources=new RoomingUIResource(
				(int)ImageId.Max,
				(int)TextId.Max
				);

			// 枠
			resources.Images[(int)ImageId.Base]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Base].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Base].SetImage( texture );
			resources.Images[(int)ImageId.Base].SetUVPixel( 512, 88, 56, 56 );
			resources.Images[(int)ImageId.Base].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			resources.Images[(int)ImageId.Base].SetSize( width, height );
			
			// アイコン(デフォルトは未使用状態)
			resources.Images[(int)ImageId.Icon]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, uiCreator );
			resources.Images[(int)ImageId.Icon].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Icon].SetImage( icon_texture );
			// A new tile starts on the None rectangle until SetIconUV is called.
			IconUVs[(int)IconType.None].SetToUVPixel( resources.Images[(int)ImageId.Icon] );
			resources.Images[(int)ImageId.Icon].SetSize( width-4.0f, height-4.0f );
			resources.Images[(int)ImageId.Icon].SetPosition( 0.0f, 0.0f );
			
			// 銘板
			resources.Images[(int)ImageId.Plaque]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Plaque].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Plaque].SetImage( texture );
			resources.Images[(int)ImageId.Plaque].SetUVPixel( 144, 328, 40, 40 );
			// The zero entries leave the plaque without fixed borders along one axis, so only the
			// other axis keeps its 16-pixel ends when it is stretched to width minus 12.
			resources.Images[(int)ImageId.Plaque].SetNinePatchBorder( 16.0f, 0.0f, 16.0f, 0.0f );
			// Placed 32 below the centre, the same y as the title text, so the title is drawn over
			// the plaque.
			resources.Images[(int)ImageId.Plaque].SetPosition( 0.0f, -32.0f );
			resources.Images[(int)ImageId.Plaque].SetSize( width-12.0f, 38.0f );
			// The plaque is semi-transparent at alpha 0.8 so the icon stays visible beneath it.
			resources.Images[(int)ImageId.Plaque].SetAlphaColor( 0.8f );
			
			// フォーカス(デフォルトは非表示)
			resources.Images[(int)ImageId.Focus]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Focus].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Focus].SetImage( texture );
			resources.Images[(int)ImageId.Focus].SetUVPixel( 736, 88, 56, 56 );
			resources.Images[(int)ImageId.Focus].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			resources.Images[(int)ImageId.Focus].SetSize( width, height );
			resources.Images[(int)ImageId.Focus].SetActive( false );
						
			resources.Texts[(int)TextId.Title]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Title].alignment=TextAnchor.MiddleCenter;
			resources.Texts[(int)TextId.Title].color=UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			resources.Texts[(int)TextId.Title].SetFontSize( 20 );
			resources.Texts[(int)TextId.Title].SetPosition( 0.0f, -32.0f );
			resources.Texts[(int)TextId.Title].rectTransform.sizeDelta = new Vector2( 0.0f, 20.0f );
			resources.Texts[(int)TextId.Title].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			return resources;
		}
		
		// コンポーネントのIDにタイトルをセット
		public void SetTitle( string title )
		{
			_resources.Texts[(int)TextId.Title].text=title;
		}

		// コンポーネントのIDにフォーカスをセット
		public void SetFocus( bool enable )
		{
			_images[(int)ImageId.Focus].SetActive( enable );
		}

		// アイコンの表示を切り替え
		public void SetIcon( bool enable )
		{
			_images[(int)ImageId.Icon].SetActive( enable );
		}

		// アイコンの座標を設定
		public void SetIconUV( RoomingUtility.RectInt texUV )
		{
			texUV.SetToUVPixel( _images[(int)ImageId.Icon] );
		}
	}
	
		
	/// <summary>
	/// A framed row with a title top-left, a name top-right, a divider line below them and an
	/// explanation along the bottom.
	/// </summary>
	public class ContentItem : LegacyUIRoomingViewItem
	{
		private enum ImageId
		{
			Base=0,
			Line,

			Max,
		}

		private enum TextId
		{
			Title=0,
			Name,
			Explanation,
			
			Max,
		}
		
		private const float content_width=400.0f;
		private const float content_height=96.0f;

		/// <summary>
		/// Positions inside the row are derived from width and height, so a non-default size keeps
		/// the same margins.
		/// </summary>
		public ContentItem( RectTransform parent, float width, float height, LegacyUICreator uiCreator ) : base( parent )
		{
			RoomingUIResource resources=createUIGridItemParts( width, height, uiCreator );
			CreateObjects( resources );
			
			SetAnchor( RectTransformAnchor.Center );
			SetSize( width, height );
		}
		
		public ContentItem( RectTransform parent, LegacyUICreator uiCreator ) : this( parent, content_width, content_height, uiCreator )
		{
			
		}
		
		public ContentItem( ContentItem original, UnityEngine.RectTransform parent )
		{
			GameObject newObj=UnityEngine.Object.Instantiate( original.gameObject );
			Duplicate( parent, newObj );
		}

		// パーツ生成
		private RoomingUIResource createUIGridItemParts( float width, float height, LegacyUICreator uiCreator )
		{
			var texture=UIResource.getResource( UIPreset.GetCommonTexture() );
			var col=UIPreset.GetNormalTextColor();

			RoomingUIResource resources=new RoomingUIResource(
				(int)ImageId.Max,
				(int)TextId.Max
				);

			// With the default 400 by 96: halfWidth 200, halfHeight 48, margin 20, font 22 and
			// fontHalfSize 11.
			float halfWidth=0.5f*width;
			float halfHeight=0.5f*height;
			float margin=20;
			float fontSize=22;
			float fontHalfSize=0.5f*fontSize;

			resources.Images[(int)ImageId.Base]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Base].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Base].SetImage( texture );
			resources.Images[(int)ImageId.Base].SetUVPixel( 512, 88, 56, 56 );
			resources.Images[(int)ImageId.Base].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			resources.Images[(int)ImageId.Base].SetSize( width, height );
			
			resources.Images[(int)ImageId.Line]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Line].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Line].SetImage( texture );
			resources.Images[(int)ImageId.Line].SetUVPixel( 536, 496, 24, 8 );
			resources.Images[(int)ImageId.Line].SetNinePatchBorder( 8.0f, 0.0f, 8.0f, 0.0f );
			resources.Images[(int)ImageId.Line].SetSize( width-margin, 8 );
			// With the defaults the line is 380 wide and sits at y 48 - 22 - 20 = 6, just under
			// the title row.
			resources.Images[(int)ImageId.Line].SetPosition( 0, halfHeight-fontSize-margin );
			
			resources.Texts[(int)TextId.Title]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Title].alignment=TextAnchor.MiddleLeft;
			resources.Texts[(int)TextId.Title].color=col;
			resources.Texts[(int)TextId.Title].SetFontSize( (int)fontSize );
			// With the defaults this is (-180, 17): 20 in from the left edge and 20 plus half a
			// font line down from the top.
			resources.Texts[(int)TextId.Title].SetPosition( -halfWidth+margin, halfHeight-margin-fontHalfSize );
			resources.Texts[(int)TextId.Title].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Title].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			resources.Texts[(int)TextId.Name]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Name].alignment=TextAnchor.MiddleRight;
			resources.Texts[(int)TextId.Name].color=col;
			resources.Texts[(int)TextId.Name].SetFontSize( (int)fontSize );
			// Mirror of the title, at (180, 17) with the defaults; right alignment keeps the name
			// against the right margin.
			resources.Texts[(int)TextId.Name].SetPosition( halfWidth-margin, halfHeight-margin-fontHalfSize );
			resources.Texts[(int)TextId.Name].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Name].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			resources.Texts[(int)TextId.Explanation]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Explanation].alignment=TextAnchor.MiddleCenter;
			resources.Texts[(int)TextId.Explanation].color=col;
			resources.Texts[(int)TextId.Explanation].SetFontSize( (int)fontSize );
			// With the defaults y is -48 + 11 + 20 = -17, so the explanation sits 20 above the
			// bottom edge.
			resources.Texts[(int)TextId.Explanation].SetPosition( 0, -halfHeight+fontHalfSize+margin );
			resources.Texts[(int)TextId.Explanation].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Explanation].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			return resources;
		}
		
		// コンポーネントのIDにタイトルをセット
		public void SetTitle( string title )
		{
			_texts[(int)TextId.Title].text=title;
		}
		
		// コンポーネントのIDに名前をセット
		public void SetName( string name )
		{
			_texts[(int)TextId.Name].text=name;
		}

		// コンポーネントのIDに説明をセット
		public void SetExplain( string explain )
		{
			_texts[(int)TextId.Explanation].text=explain;
		}
	}
	

	
	
	// ------------------------------------------ //
	// 模様替え・項目
	// ------------------------------------------ //
	public class ChoiceItem : LegacyUIRoomingViewItem
	{
		private enum ImageId
		{
			Base=0,
			Focus,
			Lock,
			Coin,

			Max,
		}

		private enum TextId
		{
			Title=0,
			CostValue,
			
			Max,
		}

		/// <summary>
		/// Kept so SetUnlockCost can read its cost message template.
		/// </summary>
		private readonly FieldMessageResource _message;
		
		public ChoiceItem( RectTransform parent, float itemWidth, float itemHeight, LegacyUICreator uiCreator, FieldMessageResource message ) : base( parent )
		{
			_message=message;
			RoomingUIResource resources=createUIGridItemParts( itemWidth, itemHeight, uiCreator );
			CreateObjects( resources );
			
			SetAnchor( RectTransformAnchor.Center );
			SetSize( itemWidth, itemHeight );
		}
		
		/// <summary>
		/// The message resource is passed in again because a clone made with Instantiate and
		/// Duplicate does not set this field.
		/// </summary>
		public ChoiceItem( ChoiceItem original, UnityEngine.RectTransform parent, FieldMessageResource message )
		{
			_message=message;
			GameObject newObj=UnityEngine.Object.Instantiate( original.gameObject );
			Duplicate( parent, newObj );
		}

		// パーツ生成
		private RoomingUIResource createUIGridItemParts( float width, float height, LegacyUICreator uiCreator )
		{
			var texture=UIResource.getResource( UIPreset.GetCommonTexture() );
			var col=UIPreset.GetNormalTextColor();

			RoomingUIResource resources=new RoomingUIResource(
				(int)ImageId.Max,
				(int)TextId.Max
				);

			resources.Images[(int)ImageId.Base]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Base].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Base].SetImage( texture );
			resources.Images[(int)ImageId.Base].SetUVPixel( 512, 88, 56, 56 );
			resources.Images[(int)ImageId.Base].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			resources.Images[(int)ImageId.Base].SetSize( width, height );
			
			resources.Images[(int)ImageId.Focus]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Focus].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Focus].SetImage( texture );
			resources.Images[(int)ImageId.Focus].SetUVPixel( 736, 88, 56, 56 );
			resources.Images[(int)ImageId.Focus].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			resources.Images[(int)ImageId.Focus].SetSize( width, height );
			resources.Images[(int)ImageId.Focus].SetActive( false );
			
			// The lock, coin and cost parts are not hidden here; they stay as created until
			// SetLock(false) hides them.
			resources.Images[(int)ImageId.Lock]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			resources.Images[(int)ImageId.Lock].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Lock].SetImage( texture );
			resources.Images[(int)ImageId.Lock].SetUVPixel( 402, 983, 29, 38 );
			resources.Images[(int)ImageId.Lock].SetSize( 29, 38 );
			// The lock and coin positions are fixed pixel offsets from the centre and do not scale
			// with width.
			resources.Images[(int)ImageId.Lock].SetPosition( -212, 0 );
			
			resources.Images[(int)ImageId.Coin]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			resources.Images[(int)ImageId.Coin].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Coin].SetImage( texture );
			resources.Images[(int)ImageId.Coin].SetUVPixel( 994, 505, 28, 28 );
			resources.Images[(int)ImageId.Coin].SetSize( 30, 30 );
			resources.Images[(int)ImageId.Coin].SetPosition( 86, 0 );
			
			resources.Texts[(int)TextId.Title]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Title].alignment=TextAnchor.MiddleLeft;
			resources.Texts[(int)TextId.Title].color=col;
			resources.Texts[(int)TextId.Title].SetFontSize( 22 );
			// The title's x follows width, for example width 500 gives (500 - 136) * -0.5 = -182.
			resources.Texts[(int)TextId.Title].SetPosition( (width-136.0f)*-0.5f, 0.0f );
			
			resources.Texts[(int)TextId.CostValue]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.CostValue].alignment=TextAnchor.MiddleLeft;
			resources.Texts[(int)TextId.CostValue].color=col;
			resources.Texts[(int)TextId.CostValue].SetFontSize( 22 );
			resources.Texts[(int)TextId.CostValue].SetPosition( 154.0f, 0.0f );
			// The cost text gets a width of 100 while the title keeps width 0.
			resources.Texts[(int)TextId.CostValue].rectTransform.sizeDelta = new Vector2( 100.0f, 22.0f );
			resources.Texts[(int)TextId.Title].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Title].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			return resources;
		}

		public void SetTitle( string title )
		{
			_texts[(int)TextId.Title].text=title;
		}
		
		// コンポーネントのIDにフォーカスをセット
		public void SetFocus( bool enable )
		{
			_images[(int)ImageId.Focus].SetActive( enable );
		}
		
		// コンポーネントのIDに解放コストをセット
		public void SetUnlockCost( int cost )
		{
			// Message 10024 from housingNpcuiMessage is the template, and TextUtil.Replace puts
			// the cost as a decimal string into it.
			_texts[(int)TextId.CostValue].text=TextUtil.Replace( _message.housingNpcuiMessage.GetMessage( 10024 ), cost.ToString() );
		}
		
		// コンポーネントのIDにロックをかける
		public void SetLock( bool enable )
		{
			// Locking tints the base grey (174 of 255 on each colour channel) and shows the lock,
			// coin and cost; unlocking restores white and hides all three.
			if( enable==true )
			{
				_images[(int)ImageId.Base].SetColor( new Color32( 174, 174, 174, 255 ) );
				_images[(int)ImageId.Lock].SetActive( true );
				_images[(int)ImageId.Coin].SetActive( true );
				_texts[(int)TextId.CostValue].SetActive( true );
			}
			else
			{
				_images[(int)ImageId.Base].SetColor( Color.white );
				_images[(int)ImageId.Lock].SetActive( false );
				_images[(int)ImageId.Coin].SetActive( false );
				_texts[(int)TextId.CostValue].SetActive( false );
			}
		}
		
		/// <summary>
		/// The lock state is not stored separately: it is read from whether the lock image is
		/// active, so anything that toggles that image also changes this result.
		/// </summary>
		public bool IsLocked
		{
			get
			{
				return _images[(int)ImageId.Lock].IsActive();
			}
		}
	}
	


	// ------------------------------------------ //
	// 部屋の情報
	// ------------------------------------------ //
	public class RoomProperty : LegacyUIRoomingViewItem
	{
		private enum ImageId
		{
			Base=0,
			Line,

			Max,
		}

		private enum TextId
		{
			Address=0,
			Name,
			Score,
			
			Max,
		}
		
		private const float content_width=400.0f;
		private const float content_height=96.0f;

		public RoomProperty( RectTransform parent, float width, float height, LegacyUICreator uiCreator ) : base( parent )
		{
			RoomingUIResource resources=createUIGridItemParts( width, height, uiCreator );
			CreateObjects( resources );
			
			// Anchored at the top, unlike the other items, which are centred.
			SetAnchor( RectTransformAnchor.Top );
			SetSize( width, height );
		}
		
		public RoomProperty( RectTransform parent, LegacyUICreator uiCreator ) : this( parent, content_width, content_height, uiCreator )
		{
			
		}
		
		/// <summary>
		/// Clones the given item's GameObject and hands it to Duplicate under the new parent.
		/// </summary>
		public RoomProperty( ContentItem original, UnityEngine.RectTransform parent )
		{
			GameObject newObj=UnityEngine.Object.Instantiate( original.gameObject );
			Duplicate( parent, newObj );
		}

		// パーツ生成
		private RoomingUIResource createUIGridItemParts( float width, float height, LegacyUICreator uiCreator )
		{
			var texture=UIResource.getResource( UIPreset.GetCommonTexture() );
			var col=UIPreset.GetNormalTextColor();

			RoomingUIResource resources=new RoomingUIResource(
				(int)ImageId.Max,
				(int)TextId.Max
				);

			float halfWidth=0.5f*width;
			float halfHeight=0.5f*height;
			float margin=20;
			float fontSize=22;
			float fontHalfSize=0.5f*fontSize;

			resources.Images[(int)ImageId.Base]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Base].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Base].SetImage( texture );
			resources.Images[(int)ImageId.Base].SetUVPixel( 512, 88, 56, 56 );
			resources.Images[(int)ImageId.Base].SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			resources.Images[(int)ImageId.Base].SetSize( width, height );
			
			resources.Images[(int)ImageId.Line]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			resources.Images[(int)ImageId.Line].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Line].SetImage( texture );
			resources.Images[(int)ImageId.Line].SetUVPixel( 536, 496, 24, 8 );
			resources.Images[(int)ImageId.Line].SetNinePatchBorder( 8.0f, 0.0f, 8.0f, 0.0f );
			resources.Images[(int)ImageId.Line].SetSize( width-30.0f, 8 );
			// With the default 400 by 96 the line is 370 wide at y 48 - 22 - 30 = -4, using 30
			// instead of the row margin of 20.
			resources.Images[(int)ImageId.Line].SetPosition( 0, halfHeight-fontSize-30.0f );
			
			resources.Texts[(int)TextId.Address]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Address].alignment=TextAnchor.MiddleLeft;
			resources.Texts[(int)TextId.Address].color=col;
			resources.Texts[(int)TextId.Address].SetFontSize( (int)fontSize );
			// With the defaults the address sits at (-180, 17) and the score at (180, 17).
			resources.Texts[(int)TextId.Address].SetPosition( -halfWidth+margin, halfHeight-margin-fontHalfSize );
			resources.Texts[(int)TextId.Address].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Address].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			resources.Texts[(int)TextId.Score]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Score].alignment=TextAnchor.MiddleRight;
			resources.Texts[(int)TextId.Score].color=col;
			resources.Texts[(int)TextId.Score].SetFontSize( (int)fontSize );
			resources.Texts[(int)TextId.Score].SetPosition( halfWidth-margin, halfHeight-margin-fontHalfSize );
			resources.Texts[(int)TextId.Score].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Score].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			resources.Texts[(int)TextId.Name]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Name].alignment=TextAnchor.MiddleCenter;
			resources.Texts[(int)TextId.Name].color=col;
			resources.Texts[(int)TextId.Name].SetFontSize( (int)fontSize );
			// With the defaults y is -48 + 11 + 30 = -7.
			resources.Texts[(int)TextId.Name].SetPosition( 0, -halfHeight+fontHalfSize+30.0f );
			resources.Texts[(int)TextId.Name].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			// The name is drawn at 1.25 times scale on x and y, so it is larger than the 22-point
			// address and score.
			resources.Texts[(int)TextId.Name].rectTransform.localScale=new Vector3( 1.25f, 1.25f, 1.0f );
			resources.Texts[(int)TextId.Name].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			return resources;
		}
		
		// コンポーネントのIDに住所をセット
		public void SetAddress( string adr )
		{
			_texts[(int)TextId.Address].text=adr;
		}
		
		// コンポーネントのIDにスコアをセット
		public void SetScore( string score )
		{
			_texts[(int)TextId.Score].text=score;
		}

		// コンポーネントのIDに名前をセット
		public void SetName( string name )
		{
			_texts[(int)TextId.Name].text=name;
		}
	}
	
	
	// ------------------------------------------ //
	// 種別ランクのヘッダ
	// ------------------------------------------ //
	public class RulerItem : LegacyUIRoomingViewItem
	{
		private enum ImageId
		{
			Base=0,

			Max,
		}

		private enum TextId
		{
			Title=0,
			
			Max,
		}

		private const float icon_width=112.0f;
		private const float icon_height=112.0f;

		/// <summary>
		/// Dark blue base colour, applied without a texture.
		/// </summary>
		private static readonly Color baseColor=new Color32( 32, 32, 96, 255 );
		
		public RulerItem( RectTransform parent, float width, float height, LegacyUICreator uiCreator ) : base( parent )
		{
			RoomingUIResource resources=createUIGridItemParts( width, height, uiCreator );
			CreateObjects( resources );
			
			SetAnchor( RectTransformAnchor.Center );
			SetSize( width, height );
		}
		
		public RulerItem( RectTransform parent, LegacyUICreator uiCreator ) : this( parent, icon_width, icon_height, uiCreator )
		{
			
		}
		
		public RulerItem( RulerItem original, UnityEngine.RectTransform parent )
		{
			GameObject newObj=UnityEngine.Object.Instantiate( original.gameObject );
			Duplicate( parent, newObj );
		}

		// パーツ生成
		private RoomingUIResource createUIGridItemParts( float width, float height, LegacyUICreator uiCreator )
		{
			RoomingUIResource resources=new RoomingUIResource(
				(int)ImageId.Max,
				(int)TextId.Max
				);

			// No image is set, so the block shows only baseColor at width by height.
			resources.Images[(int)ImageId.Base]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			resources.Images[(int)ImageId.Base].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Base].SetColor( baseColor );
			resources.Images[(int)ImageId.Base].SetSize( width, height );
			
			resources.Texts[(int)TextId.Title]=uiCreator.CreateClipRectText();
			resources.Texts[(int)TextId.Title].alignment=TextAnchor.MiddleCenter;
			resources.Texts[(int)TextId.Title].color=UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			resources.Texts[(int)TextId.Title].SetOutlineEnabled( true );
			resources.Texts[(int)TextId.Title].SetFontSize( 22 );
			resources.Texts[(int)TextId.Title].SetPosition( 0.0f, 0.0f );
			resources.Texts[(int)TextId.Title].rectTransform.sizeDelta = new Vector2( 0.0f, 22.0f );
			resources.Texts[(int)TextId.Title].rectTransform.SetAnchor( RectTransformAnchor.Center );
			
			return resources;
		}
		
		// コンポーネントのIDにタイトルをセット
		public void SetTitle( string title )
		{
			_texts[(int)TextId.Title].text=title;
		}
	}
	
	
	// ------------------------------------------ //
	// スクロールバー
	// ------------------------------------------ //
	public class ScrollBar : LegacyUIRoomingViewItem
	{
		private enum ImageId
		{
			Base=0,
			Thumb,

			Max,
		}
		
		/// <summary>
		/// These four hold the last values passed to Update; a new bar starts at 0 to 100 with
		/// value 0 and largeChange 0.
		/// </summary>
		private float _minimun;
		private float _maximum;
		private float _value;
		private float _largeChange;
		/// <summary>
		/// Track length used by Update, taken from the height at construction.
		/// </summary>
		private float _length;

		public ScrollBar( RectTransform parent, float width, float height, LegacyUICreator uiCreator ) : base( parent )
		{
			_minimun=0.0f;
			_maximum=100.0f;
			_value=0.0f;
			_largeChange=0.0f;
			
			_length=height;

			RoomingUIResource resources=createUIGridItemParts( width, height, uiCreator );
			CreateObjects( resources );
			
			SetAnchor( RectTransformAnchor.Center );
			SetSize( width, height );
		}
		
		public ScrollBar( ScrollBar original, UnityEngine.RectTransform parent )
		{
			// Only _length is copied; the four range fields stay at zero in the copy until Update
			// is called.
			_length=original._length;
			GameObject newObj=UnityEngine.Object.Instantiate( original.gameObject );
			Duplicate( parent, newObj );
		}
		
		public static readonly Color BackColor=new Color32( 16, 16, 16, 255 );
		
		// パーツ生成
		private RoomingUIResource createUIGridItemParts( float width, float height, LegacyUICreator uiCreator )
		{
			var texture=UIResource.getResource( UIPreset.GetCommonTexture() );

			RoomingUIResource resources=new RoomingUIResource(
				(int)ImageId.Max,
				0 );
			
			// Thumb width is the track width less 4, clamped so it never goes negative.
			float linWidth=Mathf.Max( 0, width-4.0f );

			resources.Images[(int)ImageId.Base]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			resources.Images[(int)ImageId.Base].SetAnchor( RectTransformAnchor.Center );
			resources.Images[(int)ImageId.Base].SetColor( BackColor );
			resources.Images[(int)ImageId.Base].SetSize( width, height );
			
			resources.Images[(int)ImageId.Thumb]=new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			resources.Images[(int)ImageId.Thumb].SetImage( texture );
			// The thumb is anchored at the bottom, so the y set in Update is measured from the
			// bottom of the track.
			resources.Images[(int)ImageId.Thumb].SetAnchor( RectTransformAnchor.Bottom );
			resources.Images[(int)ImageId.Thumb].SetUVPixel( 720, 208, 8, 8 );
			resources.Images[(int)ImageId.Thumb].SetSize( linWidth, height );
			
			return resources;
		}
		
		public float Minimun
		{
			get
			{
				return _minimun;
			}
		}
		
		public float Maximum
		{
			get
			{
				return _maximum;
			}
		}
		
		public float Value
		{
			get
			{
				return _value;
			}
		}
		
		public float LargeChange
		{
			get
			{
				return _largeChange;
			}
		}
		
		/// <summary>
		/// Stores the four values, then sizes and places the thumb. Example with minimum 0, maximum
		/// 100, value 25, largeChange 20 and length 200: range 100, rate 0.2, h 40, s = 0.25 * 160
		/// + 20 = 60.
		/// </summary>
		public void Update( float minimun, float maximum, float value, float largeChange )
		{
			_minimun=minimun;
			_maximum=maximum;
			_value=value;
			_largeChange=largeChange;
			
			// Clamped to at least 1 so the divisions below never divide by zero or by a negative
			// range.
			float range=Mathf.Max( 1, _maximum-_minimun );
			
			var obj=_images[(int)ImageId.Thumb];
			var size=obj.GetSize();
			
			float rate=_largeChange/range;
			float h=rate*_length;
			// Value 0 gives s = h/2, and value equal to range gives length - h/2, so s moves
			// through the track and never leaves it.
			float s=(_value/range)*(_length-h)+0.5f*h;

			obj.SetSize( size.x, h );
			obj.SetPosition( 0, s );
			
			// The thumb is hidden when largeChange covers the whole range, for example range 100
			// with largeChange 100 or more.
			bool active=range<=largeChange ? false : true;
			obj.SetActive( active );
		}
	}
}
}
