/*
 * Static, level-filtered logging that writes to Unity's Debug console. Calls to the public level
 * methods are compiled away unless DEBUG_BUILD is defined where they are called. Even then nothing
 * is written until Enable is called. Each remaining call goes to _Log, which drops levels below
 * the one set by SetLevel, then formats and prefixes the message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

namespace Care.Library {
	public class Logger {
		public const int VERBOSE = 0;
		public const int DEBUG = 1;
		public const int INFO = 2;
		public const int WARN = 3;
		public const int ERROR = 4;
		public const int FATAL = 5;

		/// <summary>
		/// Starts true, so logging stays off until Enable is called.
		/// </summary>
		private static bool _noLog = true;
		private static int _level = VERBOSE;
		private static List<string> _levels = new List<string> {
			"verbose",
			"debug",
			"info",
			"warn",
			"error",
			"fatal"
		};
		public Logger() {}

		public static void Disable() {
			_noLog = true;
		}
		public static void Enable() {
			_noLog = false;
		}
		/// <summary>
		/// Accepts only VERBOSE through FATAL (0 to 5); a level of WARN keeps WARN, ERROR and FATAL
		/// and drops the rest.
		/// </summary>
		public static void SetLevel(int level) { // the loglevel
			if(level < VERBOSE) {
				throw new Exception("InvalidLogLevel");
			}
			if(level > FATAL) {
				throw new Exception("InvalidLogLevel");
			}

			_level = level;
		}
		[Conditional("DEBUG_BUILD")]
		public static void Verbose(params object[] messages) {
			_Log(VERBOSE, messages);
		}
		[Conditional("DEBUG_BUILD")]
		public static void Debug(params object[] messages) {
			_Log(DEBUG, messages);
		}
		[Conditional("DEBUG_BUILD")]
		public static void Info(params object[] messages) {
			_Log(INFO, messages);
		}
		[Conditional("DEBUG_BUILD")]
		public static void Warn(params object[] messages) {
			_Log(WARN, messages);
		}
		[Conditional("DEBUG_BUILD")]
		public static void Error(params object[] messages) {
			_Log(ERROR, messages);
		}
		[Conditional("DEBUG_BUILD")]
		public static void Fatal(params object[] messages) {
			_Log(FATAL, messages);
		}

		/// <summary>
		/// The first message must be a string used as the format pattern, and the rest are turned
		/// to strings to fill {0}, {1} and so on. Example: Info("hp={0}/{1}", 3, 10) writes
		/// "&lt;info&gt; hp=3/10" after the time stamp. A non-string first argument, an empty array
		/// or a bad pattern throws inside the try, and the message is dropped silently.
		/// </summary>
		private static void _Log(int level, params object[] messages) {
			if ((!_noLog) && (level >= _level)) {
				try {
					string message = (string)messages[0];
					int i = messages.Length;
					if (i>1) {
						object[] vars = new object[i-1];
						for (int n = 1; n < i; n ++) {
							vars[n-1] = messages[n].ToString();
						}
						message = string.Format(message, vars);
					}
					// _levels is indexed by the level constants, so its order must match them.
					string levelString = _levels[level];
					string WriteMessage = string.Format("[{0:HH:mm:ss.fff}]<{1}> {2}", DateTime.Now, levelString, message);
					// WARN goes to LogWarning, ERROR and FATAL go to LogError, and the rest go to
					// Log.
					switch (level) {
						case VERBOSE: UnityEngine.Debug.Log(WriteMessage); break;
						case DEBUG: UnityEngine.Debug.Log(WriteMessage); break;
						case INFO: UnityEngine.Debug.Log(WriteMessage); break;
						case WARN: UnityEngine.Debug.LogWarning(WriteMessage); break;
						case ERROR: UnityEngine.Debug.LogError(WriteMessage); break;
						case FATAL: UnityEngine.Debug.LogError(WriteMessage); break;
						default: UnityEngine.Debug.Log(WriteMessage); break;
					}
				} catch (Exception) { }
			}
		}

	}
}
