/*
 * Date and time texts of the lesson pages and the comment windows (Chinese month/day form,
 * 24-hour clock).
 */
using System;
using System.Globalization;

namespace Tutor.Foundation.Util
{
    public static class DateUtil
    {
        private static readonly CultureInfo Zh = new CultureInfo("zh-CN");

        // The first flag adds the weekday, the second the year.
        public static string DurationTimeStringWithToTime(DateTime startTime, DateTime endTime, bool withWeekday = false, bool withYear = false)
        {
            var date = startTime.ToString(withYear ? "yyyy年M月d日" : "M月d日", Zh);
            if (withWeekday)
            {
                date += " " + startTime.ToString("ddd", Zh);
            }
            return string.Format("{0} {1}-{2}", date, ShortTimeStringIn24(startTime), ShortTimeStringIn24(endTime));
        }

        public static string DurationDateStringWithToTimeAndYear(DateTime startTime, DateTime endTime)
        {
            return string.Format("{0}-{1}", startTime.ToString("yyyy年M月d日", Zh),
                endTime.ToString(endTime.Year == startTime.Year ? "M月d日" : "yyyy年M月d日", Zh));
        }

        public static int DaysOffset(DateTime from, DateTime to)
        {
            return (int)(from.Date - to.Date).TotalDays;
        }

        public static string ShortTimeStringIn24(DateTime time)
        {
            return time.ToString("HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
