namespace Briletro
{
	/// <summary>
	/// Sort and filter popups of the recipe list (LegacyUIRecipeList): the recipes by id or by the order obtained; a recipe is
	/// kept when its finished item is of a kind chosen, or, with 素材齐全 chosen, when all its materials are held.
	/// </summary>
	public class LegacyUISortFilterRecipe : LegacyUISortFilterBase
	{
		// フィルタ名はアイテム合成メッセージ FilterTextMessageBase + RecipeFilterType
		private const int FilterTextMessageBase = 5000;
		private static readonly RecipeFilterType[] Filters = { RecipeFilterType.HaveAllMaterial, RecipeFilterType.UseItem, RecipeFilterType.Weapon, RecipeFilterType.Armor, RecipeFilterType.Alchemy };

		private bool _createdText;

		public LegacyUISortFilterRecipe(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(type, uiCanvas, message, uiCreator)
		{
		}

		public void CreateRecipeSortText()
		{
			if (_createdText) return;
			_createdText = true;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(601));
			Message msg = _message.fieldMessage;
			_popup.AddSortFilter((int)RecipeSortType.IdAsc, msg.GetMessage(5811));
			_popup.AddSortFilter((int)RecipeSortType.IdDesc, msg.GetMessage(5812));
			_popup.AddSortFilter((int)RecipeSortType.ObtainedTimeDesc, msg.GetMessage(5801));
			_popup.AddSortFilter((int)RecipeSortType.ObtainedTimeAsc, msg.GetMessage(5802));
		}

		public void CreateRecipeFilterText()
		{
			if (_createdText) return;
			_createdText = true;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(603));
			_popup.AddAllSelectAndAllDeselect();
			for (int i = 0; i < Filters.Length; i++) {
				_popup.AddSortFilter((int)Filters[i], _message.itemSynthesisMenuMessage.GetMessage(FilterTextMessageBase + (int)Filters[i]), i == 0);
			}
		}

		/// <summary>
		/// True hides the recipe: none of the chosen filters matches its material state or its finished item's kind.
		/// </summary>
		public static bool IsSkipFilter(UIRecipeListData.DisplayType displayType, ItemData item, SortFilterTypeData[] filterList)
		{
			for (int i = 0; i < filterList.Length; ++i) {
				RecipeFilterType type = (RecipeFilterType)filterList[i].type;
				ItemFilterType kind;
				if (type == RecipeFilterType.HaveAllMaterial ? displayType == UIRecipeListData.DisplayType.HaveAllMaterial
					: item != null && System.Enum.TryParse(type.ToString(), out kind) && LegacyUISortFilterItem.IsMatch(kind, item)) {
					return false;
				}
			}
			return true;
		}
	}
}
