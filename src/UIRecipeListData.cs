/*
 * Holds one row of the recipe list: the recipe id, its master data and finished item, its material
 * ranking, and the selected and enabled state, kept here so recycled buttons can restore it.
 */
namespace Briletro
{
    public class UIRecipeListData
    {
        /// <summary>
        /// Ranks rise as more of the material is held, and the display-type comparers subtract
        /// these numeric values directly.
        /// </summary>
        public enum DisplayType
        {
            Normal = 0,
            OneMissing = 1,
            HaveAllMaterialAndNotEnough = 2,
            HaveAllMaterial = 3
        }

        public DisplayType displayType;
        /// <summary>
        /// This row's position in the list after sorting, used to look the row up again by index.
        /// </summary>
        public int allIndex;
        public int recipeId;
        public RecipeData masterData;
        public bool selected;
        public bool enabled;
        public int obtainedTime;
        public ItemData finishedItemData;
        public ItemIconType itemIconType = ItemIconType.None;

        public UIRecipeListData(int recipeId, RecipeData recipeData, ItemData finishedItemData)
        {
            this.recipeId = recipeId;
            masterData = recipeData;
            this.finishedItemData = finishedItemData;
        }
    }
}
