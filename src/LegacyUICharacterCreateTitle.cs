/*
 * Builds a title band anchored to the bottom of the screen. It has a full-width nine-patch
 * background, two decorations flanking the main title, and three texts: 0 is the centered main
 * title, 1 is left-aligned and 2 is right-aligned. CreateObjects must run first, and SetOffset
 * stores the safe-area offsets that Resize reads. Resize sets only y positions and sizes for the
 * orientation, while ResizeText sets only the decorations' x, so the two can run in either order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
//------------------------------------------------------------------------------
// Legacy.UI.CharacterCreateTitle
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateTitle : LegacyUIView
{
	private const int DecorationNum = 2;
	private const int SideTextNum = 3;

	public NinePatchRawImage background;

	/// <summary>
	/// Sized by the constants and filled by CreateObjects.
	/// </summary>
	public RawImage[] decorations = new RawImage[DecorationNum];
	public CustomText[] texts = new CustomText[SideTextNum];

	private float offsetLeftX;
	private float offsetRightX;
	private float offsetBottomY;

//------------------------------------------------------------------------------

	public void CreateObjects(LegacyUICreator uiCreator)
	{
		background = uiCreator.CreateNinePatchRawImage();

		// Stretches across the parent's full width at the bottom edge; a sizeDelta x of 0 keeps
		// the parent's width.
		background.rectTransform.anchorMin = new Vector2(0f, 0f);
		background.rectTransform.anchorMax = new Vector2(1f, 0f);
		background.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		background.rectTransform.sizeDelta = new Vector2(0, 72);
		background.rectTransform.SetParent(GetRectTransform(), false);

		for (int i = 0; i < decorations.Length; i++)
		{
			RawImage decoration = uiCreator.CreateRawImage();
			decoration.rectTransform.SetAnchor(RectTransformAnchor.Bottom);
			decoration.rectTransform.SetParent(GetRectTransform(), false);
			decoration.rectTransform.sizeDelta = new Vector2(72, 40);

			decorations[i] = decoration;
		}

		// All three texts share the shadow color and offset; MainColor applies only to the side
		// texts.
		Color32 shadowColor = new Color32(50, 50, 50, 255);
		Vector2 offset = new Vector2(3, -3);

		Color MainColor = new Color(183 / 255f, 183 / 255f, 183 / 255f);

		for (int i=0; i<texts.Length; ++i)
		{
			CustomText text = uiCreator.CreateText();
			
			texts[i] = text;
			text.rectTransform.SetParent(GetRectTransform(), false);
			text.SetShadowColor(shadowColor);
			text.SetShadowOffset(offset);
			text.SetShadowEnabled(true);
		}

		texts[0].rectTransform.SetAnchor(RectTransformAnchor.Bottom);
		texts[0].SetFontSize(50);
		texts[0].color = new Color(246 / 255f, 246 / 255f, 246 / 255f);
		texts[0].alignment = TextAnchor.MiddleCenter;

		texts[1].rectTransform.SetAnchor(RectTransformAnchor.BottomLeft);
		texts[1].rectTransform.anchoredPosition = new Vector2(120, 37);
		texts[1].SetFontSize(22);
		texts[1].color = MainColor;
		texts[1].alignment = TextAnchor.MiddleLeft;

		texts[2].rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
		texts[2].rectTransform.anchoredPosition = new Vector2(-120, 37);
		texts[2].SetFontSize(22);
		texts[2].color = MainColor;
		texts[2].alignment = TextAnchor.MiddleRight;
	}

	public void SetOffset(float leftX, float rightX, float bottomY)
	{
		this.offsetLeftX = leftX;
		this.offsetRightX = rightX;
		this.offsetBottomY = bottomY;
	}

	public void ResizeText()
	{
		// Counts bytes through CharCode, not characters. With 8, each decoration sits at ±(100 +
		// 36 + 20) = ±156. The 36 equals half of the 72-unit decoration width.
		int charCount = CharCode.GetStringLengthByte(texts[0].text);

		for (int i=0; i<decorations.Length; ++i)
		{
			Vector2 decorationsPos = decorations[i].rectTransform.anchoredPosition;
			decorationsPos.x = ((charCount * 25f / 2f) + 36f + 20f) * (i == 0 ? -1 : 1);
			decorations[i].rectTransform.anchoredPosition = decorationsPos;
		}
	}

	/// <summary>
	/// Portrait doubles the band to 144 and raises the title and decorations by 60. offsetBottomY
	/// is then added to the band height and to every y position. Example: portrait with a bottom
	/// offset of 34 gives a band of 178 centered at y 89, the title at 135, the decorations at 130
	/// and the side texts at 71.
	/// </summary>
	public void Resize(bool isLandScape)
	{
		float titleHeight = 72;
		float titleTextOffsetY = 0;

		if (isLandScape)
		{
			
		}
		else
		{
			// 横画面の時と比べて表示面積は変わらないように
			titleHeight *= 2f;
			titleTextOffsetY = 60f;
		}

		// セーフエリア
		titleHeight += offsetBottomY;
		titleTextOffsetY += offsetBottomY;

		Vector2 pos;

		// 帯
		Vector2 bgSize = background.rectTransform.sizeDelta;
		bgSize.y = titleHeight;
		background.rectTransform.sizeDelta = bgSize;
		pos = background.rectTransform.anchoredPosition;
		// With a 0.5 pivot, half the height keeps the band's lower edge on the anchor.
		pos.y = titleHeight / 2f;
		background.rectTransform.anchoredPosition = pos;

		// メインタイトル文字
		pos = texts[0].rectTransform.anchoredPosition;
		pos.y = 41 + titleTextOffsetY;
		texts[0].rectTransform.anchoredPosition = pos;

		// Bodyテキスト
		pos = texts[1].rectTransform.anchoredPosition;
		pos.x = offsetLeftX + 120;
		// The side texts use only offsetBottomY, so in portrait they stay near the bottom while
		// the title rises.
		pos.y = offsetBottomY + 37;
		texts[1].rectTransform.anchoredPosition = pos;

		// Fashionテキスト
		pos = texts[2].rectTransform.anchoredPosition;
		// Negative because this text is anchored at the bottom right.
		pos.x = -offsetRightX - 120;
		pos.y = offsetBottomY + 37;
		texts[2].rectTransform.anchoredPosition = pos;

		// 装飾
		for (int i=0; i<decorations.Length; ++i)
		{
			pos = decorations[i].rectTransform.anchoredPosition;
			pos.y = 36 + titleTextOffsetY;
			decorations[i].rectTransform.anchoredPosition = pos;
		}
	}
}

}
