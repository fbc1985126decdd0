// Stand-in for Unity's UnityEngine.Application: paths are folders on this machine, Quit ends the frame loop.
using System;
using System.IO;

namespace UnityEngine
{
    public partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool genuine { get { return false; } }   // not installed from a store
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Each path property points under UNITY_DATA_DIR, or under the temp folder when that is
        /// unset, and creates the folder on every read, instead of giving Unity's platform paths.
        /// </summary>
        internal static string Folder(string sub)
        {
            var root = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
            if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "unity-data");
            var dir = Path.Combine(root, sub);
            Directory.CreateDirectory(dir);
            return dir;
        }
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        public static string dataPath { get { return Folder("data"); } }
        public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }

        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        // Calls OnApplicationQuit on the scripts and ends EngineLoop.RunUntil.
        public static void Quit()
        {
            if (EngineLoop.s_QuitRequested) return;
            EngineLoop.s_QuitRequested = true;
            EngineLoop.SendToAll("OnApplicationQuit", null);
        }
    }
}
