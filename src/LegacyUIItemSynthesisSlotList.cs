// The compose slots of the item synthesis screen, one button per slot.
using System.Collections.Generic;

namespace Briletro
{
	public class LegacyUIItemSynthesisSlotList
	{
		private List<LegacyUIItemSynthesisButton> _buttons = new List<LegacyUIItemSynthesisButton>();

		public int GetButtonCount()
		{
			return _buttons.Count;
		}

		public LegacyUIItemSynthesisButton GetButton(int index)
		{
			return _buttons[index];
		}

		// The whole list takes presses or not: every slot button follows.
		public void SetEnableControl(bool b)
		{
			foreach (LegacyUIItemSynthesisButton button in _buttons)
			{
				button.SetEnabled(b);
			}
		}
	}
}
