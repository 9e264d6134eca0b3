/*
 * Builds and fills one fixed-size row of the passive skill list, showing the skill name, the job
 * name and a type badge on a striped background. CreateObjects creates the child widgets from
 * scratch and then positions them. Duplicate instead binds the same fields to an already built row
 * by child index, so both paths must agree on child order. SetData fills each row from list data
 * and sets the type text colour and the background colour on every call, so a reused row keeps no
 * colour from its previous data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class UIPassiveSkillItem : LegacyUITableViewItemBase
	{
		//-----------------------------------------------------------	
		public const int Width = 512;
		public const int Height = 52;
		/// <summary>
		/// Two background shades; SetData picks one by the parity of the row index so that
		/// neighbouring rows differ.
		/// </summary>
		readonly Color BASE_COLOR_GLAY = new Color32( 75,75,75,255 );
		readonly Color BASE_COLOR_BLACK = new Color32( 60,60,60,255 );
		/// <summary>
		/// Type text colours for the Common and Equip skill types; any other type falls back to
		/// white in SetData.
		/// </summary>
		readonly Color COMMON_PASSIVE_TEXT_COLOR = new Color32( 255,153,0,255 );
		readonly Color EQUIP_PASSIVE_TEXT_COLOR = new Color32( 100,165,255,255 );

		/// <summary>基本の黒画像背景</summary>
		LegacyUIRawImage _baseImage;
		/// <summary>ジョブ名表示テキスト</summary>
		CustomText _jobNameText;
		/// <summary>パッシブ名表示テキスト</summary>
		CustomText _skillNameText;
		/// <summary>タイプ表示画像</summary>
		LegacyUIRawImage _typeImage;
		/// <summary>タイプ表示テキスト</summary>
		CustomText _typeText;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public UIPassiveSkillItem()
		{
		}

		/// <summary>
		/// Constructor for a row that CreateObjects will build; the parameterless constructor is
		/// for rows bound through Duplicate.
		/// </summary>
		public UIPassiveSkillItem( RectTransform parent )
			: base( parent)
		{
			rectTransform.SetAnchor( RectTransformAnchor.TopLeft );
		}

		public void CreateObjects( LegacyUICreator uiCreator )
		{
			// The type badge uses the 40x40 pixel region at (0,196) of this texture, stretched to
			// 85x40 with 19-pixel nine-patch borders so the corners keep their size while the
			// middle stretches.
			UnityEngine.Object res = UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );
			
			// create base image
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect,uiCreator );
			_baseImage.SetParent( rectTransform );
			_baseImage.SetSize( Width, Height );

			// create type image
			_typeImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator );
			_typeImage.SetAnchor( RectTransformAnchor.Right );
			_typeImage.SetParent( rectTransform );
			_typeImage.SetImage( res );
			_typeImage.SetUVPixel( 0,196,40,40 );
			_typeImage.SetNinePatchBorder( 19,19,19,19 );
			_typeImage.SetColor( new Color32(40,40,40,255) );
			_typeImage.SetSize( 85,40 );
			
			// create skill name text 
			_skillNameText = uiCreator.CreateClipRectText();
			_skillNameText.rectTransform.SetAnchor( RectTransformAnchor.Left );
			_skillNameText.alignment = TextAnchor.MiddleLeft;
			_skillNameText.transform.SetParent( rectTransform,false );
			_skillNameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_skillNameText.SetFontSize( 22 );
			_skillNameText.rectTransform.sizeDelta = new Vector2(0.0f,22);
			
			// create job name text 
			_jobNameText = uiCreator.CreateClipRectText();
			_jobNameText.rectTransform.SetAnchor( RectTransformAnchor.Left );
			_jobNameText.alignment = TextAnchor.MiddleLeft;
			_jobNameText.transform.SetParent( rectTransform,false );
			_jobNameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_jobNameText.SetFontSize( 22 );
			_jobNameText.rectTransform.sizeDelta = new Vector2(0.0f,22);


			// create type name text 
			_typeText = uiCreator.CreateClipRectText();
			_typeText.rectTransform.SetAnchor(RectTransformAnchor.Right);
			_typeText.alignment = TextAnchor.MiddleCenter;
			_typeText.transform.SetParent( rectTransform,false );
			_typeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_typeText.SetFontSize( 22 );
			// The type text is right-anchored like the badge and gets the same -62 x offset in
			// LocateObjects, so its centred alignment places the label over the badge.
			_typeText.rectTransform.sizeDelta = new Vector2(330,22);



			// LocateObjects runs only after every widget exists because it writes positions
			// relative to the anchors set above; Duplicate skips it because an instantiated clone
			// already carries its transforms.
			SetSize( Width, Height );
			LocateObjects();


		}
		
		/// <summary>
		/// Binds this row to an existing GameObject, such as a clone of a built row, instead of
		/// creating widgets. Each field is taken from the child at the index that matches the
		/// creation order in CreateObjects.
		/// </summary>
		public void Duplicate( RectTransform parent, GameObject res )
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent( parent,false );
			
			int i = 0;
			Transform trans = res.transform;
			_baseImage = new LegacyUIRawImage( trans.GetChild(i).GetComponent<RawImage>()); i++;
			_typeImage = new LegacyUIRawImage( trans.GetChild(i).GetComponent<RawImage>()); i++;
			_skillNameText = trans.GetChild(i).GetComponent<CustomText>(); i++;
			_jobNameText = trans.GetChild(i).GetComponent<CustomText>(); i++;
			_typeText = trans.GetChild(i).GetComponent<CustomText>(); i++;
		}

		private void LocateObjects()
		{
			// X offsets from the left anchor: the skill name starts at 25 and the job name at 320
			// within the 512-wide row.
			_jobNameText.rectTransform.anchoredPosition = new Vector2( 320, 0 );
			_skillNameText.rectTransform.anchoredPosition = new Vector2( 25, 0 );
			_typeText.rectTransform.anchoredPosition = new Vector2( -62,0 );
			_typeImage.SetPosition( -62,0 );
		}

		public RectTransform GetTransform()
		{
			return rectTransform;
		}

		public override void SetSize( float _width, float _height )
		{
			base.SetSize( _width, _height );
		}
		
		public void SetData( UIPassiveSkillItemData data )
		{
			_jobNameText.text = data.jobName;
			_skillNameText.text = data.passiveName;
			_typeText.text = data.typeText;


			//タイプがコモンの場合は色変更
			if( data.type == UIPassiveSkillItemData.SkillType.Common ) {
				_typeText.color = COMMON_PASSIVE_TEXT_COLOR;
			} else if( data.type == UIPassiveSkillItemData.SkillType.Equip ) {
				_typeText.color = EQUIP_PASSIVE_TEXT_COLOR;
			} else {
				_typeText.color = Color.white;
			}



			// An even allIndex gives the 75-grey shade and an odd one the 60 shade; e.g. index 0
			// gets 75 and index 3 gets 60.
			Color color = ((data.allIndex % 2) == 0) ? BASE_COLOR_GLAY : BASE_COLOR_BLACK;
			_baseImage.SetColor( color );
		}


	}

}
