/*
 * Builds the item sort list and two kinds of item filter lists on the shared popup, and decides
 * whether an item passes a chosen filter. Each Create method returns at once if its list is
 * already the one built, as recorded in _sortFilterType, so switching between sort and filter
 * rebuilds the popup's entries. Filter entries carry a group, Kind or Elemental. IsSkipFilter
 * reads those groups from the selection data and calls IsMatch for each entry, which turns a
 * filter type into a test on the item's category or elemental type.
 */
namespace Briletro
{
	/// <summary>
	/// アイテム一覧のソート・フィルタポップアップ。フィルタは種類と属性の2グループで、
	/// グループ内は選んだどれかに合えば残し、選択のあるグループすべてに合うものだけ残す。
	/// </summary>
	public class LegacyUISortFilterItem : LegacyUISortFilterBase
	{
		/// <summary>
		/// Records which list the popup holds; it is None after construction, so the first Create
		/// call always builds.
		/// </summary>
		private enum SortFilterType
		{
			None,
			ItemSort,
			ItemFilter,
			WarehouseFilter,
		}

		private enum FilterGroup
		{
			Kind,
			Elemental,
			/// <summary>
			/// Max is the group count and bounds the group loop in IsSkipFilter, so any new group
			/// must come before it.
			/// </summary>
			Max
		}

		// フィルタ名はフィールドメッセージ FilterTextMessageBase + ItemFilterType
		private const int FilterTextMessageBase = 5900;

		private SortFilterType _sortFilterType;

		public LegacyUISortFilterItem(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(type, uiCanvas, message, uiCreator)
		{
		}

		public void DeselectAll() { _popup.DeselectAll(); }
		public void SetSortFilterTypeCategory(SortFilterTypeCategory category) { _popup.SetSortFilterTypeCategory(category); }

		public void CreateItemSortText()
		{
			// Repeating the call keeps the current entries and any selection in them.
			if (_sortFilterType == SortFilterType.ItemSort) return;
			_sortFilterType = SortFilterType.ItemSort;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(601));
			Message msg = _message.fieldMessage;
			_popup.AddSortFilter((int)ItemSortType.ObtainedTimeDesc, msg.GetMessage(5801));
			_popup.AddSortFilter((int)ItemSortType.ObtainedTimeAsc, msg.GetMessage(5802));
			_popup.AddSortFilter((int)ItemSortType.LevelDesc, msg.GetMessage(5805));
			_popup.AddSortFilter((int)ItemSortType.LevelAsc, msg.GetMessage(5806));
			_popup.AddSortFilter((int)ItemSortType.DefaultAsc, msg.GetMessage(5811));
			_popup.AddSortFilter((int)ItemSortType.DefaultDesc, msg.GetMessage(5812));
			_popup.AddSortFilter((int)ItemSortType.RareRankAsc, msg.GetMessage(5813));
			_popup.AddSortFilter((int)ItemSortType.RareRankDesc, msg.GetMessage(5814));
		}

		// かばんの大分類
		public void CreateItemFilterText()
		{
			if (_sortFilterType == SortFilterType.ItemFilter) return;
			_sortFilterType = SortFilterType.ItemFilter;
			CreateFilterText(ItemFilterType.Weapon, ItemFilterType.Armor, ItemFilterType.Alchemy, ItemFilterType.UseItem,
				ItemFilterType.BuildupMaterial, ItemFilterType.Housing, ItemFilterType.EquipSlotCore, ItemFilterType.EquipSlotExpandTool);
		}

		// 倉庫・プレゼントボックスの詳細分類
		public void CreateWarehouseFilterText()
		{
			if (_sortFilterType == SortFilterType.WarehouseFilter) return;
			_sortFilterType = SortFilterType.WarehouseFilter;
			var types = new System.Collections.Generic.List<ItemFilterType>();
			// Walks ItemFilterType by numeric value, so it takes every value from Sword to
			// EquipSlotExpandTool in enum order except the three excluded below.
			for (ItemFilterType t = ItemFilterType.Sword; t <= ItemFilterType.EquipSlotExpandTool; t++) {
				if (t != ItemFilterType.Armor && t != ItemFilterType.Alchemy && t != ItemFilterType.Housing) {
					types.Add(t);
				}
			}
			CreateFilterText(types.ToArray());
		}

