using Briletro;

namespace Briletro
{
	/// <summary>
	/// クエストアイテムパラメータソートクラス
	/// </summary>
	public class UIQuestEventItemSort
	{
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public UIQuestEventItemSort()
		{
		}

		/// <summary>
		/// クエスト種別で昇順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、負の値を返す lhsが大きい場合は 正の値を返す 同じ場合は 0）</returns>
		public static int CompareByQuestCategoryAsc(UIQuestEventItemData lhs, UIQuestEventItemData rhs)
		{
			// Subtraction of the category values gives the sign the sort expects; UIQuestItemData
			// and questData must both be set or this throws.
			return (int)lhs.UIQuestItemData.questData.questCategory - (int)rhs.UIQuestItemData.questData.questCategory;
		}

		/// <summary>
		/// クエスト種別で降順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、正の値を返す lhsが大きい場合は 負の値を返す 同じ場合は 0）</returns>
		public static int CompareByQuestCategoryDesc(UIQuestEventItemData lhs, UIQuestEventItemData rhs)
		{
			// Operands are swapped relative to the ascending version, so larger categories sort
			// first.
			return (int)rhs.UIQuestItemData.questData.questCategory - (int)lhs.UIQuestItemData.questData.questCategory;
		}

		/// <summary>
		/// シナリオIDで昇順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、負の値を返す lhsが大きい場合は 正の値を返す 同じ場合は 0）</returns>
		public static int CompareByScenarioIdAsc(UIQuestEventItemData lhs, UIQuestEventItemData rhs)
		{
			// A plain difference of scenario ids; for example 12 and 30 give -18, so scenario 12
			// sorts first.
			return lhs.UIQuestItemData.questData.scenarioId - rhs.UIQuestItemData.questData.scenarioId;
		}

		/// <summary>
		/// シナリオIDで降順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、正の値を返す lhsが大きい場合は 負の値を返す 同じ場合は 0）</returns>
		public static int CompareByScenarioIdDesc(UIQuestEventItemData lhs, UIQuestEventItemData rhs)
		{
			return rhs.UIQuestItemData.questData.scenarioId - lhs.UIQuestItemData.questData.scenarioId;
		}

		/// <summary>
		/// クエスト種別 と シナリオIDで昇順にソートする
		/// </summary>
		/// <param name="lhs">比較対象１</param>
		/// <param name="rhs">比較対象２</param>
		/// <returns>比較結果（lhs小さい場合は、負の値を返す lhsが大きい場合は 正の値を返す 同じ場合は 0）</returns>
		public static int SortCompareByDefaultAsc(UIQuestEventItemData lhs, UIQuestEventItemData rhs)
		{
			// Category is the primary key; scenario id only breaks ties within one category.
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
		public static int SortCompareByDefaultDesc(UIQuestEventItemData lhs, UIQuestEventItemData rhs)
		{
			// Both keys are reversed here, so the descending order is the exact mirror of
			// SortCompareByDefaultAsc.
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
