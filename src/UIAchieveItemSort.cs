/*
 * Comparison functions for UIAchieveItemData lists. The default order puts items with a receive
 * button first, then sorts by sortId ascending, then by id ascending.
 */
using System;

namespace Briletro
{
  /// <summary>
  /// クエストタブのソート関数群
  /// </summary>
  public class UIAchieveItemSort
  {
    public static int CompareByAchievementIdAsc(UIAchieveItemData lhs, UIAchieveItemData rhs)
    {
      return lhs.achieveData.id - rhs.achieveData.id;
    }

    public static int CompareByAchievementSortIdAsc(UIAchieveItemData lhs, UIAchieveItemData rhs)
    {
      return lhs.achieveData.sortId - rhs.achieveData.sortId;
    }

    /// <summary>
    /// Maps the flag to 1 or 0 and compares right against left, so a shown button sorts first.
    /// Example: lhs shown and rhs not gives 0.CompareTo(1) = -1, so lhs comes first.
    /// </summary>
    public static int CompareByAchievementClearDesc(UIAchieveItemData lhs, UIAchieveItemData rhs)
    {
      var left = lhs.isDispRecieveButton ? 1 : 0;
      var right = rhs.isDispRecieveButton ? 1 : 0;
      return right.CompareTo(left);
    }

    public static int SortCompareByDefault(UIAchieveItemData lhs, UIAchieveItemData rhs)
    {
      int result = 0;

      result = CompareByAchievementClearDesc(lhs, rhs);
      if (result != 0)
      {
        return result;
      }

      result = CompareByAchievementSortIdAsc(lhs, rhs);
      if (result != 0)
      {
        return result;
      }

      result = CompareByAchievementIdAsc(lhs, rhs);

      return result;
    }
  }
}
