/*
 * Wraps a button with a cursor view and a label, both found by child order in Awake. Child 0
 * supplies the cursor and child 1 the CustomText, which gets font size 26 and a shadow. SetText
 * works only after Awake.
 */
using UnityEngine;

namespace Briletro
{
//------------------------------------------------------------------------------
// Legacy.UI.CharacterCreateCursor
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateCursor : LegacyUIView
{
	public LegacyUIButton button;

	public LegacyUIView cursor;

	private CustomText _text;

//------------------------------------------------------------------------------

	public void SetText(string text)
	{
		_text.text = text;
	}

//------------------------------------------------------------------------------

	void Awake()
	{
		button = GetComponent<LegacyUIButton>();
		cursor = transform.GetChild(0).GetComponent<LegacyUIView>();
		_text = transform.GetChild(1).GetComponent<CustomText>();
		_text.SetFontSize(26);
		_text.SetShadowEnabled(true);
	}
}

}
