/*
 * Moves focus up and down a vertical list of sliders with the pad. Input counts only while Decide
 * is held and interaction is enabled. Up and down move to the next active, enabled slider with
 * wrap-around. Left and right can only start a selection when none exists.
 */
using UnityEngine;

namespace Briletro
{
//------------------------------------------------------------------------------
// Briletro.CharacterCreateSliders
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateSliders : LegacyUIView
{
	public LegacyUICharacterCreateSlider[] sliders;

	/// <summary>
	/// -1 means no slider is selected.
	/// </summary>
	private int _selectIndex = -1;

//------------------------------------------------------------------------------

	public void SetSelectIndex(int index)
	{
		_selectIndex = index;
	}

	public int GetSelectIndex()
	{
		return _selectIndex;
	}

//------------------------------------------------------------------------------

	private void Update()
	{
		Control();
	}

	private void Control()
	{
		if (!IsUserInteractionEnabled())
		{
			return;
		}

		if (!KeyConfig.ActionHold(KeyActionType.MenuDecide))
		{
			return;
		}

		int index = GetSelectIndex();
		int moveY = 0;
		int moveX = 0;

		if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementUp))
		{
			moveY--;
		}
		else
		if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementDown))
		{
			moveY++;
		}

		if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft))
		{
			moveX--;
		}
		else
		if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight))
		{
			moveX++;
		}

		// While a slider is selected, its focus is requested again on every frame that Decide is
		// held. Horizontal input is dropped, so only up and down move the selection.
		if (index != -1)
		{
			// フォーカスが当たっている場合は
			// スライダーを左右に操作することはできない
			sliders[index].slider.RequestFocus();
			moveX = 0;
		}

		if (moveY == 0 && moveX == 0)
		{
			return;
		}

		// Whichever slider actually holds focus becomes the starting point, overriding the stored
		// index.
		for (int i=0; i<sliders.Length; ++i)
		{
			if (sliders[i].slider.HasFocus())
			{
				index = i;
				break;
			}
		}

		if (index != -1)
		{
			int count = sliders.Length;
			int pos = index;

			// Tries at most count positions, skipping inactive or disabled sliders. Example: with
			// 4 sliders, pressing up from 0 goes to 3, and if 3 is disabled, then to 2. If none
			// qualifies, the index stays unchanged.
			for (int i = 0; i < count; i++)
			{
				pos += moveY;

				if (pos < 0)
				{
					pos = count - 1;
				}
				else if (pos >= count)
				{
					pos = 0;
				}

				if (sliders[pos].IsActive() && sliders[pos].slider.IsEnabled())
				{
					index = pos;
					break;
				}
			}
		}
		else
		{
			// With no selection, the first active, enabled slider is chosen.
			for (int i = 0; i < sliders.Length; i++)
			{
				if (sliders[i].IsActive() && sliders[i].slider.IsEnabled())
				{
					index = i;
					break;
				}
			}
		}

		// Focus is requested and stored only when the index changes.
		if (index != GetSelectIndex())
		{
			LegacyUISlider slider = sliders[index].slider;
			slider.RequestFocus();

			SetSelectIndex(index);
		}
	}
}

}
