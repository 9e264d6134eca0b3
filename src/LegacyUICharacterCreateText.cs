/*
 * A thin wrapper over the CustomText on the same object, found in Awake. SetFontSize also centers
 * the text and adds a Shadow whose distance shrinks as the size grows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
//------------------------------------------------------------------------------
// Legacy.UI.CharacterCreateText
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateText : LegacyUIView
{
	private CustomText _text;

//------------------------------------------------------------------------------

	public void SetText(string text)
	{
		_text.text = text;
	}

	public void SetFontSize(int size)
	{
		// 22の時に効果が約1になるようにする
		float scale = size / 22f;
		_text.SetFontSize(size);
		// Overrides any earlier SetAlignment, so call SetAlignment after this method.
		_text.alignment = TextAnchor.MiddleCenter;

		Shadow shadow = _text.gameObject.AddComponent<Shadow>();
		shadow.effectColor = new Color(0, 0, 0, 255 / 255f);
		shadow.useGraphicAlpha = false;
		// Size 22 gives a distance of (5, -5); size 44 gives scale 2 and a distance of (2.5,
		// -2.5).
		float invScale = 1f / scale;
		shadow.effectDistance = new Vector2(5 * invScale, -5 * invScale);
	}

	public void SetAlignment(TextAnchor alignment)
	{
		_text.alignment = alignment;
	}

//------------------------------------------------------------------------------

	void Awake()
	{
		_text = GetComponent<CustomText>();
	}
}

}
