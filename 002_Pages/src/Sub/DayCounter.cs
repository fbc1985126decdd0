/*
 * Formats a duration in seconds as localized text, using message templates loaded from Configs on
 * the first call. It shows the largest non-zero unit, or the unit named by minDigit, and at most
 * one smaller unit. minDigit caps how small a unit appears, and wordsMode chooses between one or
 * two units.
 */
using System;

namespace Sub
{
	public static class DayCounter
	{
		static string formatD_g;
		static string formatDH_g;
		static string formatH_g;
		static string formatHM_g;
		static string dayCounterM_g;
		static string dayCounterMS_g;
		static string dayCounterS_g;

		public enum Digit{
			Day,
			Hour,
			Minute,
			Second
		};
		
		public enum WordsMode{
			AlwaysMaxWords,
			FixShortLength,
			Always1Word,
		};

		public static string convert( TimeSpan timeSpan, Digit minDigit = Digit.Second, WordsMode wordsMode = WordsMode.AlwaysMaxWords )
		{
			// Rounds to the nearest whole second.
			return convert( (long)(int)( timeSpan.TotalSeconds + 0.5 ), minDigit, wordsMode );
		}

		public static string convert( long sec, Digit minDigit = Digit.Second, WordsMode wordsMode = WordsMode.AlwaysMaxWords )
		{
			// All seven templates load together, keyed on the first being unset.
			if( formatD_g == null ) {
				formatD_g = Configs.getMessageStr( "SYSTEM_MSG_DAY_COUNTER_D" );
				formatDH_g = Configs.getMessageStr( "SYSTEM_MSG_DAY_COUNTER_DH" );
				formatH_g = Configs.getMessageStr( "SYSTEM_MSG_DAY_COUNTER_H" );
				formatHM_g = Configs.getMessageStr( "SYSTEM_MSG_DAY_COUNTER_HM" );
				dayCounterM_g = Configs.getMessageStr( "SYSTEM_MSG_DAY_COUNTER_M" );
				dayCounterMS_g = Configs.getMessageStr( "SYSTEM_MSG_DAY_COUNTER_MS" );
				dayCounterS_g = Configs.getMessageStr( "SYSTEM_MSG_DAY_COUNTER_S" );
			}

			// Negative durations are formatted by their magnitude.
			sec = Math.Abs( sec );

			// 秒→日時分秒
			long[] timers = {
				sec / 60 / 60 / 24,	// 日
				sec / 60 / 60 % 24,	// 時
				sec / 60 % 60,		// 分
				sec % 60,			// 秒
			};

			// フラグ格納
			bool fix = ( wordsMode == WordsMode.FixShortLength );
			bool one = ( wordsMode == WordsMode.Always1Word );

			// 長さセット
			if( 100 <= timers[ 0 ] ) { // 1日の指定--------
				return string.Format( formatD_g, timers[ 0 ] );

			} else if( 0 < timers[ 0 ] || minDigit == Digit.Day ) {
				// Days alone appear when minDigit is Day, in one-word mode, or in fixed mode with
				// zero hours; otherwise 93784 s gives days and hours (1, 2).
				if( minDigit == Digit.Day || ( fix && timers[ 1 ] == 0 ) || one ) {
					return string.Format( formatD_g, timers[ 0 ] );
				} else {
					return string.Format( formatDH_g, timers[ 0 ], timers[ 1 ] );
				}
			// 時分秒の指定------------
			} else if( 0 < timers[ 1 ] || minDigit == Digit.Hour ) {
				if( minDigit == Digit.Hour || ( fix && timers[ 2 ] == 0 ) || one ) {
					return string.Format( formatH_g, timers[ 1 ] );
				} else {
					return string.Format( formatHM_g, timers[ 1 ], timers[ 2 ] );
				}

			} else if( 0 < timers[ 2 ] || minDigit == Digit.Minute ) {
				if( minDigit == Digit.Minute || ( fix && timers[ 3 ] == 0 ) || one ) {
					return string.Format( dayCounterM_g, timers[ 2 ] );
				} else {
					return string.Format( dayCounterMS_g, timers[ 2 ], timers[ 3 ] );
				}
			} else { // 1秒の指定----------------
				// Only seconds are left here.
				return string.Format( dayCounterS_g, timers[ 3 ] );
			}
		}
	}
}
