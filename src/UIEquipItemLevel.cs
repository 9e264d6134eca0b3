/*
 * Shows an item's level as text on a small panel. SetLevel formats level and levelMax as a
 * fraction with TextUtil.CommonFraction and inserts it into the level message template with
 * TextUtil.Replace.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class UIEquipItemLevel
	{
		/// <summary>
		/// Kept so SetLevel can look up the message template on each call.
		/// </summary>
		private StatusMenuContext _context;

		private LegacyUIRawImage _baseImage;

		private CustomText _valueText;

		public UIEquipItemLevel(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			this._context = context;
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			this._baseImage.SetParent(parent);
			this._baseImage.SetAnchor(RectTransformAnchor.TopLeft);
			this._baseImage.SetImage(resource);
			this._baseImage.SetUVPixel(0, 196, 40, 40);
			this._baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
			this._baseImage.SetSize(130f, 40f);
			this._valueText = uiCreator.CreateText();
			this._valueText.transform.SetParent(this._baseImage.GetRectTransform(), false);
			this._valueText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			this._valueText.alignment = TextAnchor.MiddleCenter;
			this._valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._valueText.SetFontSize(22);
			this._valueText.SetPosition(0f, -2f);
		}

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
		/// Overwrites the text on each call. The details menu passes buildup and the cap from the
		/// rarity data, or 1 when no rarity row exists.
		/// </summary>
		public void SetLevel(int level, int levelMax)
		{
			this._valueText.text = TextUtil.Replace(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_DETAIL_MENU_LEVEL), TextUtil.CommonFraction(level, levelMax));
		}
	}
}
