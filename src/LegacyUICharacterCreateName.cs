/*
 * Holds references to the parts of name entry: a text field, an input view, a button, a name plate
 * image and a software keyboard. It has public fields only, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
//------------------------------------------------------------------------------
// Briletro.CharacterCreateName
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateName : LegacyUIView
{
	public LegacyUITextField textField;

	public LegacyUIInputView inputView;
	public LegacyUIButton button;

	public Image namePlate;

	public SoftwareKeyboard softwareKeyboard;
}

}
