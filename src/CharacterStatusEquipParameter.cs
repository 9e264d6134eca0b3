/*
 * Holds the equipment-side stats (max HP, attack, defense, magic attack, magic defense and two
 * ElementalData blocks) and gives the same per-field operations as the base parameter struct, plus
 * a percentage scale. CharacterStatusUtil builds these values by copying the base stats into them,
 * then summing equip effects with Add. GetEquipLevelupState uses Subtract and AddPercentage2 to
 * interpolate an item's stats between two master level entries and Add to apply limit-break
 * bonuses. The final clamping to non-negative values happens only in
 * CharacterStatusUtil.CalculateParameterAfterEquip, not in this struct.
 */
using UnityEngine;

namespace Briletro {
	/// <summary>
	/// 装備パラメータ
	/// </summary>
	public struct CharacterStatusEquipParameter {
		/// <summary>
		/// HP
		/// </summary>
		public int maxHitPoint;
		/// <summary>
		/// 攻撃
		/// </summary>
		public int attack;
		/// <summary>
		/// 防御
		/// </summary>
		public int defense;
		/// <summary>
		/// 魔法攻撃
		/// </summary>
		public int magicAttack;
		/// <summary>
		/// 魔法防御
		/// </summary>
		public int magicDefense;
		/// <summary>
		/// 攻撃エレメント属性
		/// </summary>
		public ElementalData attackElemental;
		/// <summary>
		/// 防御エレメント属性
		/// </summary>
		public ElementalData defenseElemental;

		/// <summary>
		/// トータルパワーを取得
		/// </summary>
		/// <returns>トータルパワー</returns>
		public int GetTotalPower () {
			// Unweighted sum of the five stats and both elemental totals. For example, maxHitPoint
			// 200, attack 40, defense 30, magicAttack 0, magicDefense 10 and elementals totalling
			// 0 give 280.
			int result = 0;
			result += maxHitPoint ;
			result += attack      ;
			result += defense     ;
			result += magicAttack ;
			result += magicDefense;
			result += attackElemental .GetTotalPower();
			result += defenseElemental.GetTotalPower();
			return result;
		}


		#region static

		/// <summary>
		/// ストリームから取得
		/// </summary>
		/// <param name="stream">ストリーム</param>
		/// <param name="result">出力先</param>
		public static void Read (ByteArrayInputStream stream, out CharacterStatusEquipParameter result) {
			// The layout must match the writer: five ints in field order, then the attack
			// elemental block, then the defense elemental block. This is the same shape as the
			// base parameter's Read, but the fields have different meanings.
			result.maxHitPoint  = stream.ReadInt();
			result.attack       = stream.ReadInt();
			result.defense      = stream.ReadInt();
			result.magicAttack  = stream.ReadInt();
			result.magicDefense = stream.ReadInt();
			ElementalData.Read(stream, out result.attackElemental );
			ElementalData.Read(stream, out result.defenseElemental);
		}

		/// <summary>
		/// 足す
		/// </summary>
		/// <param name="lhs">オペランド</param>
		/// <param name="rhs">オペランド</param>
		/// <param name="result">出力先</param>
		public static void Add (ref CharacterStatusEquipParameter lhs, ref CharacterStatusEquipParameter rhs, out CharacterStatusEquipParameter result) {
			// Field-wise sum with no clamping. CalculateParameter and GetEquipLevelupState pass
			// the same variable as both lhs and result to accumulate in place. Each int line reads
			// both inputs before it writes.
			result.maxHitPoint  = lhs.maxHitPoint  + rhs.maxHitPoint ;
			result.attack       = lhs.attack       + rhs.attack      ;
			result.defense      = lhs.defense      + rhs.defense     ;
			result.magicAttack  = lhs.magicAttack  + rhs.magicAttack ;
			result.magicDefense = lhs.magicDefense + rhs.magicDefense;
			ElementalData.Add(ref lhs.attackElemental , ref rhs.attackElemental , out result.attackElemental );
			ElementalData.Add(ref lhs.defenseElemental, ref rhs.defenseElemental, out result.defenseElemental);
		}

