// The compose slots of the item synthesis screen, one button per slot, in a row.
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class LegacyUIItemSynthesisSlotList
	{
		private GameObject _root;
		private LegacyUICreator _uiCreator;
		private List<LegacyUIItemSynthesisButton> _buttons = new List<LegacyUIItemSynthesisButton>();

		public LegacyUIItemSynthesisSlotList(UICanvas canvas, LegacyUICreator uiCreator, float x, float y)
		{
			_uiCreator = uiCreator;
			_root = new GameObject("ItemSynthesisSlotList");
			RectTransform rt = _root.AddComponent<RectTransform>();
			rt.SetParent(canvas.canvasTransform, false);
			rt.anchoredPosition = new Vector2(x, y);
		}

		// Shows each slot with its text; the buttons are made as the slots grow
		public void SetSlots(UIComposeEachSlot[] slots, string[] texts)
		{
			for (int i = _buttons.Count; i < slots.Length; i++) {
				LegacyUIItemSynthesisButton button = new LegacyUIItemSynthesisButton((RectTransform)_root.transform, _uiCreator);
				button.SetPosition2(i * (LegacyUIItemSynthesisButton.Width + 8), 0);
				_buttons.Add(button);
			}
			for (int i = 0; i < _buttons.Count; i++) {
				_buttons[i].SetActive(i < slots.Length);
				if (i < slots.Length) {
					_buttons[i].SetData(slots[i], texts[i]);
				}
			}
		}

		// The slot pressed this frame, else -1
		public int GetPushedIndex()
		{
			return _buttons.FindIndex(b => b.IsActive() && b.GetPushedFlag());
		}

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
			foreach (LegacyUIItemSynthesisButton button in _buttons) {
				button.SetEnabled(b);
			}
		}

		public void Destroy()
		{
			Object.Destroy(_root);
		}
	}
}
