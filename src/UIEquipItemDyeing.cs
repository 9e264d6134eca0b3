/*
 * Shows one labelled dye slot as a panel with a small color swatch. The details menu creates two
 * of these, positions and shows them, and calls SetDyeing to tint the swatch with the item's
 * stored color for that slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class UIEquipItemDyeing
	{
		private LegacyUIRawImage _baseImage;

		private LegacyUIRawImage _dyeingBaseImage;

		private CustomText _titleText;

		public UIEquipItemDyeing(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			UnityEngine.Object resource2 = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			this._baseImage.SetParent(parent);
			this._baseImage.SetAnchor(RectTransformAnchor.TopLeft);
			this._baseImage.SetImage(resource2);
			this._baseImage.SetUVPixel(0, 196, 40, 40);
			this._baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
			this._baseImage.SetSize(110f, 32f);
			this._dyeingBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			this._dyeingBaseImage.SetParent(this._baseImage.GetRectTransform());
			this._dyeingBaseImage.SetAnchor(RectTransformAnchor.Left);
			this._dyeingBaseImage.SetImage(resource);
			this._dyeingBaseImage.SetUVPixel(848, 208, 48, 56);
			this._dyeingBaseImage.SetSize(25f, 30f);
			this._dyeingBaseImage.SetPosition(85f, 0f);
			this._titleText = uiCreator.CreateText();
			this._titleText.transform.SetParent(this._baseImage.GetRectTransform(), false);
			this._titleText.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this._titleText.alignment = TextAnchor.MiddleLeft;
			this._titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._titleText.SetFontSize(22);
			this._titleText.SetPosition(15f, -2f);
			this._titleText.text = context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_DETAIL_MENU_LIMIT_DYEING);
		}

		/// <summary>
		/// Only the base panel is destroyed here; the swatch and title were parented under its
		/// RectTransform.
		/// </summary>
		public void Destroy()
		{
			if (this._baseImage != null)
			{
				this._baseImage.Destroy();
				this._baseImage = null;
			}
		}

		public void SetActive(bool b)
		{
			this._baseImage.SetActive(b);
		}

		public void SetPosition(float x, float y)
		{
			this._baseImage.SetPosition(x, y);
		}

		/// <summary>
		/// subColorIndex indexes dyeingColors directly, and the details menu passes 0 or 1. Alpha
		/// is forced to 1 so the swatch is opaque whatever alpha the stored color has.
		/// </summary>
		public void SetDyeing(UniqueItemData itemData, int subColorIndex)
		{
			Color color = itemData.dyeingColors[subColorIndex];
			color.a = 1f;
			this._dyeingBaseImage.SetColor(color);
		}
	}
}
