// Housing block adjust window: one titled slider row with its value text, the same row the equipment adjust window uses.
using UnityEngine;

namespace Briletro
{
	public class LegacyUIHousingAdjustSlider : LegacyUIEquipItemAdjustSlider
	{
		public LegacyUIHousingAdjustSlider(RectTransform parent, LegacyUICreator uiCreator) : base(parent, uiCreator)
		{
		}
	}
}
