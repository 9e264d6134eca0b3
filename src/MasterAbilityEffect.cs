// Ability effect master table: one id owns several effect rows (skill passives, equip, field and bond buffs).
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// One effect row; several rows can share an id, and MasterAbilityEffect.GetById returns all of
	/// them together.
	/// </summary>
	public class AbilityEffectData : IdData
	{
		public AbilityEffectCondition abilityPeriod;
		public int ConditionArg1;
		public CharacterBuffTargetExpression targetExp;
		public AbilityEffectParameter baseParam;
		public AbilityEffectParameter targetParam;
		public int add1;
		public int mul1;
		public int add2;
		public AbilityEffectFlag flag;

		/// <summary>
		/// True whenever the SubEquipEnabled bit is set, whatever other bits flag also carries.
		/// </summary>
		public bool IsSubEquipEnabled()
		{
			return (flag & AbilityEffectFlag.SubEquipEnabled) != 0;
		}
	}

	public class MasterAbilityEffect
	{
		public AbilityEffectData[] records;

		public bool Load(UnityEngine.Object res)
		{
			TextAsset text = res as TextAsset;
			if (text == null)
			{
				Unload();
				return false;
			}
			return LoadBinary(text.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			var stream = new ByteArrayInputStream(data);

			// The first header int is read only to move past it; the second picks the row layout,
			// and only version 1 is understood.
			stream.ReadInt();
			var ver = stream.ReadInt();
			switch(ver) {
			case 1: // Version1
				LoadForVersion1(stream, out records);
				break;
			default:
				// An unknown version leaves an empty array rather than null, so IsReady still
				// reports true afterwards.
				Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			records = new AbilityEffectData[0];
		}

		public bool IsReady()
		{
			return records != null;
		}

		/// <summary>
		/// Every effect row of the id in record order, or null when the id has none.
		/// </summary>
		public List<AbilityEffectData> GetById(int id)
		{
			int low, high;
			// MasterHelper.BinarySearch reports the matching rows as the half-open range low to
			// high, which the loop copies; high minus low is the row count.
			if (!MasterHelper.BinarySearch(id, records, out low, out high)) {
				return null;
			}
			var list = new List<AbilityEffectData>(high - low);
			for (int i = low; i < high; i++) {
				list.Add(records[i]);
			}
			return list;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AbilityEffectData[] records)
		{
			// Row layout: id int, condition byte, ConditionArg1 int, target expression byte, both
			// parameters as shorts, add1, mul1 and add2 ints, flag byte.
			var tmprecords = new AbilityEffectData[stream.ReadInt()];
			for (int j = 0; j < tmprecords.Length; j++) {
				var record = new AbilityEffectData();
				record.id = stream.ReadInt();
				record.abilityPeriod = (AbilityEffectCondition)stream.ReadByte();
				record.ConditionArg1 = stream.ReadInt();
				record.targetExp = (CharacterBuffTargetExpression)stream.ReadByte();
				record.baseParam = (AbilityEffectParameter)stream.ReadShort();
				record.targetParam = (AbilityEffectParameter)stream.ReadShort();
				record.add1 = stream.ReadInt();
				record.mul1 = stream.ReadInt();
				record.add2 = stream.ReadInt();
				record.flag = (AbilityEffectFlag)stream.ReadByte();
				tmprecords[j] = record;
			}
			// The field receives the array only after every row is read, so it never holds a
			// half-filled array.
			records = tmprecords;
		}
	}
}
