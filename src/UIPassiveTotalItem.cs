/*
 * Holds the data and the view for one chip in the passive totals list. UIPassiveTotalItemData
 * carries the label, the width and the centre position worked out by the list, and
 * UIPassiveTotalItem shows them as a nine-patch background with centred text. Items are built with
 * CreateObjects or bound to a clone with Duplicate, and each SetData call resizes the item to the
 * width of its label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class UIPassiveTotalItemData
	{
		public int allIndex;

		public string value;
		public float itemWidth;
		/// <summary>
		/// Chip centre in content coordinates, set through SetPosition.
		/// </summary>
		public Vector2 pos;

		public void SetPosition( float x,float y )
		{
			pos = new Vector2( x,y );
		}

	}

	public class UIPassiveTotalItem : LegacyUITableViewItemBase
	{
		public const int Width = 40;
		public const int Height = 40;

		/// <summary>基本の黒画像背景</summary>
		LegacyUIRawImage _baseImage;
		
		/// <summary>ステータス名表示テキスト</summary>
		CustomText _valueText;


		/// <summary>
		/// Constructor.
		/// </summary>
		public UIPassiveTotalItem()
		{
		}

		/// <summary>
		/// Constructor for the item that CreateObjects will build; the parameterless constructor is
		/// for items bound through Duplicate.
		/// </summary>
		public UIPassiveTotalItem( RectTransform parent )
			: base( parent)
		{
			this.SetAnchor( RectTransformAnchor.TopLeft );
		}

		public void Destroy()
		{
			if( _baseImage != null ) {
				_baseImage.Destroy();
				_baseImage = null;
			}
			if( _valueText != null ) {
				GameObject.DestroyImmediate( _valueText.gameObject );
				_valueText = null;
			}
		}

		/// <summary>
		/// The background is created before the text, and Duplicate reads the children back in that
		/// order, so the two methods must change together.
		/// </summary>
		public void CreateObjects( LegacyUICreator uiCreator )
		{
			UnityEngine.Object res = UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );
			
			// create base image
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator );
			_baseImage.SetParent( rectTransform );
			_baseImage.SetImage( res );
			// The 40x40 region at (0,196) with 19-pixel nine-patch borders lets the background
			// stretch to any chip width while its corners keep their size.
			_baseImage.SetUVPixel( 0,196,40,40 );
			_baseImage.SetNinePatchBorder( 19,19,19,19 );

			
			// create value text 
			_valueText = uiCreator.CreateClipRectText();
			_valueText.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_valueText.alignment = TextAnchor.MiddleCenter;
			_valueText.transform.SetParent( rectTransform,false );
			_valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_valueText.rectTransform.sizeDelta = new Vector2(0.0f,22);
			
		}
		
		public void Duplicate( RectTransform parent, GameObject res )
		{
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent( parent,false );
			
			int i = 0;
			Transform trans = res.transform;
			_baseImage = new LegacyUIRawImage( trans.GetChild(i).GetComponent<RawImage>()); i++;
			_valueText = trans.GetChild(i).GetComponent<CustomText>(); i++;
		}

		public void SetData( UIPassiveTotalItemData data )
		{
			_valueText.text = data.value;
			// The background and the item both take the chip's computed width, with the height
			// kept at 40.
			_baseImage.SetSize( data.itemWidth,40 );
			SetSize( data.itemWidth,40 );
		}
		
	}
}
