/*
 * A labelled slider with a value readout and two repeat-arrow buttons. Awake finds the parts by
 * child order: label, value text, slider, left arrow, right arrow. It then styles the texts and
 * hooks each arrow's pointerDown to move the slider value by one step. SetValueText is separate,
 * so arrow presses do not update the readout here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
//------------------------------------------------------------------------------
// Briletro.CharacterCreateSlider
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateSlider : LegacyUIView
{
	public LegacyUISlider slider;

	private CustomText _label;
	private CustomText _valueText;

	private LegacyUIRepeatButton _leftArrow;
	private LegacyUIRepeatButton _rightArrow;

//------------------------------------------------------------------------------

	public void SetText(string left, string right, string label)
	{
		_label.text = label;
		slider.SetText(left, right);
	}

	public void SetValueText(float value)
	{
		// Rounded to a whole number, so 12.6 shows "13".
		_valueText.text = MathHelper.RoundToInt(value).ToString();
	}

	public void SetArrowImage(Sprite arrow)
	{
		_leftArrow.SetBackgroundImage(arrow, LegacyUIControlState.Normal);
		_rightArrow.SetBackgroundImage(arrow, LegacyUIControlState.Normal);
	}

//------------------------------------------------------------------------------

	private void Awake()
	{
		// i is the running child index, so reordering the children in the hierarchy changes which
		// component each field gets.
		int i = 0;
		Transform myTransform = transform;
		_label = myTransform.GetChild(i++).GetComponent<CustomText>();
		_valueText = myTransform.GetChild(i++).GetComponent<CustomText>();
		slider = myTransform.GetChild(i++).GetComponent<LegacyUISlider>();
		_leftArrow = myTransform.GetChild(i++).GetComponent<LegacyUIRepeatButton>();
		_rightArrow = myTransform.GetChild(i++).GetComponent<LegacyUIRepeatButton>();

		_label.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		_label.SetFontSize(22);
		// The same 218 grey used by the other character-creation panels.
		_label.color = new Color(218 / 255f, 218 / 255f, 218 / 255f, 1);
		_label.SetOutlineEnabled(true);
		_label.rectTransform.anchoredPosition = new Vector2(19, 21);

		_valueText.rectTransform.SetAnchor(RectTransformAnchor.Top);
		_valueText.SetFontSize(22);
		_valueText.color = new Color(218 / 255f, 218 / 255f, 218 / 255f, 1);
		_valueText.SetOutlineEnabled(true);
		_valueText.rectTransform.anchoredPosition = new Vector2(0, 21);

		_leftArrow.SetHighlightEnabled(true);
		_leftArrow.SetInterval(0);
		// Each pointer-down on an arrow applies exactly one step.
		_leftArrow.pointerDown += OnClickLeftArrow;

		_rightArrow.SetHighlightEnabled(true);
		_rightArrow.SetInterval(0);
		_rightArrow.pointerDown += OnClickRightArrow;
	}
	
	private void OnClickLeftArrow(
		LegacyUIView sender, UnityEngine.EventSystems.PointerEventData e)
	{
		// Example: a value of 50 with a step of 1 passes 49 to SetValue.
		float value = slider.GetValue();
		value -= slider.GetStep();
		slider.SetValue(value);
	}

	private void OnClickRightArrow(
		LegacyUIView sender, UnityEngine.EventSystems.PointerEventData e)
	{
		float value = slider.GetValue();
		value += slider.GetStep();
		slider.SetValue(value);
	}
}

}
