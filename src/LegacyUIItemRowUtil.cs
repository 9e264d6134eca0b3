/*
 * Builds the image and text children of list rows. Each row class can then place a child with one
 * call that gives parent, anchor, size and position.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 一覧の行の子 (画像、文字) を作る
	/// </summary>
	public static class LegacyUIItemRowUtil
	{
		/// <summary>
		/// The image is parented and anchored first, then sized and placed. A null resource skips
		/// SetImage, which the shop rows rely on, so their images get a color or icon later.
		/// </summary>
		public static LegacyUIRawImage CreateImage(RectTransform parent, LegacyUIRawImage.ImageType type, Object resource, RectTransformAnchor anchor, float w, float h, float x, float y, LegacyUICreator uiCreator)
		{
			LegacyUIRawImage image = new LegacyUIRawImage(type, uiCreator);
			image.SetParent(parent);
			image.SetAnchor(anchor);
			if (resource != null)
			{
				image.SetImage(resource);
			}
			image.SetSize(w, h);
			image.SetPosition(x, y);
			return image;
		}

		/// <summary>
		/// The text is attached with worldPositionStays false, so the size and anchoredPosition set
		/// afterwards are local values under the row.
		/// </summary>
		public static CustomText CreateText(RectTransform parent, RectTransformAnchor anchor, TextAnchor alignment, int fontSize, Color color, float w, float h, float x, float y, LegacyUICreator uiCreator)
		{
			CustomText text = uiCreator.CreateClipRectText();
			text.rectTransform.SetAnchor(anchor);
			text.alignment = alignment;
			text.transform.SetParent(parent, false);
			text.color = color;
			text.SetFontSize(fontSize);
			text.rectTransform.sizeDelta = new Vector2(w, h);
			text.rectTransform.anchoredPosition = new Vector2(x, y);
			return text;
		}
	}
}
