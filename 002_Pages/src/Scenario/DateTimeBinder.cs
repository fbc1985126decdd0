/*
 * Provides date checks to scenario scripts and, through static helpers, to other code.
 * stringToDateTime parses date strings into a fixed +08:00 offset, and Timer.Statics.getLocalTime
 * can then shift them. They are compared with Timer.ServerClock.CurrentJP or CurrentLocal, by
 * calendar field or by range, or read out one field at a time. The shared format table is built by
 * whichever runs first, the constructor or stringToDateTime.
 */
using UnityEngine;

using System.Collections.Generic;
using System;


namespace Scenario 
{
	public class DateTimeBinder
	{
		static string[] parseFormat_g;
        static Dictionary<string, int> kev;

        public DateTimeBinder()
		{

			if (parseFormat_g == null)
			{
				parseFormat_g = new string[]
				{
					"MM/dd",
					"MM/dd HH:mm",
					"MM/dd HH:mm:ss"
				};
			}
		}

		public void bind(ref FunctionUtil.FunctionBinder binder)
		{
			binder.bindSA("getDateTime",getDateTime);
			binder.bindSA("getServerTime", getServerTime);

			// Each name is registered twice with different delegate types, giving scripts four-
			// and five-argument forms of isDateTime and two- and three-argument forms of
			// isDateTimeBetween.
			binder.bindSA("isDateTime", new FunctionUtil.FunctionBinder.Proxy14.FType(isDateTimeSA));
			binder.bindSA("isDateTime", new FunctionUtil.FunctionBinder.Proxy15.FType(isDateTimeSA));

			binder.bindSA("isDateTimeBetween", new FunctionUtil.FunctionBinder.Proxy12.FType(isDateTimeBetween));
			binder.bindSA("isDateTimeBetween", new FunctionUtil.FunctionBinder.Proxy13.FType(isDateTimeBetween));
		}

		/// <summary>
		/// Compares only the selected calendar fields. With month and day checked, 03/15 of any
		/// year matches when the clock reads March 15; with no field checked the result is false.
		/// useLocalTime also chooses which clock is read.
		/// </summary>
		public static bool isDateTime(DateTimeOffset date, bool useLocalTime, bool checkYear,bool checkMonth,bool checkDay)
		{
			if (!checkYear && !checkMonth && !checkDay)
				return false;

			var target = !useLocalTime ? date : Timer.Statics.getLocalTime(date);
			var current = !useLocalTime ? Timer.ServerClock.CurrentJP : Timer.ServerClock.CurrentLocal;

			if (checkYear && target.Year != current.Year)
				return false;
			if (checkMonth && target.Month != current.Month)
				return false;
			if (checkDay && target.Day != current.Day)
			 	return false;
			return true;
		}

        /// <summary>
        /// 解析可能な文字列日付と現在のサーバー時刻を比較し、現在を含んでいたらtrueを返す
        /// </summary>
        public static bool isInDateTime(string startDate, string endDate)
        {
            return Timer.Statics.isIn(Timer.ServerClock.CurrentJP, stringToDateTime(startDate), stringToDateTime(endDate));
        }
        /// <summary>
        /// 日時と現在のサーバー時刻を比較し、現在を含んでいたらtrueを返す
        /// </summary>
        public static bool isInDateTime(DateTimeOffset startDate, DateTimeOffset endDate)
        {
            return Timer.Statics.isIn(Timer.ServerClock.CurrentJP, startDate, endDate);
        }

		/// <summary>
		/// The selector is lowercased, so "Hour" and "hour" both work. "week" gives DayOfWeek, 0
		/// for Sunday through 6, and an unknown selector returns 0.
		/// </summary>
		static public long getTargetDateTime(string target,DateTimeOffset dt)
		{
			switch (target.ToLower())
			{
                case "unixtime":
					return Timer.Statics.getUTS(dt);
                case "year":
                    return dt.Year;
                case "month":
                    return dt.Month;
                case "day":
                    return dt.Day;
                case "week":
                    return (long) dt.DayOfWeek;
                case "hour":
                    return dt.Hour;
                case "minute":
                    return dt.Minute;
                case "second":
                    return dt.Second;
			}
			return 0;
        }

