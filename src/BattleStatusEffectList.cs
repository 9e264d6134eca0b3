// Stands in for the missing BattleStatusEffectList, BattleStatusEffect and BattleStatusEffectInfo: status effects grouped by the skill
// (group id) that gave them; each effect is removed when its time runs out or its count is used up.
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// One effect holds its type and value, and either remaining seconds or remaining uses,
	/// whichever removeType selects.
	/// </summary>
	public class BattleStatusEffectInfo
	{
		public ParameterEffectType type;
		public int value;
		public BattleStatusEffectRemoveType removeType;
		public float time;		// 残り時間 (秒)
		public int count;		// 残り回数
	}

	public class BattleStatusEffect
	{
		public int groupId;
		public List<BattleStatusEffectInfo> effects = new List<BattleStatusEffectInfo>();

		public int effectNum { get { return effects.Count; } }
	}

	public class BattleStatusEffectList
	{
		public List<BattleStatusEffect> effects = new List<BattleStatusEffect>();

		public int effectNum { get { return effects.Count; } }

		public bool IsBuff(ParameterEffectType type)
		{
			// True when any group holds an effect of this type, whatever its value or sign.
			for (int i = 0; i < effects.Count; i++)
			{
				for (int j = 0; j < effects[i].effects.Count; j++)
				{
					if (effects[i].effects[j].type == type) return true;
				}
			}
			return false;
		}

		// 同じグループは掛け直し (後から来たもので置き換え)
		public void Add(int groupId, BattleStatusEffectInfo info)
		{
			BattleStatusEffect group = effects.Find(e => e.groupId == groupId);
			if (group == null)
			{
				group = new BattleStatusEffect();
				group.groupId = groupId;
				effects.Add(group);
			}
			// An effect of the same type is replaced, so a group holds at most one effect per type
			// added here.
			group.effects.RemoveAll(e => e.type == info.type);
			group.effects.Add(info);
		}

		public void Remove(int groupId)
		{
			effects.RemoveAll(e => e.groupId == groupId);
		}

		// 回数で消える効果を1回使う
		public void UseCount(ParameterEffectType type)
		{
			for (int i = 0; i < effects.Count; i++)
			{
				// The count is decremented only for matching count-type effects, because && stops
				// early. A count of 2 survives the first use at 1 and is removed at the second.
				effects[i].effects.RemoveAll(e => e.type == type && e.removeType == BattleStatusEffectRemoveType.Count && --e.count <= 0);
			}
			effects.RemoveAll(e => e.effects.Count == 0);
		}

		public void Update(float deltaTime)
		{
			for (int i = 0; i < effects.Count; i++)
			{
				List<BattleStatusEffectInfo> infos = effects[i].effects;
				// Runs backwards so that RemoveAt does not skip the next entry. Count-type effects
				// are left untouched.
				for (int j = infos.Count - 1; j >= 0; j--)
				{
					if (infos[j].removeType != BattleStatusEffectRemoveType.Time) continue;
					infos[j].time -= deltaTime;
					if (infos[j].time <= 0f) infos.RemoveAt(j);
				}
			}
			// Groups left empty are dropped, so effectNum counts only groups that still hold
			// effects.
			effects.RemoveAll(e => e.effects.Count == 0);
		}

		public void Clear()
		{
			effects.Clear();
		}
	}
}
