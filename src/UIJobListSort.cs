// Orders of the job list's rows (UIJobListMenu.Sort).
namespace Briletro
{
	public class UIJobListSort
	{
		public static int CompareByAllIndex(UIJobListData lhs, UIJobListData rhs)
		{
			return lhs.allIndex - rhs.allIndex;
		}
	}
}
