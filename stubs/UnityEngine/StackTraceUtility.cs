// Stand-in for Unity's UnityEngine.StackTraceUtility: the current managed stack as text.
using System;

namespace UnityEngine
{
    public partial class StackTraceUtility
    {
        public static string ExtractStackTrace() { return Environment.StackTrace; }
    }
}