		/// <summary>
		/// 減らす
		/// </summary>
		/// <param name="lhs">オペランド</param>
		/// <param name="rhs">オペランド</param>
		/// <param name="result">出力先</param>
		public static void Subtract (ref CharacterStatusEquipParameter lhs, ref CharacterStatusEquipParameter rhs, out CharacterStatusEquipParameter result) {
			// Field-wise difference that may go negative. GetEquipLevelupState uses it to get the
			// stat gap between two level entries before scaling that gap.
			result.maxHitPoint  = lhs.maxHitPoint  - rhs.maxHitPoint ;
			result.attack       = lhs.attack       - rhs.attack      ;
			result.defense      = lhs.defense      - rhs.defense     ;
			result.magicAttack  = lhs.magicAttack  - rhs.magicAttack ;
			result.magicDefense = lhs.magicDefense - rhs.magicDefense;
			ElementalData.Subtract(ref lhs.attackElemental , ref rhs.attackElemental , out result.attackElemental );
			ElementalData.Subtract(ref lhs.defenseElemental, ref rhs.defenseElemental, out result.defenseElemental);
		}

		/// <summary>
		/// 割合増分を返す
		/// </summary>
		/// <param name="value">オペランド</param>
		/// <param name="percentage">割合</param>
		/// <param name="result">出力先</param>
		public static void PercentageCeil (ref CharacterStatusEquipParameter value, int percentage, out CharacterStatusEquipParameter result) {
			// Each field becomes a scaled value and is not added to the input; the percent is
			// passed straight to PercentageCeil.
			result.maxHitPoint  = CharacterStatusUtil.PercentageCeil( percentage, value.maxHitPoint );
			// Each field is scaled on its own, so rounding happens per field rather than on a
			// total.
			result.attack       = CharacterStatusUtil.PercentageCeil( percentage, value.attack );
			result.defense      = CharacterStatusUtil.PercentageCeil( percentage, value.defense );
			result.magicAttack  = CharacterStatusUtil.PercentageCeil( percentage, value.magicAttack );
			result.magicDefense = CharacterStatusUtil.PercentageCeil( percentage, value.magicDefense );
			// The elemental blocks get the same percent through ElementalData's own
			// PercentageCeil.
			ElementalData.PercentageCeil( ref value.attackElemental, percentage, out result.attackElemental );
			ElementalData.PercentageCeil( ref value.defenseElemental, percentage, out result.defenseElemental );
		}

		/// <summary>
		/// 割合を足す
		/// </summary>
		/// <param name="lhs">オペランド</param>
		/// <param name="rhs">オペランド</param>
		/// <param name="percentage">分子</param>
		/// <param name="denominator">分母</param>
		/// <param name="result">出力先</param>
		public static void AddPercentage2 (ref CharacterStatusEquipParameter lhs, ref CharacterStatusEquipParameter rhs, int percentage, int denominator, out CharacterStatusEquipParameter result) {
			// lhs plus a numerator/denominator share of rhs, field by field. In
			// GetEquipLevelupState lhs is the lower level entry's stats and rhs is the gap to the
			// next entry. With levels 10 and 20 and buildup 15, numerator 5 and denominator 10 are
			// passed for every field.
			result.maxHitPoint  = lhs.maxHitPoint  + MathHelper.Percentage2( percentage, rhs.maxHitPoint , denominator );
			result.attack       = lhs.attack       + MathHelper.Percentage2( percentage, rhs.attack      , denominator );
			result.defense      = lhs.defense      + MathHelper.Percentage2( percentage, rhs.defense     , denominator );
			result.magicAttack  = lhs.magicAttack  + MathHelper.Percentage2( percentage, rhs.magicAttack , denominator );
			result.magicDefense = lhs.magicDefense + MathHelper.Percentage2( percentage, rhs.magicDefense, denominator );
			ElementalData.AddPercentage2(ref lhs.attackElemental , ref rhs.attackElemental , percentage, denominator, out result.attackElemental );
			ElementalData.AddPercentage2(ref lhs.defenseElemental, ref rhs.defenseElemental, percentage, denominator, out result.defenseElemental);
		}
		#endregion static
	}
}
