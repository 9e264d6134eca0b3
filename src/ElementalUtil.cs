/*
 * Decides elemental affinity between an attack type and a target type from the strength cycle in
 * GetStrong.
 */
namespace Briletro
{
	// 属性の相性: 水は火に、土は水に、風は土に、火は風に強い (AlstCardBattleUtility と同じ巡り)
	public static class ElementalUtil
	{
		private static ElementalType GetStrong(ElementalType type)
		{
			switch (type) {
			case ElementalType.Fire: return ElementalType.Water;
			case ElementalType.Water: return ElementalType.Earth;
			case ElementalType.Earth: return ElementalType.Wind;
			case ElementalType.Wind: return ElementalType.Fire;
			}
			return ElementalType.None;
		}

		// 攻撃の属性が相手の属性の弱点なら Weak、相手に耐性があれば ReverseWeak
		public static ElementalWeakType GetWeak(ElementalType attack, ElementalType target)
		{
			// Example: Water on Fire gives Weak, Fire on Water gives ReverseWeak, and None or
			// unlisted types give Normal.
			if (attack != ElementalType.None && GetStrong(target) == attack) return ElementalWeakType.Weak;
			if (target != ElementalType.None && GetStrong(attack) == target) return ElementalWeakType.ReverseWeak;
			return ElementalWeakType.Normal;
		}
	}
}
