using Briletro;

namespace Briletro
{
	/// <summary>
	/// クエストアイテムパラメータソートクラス
	/// </summary>
	public class UIQuestItemSort
	{
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public UIQuestItemSort()
		{
		}

		/// <summary>
		/// クエスト種別で昇順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、負の値を返す lhsが大きい場合は 正の値を返す 同じ場合は 0）</returns>
		public static int CompareByQuestCategoryAsc(UIQuestItemData lhs, UIQuestItemData rhs)
		{
			// Subtraction of the category values gives the comparer sign; for example categories 1
			// and 3 give -2.
			return (int)lhs.questData.questCategory - (int)rhs.questData.questCategory;
		}

		/// <summary>
		/// クエスト種別で降順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、正の値を返す lhsが大きい場合は 負の値を返す 同じ場合は 0）</returns>
		public static int CompareByQuestCategoryDesc(UIQuestItemData lhs, UIQuestItemData rhs)
		{
			return (int)rhs.questData.questCategory - (int)lhs.questData.questCategory;
		}

		/// <summary>
		/// シナリオIDで昇順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、負の値を返す lhsが大きい場合は 正の値を返す 同じ場合は 0）</returns>
		public static int CompareByScenarioIdAsc(UIQuestItemData lhs, UIQuestItemData rhs)
		{
			// For example scenario ids 5 and 2 give 3, so the item with id 2 sorts first.
			return lhs.questData.scenarioId - rhs.questData.scenarioId;
		}

		/// <summary>
		/// シナリオIDで降順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、正の値を返す lhsが大きい場合は 負の値を返す 同じ場合は 0）</returns>
		public static int CompareByScenarioIdDesc(UIQuestItemData lhs, UIQuestItemData rhs)
		{
			return rhs.questData.scenarioId - lhs.questData.scenarioId;
		}

		/// <summary>
		/// クエスト種別 と シナリオIDで昇順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、負の値を返す lhsが大きい場合は 正の値を返す 同じ場合は 0）</returns>
		public static int SortCompareByDefaultAsc(UIQuestItemData lhs, UIQuestItemData rhs)
		{
			// Category decides first; scenario id is compared only when the categories are equal.
			int sort = CompareByQuestCategoryAsc(lhs, rhs);
			if(sort != 0)
			{
				return sort;
			}

			sort = CompareByScenarioIdAsc(lhs, rhs);
			return sort;
		}

		/// <summary>
		/// クエスト種別 と シナリオIDで降順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、正の値を返す lhsが大きい場合は 負の値を返す 同じ場合は 0）</returns>
		public static int SortCompareByDefaultDesc(UIQuestItemData lhs, UIQuestItemData rhs)
		{
			// Same two keys as the ascending sort, both reversed.
			int sort = CompareByQuestCategoryDesc(lhs, rhs);
			if(sort != 0)
			{
				return sort;
			}
			
			sort = CompareByScenarioIdDesc(lhs, rhs);
			return sort;
		}
	}
}
