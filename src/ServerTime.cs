/*
 * Keeps an estimate of server wall-clock time, expressed as UTC shifted forward by JP_TIME hours.
 * An anchor time is stored together with Unity's realtimeSinceStartup at the moment it is set, and
 * GetServerDateTime adds the seconds elapsed since then. The anchor comes from an HTTP response
 * date when one is available, otherwise from the device clock. The static helpers convert tick
 * counts and server times between UTC, the shifted server time and device local time.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class ServerTime
    {
        /// <summary>
        /// Hours added to UTC to get server time; every conversion here uses it.
        /// </summary>
        private const int JP_TIME = 9;

        /// <summary>
        /// Server time at the moment _startUpTime was taken.
        /// </summary>
        private DateTime _serverDateTime;
        /// <summary>
        /// realtimeSinceStartup at the moment the anchor was taken, so that later elapsed real time
        /// can be added to it.
        /// </summary>
        private float _startUpTime;

        //--------------------------------------------------------------------------------
        public ServerTime()
        {
        }
      
        //--------------------------------------------------------------------------------
        public void SetLocalTime()
        {
            _serverDateTime = DateTime.UtcNow.AddHours(JP_TIME);
            _startUpTime = UnityEngine.Time.realtimeSinceStartup;
        }
        
        //--------------------------------------------------------------------------------
        public void SetServerDateTime(UrlConnection connection, bool useSystemTime)
        {
            DateTime responseDate;
            if (connection.TryGetResponseDate(out responseDate))
            {
                // Converted to UTC before shifting, so the anchor does not depend on the Kind of
                // the response date.
                _serverDateTime = responseDate.ToUniversalTime().AddHours(JP_TIME);
                _startUpTime = UnityEngine.Time.realtimeSinceStartup;
            }
            else if (useSystemTime)
            {
                // Without a response date, the device clock is used only when useSystemTime is
                // true; otherwise the previous anchor is kept.
                SetLocalTime();
            }
        }

        //--------------------------------------------------------------------------------
        public DateTime GetServerDateTime()
        {
            // Example: an anchor of 12:00:00 taken at 10.0 s, read at 70.5 s, gives 12:01:00.5.
            // Before either setter runs, the result is default(DateTime) plus the seconds since
            // startup.
            return _serverDateTime.AddSeconds(UnityEngine.Time.realtimeSinceStartup - _startUpTime);
        }

        //--------------------------------------------------------------------------------
        public static DateTime UtcTicksToServerTime(long ticks)
        {
            // ticks are read as UTC, and the shift keeps DateTimeKind.Utc on the result.
            return (new DateTime(ticks, DateTimeKind.Utc)).AddHours(JP_TIME);
        }

        //--------------------------------------------------------------------------------
        public static DateTime UtcTicksToLocalTime(long ticks)
        {
            // Uses the device's time zone, not the server offset.
            return (new DateTime(ticks, DateTimeKind.Utc)).ToLocalTime();
        }

        //--------------------------------------------------------------------------------
        public static DateTime ServerTimeToUtcTime(DateTime dateTime)
        {
            // Inverse of the server shift; the Kind of dateTime is left as it was.
            return dateTime.AddHours(-JP_TIME);
        }

        //--------------------------------------------------------------------------------
        public static DateTime ServerTimeToLocalTime(DateTime dateTime)
        {
            // The net offset is -9 hours before ToLocalTime, which gives UTC.
            return dateTime.AddHours(-JP_TIME).ToLocalTime();
        }
    }
}
