using System;

namespace Briletro
{
	/// <summary>
	/// 日時の計算。ticks の差 (diff) は ローカル時刻 - UTC 時刻
	/// </summary>
	public static class TimeUtil
	{
		// ローカル時刻と UTC 時刻の差 (ticks)
		public static long GetUtcTimeOffset(DateTime localTime, DateTime utcTime)
		{
			return localTime.Ticks - utcTime.Ticks;
		}

		public static DateTime UtcTime2LocalTime(long utcTicks, long diff)
		{
			return new DateTime(utcTicks + diff);
		}

		public static long LocalTime2UtcTime(long localTicks, long diff)
		{
			return localTicks - diff;
		}

		// 日付が違うかどうか
		public static bool IsDiffDate(DateTime a, DateTime b)
		{
			return a.Date != b.Date;
		}

		// その日の 0 時
		public static DateTime GetDaily(DateTime dateTime)
		{
			return dateTime.Date;
		}

		// その週の月曜日の 0 時
		public static DateTime MondayOfThisWeek(DateTime dateTime)
		{
			int days = ((int)dateTime.DayOfWeek + 6) % 7;
			return dateTime.Date.AddDays(-days);
		}

		// その月の 1 日の 0 時
		public static DateTime MonthFirstDay(DateTime dateTime)
		{
			return new DateTime(dateTime.Year, dateTime.Month, 1);
		}
	}
}
