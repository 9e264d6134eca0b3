/*
 * Provides comparison functions for sorting recipe list rows. Each returns negative, zero or
 * positive by subtracting fields. The default comparers order rows by display type and break ties
 * by recipe id.
 */
namespace Briletro
{
	public class UIRecipeListSort
	{
		public static int CompareByDisplayTypeAsc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			return lhs.displayType - rhs.displayType;
		}

		public static int CompareByDisplayTypeDesc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			return rhs.displayType - lhs.displayType;
		}

		public static int CompareByRecipeIdAsc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			return lhs.recipeId - rhs.recipeId;
		}

		public static int CompareByRecipeIdDesc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			return rhs.recipeId - lhs.recipeId;
		}

		public static int CompareByObtainedTimeAsc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			return lhs.obtainedTime - rhs.obtainedTime;
		}

		public static int CompareByObtainedTimeDesc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			return rhs.obtainedTime - lhs.obtainedTime;
		}

		/// <summary>
		/// Example: two HaveAllMaterial rows with ids 5 and 3 give a display difference of 0, then
		/// 5 - 3 = 2, so id 3 comes first.
		/// </summary>
		public static int SortCompareByDefaultAsc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			int result = UIRecipeListSort.CompareByDisplayTypeAsc(lhs, rhs);
			if (result != 0)
			{
				return result;
			}
			result = UIRecipeListSort.CompareByRecipeIdAsc(lhs, rhs);
			return result;
		}

		public static int SortCompareByDefaultDesc(UIRecipeListData lhs, UIRecipeListData rhs)
		{
			// Arguments are passed in order to the descending comparers, so this orders the reverse
			// way of SortCompareByDefaultAsc.
			int result = UIRecipeListSort.CompareByDisplayTypeDesc(lhs, rhs);
			if (result != 0)
			{
				return result;
			}
			result = UIRecipeListSort.CompareByRecipeIdDesc(lhs, rhs);
			return result;
		}
	}
}
