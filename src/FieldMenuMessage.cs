// Message numbers of field.msg named by the equip item list: the same filter (604) and sort (602) texts the other lists' buttons show.
namespace Briletro
{
	public static class FieldMenuMessage
	{
		public static class Uni
		{
			public const int DATA_SORT_FILTER = 604;
			public const int DATA_SORT_NAME = 602;
		}
	}
}
