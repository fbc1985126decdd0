/*
 * Replaces the global Debug name with a wrapper that forwards to UnityEngine.Debug behind a
 * switchable flag, and adds a scaled immediate-mode GUI helper, an error reporter and an on-screen
 * window for error-level log messages. Every Debug wrapper method carries the same Conditional
 * attribute, so a call to it is compiled in only where that symbol is defined. DefaultGUI fixes a
 * virtual 720x480 canvas on first use and, when called during OnGUI, scales GUI drawing to the
 * real screen. LogWindow subscribes to Unity's log event in Start, keeps a bounded queue of lines
 * and redraws them in a draggable window on each OnGUI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using StackTrace = System.Diagnostics.StackTrace;


/// <summary>
/// Debug.Log系統のラッパー関連
/// </summary>
public static class Debug
{
    /// <summary>
    /// ログ出力の有無
    /// </summary>
    private static bool isEnableDebug_g;


    /// <summary>
    /// Seeds the flag from Unity's own debug-build state; after that, the isDebugBuild setter can
    /// turn forwarding on or off at run time.
    /// </summary>
    static Debug()
    {
        isEnableDebug_g = UnityEngine.Debug.isDebugBuild;
    }


    /// <summary>
    /// Unity の Debug クラスで定義されている変数
    /// </summary>
    public static bool isDebugBuild {
        get {
            return isEnableDebug_g;
        }
        // Setting this affects every wrapper below and DebugLogOverwrap, since both read the same
        // static field.
        set {
            isEnableDebug_g = value;
        }
    }


    /// <summary>
    /// The compiler drops each call to a method marked this way unless __NEVER_DEFINED__ is defined
    /// where the call is made, so the isDebugBuild check only runs in code compiled with that
    /// symbol.
    /// </summary>
    [Conditional("__NEVER_DEFINED__")]
    public static void Break ()
    {
        if (isDebugBuild) {
            UnityEngine.Debug.Break ();
        }
    }


    /// <summary>
    /// Forwarding needs both conditions: the call was compiled in and isDebugBuild is true at the
    /// moment of the call.
    /// </summary>
    [Conditional("__NEVER_DEFINED__")]
    public static void Log (object message)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.Log (message);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void Log (object message, UnityEngine.Object context)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.Log (message, context);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogError (object message)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogError (message);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogError (object message, UnityEngine.Object context)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogError (message, context);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogWarning (object message)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogWarning (message);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogWarning (object message, UnityEngine.Object context)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogWarning (message, context);
        }
    }


    /// <summary>
    /// The Exception overloads of LogWarning forward to LogException, so they appear at exception
    /// level, not warning level.
    /// </summary>
    [Conditional("__NEVER_DEFINED__")]
    public static void LogWarning (Exception message)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogException (message);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogWarning (Exception message, UnityEngine.Object context)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogException (message, context);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogException (Exception e)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogException (e);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogException (Exception e, UnityEngine.Object o)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogException (e, o);
        }
    }


    /// <summary>
    /// Format overloads pass format and args straight to Unity, which formats them like
    /// string.Format, so a malformed format string fails inside that call.
    /// </summary>
    [Conditional("__NEVER_DEFINED__")]
    public static void LogErrorFormat (string format, params object[] args)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogErrorFormat (format, args);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogErrorFormat (UnityEngine.Object context, string format, params object[] args)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogErrorFormat (context, format, args);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogFormat (string format, params object[] args)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogFormat (format, args);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogFormat (UnityEngine.Object context, string format, params object[] args)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogFormat (context, format, args);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogWarningFormat (string format, params object[] args)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogWarningFormat (format, args);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogWarningFormat (UnityEngine.Object context, string format, params object[] args)
    {
        if (isDebugBuild) {
            UnityEngine.Debug.LogWarningFormat (context, format, args);
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogAssertion (object message)
    {
        if (isDebugBuild) {
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void LogAssertion (object message, UnityEngine.Object context)
    {
        if (isDebugBuild) {
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void Assert (bool condition)
    {
        if (isDebugBuild) {
        }
    }

    [Conditional("__NEVER_DEFINED__")]
    public static void Assert (bool condition, UnityEngine.Object context)
    {
        if (isDebugBuild) {
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void Assert (bool condition, object message)
    {
        if (isDebugBuild) {
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void Assert (bool condition, object message, UnityEngine.Object context)
    {
        if (isDebugBuild) {
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void AssertFormat (bool condition, string format, params object[] args)
    {
        if (isDebugBuild) {
        }
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void AssertFormat (bool condition, UnityEngine.Object context, string format, params object[] args)
    {
        if (isDebugBuild) {
        }
    }


    /// <summary>
    /// The DrawLine overloads do not check isDebugBuild and forward whenever the call is compiled
    /// in.
    /// </summary>
    [Conditional("__NEVER_DEFINED__")]
    public static void DrawLine (Vector3 start, Vector3 end)
    {
        UnityEngine.Debug.DrawLine (start, end);
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void DrawLine (Vector3 start, Vector3 end, Color color)
    {
        UnityEngine.Debug.DrawLine (start, end, color);
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration)
    {
        UnityEngine.Debug.DrawLine (start, end, color, duration);
    }


    [Conditional("__NEVER_DEFINED__")]
    public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {
        UnityEngine.Debug.DrawLine (start, end, color, duration, depthTest);
    }
}

/// <summary>
/// Exposes the same static flag as Debug.isDebugBuild under a second class name, so setting either
/// changes both.
/// </summary>
public static class DebugLogOverwrap
{
    public static bool isDebugBuild {
        get { return Debug.isDebugBuild; }
        set { Debug.isDebugBuild = value; }
    }

    public static void clearConsole()
    {

    }
}


namespace Diagnostics
{
    /// <summary>
    /// デフォルト GUI 関連の制御
    /// </summary>
    public static class DefaultGUI
    {
        /// <summary>
        /// 幅
        /// </summary>
        public const int WIDTH = 720;


        /// <summary>
        /// 高さ
        /// </summary>
        public const int HEIGHT = 480;


        /// <summary>
        /// 高さ
        /// </summary>
        public const int BUTTON_HEIGHT = 40;


        /// <summary>
        /// Virtual canvas size in GUI units, chosen once when the class is first used.
        /// </summary>
        private static Vector2 virtualScreenSize_g;


        static DefaultGUI ()
        {
            virtualScreenSize_g = Vector2.one;

            // Orientation is read only here: a square or portrait screen gets 480x720, a landscape
            // one 720x480, and later rotations do not swap it.
            if (Screen.width <= Screen.height) {
                virtualScreenSize_g = new Vector2 (HEIGHT, WIDTH);
            } else {
                virtualScreenSize_g = new Vector2 (WIDTH, HEIGHT);
            }
        }


        /// <summary>
        /// Call from inside OnGUI before drawing, because it writes GUI.matrix and GUI.skin; the
        /// returned virtual size lets callers lay out in virtual units.
        /// </summary>
        public static Vector2 noticeUpdateVariableScreenByOnGUI ()
        {
            // init
            GUI.matrix = Matrix4x4.identity;

            // change matrix
            Vector2 ratio = new Vector2 (Screen.width / (float)virtualScreenSize_g.x, Screen.height / (float)virtualScreenSize_g.y);
            // Scales about the top-left corner by real size over virtual size per axis, e.g. a
            // 1440x960 screen gives (2, 2), while a 1080x1920 portrait screen gives (2.25, about
            // 2.67), so the aspect can stretch.
            GUIUtility.ScaleAroundPivot (ratio, Vector2.zero);

            // define size for initialize
            int verticalThumbWidth = 12;
            int horizontalThumbSliderWidth = 32;

            // Overrides the 12 assigned above, so vertical scrollbars end up BUTTON_HEIGHT (40
            // virtual units) wide.
            verticalThumbWidth = BUTTON_HEIGHT;

            // save size to GUISkin
            if (GUI.skin.verticalScrollbar.fixedWidth != verticalThumbWidth) {
                // Writes only when the skin value differs, so calling this every frame leaves an
                // already adjusted skin alone.
                GUI.skin.verticalScrollbar.fixedWidth = verticalThumbWidth;
                GUI.skin.verticalScrollbarThumb.fixedWidth = verticalThumbWidth;
            }

            if (GUI.skin.horizontalSliderThumb.fixedWidth != horizontalThumbSliderWidth) {
                GUI.skin.horizontalSliderThumb.fixedWidth = horizontalThumbSliderWidth;
            }

            return virtualScreenSize_g;
        }
    }


    /// <summary>
    /// エラー処理
    /// </summary>
    public static class Error
    {
        /// <summary>
        /// エラーを報告する
        /// </summary>
        public static void stop (string msg = "", UnityEngine.Object context = null)
        {
            // Reports msg and the current stack trace through logErrorMsgAndStackTrace; it neither
            // throws nor halts.
            logErrorMsgAndStackTrace (msg, context, true);
        }


        /// <summary>
        /// 警告のみ
        /// </summary>
        public static void warn (string msg = "", UnityEngine.Object context = null)
        {
            // Passes false, so logErrorMsgAndStackTrace sends nothing for warnings.
            logErrorMsgAndStackTrace (msg, context, false);
        }


        /// <summary>
        /// アサート
        /// </summary>
        [Conditional("EDITOR_OR_STANDALONE")]
        public static void assert (bool flag = false, string msg = null, UnityEngine.Object context = null)
        {
            // Calls exist only in builds that define EDITOR_OR_STANDALONE; there a false flag
            // reports first and then throws SystemException, which unwinds the caller.
            if (!flag) {
                logErrorMsgAndStackTrace (msg, context, true);
                throw new System.SystemException ();
            }
        }


        [Conditional("DEBUG_BUILD")]
        private static void log (string msg)
        {
            string traceInfo = Environment.StackTrace;

            string tempMsg = "Error occurred: " + (!string.IsNullOrEmpty (msg) ? msg + "\n" : "\n") + traceInfo;
        }


        /// <summary>
        /// メッセージとスタックトレースを出力する
        /// </summary>
        private static void logErrorMsgAndStackTrace (string msg, UnityEngine.Object context, bool isReportException = true)
        {
            // Only reporting mode sends anything: msg plus Environment.StackTrace captured here,
            // so the trace includes this helper's own frames.
            if (isReportException) {
                CrashlyticsReporter.ReportException(msg, Environment.StackTrace);
            }
        }
    }


    /// <summary>
    /// ログウィンドウ
    /// </summary>
    public class LogWindow : MonoBehaviour
    {
        /// <summary>
        /// ウィンドウ最終位置
        /// </summary>
        private static Vector2 lastPosition_g = new Vector2(16f, 16f);


        /// <summary>
        /// 表示フラグ
        /// </summary>
        public bool showWindow;

        /// <summary>
        /// ウィンドウ位置
        /// </summary>
        public Rect windowRect = new Rect(16f, 16f, 400f, 400f);

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public float fontSize = 10f;

        /// <summary>
        /// スクロールバーの位置
        /// </summary>
        public Vector2 scrollPosition = Vector2.zero;

        /// <summary>
        /// スキン
        /// </summary>
        public GUISkin skin = null;

        public readonly string titleName = "Log";
        public readonly string skinName = "scrollview";

        /// <summary>
        /// ログリングキュー.
        /// </summary>
        private Queue<string> messageQueue_ = new Queue<string>();


        /// <summary>
        /// ローテーションを開始する行数
        /// </summary>
        private int logRotateSize_ = 16;


        /// <summary>
        /// ログ文字列
        /// </summary>
        private string logMessage_ = string.Empty;


        /// <summary>
        /// Restores the position shared through the static lastPosition_g, so a new window opens
        /// where the previous one was last dragged; width and height keep their serialized values.
        /// </summary>
        private void Awake ()
        {
            // 前回の位置を復元する
            windowRect.x = lastPosition_g.x;
            windowRect.y = lastPosition_g.y;
        }


        private void Start ()
        {
            // Unsubscribed in OnDestroy.
            Application.logMessageReceived += handleLog;

            // Number of lines that fit the window height, 400 / 10 = 40 with the defaults; before
            // Start runs, print rotates at the field default of 16.
            logRotateSize_ = (int)(windowRect.height / fontSize);
        }


        private void OnDestroy ()
        {
            // Removing the handler stops the static event from holding and calling this component
            // after it is destroyed.
            Application.logMessageReceived -= handleLog;
        }


        private void handleLog (string logString, string stackTrace, LogType type)
        {
            // Only Error, Assert and Exception entries reach the window; plain logs and warnings
            // are dropped.
            if (type == LogType.Log || type == LogType.Warning) return;

            // Message and stack trace become separate queue entries, so one error can take two
            // slots of the rotation.
            if (logString != string.Empty) print (logString);
            if (stackTrace != string.Empty) print (stackTrace);
        }


        private void OnGUI ()
        {
            // Drawing stops while hidden, but handleLog keeps filling the queue.
            if (!showWindow) return;

            GUI.skin = skin;

            // GUI.Window returns the rect after any drag; storing it back, and into
            // lastPosition_g, is what makes a drag persist across frames and instances.
            this.windowRect = GUI.Window (0, windowRect, onDraw, titleName);

            lastPosition_g.x = windowRect.x;
            lastPosition_g.y = windowRect.y;
        }


        /// <summary>
        /// ログを出力する
        /// </summary>
        public void print (string msg)
        {
            // Drops one old line when more than logRotateSize_ are held and then adds the new one,
            // so the queue peaks at logRotateSize_ + 1 lines (41 with the defaults).
            if (this.messageQueue_.Count > logRotateSize_) {
                this.messageQueue_.Dequeue ();
            }

            this.messageQueue_.Enqueue (msg);
            // The whole text is rebuilt from the queue on each call, with each entry followed by
            // CRLF.
            this.logMessage_ = string.Empty;

            foreach (string message in this.messageQueue_) {
                this.logMessage_ += message + "\r\n";
            }

            // Auto-scrolls once there are more lines than fit: the scroll target is the measured
            // text height minus the view height plus one line of slack, which needs skin set and
            // containing the scrollview style.
            if (this.messageQueue_.Count > windowRect.height / fontSize) {
                GUIContent content = new GUIContent (this.logMessage_);
                GUIStyle style = skin.GetStyle (skinName);
                scrollPosition.y = style.CalcHeight (content, windowRect.height) - windowRect.height + fontSize;
            }
        }


        private void onDraw (int id)
        {
            GUI.skin = skin;
            // MaxHeight caps the scroll view at the window height, so longer text scrolls instead
            // of growing the window.
            this.scrollPosition = GUILayout.BeginScrollView (this.scrollPosition, new GUILayoutOption[2] { GUILayout.MaxHeight (windowRect.height), GUILayout.ExpandHeight (false) });
            GUILayout.TextField (this.logMessage_, new GUILayoutOption[1] { GUILayout.ExpandHeight (true) });
            GUILayout.EndScrollView ();
            // Called last, so the whole window acts as a drag handle while controls drawn before
            // it still get their input first.
            GUI.DragWindow ();
        }
    }
}
