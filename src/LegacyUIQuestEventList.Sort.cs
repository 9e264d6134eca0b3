/*
 * Orders the list data with the comparer for _sortType, either ascending or descending. Any other
 * sort type leaves the current order unchanged.
 */
namespace Briletro {
	// ソート関連
	public partial class LegacyUIQuestEventList {

		private void Sort() {
			switch (_sortType) {
				case QuestSortType.IdAsc:
					_scrollArea.SortData(UIQuestEventItemSort.SortCompareByDefaultAsc);
					break;

				case QuestSortType.IdDesc:
					_scrollArea.SortData(UIQuestEventItemSort.SortCompareByDefaultDesc);
					break;
			}
		}
	}
}
