/*
 * Holds a character's five base stats plus attack and defense elemental data, and gives per-field
 * arithmetic on them: loading from a packet or a byte stream, summing into a single power figure,
 * adding, subtracting, and adding a fractional share of a second set. Each operation handles the
 * five ints directly and hands the two ElementalData fields to ElementalData's method of the same
 * name. CharacterStatusUtil.CalculateParameter uses Add to fold passive bonuses into the base
 * stats and then maps these fields one-to-one onto the equipment stats.
 */
using UnityEngine;

namespace Briletro {
	/// <summary>
	/// 基礎パラメータ
	/// </summary>
	public struct CharacterStatusBaseParameter {
		/// <summary>
		/// ライフ
		/// </summary>
		public int life;
		/// <summary>
		/// パワー
		/// </summary>
		public int power;
		/// <summary>
		/// ヴァイタリティー
		/// </summary>
		public int vitality;
		/// <summary>
		/// マジックパワー
		/// </summary>
		public int magicPower;
		/// <summary>
		/// マジックヴァイタリティー
		/// </summary>
		public int magicVitality;
		/// <summary>
		/// 攻撃エレメント属性
		/// </summary>
		public ElementalData attackElemental;
		/// <summary>
		/// 防御エレメント属性
		/// </summary>
		public ElementalData defenseElemental;

		/// <summary>
		/// パケットから取得
		/// </summary>
		/// <param name="packet">パケット</param>
		public void FromPacket (CharacterStatusBasePacket packet) {
			// Only the five int stats are copied from the packet. attackElemental and
			// defenseElemental are not assigned here, so they keep whatever values the struct
			// already held.
			life          = packet.life         ;
			power         = packet.power        ;
			vitality      = packet.vitality     ;
			magicPower    = packet.magicPower   ;
			magicVitality = packet.magicVitality;
		}

		/// <summary>
		/// トータルパワーを取得
		/// </summary>
		/// <returns>トータルパワー</returns>
		public int GetTotalPower () {
			// Plain sum of the five stats plus each elemental block's own GetTotalPower, with no
			// weighting and no clamping. For example, life 100, power 20, vitality 10, magicPower
			// 5, magicVitality 5 and elementals totalling 0 give 140. CharacterStatusUtil's
			// GetTotalPowerFor... methods use a different weighted formula.
			int result = 0;
			result += life         ;
			result += power        ;
			result += vitality     ;
			result += magicPower   ;
			result += magicVitality;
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
		public static void Read (ByteArrayInputStream stream, out CharacterStatusBaseParameter result) {
			// The stream is read in a fixed order: the five ints in field order, then the attack
			// elemental block, then the defense elemental block. The writer must emit the same
			// layout, and moving any line shifts every later value.
			result.life          = stream.ReadInt();
			result.power         = stream.ReadInt();
			result.vitality      = stream.ReadInt();
			result.magicPower    = stream.ReadInt();
			result.magicVitality = stream.ReadInt();
			ElementalData.Read(stream, out result.attackElemental );
			ElementalData.Read(stream, out result.defenseElemental);
		}

		/// <summary>
		/// 足す
		/// </summary>
		/// <param name="lhs">オペランド</param>
		/// <param name="rhs">オペランド</param>
		/// <param name="result">出力先</param>
		public static void Add (ref CharacterStatusBaseParameter lhs, ref CharacterStatusBaseParameter rhs, out CharacterStatusBaseParameter result) {
			// Field-by-field sum with no clamping. result may be the same variable as lhs, as in
			// CalculateParameter's loop. Each int line reads both operands before it writes its
			// own field.
			result.life          = lhs.life          + rhs.life         ;
			result.power         = lhs.power         + rhs.power        ;
			result.vitality      = lhs.vitality      + rhs.vitality     ;
			result.magicPower    = lhs.magicPower    + rhs.magicPower   ;
			result.magicVitality = lhs.magicVitality + rhs.magicVitality;
			ElementalData.Add(ref lhs.attackElemental , ref rhs.attackElemental , out result.attackElemental );
			ElementalData.Add(ref lhs.defenseElemental, ref rhs.defenseElemental, out result.defenseElemental);
		}

		/// <summary>
		/// 減らす
		/// </summary>
		/// <param name="lhs">オペランド</param>
		/// <param name="rhs">オペランド</param>
		/// <param name="result">出力先</param>
		public static void Subtract (ref CharacterStatusBaseParameter lhs, ref CharacterStatusBaseParameter rhs, out CharacterStatusBaseParameter result) {
			// Field-by-field difference. Results can go negative because nothing clamps them here;
			// the lower limits on the final stats are applied later, in
			// CharacterStatusUtil.CalculateParameterAfterEquip.
			result.life          = lhs.life          - rhs.life         ;
			result.power         = lhs.power         - rhs.power        ;
			result.vitality      = lhs.vitality      - rhs.vitality     ;
			result.magicPower    = lhs.magicPower    - rhs.magicPower   ;
			result.magicVitality = lhs.magicVitality - rhs.magicVitality;
			ElementalData.Subtract(ref lhs.attackElemental , ref rhs.attackElemental , out result.attackElemental );
			ElementalData.Subtract(ref lhs.defenseElemental, ref rhs.defenseElemental, out result.defenseElemental);
		}

		/// <summary>
		/// 割合を足す
		/// </summary>
		/// <param name="lhs">オペランド</param>
		/// <param name="rhs">オペランド</param>
		/// <param name="percentage">分子</param>
		/// <param name="denominator">分母</param>
		/// <param name="result">出力先</param>
		public static void AddPercentage2 (ref CharacterStatusBaseParameter lhs, ref CharacterStatusBaseParameter rhs, int percentage, int denominator, out CharacterStatusBaseParameter result) {
			// Each stat becomes lhs plus MathHelper.Percentage2 applied to the rhs stat with the
			// percentage/denominator pair as numerator and denominator. The same pair is passed to
			// every field, including the two elemental blocks on the following lines.
			result.life          = lhs.life          + MathHelper.Percentage2( percentage, rhs.life         , denominator );
			result.power         = lhs.power         + MathHelper.Percentage2( percentage, rhs.power        , denominator );
			result.vitality      = lhs.vitality      + MathHelper.Percentage2( percentage, rhs.vitality     , denominator );
			result.magicPower    = lhs.magicPower    + MathHelper.Percentage2( percentage, rhs.magicPower   , denominator );
			result.magicVitality = lhs.magicVitality + MathHelper.Percentage2( percentage, rhs.magicVitality, denominator );
			ElementalData.AddPercentage2(ref lhs.attackElemental , ref rhs.attackElemental , percentage, denominator, out result.attackElemental );
			ElementalData.AddPercentage2(ref lhs.defenseElemental, ref rhs.defenseElemental, percentage, denominator, out result.defenseElemental);
		}
		#endregion static
	}
}