        /// <summary>
        /// 適切な形式ならタイムゾーン付きDateTimeに変換
        /// </summary>
        static public DateTimeOffset contDateTime(string timeStr, bool isLocalDateTime = true)
        {
            var dt = stringToDateTime(timeStr);
            if (isLocalDateTime)
                return Timer.Statics.getLocalTime(dt);

            return dt;
        }

        /// <summary>
        /// タイムゾーンを設定してパースすると一部の文字列を正しくパースできない為、
        /// 個別にパースして併せる必要がある
        /// </summary>
        static public DateTimeOffset stringToDateTime(string timeStr)
        {
			if (parseFormat_g == null)
			{
				parseFormat_g = new string[]
				{
					"MM/dd",
					"MM/dd HH:mm",
					"MM/dd HH:mm:ss"
				};
			}

            DateTime result;
            // Free-form parsing with the current culture is tried first, then the year-less
            // formats, for which the current year is filled in; if neither accepts the string, the
            // result is default(DateTimeOffset).
            if (!DateTime.TryParse(timeStr, out result)
                && !DateTime.TryParseExact(timeStr, parseFormat_g, null, System.Globalization.DateTimeStyles.None, out result))
                return default(DateTimeOffset);

            // Keeps only the fields down to seconds and stamps them with a fixed +08:00 offset,
            // dropping any offset or kind the parsed value carried. For example, "12/25 18:30"
            // becomes 18:30:00 on December 25 of the current year at +08:00.
            return new DateTimeOffset(result.Year, result.Month, result.Day, result.Hour, result.Minute, result.Second, TimeSpan.FromHours(8));
        }
        
        /// <summary>
        /// getDateTime reads CurrentLocal and getServerTime reads CurrentJP; both return the
        /// selected field as a long.
        /// </summary>
        ScrArg getDateTime(ScrArg target)
		{
			var date = getTargetDateTime(target.Str,Timer.ServerClock.CurrentLocal);
			return ScrArg.ret(date);
		}

		ScrArg getServerTime(ScrArg target)
		{
			var date = getTargetDateTime(target.Str, Timer.ServerClock.CurrentJP);
			return ScrArg.ret(date);
		}

		/// <summary>
		/// The four-argument form always converts the parsed date to local time and compares it
		/// with the local clock.
		/// </summary>
		ScrArg isDateTimeSA(ScrArg date, ScrArg checkYear, ScrArg checkMonth, ScrArg checkDay)
		{
			var dateVal = Timer.Statics.getLocalTime(stringToDateTime(date.Str)); 
			return ScrArg.ret(isDateTime(dateVal, true, checkYear.Bool, checkMonth.Bool, checkDay.Bool));
		}

        /// <summary>
        /// When isServerTime is true, the parsed date is compared unchanged with CurrentJP; when
        /// false, it is converted and compared with CurrentLocal.
        /// </summary>
        ScrArg isDateTimeSA(ScrArg date, ScrArg checkYear, ScrArg checkMonth, ScrArg checkDay, ScrArg isServerTime)
        {
            var serverTime = isServerTime.Bool;
            var dateVal = serverTime ? stringToDateTime(date.Str) : Timer.Statics.getLocalTime(stringToDateTime(date.Str));
            return ScrArg.ret(isDateTime(dateVal, !serverTime, checkYear.Bool, checkMonth.Bool, checkDay.Bool));
        }

        ScrArg isDateTimeBetween(ScrArg startDate, ScrArg endDate)
        {
            var result = Timer.Statics.isIn(Timer.ServerClock.CurrentJP, stringToDateTime(startDate.Str), stringToDateTime(endDate.Str));
            return ScrArg.ret(result);
        }

        /// <summary>
        /// isLocalDateTime converts both bounds with getLocalTime, but the current time is
        /// CurrentJP either way.
        /// </summary>
        ScrArg isDateTimeBetween(ScrArg startDate, ScrArg endDate, ScrArg isLocalDateTime)
        {
            var local = isLocalDateTime.Bool;
            var start = stringToDateTime(startDate.Str);
            var end = stringToDateTime(endDate.Str);
            var result = Timer.Statics.isIn(Timer.ServerClock.CurrentJP, !local ? start : Timer.Statics.getLocalTime(start), !local ? end : Timer.Statics.getLocalTime(end));

            return ScrArg.ret(result);
        }
	}
}
