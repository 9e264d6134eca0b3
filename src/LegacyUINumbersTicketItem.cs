/*
 * Draws one row of the Numbers ticket list: a nine-patch background, the ticket's four digits and
 * a held-count label. A row is built either fresh with CreateObjects or by taking over a cloned
 * GameObject with Duplicate. SetData then fills the texts from a UINumbersTicketItemData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
  

namespace Briletro
{
	public class LegacyUINumbersTicketItem : LegacyUITableViewItemBase
	{
		/**
			アイテム幅
		*/
		public	const int	Width					= 512;

		/**
			アイテム高さ
		*/
		public	const int	Height					= 72;

		/// <summary>
		/// Last data given to SetData. It stays null until then.
		/// </summary>
		public UINumbersTicketItemData	data;
		
// オブジェクト要素
		private LegacyUIRawImage		_baseImage;
		private CustomText			_nameText;
		private CustomText			_heldTimeText;

		public LegacyUINumbersTicketItem() : base()
		{
		}
		
		/**
			コンストラクタ
			@param  parent      親アイテム:普通に考えると最後に並んでいるcontentだろう
		 */
		public LegacyUINumbersTicketItem(RectTransform parent) : base(parent)
		{
			// A top-left anchor lets the list position rows from the content's top-left corner.
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft); // 左上が原点
		}
		
		/**
			オブジェクトを作る	
			@param	uiCreator	uI生成クラス
		*/
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			UnityEngine.Object tex  = UIResource.getResource(UIPreset.GetCommonTexture());
			Color normal = UIPreset.GetNormalTextColor();
			
			_baseImage	= new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(rectTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(tex);
			_baseImage.SetUVPixel(Width , 88 , 56 , 56); // (512 ,  88 , 56 , 56)
			// A 24-pixel border on the left and right keeps the rounded ends unstretched. Top and
			// bottom stretch freely.
			_baseImage.SetNinePatchBorder(24f , 0f , 24f , 0f);		// 角丸の丸み部分を確保
			// Background is 488 x 72, 24 narrower than the row.
			_baseImage.SetSize(Width - 24, Height);
			
			_nameText = uiCreator.CreateClipRectText();
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleRight;
			_nameText.transform.SetParent(rectTransform, false);
			_nameText.color		= normal;
			_nameText.SetFontSize(22);
			Vector2 size = new Vector2(264,22);
			_nameText.rectTransform.sizeDelta = size;
			// The y offset works out to -11 + 11 = 0, so the 264-wide number text is right-aligned
			// 60 px right of centre.
			_nameText.rectTransform.anchoredPosition = new Vector2(60f, -11f + size.y * 0.5f);

			_heldTimeText = uiCreator.CreateClipRectText();
			_heldTimeText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_heldTimeText.alignment = TextAnchor.MiddleLeft;
			_heldTimeText.transform.SetParent(rectTransform, false);
			_heldTimeText.color		= normal;
			_heldTimeText.SetFontSize(22);
			Vector2 heldTimeSize = new Vector2(264,22);
			_heldTimeText.rectTransform.sizeDelta = heldTimeSize;
			// Held-count text is left-aligned and centred vertically, 80 px left of centre.
			_heldTimeText.rectTransform.anchoredPosition = new Vector2(-80f, -11f + heldTimeSize.y * 0.5f);
			
			SetSize(Width, Height);
		}
		
		/**
			リソースを複製してparent配下に配置する
		*/
				
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent							= parent;
			
			gameObject						= res;
			rectTransform					= res.GetComponent<RectTransform>();
			
			rectTransform.SetParent(parent, false);
			
			int	index	= 0;
			
			Transform	t	= res.transform;
			
			// 見た目		
			_baseImage										= new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
			_nameText												= t.GetChild(index++).GetComponent<CustomText>();
			_heldTimeText												= t.GetChild(index++).GetComponent<CustomText>();
		}

		/*
		 データを設定する
		 */
		public void SetData(UINumbersTicketItemData inData, FieldMessageResource message)
		{
			data						= inData;
			// Shows the four digits joined, for example {0,5,1,9} as "0519".
			_nameText.text				= data.number[0].ToString() + data.number[1].ToString() + data.number[2].ToString() + data.number[3].ToString();
			_heldTimeText.text			= TextUtil.Replace(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_HELD_TIME_NAME),data.heldTimes.ToString());
		}
	}
}
