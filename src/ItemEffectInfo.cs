// The use effect of an item record: how a target is chosen, what the effect is, and its two values.
namespace Briletro
{
	public struct ItemEffectInfo
	{
		public SelectType selectType;
		public CommandEffectType type;
		public int value1;
		public int value2;
	}
}
