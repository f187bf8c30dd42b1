/*
 * Keeps an application clock that corrects the machine clock by TicksOffset, which SetTimeOffset
 * or SetDateTimeOffset derive from a reference time. Every "now" property subtracts that offset,
 * and the millisecond forms then measure from the 1970 epoch in ticks. The rest are conversions
 * between Unix timestamps and DateTime, plus week, day and time-zone helpers.
 */
using System;

namespace Tutor.Foundation.Util
{
    public static class TimeManager
    {
        /// <summary>
        /// 1970年1月1日零点对应的ticks，windows和linux是一样的
        /// </summary>
        private const long NtpJan1970 = 621355968000000000L;
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 当前UTC毫秒时间戳
        /// </summary>
        public static long UtcNowMillisecond => (UtcNowTicks - NtpJan1970) / TimeSpan.TicksPerMillisecond;

        /// <summary>
        /// 当前UTC毫秒时间戳
        /// </summary>
        public static long GetCurrentTimeMillisecond() => UtcNowMillisecond;

        /// <summary>
        /// 当前UTC秒时间戳
        /// </summary>
        public static long UtcNowSecond => UtcNowMillisecond / 1000;

        /// <summary>
        /// 当前UTC时间刻度（已扣除时间偏移）
        /// </summary>
        public static long UtcNowTicks => DateTime.UtcNow.Ticks - TicksOffset;

        /// <summary>
        /// 当前UTC时间
        /// </summary>
        public static DateTime UtcNow => new DateTime(UtcNowTicks);

        // 获取当前时间毫秒
        public static long NowMillisecond => (NowTicks - NtpJan1970) / TimeSpan.TicksPerMillisecond;

        /// <summary>
        /// 获取当前时间刻度（已扣除时间偏移）
        /// </summary>
        public static long NowTicks => DateTime.Now.Ticks - TicksOffset;

        /// <summary>
        /// 获取当前时间
        /// </summary>
        public static DateTime Now => new DateTime(NowTicks);

        /// <summary>
        /// 获取系统时间与应用时间偏移
        /// </summary>
        public static long TicksOffset { get; private set; }

        /// <summary>
        /// Unix毫秒时间戳转UTC时间
        /// </summary>
        /// <param name="unixMillisecond"></param>
        /// <returns></returns>
        public static DateTime UnixMillisecondToUtcDateTime(long unixMillisecond)
        {
            return Epoch.AddMilliseconds(unixMillisecond);
        }

        /// <summary>
        /// Unix毫秒时间戳转当地本地时间
        /// </summary>
        /// <param name="unixMillisecond"></param>
        /// <returns></returns>
        public static DateTime UnixMillisecondToLocalDateTime(long unixMillisecond)
        {
            return UnixMillisecondToUtcDateTime(unixMillisecond).ToLocalTime();
        }

        /// <summary>
        /// Unix秒时间戳转当地本地时间
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            return Epoch.AddSeconds(unixTimeStamp).ToLocalTime();
        }

        /// <summary>
        /// 计算时间偏移量
        /// </summary>
        /// <param name="milSeconds"></param>
        public static void SetTimeOffset(long milSeconds)
        {
            var dt = UnixMillisecondToLocalDateTime(milSeconds);
            // The offset is positive when the machine clock runs ahead of the reference. Because
            // both sides are local ticks, the same offset also corrects UtcNowTicks.
            TicksOffset = DateTime.Now.Ticks - dt.Ticks;
        }

        /// <summary>
        /// 计算与标准时间偏移量
        /// </summary>
        /// <param name="dt">网络标准时间</param>
        public static void SetDateTimeOffset(DateTime dt)
        {
            // The ticks are read as UTC whatever dt.Kind is, and 10000 ticks make one millisecond.
            SetTimeOffset((dt.Ticks - NtpJan1970) / 10000);
        }

        public static long ToUnixMillisecond(this DateTime dateTime)
        {
            return (long) (dateTime.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        public static bool IsLaterThanUnixEpoch(this DateTime dateTime)
        {
            return dateTime.ToUniversalTime() > Epoch;
        }

        public static DateTime StartOfDay(this DateTime dateTime)
        {
            // The Kind of the input is kept.
            return dateTime - dateTime.TimeOfDay;
        }

        /// <summary>
        /// 获取本周一的日期
        /// </summary>
        public static DateTime StartOfWeek(this DateTime dateTime)
        {
            // DayOfWeek counts Sunday as 0, so Sunday gives -1, becomes 6, and maps back to the
            // previous Monday. Wednesday (3) gives 2.
            var offset = (int) dateTime.DayOfWeek - 1;
            if (offset < 0) offset += 7;
            return dateTime.AddDays(-offset).Date;
        }

        /// <summary>
        /// 是否为北京时间
        /// </summary>
        /// <returns></returns>
        public static bool IsChinaTimeZone()
        {
            // This drops the cached local zone, so a change to the system time zone made while
            // running is seen.
            TimeZoneInfo.ClearCachedData();
            try
            {
                var utc8 = TimeZoneInfo.FindSystemTimeZoneById("China Standard Time");
                var result = TimeZoneInfo.Local.Equals(utc8);
                return result;
            }
            catch (Exception e) when (e is TimeZoneNotFoundException || e is InvalidTimeZoneException)
            {
                //无China Standard Time时视为true
                return true;
            }
        }

        public static bool IsTimeAsynchronized(long timeDiffThresholdTicks)
        {
            // Both sides are compared as magnitudes, so an offset of -5 s exceeds a threshold of 3
            // s in either sign.
            return Math.Abs(TicksOffset) > Math.Abs(timeDiffThresholdTicks);
        }
    }
}
