// Stands in for the missing UINameColor: default colours of a name drawn over the field (white, UIWrapText's own default, with the grey outline the screens' titles use; UIBattleDamage darkens it for its messages).
using UnityEngine;

namespace Briletro
{
	public static class UINameColor
	{
		public static readonly Color DEFAULT_NAME_COLOR = new Color(1f, 1f, 1f);
		public static readonly Color DEFAULT_OUTLINE_COLOR = new Color32(74, 74, 74, 255);
	}
}
