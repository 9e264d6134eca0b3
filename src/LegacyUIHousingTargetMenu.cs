/*
 * A housing target menu without behaviour: the constructor ignores its arguments, the other
 * methods have empty bodies, and OnPointerClick always reports false.
 */
using System.Diagnostics;
using UnityEngine;

namespace Briletro
{
	public class LegacyUIHousingTargetMenu
	{
		public LegacyUIHousingTargetMenu(UICanvas inUICanvas, LegacyUICreator uiCreator, FieldMain inFieldMain, CharacterManager inCharacterManager, MapActionPointManager inActionPointManager, FieldMessageResource messageResource)
		{
		}

		/// <summary>
		/// Calls to these Conditional methods are dropped at compile time unless the caller defines
		/// ENABLE_HOUSING_GIMMICK.
		/// </summary>
		[Conditional("ENABLE_HOUSING_GIMMICK")]
		public void LocateObjects()
		{
		}

		[Conditional("ENABLE_HOUSING_GIMMICK")]
		public void Destroy()
		{
		}

		[Conditional("ENABLE_HOUSING_GIMMICK")]
		public void SetActive(bool b)
		{
		}

		[Conditional("ENABLE_HOUSING_GIMMICK")]
		public void Update()
		{
		}

		public bool OnPointerClick(Vector2 pointerPos, Camera pressEventCamera)
		{
			return false;
		}
	}
}