		private void CreateFilterText(params ItemFilterType[] kinds)
		{
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(603));
			_popup.AddAllSelectAndAllDeselect();
			Message msg = _message.fieldMessage;
			for (int i = 0; i < kinds.Length; i++) {
				// Each kind's label is the field message at FilterTextMessageBase plus the filter
				// value, and only the first kind entry gets the true flag.
				_popup.AddSortFilter((int)kinds[i], (int)FilterGroup.Kind, msg.GetMessage(FilterTextMessageBase + (int)kinds[i]), i == 0);
			}
			// The elemental entries come from enum order NoneElemental through WindElemental, and
			// only NoneElemental gets the true flag.
			for (ItemFilterType t = ItemFilterType.NoneElemental; t <= ItemFilterType.WindElemental; t++) {
				_popup.AddSortFilter((int)t, (int)FilterGroup.Elemental, msg.GetMessage(FilterTextMessageBase + (int)t), t == ItemFilterType.NoneElemental);
			}
		}

		/// <summary>
		/// 選択の無い一覧は何も隠さない。選択のあるグループのどれにも合わなければ隠す。
		/// </summary>
		public static bool IsSkipFilter(ItemData itemData, SortFilterTypeData[] filterList)
		{
			// An empty or missing selection hides nothing.
			if (filterList == null || filterList.Length == 0) {
				return false;
			}
			// For example, with Weapon (Kind) and Fire (Elemental) selected, a fire weapon passes
			// both groups and is kept, while a fire armor fails Kind and is hidden; a group with
			// no entries leaves selected false and is ignored.
			for (int group = 0; group < (int)FilterGroup.Max; group++) {
				bool selected = false;
				bool match = false;
				foreach (SortFilterTypeData filter in filterList) {
					// Entries from other groups are skipped, because the group is compared as a
					// plain int.
					if (filter.group != group) continue;
					selected = true;
					if (IsMatch((ItemFilterType)filter.type, itemData)) {
						match = true;
						break;
					}
				}
				if (selected && !match) {
					return true;
				}
			}
			return false;
		}

		public static bool IsMatch(ItemFilterType type, ItemData itemData)
		{
			ItemCategory category = itemData.itemCategory;
			switch (type) {
			// None never matches and All always matches.
			case ItemFilterType.None: return false;
			case ItemFilterType.All: return true;
			case ItemFilterType.NoneElemental: return itemData.elementalType == ElementalType.None;
			case ItemFilterType.FireElemental: return itemData.elementalType == ElementalType.Fire;
			case ItemFilterType.WaterElemental: return itemData.elementalType == ElementalType.Water;
			case ItemFilterType.EarthElemental: return itemData.elementalType == ElementalType.Earth;
			case ItemFilterType.WindElemental: return itemData.elementalType == ElementalType.Wind;
			case ItemFilterType.Weapon: return itemData.IsWeapon();
			case ItemFilterType.Armor: return itemData.IsArmor();
			case ItemFilterType.Alchemy: return itemData.IsAlchemyMaterial();
			case ItemFilterType.UseItem: return category == ItemCategory.None || category == ItemCategory.Recipe;
			case ItemFilterType.BuildupMaterial: return category == ItemCategory.Buildup;
			case ItemFilterType.Housing: return category == ItemCategory.BuildingMaterial || category == ItemCategory.Furniture;
			}
			// Alchemy sub-kinds map by offset, so AlchemyBone maps to Alchemy01Bone and each next
			// type to the next category; both enums must keep the same order.
			if (type >= ItemFilterType.AlchemyBone && type <= ItemFilterType.AlchemyOther) {
				return category == ItemCategory.Alchemy01Bone + (type - ItemFilterType.AlchemyBone);
			}
			// 武器・防具・その他の個別分類は同名のカテゴリ
			ItemCategory same;
			// Any other type matches only when ItemCategory has a value of the same name equal to
			// the item's category; a type with no same-named category never matches.
			return System.Enum.TryParse(type.ToString(), out same) && category == same;
		}
	}
}
