/*
 * Reuses the equipment slot menu unchanged except for which equipment set it reads.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// サブ装備のスロットメニュー。装備スロットメニューと同じ作りで、subEquipData を並べる
	/// </summary>
	public class UISubEquipMenu : UIEquipPartsMenu
	{
		public UISubEquipMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
			: base(parent, context, uiCreator)
		{
		}

		/// <summary>
		/// This is the only override, so everything the base menu reads through GetEquipData comes
		/// from subEquipData.
		/// </summary>
		protected override EquipData GetEquipData(CharacterStatus status)
		{
			return status.subEquipData;
		}
	}
}
