/*
 * Exposes timing, random, string, math, cast, storage and fade helpers to scripts by registering
 * each one under a name in a FunctionBinder. Script values travel as ScrArg, and numeric results
 * are widened to long or double. The methods registered through bindSAE return enumerators and run
 * across several steps; the others return at once.
 */
using UniRx;

namespace Common.KiteScript
{
	public class AliceKiteBinder
	{
		public static bool enableKiteDebugLog_g = true;

		public void bind(ref FunctionUtil.FunctionBinder binder)
		{
            binder.bindSA("print", print);
            binder.bindSAE("waitSec", waitSec);
            binder.bindSAE("waitOneFrame", waitOneFrame);
            binder.bindSA("deltaTime", deltaTime);
            binder.bindSA("fixedDeltaTime", fixedDeltaTime);
            binder.bindSA("randomRange", randomRange);
            binder.bindSA("randomRangeF", randomRangeF);
            binder.bind("unloadResources", unloadResources);
            binder.bindSA("strStartsWith", strStartsWith);
            binder.bindSA("strEndsWith", strEndsWith);
            binder.bindSA("strSplit", strSplit);
            binder.bindSA("strReplace", strReplace);
            binder.bindSA("strSubstring", strSubstring);
            binder.bindSA("strToString", strToString);
            binder.bindSA("mathfCeil", mathfCeil);
            binder.bindSA("mathfFloor", mathfFloor);
            binder.bindSA("mathfRound", mathfRound);
            binder.bindSA("castInt", castInt);
            binder.bindSA("castLong", castLong);
            binder.bindSA("castFloat", castFloat);
            binder.bindSA("castDouble", castDouble);
            binder.bindSA("castStr", castStr);
            binder.bindSA("setStorage", setStorage);
            binder.bindSA("getStorage", getStorage);
            binder.bindSAE("fadeIn", fadeIn);
            binder.bindSAE("fadeOut", fadeOut);
        }

		private void print(ScrArg msg) { if (enableKiteDebugLog_g) { } }

		private System.Collections.IEnumerator waitSec(ScrArg argSec)
		{
			float sec = argSec.F;
			float t = 0.0f;
			// A sec of zero or less ends at once with no yield. Elapsed time is summed from
			// fixedDeltaT on each resume: with sec 0.05 and steps of 0.02, t reaches 0.02 and 0.04
			// with a yield each time, and 0.06 ends the wait.
			while (0f < sec)
			{
				t += Timer.Statics.fixedDeltaT();
				if (1f <= (t / sec))
				{
					yield break;
				}
				else
				{
					yield return null;
				}
			}
			yield break;
		}

		private System.Collections.IEnumerator waitOneFrame()
		{
			yield return null;
		}

		private ScrArg deltaTime()
		{
			return ScrArg.ret((double)UnityEngine.Time.deltaTime);
		}

		private ScrArg fixedDeltaTime()
		{
			return ScrArg.ret((double)Timer.Statics.fixedDeltaT());
		}

		private ScrArg randomRange(ScrArg min, ScrArg max)
		{
			// The integer overload excludes max, so min 1 and max 3 give 1 or 2.
			return ScrArg.ret((long)UnityEngine.Random.Range(min.I32, max.I32));
		}

		private ScrArg randomRangeF(ScrArg min, ScrArg max)
		{
			return ScrArg.ret((double)UnityEngine.Random.Range(min.F, max.F));
		}

		private void unloadResources()
		{
			// The observable is subscribed without handlers, and the call returns without waiting
			// for it to complete.
			Game.gcCollectAsObservable().Subscribe();
		}

		private ScrArg strStartsWith(ScrArg a, ScrArg b)
		{
			return ScrArg.ret(a.Str.StartsWith(b.Str));
		}

		private ScrArg strEndsWith(ScrArg a, ScrArg b)
		{
			return ScrArg.ret(a.Str.EndsWith(b.Str));
		}

		private ScrArg strSplit(ScrArg argSoruce, ScrArg argSeparator, ScrArg argIdx)
		{
			string source = argSoruce.Str;
			string separator = argSeparator.Str;
			int idx = argIdx.I32;

			// A negative idx counts from the end: for "a,b,c" split on ",", idx -1 gives "c",
			// while idx 3 or idx -4 gives an empty string.
			string[] b = source.Split(separator);
			if (b.Length <= idx) { return ScrArg.ret(string.Empty); }
			if (b.Length + idx < 0) { return ScrArg.ret(string.Empty); }

			string ret = 0 > idx ? b[b.Length + idx] : b[idx];
			return ScrArg.ret(ret);
		}

