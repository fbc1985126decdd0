/*
 * Tracks the offset in seconds between a server Unix timestamp and the device clock, so that an
 * estimated server time can be read as local time, as a fixed +8 hour time, or as Unix seconds.
 * `update` must run first; until then, or after `reset` or a rejected update, `CurrentLocal` and
 * the properties built on it throw. Each later update compares the new offset with the stored one.
 * A jump larger than `TIMESTAMP_ERROR_LIMIT` clears the state and passes a message to every
 * registered notifier. The client time used never moves backwards, because
 * `refreshAndGetLastClientTime` keeps the latest `UtcNow` seen.
 */
namespace Timer
{
    using System;
    using UnityEngine;

    public static class ServerClock
    {
        private const long TIMESTAMP_ERROR_LIMIT = 259200;      // 3日

        private static bool isInitialized_g;
        private static long lastUpdateDiffTimestamp_g;
        private static DateTimeOffset lastClientTime_g;
        private static Action<string> errorNotifer_g;

        static ServerClock()
        {
            // A no-op default keeps the delegate non-null, so invoking it needs no null check and
            // `+=` simply appends handlers.
            errorNotifer_g = str => { return; }
            ;
        }

        public static DateTimeOffset CurrentLocal
        {
            get
            {
                if (!isInitialized_g)
                {
                    throw new SystemException();
                }
                // Latest client time seen plus the stored offset, shifted to the device's local
                // zone.
                return Statics.getLocalTime(refreshAndGetLastClientTime().AddSeconds(lastUpdateDiffTimestamp_g));
            }
        }
        public static DateTimeOffset CurrentJP { get { return Statics.getJPTime(CurrentLocal); ; } }
        public static Int64 CurrentUTS { get { return Statics.getUTS(CurrentLocal); ; } }

        public static void addErrorNotifer(Action<string> errorNotifer)
        {
            errorNotifer_g += errorNotifer;
        }

        public static void reset()
        {
            isInitialized_g = false;
        }

        public static void update(Int64 serverTimestamp)
        {
            // 注意
            // クライアント側の時刻が巻き戻された場合このメソッドはかならず失敗するので
            // 状況に応じてリセットすることが望ましい

            var clientTime = refreshAndGetLastClientTime();
            var serverTime = Statics.uts2UtcTime(serverTimestamp);

            if (isInitialized_g)
            {
                // Offset now versus the stored one. Example: stored 10, new 300000 differs by
                // 299990, above 259200, so the state is cleared.
                var diffTimestamp = serverTimestamp - Statics.getUTS(clientTime);
                // 想定外のエラーが出た時はリセットしておき、クラアイント側が単に時刻を戻しているのかの確認を取る
                if (TIMESTAMP_ERROR_LIMIT < Math.Abs(diffTimestamp - lastUpdateDiffTimestamp_g))
                {
                    var timestampError = Math.Abs(diffTimestamp - lastUpdateDiffTimestamp_g);
                    // Clears everything and stores no new offset, so the next `update` starts over
                    // as a first call.
                    isInitialized_g = false;
                    lastUpdateDiffTimestamp_g = 0;
                    lastClientTime_g = new DateTimeOffset();
                    errorNotifer_g( "error of timestamp is too large : \n" + timestampError );
                    return;
                }
            }
            else
            {
                isInitialized_g = true;
            }

            // Both times carry a zero offset (`UtcNow` and the epoch-based value), so this rounds
            // to 0. The stored offset is then server seconds minus client seconds, e.g. 1000 - 990
            // = 10.
            var serverClientOffsetSeconds = ((TimeSpan)(serverTime.Offset - clientTime.Offset)).TotalSeconds;
            lastUpdateDiffTimestamp_g = (serverTimestamp - Statics.getUTS(clientTime)) + (int)Math.Round(serverClientOffsetSeconds);
        }


        private static DateTimeOffset refreshAndGetLastClientTime()
        {
            var clientTime = DateTimeOffset.UtcNow;
            // If the device clock went backwards, the previous later time is returned instead,
            // keeping estimates monotonic.
            if (clientTime < lastClientTime_g)
            {
                return lastClientTime_g;
            }
            lastClientTime_g = clientTime;
            return clientTime;
        }
    }
}
