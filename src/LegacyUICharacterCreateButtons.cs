/*
 * A grid view whose buttons are the LegacyUIButton components of its direct children, gathered in
 * child order in Awake. An optional frame image follows the selection: SetSelectIndex updates the
 * base selection, then moves and resizes the frame onto the chosen button, or hides it for -1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
//------------------------------------------------------------------------------
// Legacy.UI.CharacterCreateButtons
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateButtons : LegacyUIGridView
{
	public LegacyUIButton[] buttons;

	private RawImage _selectedFrameImage;

//------------------------------------------------------------------------------

	public override void SetSelectIndex(int index)
	{
		base.SetSelectIndex(index);

		// Without a frame set through SetSelectFrame, only the base selection changes.
		if (_selectedFrameImage == null)
		{
			return;
		}

		if (index != -1)
		{
			// Expects index to lie between 0 and buttons.Length-1.
			LegacyUIView button = buttons[index];
			_selectedFrameImage.rectTransform.anchoredPosition = button.GetPosition();
			_selectedFrameImage.rectTransform.sizeDelta = button.GetSize();
			_selectedFrameImage.gameObject.SetActive(true);
		}
		else
		{
			_selectedFrameImage.gameObject.SetActive(false);
		}
	}

	public void SetSelectFrame(RawImage image)
	{
		_selectedFrameImage = image;
	}

//------------------------------------------------------------------------------

	void Awake()
	{
		buttons = new LegacyUIButton[transform.childCount];

		Transform myTransform = transform;

		for (int i = 0; i < buttons.Length; i++)
		{
			// A child without a LegacyUIButton leaves a null slot.
			buttons[i] = myTransform.GetChild(i).GetComponent<LegacyUIButton>();
		}
	}
}

}
