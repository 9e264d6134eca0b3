// The chat stamps the user has collected (UserData.usableStampData), from the CollectedStamp event.
using System.Collections.Generic;

namespace Briletro
{
	public class UsableStampDataList
	{
		private HashSet<int> _usableIds = new HashSet<int>();

		public void SetUsableStampIds(int[] stampIds)
		{
			_usableIds.Clear();
			if (stampIds != null)
			{
				_usableIds.UnionWith(stampIds);
			}
		}

		// A stamp without lockFlag is always usable; a locked one only once collected.
		public bool IsStampUnlock(StampData stampData)
		{
			return stampData != null && (!stampData.lockFlag || _usableIds.Contains(stampData.id));
		}
	}
}
