// Stand-in for Unity's UnityEngine.SystemInfo: describes this machine as a device with no known GPU, with a device id
// that stays the same on this machine.
using System;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "Unknown"; } }
        /// <summary>
        /// Memory sizes are fixed at 4096 and 1024 here, where Unity reports the machine's real
        /// system and graphics memory.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "Unknown"; } }
        public static UnityEngine.Rendering.GraphicsDeviceType graphicsDeviceType { get { return UnityEngine.Rendering.GraphicsDeviceType.Null; } }

        public static string deviceUniqueIdentifier { get { return md5Hex(Environment.MachineName + "/" + Environment.UserName); } }

        static string md5Hex(string s)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant();
        }
    }
}
