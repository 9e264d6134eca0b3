/*
 * Shows a labelled panel with up to four limit break pips. SetLimitBreak decides how many pips are
 * visible and which of two sprite cells each one uses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Briletro
{
	public class UIEquipItemLimitBreak
	{
		/// <summary>
		/// Pip count; values passed to SetLimitBreak above this are capped by the array length.
		/// </summary>
		private const int MaxLimitBreak = 4;

		private LegacyUIRawImage _baseImage;

		private CustomText _titleText;

		private LegacyUIRawImage[] _limitBreakImage = new LegacyUIRawImage[MaxLimitBreak];

		public UIEquipItemLimitBreak(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			UnityEngine.Object resource2 = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			this._baseImage.SetParent(parent);
			this._baseImage.SetAnchor(RectTransformAnchor.TopLeft);
			this._baseImage.SetImage(resource2);
			this._baseImage.SetUVPixel(0, 196, 40, 40);
			this._baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
			this._baseImage.SetSize(180f, 32f);
			for (int i = 0; i < this._limitBreakImage.Length; i++)
			{
				LegacyUIRawImage legacyUIRawImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
				this._limitBreakImage[i] = legacyUIRawImage;
				legacyUIRawImage.SetParent(this._baseImage.GetRectTransform());
				legacyUIRawImage.SetAnchor(RectTransformAnchor.Left);
				legacyUIRawImage.SetImage(resource);
				legacyUIRawImage.SetSize(24f, 24f);
				// Pips sit 16 px apart starting at x 115: 115, 131, 147, 163.
				legacyUIRawImage.SetPosition(115f + i * 16f, 0f);
			}
			this._titleText = uiCreator.CreateText();
			this._titleText.transform.SetParent(this._baseImage.GetRectTransform(), false);
			this._titleText.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this._titleText.alignment = TextAnchor.MiddleLeft;
			this._titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._titleText.SetFontSize(22);
			this._titleText.SetPosition(15f, -2f);
			this._titleText.text = context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_DETAIL_MENU_LIMIT_BREAK);
		}

		/// <summary>
		/// Destroys only the base panel; the pips and title are parented under it.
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
		/// Pips with an index below levelMax are shown (the details menu passes the rarity's
		/// LimitBreakCount here). Of those, indexes below overLimit use the cell at u 488 and the
		/// rest the cell at u 464. Example: overLimit 1 and levelMax 3 give pip 0 at 488, pips 1
		/// and 2 at 464, and pip 3 hidden; levelMax 0 hides all.
		/// </summary>
		public void SetLimitBreak(int overLimit, int levelMax)
		{
			for (int i = 0; i < this._limitBreakImage.Length; i++)
			{
				LegacyUIRawImage legacyUIRawImage = this._limitBreakImage[i];
				if (levelMax > i)
				{
					legacyUIRawImage.SetActive(true);
					if (i < overLimit)
					{
						legacyUIRawImage.SetUVPixel(488, 288, 24, 24);
					}
					else
					{
						legacyUIRawImage.SetUVPixel(464, 288, 24, 24);
					}
				}
				else
				{
					legacyUIRawImage.SetActive(false);
				}
			}
		}
	}
}
