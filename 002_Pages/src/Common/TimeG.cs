/*
 * Checks expiry and start times against the server clock and turns a remaining duration into a
 * display string. Expiry values are compared with Timer.ServerClock.CurrentUTS, and 0 means no
 * limit. ExpireLabelUpdater shows that string on a label and recomputes it about every 10 seconds.
 * It hides a root object when there is nothing to show, which covers no limit and more than a year
 * left.
 */
using UnityEngine;

namespace Common
{
    internal static class TimeG
    {
        public static class ExpireChecker
        {
            /// <summary>
            /// These three strings are filled together on the first getRemDuraStr call, and only
            /// this first one is tested to decide whether loading is needed.
            /// </summary>
            static string expireStrLittle_g = null;   // 1分未満
            static string expireStrEnded_g = null;   // 終了時
            static string expireStrFormat_g = null;   // 期間書式

            public static bool isExpire(long expireAt)
            {
                if (expireAt == 0L) return false;	// 無期限
                // An expireAt equal to the current time is not yet expired.
                return expireAt < Timer.ServerClock.CurrentUTS;
            }

            public static bool isExpire(long? expireAt)
            {
                // A null expiry is treated the same as 0: it never expires.
                if (expireAt.HasValue)
                {
                    if (expireAt.Value == 0L) return false;	// 無期限
                    return expireAt.Value < Timer.ServerClock.CurrentUTS;
                }
                else{
                    return false;
                }
            }

            public static string getRemDuraStr(long expireAt)
            {
                if (expireAt == 0L) return null;
                checkStrCache();

                // Example: expireAt 1000 with the server at 910 gives 90 seconds, which is
                // formatted; at 970 it gives 30, which returns the "little" string; at 1000 or
                // later it returns the "ended" string.
                long remSec = expireAt - Timer.ServerClock.CurrentUTS;

                const long yearSec = 365L * 24L * 60L * 60L;
                // More than 365 days left returns null, so ExpireLabelUpdater hides its root just
                // as it does for no limit.
                if (remSec > yearSec) return null;
                if (remSec <= 0L) return expireStrEnded_g;

                const long minSec = 60L;
                if (remSec < minSec) return expireStrLittle_g;

                // The remaining seconds are turned into text by Sub.DayCounter, down to minutes,
                // and placed into the configured format string.
                return string.Format(expireStrFormat_g, Sub.DayCounter.convert(remSec, Sub.DayCounter.Digit.Minute, Sub.DayCounter.WordsMode.Always1Word));
            }

            public static void openEndedDiag(System.Action action, RectTransform parent = null)
            {
				// When no parent is passed, the dialog goes under FramePageController.WindowRoot.
				var parent_ = parent ?? Pages.FramePageController.WindowRoot;
                // Both callbacks run action and return true, so action fires whichever of the two
                // the dialog calls.
                Sub.UI.SimpleWindow.SimpleDialog.createOk(parent_, null, Configs.getMessageStr("SYSTEM_MSG_EXPIRE_ENDED_DIAG"),
                                                          a => { action?.Invoke(); return true; },
                                                          a => { action?.Invoke(); return true; }, -1);
            }

            static void checkStrCache()
            {
                if (expireStrLittle_g != null) return;
                expireStrLittle_g = Configs.getMessageStr("SYSTEM_MSG_EXPIRE_LITTLE");
                expireStrEnded_g = Configs.getMessageStr("SYSTEM_MSG_EXPIRE_ENDED");
                expireStrFormat_g = Configs.getMessageStr("SYSTEM_MSG_EXPIRE_FORMAT");
            }
        }

        public class ExpireLabelUpdater
        {
            public GameObject Root { get; private set; }
            public global::UI.UITextEx Label { get; private set; }
            public long ExpireAt { get; private set; }

            public void setup(GameObject root, global::UI.UITextEx label, long expireAt)
            {
                Root = root;
                Label = label;
                ExpireAt = expireAt;
                refresh();
            }

            /// <summary>
            /// tCnt_ counts down by each frame's dt, and each refresh resets it to 10, so the label
            /// is recomputed about every ten seconds.
            /// </summary>
            float tCnt_ = 0f;
            public void update(float dt)
            {
                if ((tCnt_ -= dt) < 0) refresh();
            }

            private void refresh()
            {
                // With no label, tCnt_ is not reset, so every later update call tries refresh
                // again.
                if (Label == null) return;
                tCnt_ = 10f;
                string remDura = ExpireChecker.getRemDuraStr(ExpireAt);
                // A null or empty string hides the whole root, not just the text.
                Root.SetActive(!string.IsNullOrEmpty(remDura));
                Label.text = remDura;
            }
        }

        public static class StartChecker
        {
            public static bool isStart(string startAt)
            {
                //未設定なら無条件に開始とみなす
                if (string.IsNullOrEmpty(startAt)) return true;

                // startAt is parsed as a JP time string, and the start counts as reached once that
                // time is at or before the server's local clock.
                return Timer.Statics.jpTimeStr2JPTime(startAt).Subtract(Timer.ServerClock.CurrentLocal).TotalSeconds <= 0d;
            }
        }
    }
}
