// Stand-in for Unity's UnityEngine.SystemInfo (more members): a device id that stays the same on this machine.
using System;

namespace UnityEngine
{
    public sealed partial class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return md5Hex(Environment.MachineName + "/" + Environment.UserName); } }

        static string md5Hex(string s)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant();
        }
    }
}
