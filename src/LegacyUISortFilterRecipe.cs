// Filter of the recipe list (LegacyUIRecipeList): each filter type is a UIRecipeListData.DisplayType (how many materials are held).
namespace Briletro
{
	public class LegacyUISortFilterRecipe
	{
		/// <summary>
		/// True hides the recipe: kept only if its material state is one of the chosen ones.
		/// </summary>
		public static bool IsSkipFilter( UIRecipeListData.DisplayType displayType, ItemData item, SortFilterTypeData[] filterList )
		{
			for( int i = 0; i < filterList.Length; ++i )
			{
				if( filterList[i].type == (int)displayType )
				{
					return false;
				}
			}
			return true;
		}
	}
}
