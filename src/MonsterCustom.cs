/*
 * Finds the pattern morph targets on a model and reads or writes four individual pattern values,
 * each held by a pair of morphs. Init must run before any get or set call.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 模様カスタマイズ
	/// </summary>
	public class MonsterCustom
	{
		/// <summary>
		/// Names must stay in MorphType order, with the S entry of each pair before its B entry.
		/// </summary>
		static readonly string[] MorphNames =
		{
			"Cus_2", "Cus_1",
			"Cus_4", "Cus_3",
			"Cus_6", "Cus_5",
			"Cus_8", "Cus_7",
		};

		enum MorphType
		{
			Individual1S = 0,
			Individual1B,
			Individual2S,
			Individual2B,
			Individual3S,
			Individual3B,
			Individual4S,
			Individual4B,
			
			Max,
		}

		public const int IndividualMax = 4; 
		
		MorphTarget[] _morphs;
		
		
		public void Init(ModelObject modelObject)
		{
			_morphs = CharacterCustom.GetMorphTargets(MorphNames, modelObject);
		}


		public void SetIndividual(int index, int value)
		{
			// The index selects a pair. For example, index 2 gives type 4 and uses morphs 4 and 5.
			var type = MorphType.Individual1S + index * 2;
			CharacterCustom.SetMorphValue(_morphs[(int)type], _morphs[(int)type + 1], value);
		}
		
		
		public sbyte GetIndividual(int index)
		{
			var type = MorphType.Individual1S + index * 2;
			return CharacterCustom.GetMorphValue(_morphs[(int)type], _morphs[(int)type + 1]);
		}
	}
}
