namespace Briletro
{
	/// <summary>
	/// Filter popup for rides: owned or not, and rarity.
	/// </summary>
	public class LegacyUISortFilterRide : LegacyUISortFilterBase
	{
		private int _createdText;

		public LegacyUISortFilterRide(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(type, uiCanvas, message, uiCreator)
		{
		}

		private enum FilterGroup
		{
			Having,
			RareRank,
			Max
		}

		public void CreateFilterText()
		{
			if (_createdText != 0) return;
			_createdText = 1;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(603));
			_popup.AddAllSelectAndAllDeselect();
			Message msg = _message.rideMessage;
			_popup.AddSortFilter((int)RideFilterType.Having, (int)FilterGroup.Having, msg.GetMessage(RideMsgNo.RIDE_MENU_FILTER_HAVING), true);
			_popup.AddSortFilter((int)RideFilterType.NonHaving, (int)FilterGroup.Having, msg.GetMessage(RideMsgNo.RIDE_MENU_FILTER_NON_HAVING));
			// Rarity is shown as stars, one for Normal up to five for Legend.
			for (int rank = 1; rank <= CharacterRideGrowth.RareRankMax; ++rank)
			{
				_popup.AddSortFilter((int)RideFilterType.RareRankNormal + rank - 1, (int)FilterGroup.RareRank, new string('★', rank), rank == 1);
			}
		}

		/// <summary>
		/// Within a group a ride stays if it matches any selected filter; it is skipped when some
		/// group has selections and none of them match. An empty list skips nothing.
		/// </summary>
		public static bool IsSkipFilter(CharacterRideGrowth rideGrowth, bool hasRide, SortFilterTypeData[] filterList)
		{
			for (int group = 0; group < (int)FilterGroup.Max; ++group)
			{
				bool selected = false;
				bool matched = false;
				for (int i = 0; i < filterList.Length; ++i)
				{
					if (filterList[i].group != group) continue;
					selected = true;
					if (IsMatch((RideFilterType)filterList[i].type, rideGrowth, hasRide))
					{
						matched = true;
						break;
					}
				}
				if (selected && !matched)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The rarity filters compare the ride's rank, Normal being rank 1.
		/// </summary>
		private static bool IsMatch(RideFilterType filterType, CharacterRideGrowth rideGrowth, bool hasRide)
		{
			switch (filterType)
			{
				case RideFilterType.Having: return hasRide;
				case RideFilterType.NonHaving: return !hasRide;
			}
			return rideGrowth.rank == (int)filterType - (int)RideFilterType.RareRankNormal + 1;
		}
	}
}
