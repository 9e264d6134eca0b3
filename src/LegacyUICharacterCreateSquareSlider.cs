/*
 * A two-axis slider with two axis labels and four repeat arrows. Awake finds the parts by child
 * order: left label, down label, square slider, then the left, down, right and up arrows. It
 * styles the labels and hooks each arrow's pointerDown. Left and right change only x, and down and
 * up change only y, each by the matching component of the slider's step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
//------------------------------------------------------------------------------
// Briletro.CharacterCreateSquareSlider
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateSquareSlider : LegacyUIView
{
	public LegacyUISquareSlider slider;

	private CustomText _left;
	private CustomText _down;

	private LegacyUIRepeatButton _leftArrow;
	private LegacyUIRepeatButton _downArrow;
	private LegacyUIRepeatButton _rightArrow;
	private LegacyUIRepeatButton _upArrow;

//------------------------------------------------------------------------------

	public void SetText(string left, string down)
	{
		_left.text = left;
		_down.text = down;
	}

	/// <summary>
	/// The same sprite is set as the Normal background on all four arrows.
	/// </summary>
	public void SetArrowImage(Sprite arrow)
	{
		_leftArrow.SetBackgroundImage(arrow, LegacyUIControlState.Normal);
		_downArrow.SetBackgroundImage(arrow, LegacyUIControlState.Normal);
		_rightArrow.SetBackgroundImage(arrow, LegacyUIControlState.Normal);
		_upArrow.SetBackgroundImage(arrow, LegacyUIControlState.Normal);
	}

//------------------------------------------------------------------------------

	private void Awake()
	{
		// Child order is fixed; moving a child in the hierarchy assigns the wrong component.
		int i = 0;
		Transform myTransform = transform;
		_left = myTransform.GetChild(i++).GetComponent<CustomText>();
		_down = myTransform.GetChild(i++).GetComponent<CustomText>();
		slider = myTransform.GetChild(i++).GetComponent<LegacyUISquareSlider>();
		_leftArrow = myTransform.GetChild(i++).GetComponent<LegacyUIRepeatButton>();
		_downArrow = myTransform.GetChild(i++).GetComponent<LegacyUIRepeatButton>();
		_rightArrow = myTransform.GetChild(i++).GetComponent<LegacyUIRepeatButton>();
		_upArrow = myTransform.GetChild(i++).GetComponent<LegacyUIRepeatButton>();

		Color32 mainColor = new Color32(218, 218, 218, 255);

		_left.SetFontSize(22);
		// The left label alone gets a line spacing of 1.
		_left.lineSpacing = 1; // 行間
		_left.color = mainColor;
		_left.SetOutlineEnabled(true);

		_down.SetFontSize(22);
		_down.color = mainColor;
		_down.SetOutlineEnabled(true);

		_leftArrow.SetHighlightEnabled(true);
		_leftArrow.SetInterval(0);
		_leftArrow.pointerDown += OnClickLeftArrow;

		_downArrow.SetHighlightEnabled(true);
		_downArrow.SetInterval(0);
		_downArrow.pointerDown += OnClickDownArrow;

		_rightArrow.SetHighlightEnabled(true);
		_rightArrow.SetInterval(0);
		_rightArrow.pointerDown += OnClickRightArrow;

		_upArrow.SetHighlightEnabled(true);
		_upArrow.SetInterval(0);
		_upArrow.pointerDown += OnClickUpArrow;
		
	}
	
	private void OnClickLeftArrow(
		LegacyUIView sender, UnityEngine.EventSystems.PointerEventData e)
	{
		// Example: value (0.5, 0.5) with step (0.1, 0.2) becomes (0.4, 0.5).
		Vector2 value = slider.GetValue();
		value.x -= slider.GetStep().x;
		slider.SetValue(value);
	}

	private void OnClickDownArrow(
		LegacyUIView sender, UnityEngine.EventSystems.PointerEventData e)
	{
		// Down lowers y by step.y; up raises it by the same amount.
		Vector2 value = slider.GetValue();
		value.y -= slider.GetStep().y;
		slider.SetValue(value);
	}

	private void OnClickRightArrow(
		LegacyUIView sender, UnityEngine.EventSystems.PointerEventData e)
	{
		Vector2 value = slider.GetValue();
		value.x += slider.GetStep().x;
		slider.SetValue(value);
	}

	private void OnClickUpArrow(
		LegacyUIView sender, UnityEngine.EventSystems.PointerEventData e)
	{
		Vector2 value = slider.GetValue();
		value.y += slider.GetStep().y;
		slider.SetValue(value);
	}
}

}
