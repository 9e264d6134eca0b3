// Six elemental values (attack or defense) of a status; read and combined field by field as the
// status parameters that hold it are.
namespace Briletro {
	public struct ElementalData {
		public int fire;
		public int water;
		public int earth;
		public int wind;
		public int ether;
		public int primaMateria;

		/// <summary>
		/// Plain sum of the six fields; for example (10, 0, 5, 0, 0, 1) gives 16.
		/// </summary>
		public int GetTotalPower () {
			return fire + water + earth + wind + ether + primaMateria;
		}

		#region static

		/// <summary>
		/// Reads six ints in field order, so the stream's layout must match this order; every field
		/// of result is assigned.
		/// </summary>
		public static void Read (ByteArrayInputStream stream, out ElementalData result) {
			result.fire         = stream.ReadInt();
			result.water        = stream.ReadInt();
			result.earth        = stream.ReadInt();
			result.wind         = stream.ReadInt();
			result.ether        = stream.ReadInt();
			result.primaMateria = stream.ReadInt();
		}

		/// <summary>
		/// Each result field reads only the matching fields of the inputs, so result may be the
		/// same variable as lhs or rhs, for example Add(ref a, ref b, out a) adds b into a.
		/// </summary>
		public static void Add (ref ElementalData lhs, ref ElementalData rhs, out ElementalData result) {
			result.fire         = lhs.fire         + rhs.fire        ;
			result.water        = lhs.water        + rhs.water       ;
			result.earth        = lhs.earth        + rhs.earth       ;
			result.wind         = lhs.wind         + rhs.wind        ;
			result.ether        = lhs.ether        + rhs.ether       ;
			result.primaMateria = lhs.primaMateria + rhs.primaMateria;
		}

		/// <summary>
		/// Field by field lhs minus rhs; fields may become negative.
		/// </summary>
		public static void Subtract (ref ElementalData lhs, ref ElementalData rhs, out ElementalData result) {
			result.fire         = lhs.fire         - rhs.fire        ;
			result.water        = lhs.water        - rhs.water       ;
			result.earth        = lhs.earth        - rhs.earth       ;
			result.wind         = lhs.wind         - rhs.wind        ;
			result.ether        = lhs.ether        - rhs.ether       ;
			result.primaMateria = lhs.primaMateria - rhs.primaMateria;
		}

		/// <summary>
		/// The same percentage goes to each field through CharacterStatusUtil.PercentageCeil, with
		/// the percentage as its first argument.
		/// </summary>
		public static void PercentageCeil (ref ElementalData value, int percentage, out ElementalData result) {
			result.fire         = CharacterStatusUtil.PercentageCeil( percentage, value.fire );
			result.water        = CharacterStatusUtil.PercentageCeil( percentage, value.water );
			result.earth        = CharacterStatusUtil.PercentageCeil( percentage, value.earth );
			result.wind         = CharacterStatusUtil.PercentageCeil( percentage, value.wind );
			result.ether        = CharacterStatusUtil.PercentageCeil( percentage, value.ether );
			result.primaMateria = CharacterStatusUtil.PercentageCeil( percentage, value.primaMateria );
		}

		/// <summary>
		/// Only rhs is scaled, by MathHelper.Percentage2 with the given percentage and denominator;
		/// lhs is added unchanged.
		/// </summary>
		public static void AddPercentage2 (ref ElementalData lhs, ref ElementalData rhs, int percentage, int denominator, out ElementalData result) {
			result.fire         = lhs.fire         + MathHelper.Percentage2( percentage, rhs.fire        , denominator );
			result.water        = lhs.water        + MathHelper.Percentage2( percentage, rhs.water       , denominator );
			result.earth        = lhs.earth        + MathHelper.Percentage2( percentage, rhs.earth       , denominator );
			result.wind         = lhs.wind         + MathHelper.Percentage2( percentage, rhs.wind        , denominator );
			result.ether        = lhs.ether        + MathHelper.Percentage2( percentage, rhs.ether       , denominator );
			result.primaMateria = lhs.primaMateria + MathHelper.Percentage2( percentage, rhs.primaMateria, denominator );
		}
		#endregion static
	}
}
