/*
 * Describes one lottery shop entry and turns its three time strings into DateTime values and tick
 * counts. The Get*DateTime methods parse the string again on every call, while the Get*Time
 * methods cache the parsed ticks in a private field on first use, with 0 meaning not yet computed.
 * IsInnerInterval compares a tick value against the cached start and end ticks.
 */
using System;

namespace Briletro
{
	public class LotteryShopData : IdData
	{
		public string name;
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		public string resultAnnounceTimeString;
		public LotteryShopDigitPattern digitPattern;
		public int residualNumber;
		public int bannerId;
		public int costZell;
		private long _startTime;
		private long _endTime;
		private long _resultAnnounceTime;

		public DateTime GetStartDateTime()
		{
			// DateTime.Parse throws FormatException on text it cannot read and
			// ArgumentNullException on null, and the current culture decides which formats it
			// accepts.
			return DateTime.Parse(this.startTimeIntervalString);
		}

		public DateTime GetEndDateTime()
		{
			return DateTime.Parse(this.endTimeIntervalString);
		}

		public DateTime GetResultAnnounceDateTime()
		{
			return DateTime.Parse(this.resultAnnounceTimeString);
		}

		/// <summary>
		/// A parsed time of exactly 0 ticks cannot be told apart from the empty cache, so it would
		/// be parsed again on each call.
		/// </summary>
		public long GetStartTime()
		{
			if (this._startTime == 0L)
			{
				this._startTime = this.GetStartDateTime().Ticks;
			}
			return this._startTime;
		}

		public long GetEndTime()
		{
			if (this._endTime == 0L)
			{
				this._endTime = this.GetEndDateTime().Ticks;
			}
			return this._endTime;
		}

		public long GetResultAnnounceTime()
		{
			if (this._resultAnnounceTime == 0L)
			{
				this._resultAnnounceTime = this.GetResultAnnounceDateTime().Ticks;
			}
			return this._resultAnnounceTime;
		}

		/// <summary>
		/// Both ends are inclusive: with start 100 and end 200 ticks, 100 and 200 return true while
		/// 99 and 201 return false. targetTime must be in DateTime ticks.
		/// </summary>
		public bool IsInnerInterval(long targetTime)
		{
			long startTime = this.GetStartTime();
			long endTime = this.GetEndTime();
			if (startTime <= targetTime && targetTime <= endTime)
			{
				return true;
			}
			return false;
		}
	}
}
