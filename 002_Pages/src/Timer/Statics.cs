/*
 * Time helpers used by `ProgressValue` and `ServerClock`. Frame deltas are capped using the target
 * frame rate and bounded away from zero. Unix seconds convert to and from `DateTimeOffset` in UTC,
 * in the device's local zone, and in a fixed +8 hour zone. It also parses strings into that fixed
 * zone, counts whole years between two instants, and tests half-open time ranges. The zone
 * conversions keep the same instant and change only the offset used to show it.
 */
namespace Timer
{
    using System;
    using UnityEngine;
    using UniRx;

    /// <summary>
    /// 時刻操作系のstatic class
    /// </summary>
    public static class Statics
    {
        /// <summary>
        /// UTC epoch; every Unix-second conversion here is relative to it.
        /// </summary>
        private static readonly DateTimeOffset unixEpoch_g = new DateTimeOffset(1970, 1, 1, 0, 0, 0, default(TimeSpan));

        ////////////////////////////////////////////////////////////////

        // 正確なfixedDeltaTを返す
        // (1 / targetFrameRate) * limitRate を上限にします(targetFrameRate未指定時は30fps扱い)
        // allowZeroをfalseにすると、0の代わりにほぼ0が返ってくるようになる。0除算回避したい処理向け
        public static float fixedDeltaT(float limitRate = 2f, bool allowZero = false)
        {
            return fixedDeltaTCore(Time.deltaTime, limitRate, allowZero);
        }

        // 正確なunscaledFixedDeltaTを返す。
        // (1 / targetFrameRate) * limitRate を上限にします(targetFrameRate未指定時は30fps扱い)
        // allowZeroをfalseにすると、0の代わりにほぼ0が返ってくるようになる。0除算回避したい処理向け
        public static float unscaledFixedDeltaT(float limitRate = 2f, bool allowZero = false)
        {
            return fixedDeltaTCore(Time.unscaledDeltaTime, limitRate, allowZero);
        }

        ////////////////////////////////////////////////////////////////

        public static Int64 getUTS(DateTimeOffset targetTime)
        {
            // Integer division drops partial seconds, e.g. 1.9 seconds after the epoch gives 1.
            return (Int64)((targetTime.UtcTicks - unixEpoch_g.UtcTicks) / TimeSpan.TicksPerSecond);
        }

        public static DateTimeOffset uts2JPTime(Int64 unixTime)
        {
            return getJPTime(uts2UtcTime(unixTime));
        }

        public static DateTimeOffset uts2UtcTime(Int64 unixTime)
        {
            return unixEpoch_g.AddSeconds(unixTime);
        }

        public static DateTimeOffset uts2LocalTime(Int64 unixTime)
        {
            return getLocalTime(uts2UtcTime(unixTime));
        }

        public static DateTimeOffset getJPTime(DateTimeOffset src)
        {
            // The tick count is the wall-clock reading at +8 hours, so paired with that offset it
            // is the same instant as `src`.
            return new DateTimeOffset(src.UtcTicks + (long)(8 * TimeSpan.TicksPerHour), TimeSpan.FromHours(8.0));
        }

        public static DateTimeOffset getLocalTime(DateTimeOffset src)
        {
            var offset = src.ToLocalTime().Offset;
            // Uses the local offset in effect at that instant, so daylight-saving changes are
            // taken into account per value.
            return new DateTimeOffset(src.UtcTicks + offset.Ticks, offset);
        }

        public static DateTimeOffset jpTimeStr2JPTime(string timeStr)
        {
            // Parsed with the current culture. Any zone in the string is ignored, and the fields
            // are reinterpreted as +8 hours with milliseconds dropped.
            var time = DateTime.Parse(timeStr);
            return new DateTimeOffset(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, TimeSpan.FromHours(8.0));
        }

        [Obsolete]
        public static DateTimeOffset getJPTimeFromTableStr(string timeStr)
        {
            return jpTimeStr2JPTime(timeStr);
        }

        public static int getAge(this DateTimeOffset birthDay, DateTimeOffset today)
        {
            birthDay = getLocalTime(birthDay);
            today = getLocalTime(today);

            // Dates are packed as yyyymmdd integers. Dividing their difference by 10000 counts
            // only full years, e.g. a difference of 239999 gives 23.
            return ((today.Year * 10000 + today.Month * 100 + today.Day) - (birthDay.Year * 10000 + birthDay.Month * 100 + birthDay.Day)) / 10000;
        }

        public static bool isIn(DateTimeOffset v, DateTimeOffset vMin, DateTimeOffset vMax)
        {
            // Half-open: `vMin` is inside, `vMax` is not.
            return vMin <= v && v < vMax;
        }

        ////////////////////////////////////////////////////////////////

        private static float fixedDeltaTCore(float dt, float limitRate = 2f, bool allowZero = false)
        {
            int rate = Application.targetFrameRate;
            // An unset or negative target frame rate is treated as 30.
            if(rate <= 0)
            {
                rate = 30;
            }
            // Example: 60 fps and `limitRate` 2 give 1/30 second, so a 0.1 second frame is
            // reported as about 0.033.
            float limit = (1f / rate) * limitRate;

            // Without `allowZero`, the lower bound 1e-15 keeps divisions by the result finite.
            return Mathf.Max(allowZero ? 0f : 1e-15f, Mathf.Min(dt, limit));
        }
    }
}
