/*
 * A one-line help text that scrolls like a marquee when it is too wide. SetText resets a 2-second
 * pause. After the pause, each frame checks whether the text plus margins is wider than the
 * canvas. If it is, the text moves left at 120 units per second and jumps back past the right edge
 * once it has fully left the screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
//------------------------------------------------------------------------------
// Legacy.UI.CharacterCreateHelp
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateHelp : LegacyUIView
{
	private CustomText _text;

	private float _marginLeftX;
	private float _marginRightX;

	/// <summary>
	/// Starts at the full delay, so the first text also pauses before scrolling.
	/// </summary>
	private float _scrollDelay = ScrollDelay;
	private const float ScrollDelay = 2f;
	private const float ScrollSpeed = 120f;

//------------------------------------------------------------------------------

	public void SetText(string text)
	{
		_text.text = text;
		Restart();
	}

	public void SetMargin(float marginLeftX, float marginRightX)
	{
		_marginLeftX = marginLeftX;
		_marginRightX = marginRightX;
	}

	public void Restart()
	{
		_scrollDelay = ScrollDelay;
	}

//------------------------------------------------------------------------------

	void Awake()
	{
		_text = GetComponent<CustomText>();

		_text.SetFontSize(22);
		_text.rectTransform.sizeDelta = new Vector2(720, 42);
		_text.alignment = TextAnchor.MiddleLeft;
		_text.SetShadowEnabled(true);
	}

	void Update()
	{
		UpdateScroll();
	}

	private void UpdateScroll()
	{
		int charCount = _text.cachedTextGenerator.characterCount;

		// While the text is empty or not yet generated, nothing moves and the pause is not used
		// up.
		if (charCount <= 0)
		{
			return;
		}

		float deltaTime = Time.deltaTime;

		if (_scrollDelay > 0)
		{
			_scrollDelay -= deltaTime;

			if (_scrollDelay > 0)
			{
				return;
			}

			// The frame that uses up the pause falls through and scrolls in that same frame.
			_scrollDelay = 0;
		}

		RectTransform parentRectTransform = _text.canvas.transform as RectTransform;
		Rect parentRect = parentRectTransform.rect;

		RectTransform textRectTransform = _text.rectTransform;

		Vector2 pos = GetRootPosition();
		Vector3 scale = textRectTransform.localScale;
		
		// Half the box width, scaled; with the 720 width from Awake and scale 1 this is 360.
		Vector2 harfWidth = textRectTransform.sizeDelta * (0.5f * scale.x);
		
		float prefferredWidth = _text.preferredWidth * scale.x;

		// Text that fits within the canvas width minus both margins stays where it is.
		if (pos.x - harfWidth.x + prefferredWidth + _marginLeftX + _marginRightX <= parentRect.width)
		{
			return;
		}
		
		Vector2 textPos = textRectTransform.anchoredPosition;
		textPos.x -= ScrollSpeed * deltaTime;

		// 左端から消えたら右端に戻る
		if (textPos.x - harfWidth.x + prefferredWidth <= 0)
		{
			// Restarts half its box width past the right edge of the canvas.
			textPos.x = parentRect.width + harfWidth.x;
		}

		textRectTransform.anchoredPosition = textPos;
	}
}

}