		private ScrArg strReplace(ScrArg argSoruce, ScrArg argBefore, ScrArg argAfter)
		{
			string source = argSoruce.Str;
			string before = argBefore.Str;
			string after = argAfter.Str;

			// A null or empty before returns an empty string, not the source, because
			// string.Replace rejects an empty search value.
			if (string.IsNullOrEmpty(before)) { return ScrArg.ret(string.Empty); }

			string ret = source.Replace(before, after);
			return ScrArg.ret(ret);
		}

		private ScrArg strSubstring(ScrArg argSoruce, ScrArg argStartIdx, ScrArg argLength)
		{
			string source = argSoruce.Str;
			int startIdx = argStartIdx.I32;
			int length = argLength.I32;

			// The substring must lie within the source; e.g. "abcd" with start 1 and
			// length 3 returns "bcd".
			if (source.Length <= startIdx || source.Length < (startIdx + length)) { return ScrArg.ret(string.Empty); }
			// Negative values are caught here; e.g. start -1 with length 2 on "abcd" passes the
			// first check, and this check returns an empty string before Substring is reached.
			if (startIdx < 0 || length < 0) { return ScrArg.ret(string.Empty); }

			string ret = source.Substring(startIdx, length);
			return ScrArg.ret(ret);
		}

		private ScrArg strToString(ScrArg argSoruce, ScrArg argDigit)
		{
			float source = argSoruce.F;
			string digit = argDigit.Str;

			// digit is a .NET numeric format string applied to the float; e.g. "F2" keeps two
			// decimals.
			string ret = source.ToString(digit);
			return ScrArg.ret(ret);
		}

		private ScrArg mathfCeil(ScrArg a)
		{
			return ScrArg.ret((double)UnityEngine.Mathf.Ceil(a.F));
		}

		private ScrArg mathfFloor(ScrArg a)
		{
			return ScrArg.ret((double)UnityEngine.Mathf.Floor(a.F));
		}

		private ScrArg mathfRound(ScrArg a)
		{
			// Mathf.Round sends a value ending in .5 to the even neighbour, so 2.5 becomes 2.
			return ScrArg.ret((double)UnityEngine.Mathf.Round(a.F));
		}

		private ScrArg castInt(ScrArg a)
		{
			return ScrArg.ret((long)a.I32);
		}

		private ScrArg castLong(ScrArg a)
		{
			return ScrArg.ret(a.I64);
		}

		private ScrArg castFloat(ScrArg a)
		{
			// The value passes through float first, so 0.1 comes back as about 0.10000000149.
			return ScrArg.ret((double)a.F);
		}

		private ScrArg castDouble(ScrArg a)
		{
			return ScrArg.ret(a.Dbl);
		}

		private ScrArg castStr(ScrArg a)
		{
			return ScrArg.ret(a.Str);
		}

		private void setStorage(ScrArg id, ScrArg data)
		{
			// The id is turned into a hash key, so setStorage and getStorage called with the same
			// id use one slot.
			Scenario.Storage.Instance.setData(Scenario.Util.convArgtoHash(id), data);
		}

		private ScrArg getStorage(ScrArg id)
		{
			return Scenario.Storage.Instance.getData(Scenario.Util.convArgtoHash(id));
		}
		private System.Collections.IEnumerator fadeBase(Common.UniversalFader.UniversalFader fader, float alpha, float sec)
		{
			// Without a fader or its control, nothing plays and the fade ends at once.
			if (null != fader && null != fader.UniversalFadeCtrl)
			{
				fader.play(alpha, sec, null, true, true);

				while (fader.IsRunning) { yield return null; }
			}
		}

		private System.Collections.IEnumerator fadeIn(ScrArg sec)
		{
			var e = fadeBase(global::Foreground.Instance.UniversalFader, 0f, sec.F);
			// Each step of fadeBase is forwarded inline; fadeIn targets alpha 0 and fadeOut
			// targets alpha 1, both over sec.
			while (e.MoveNext()) { yield return e.Current; }
		}
		private System.Collections.IEnumerator fadeOut(ScrArg sec)
		{
			var e = fadeBase(global::Foreground.Instance.UniversalFader, 1f, sec.F);
			while (e.MoveNext()) { yield return e.Current; }
		}
	}
}
