// Stand-in for Unity's UnityEngine.AndroidJavaException: what the Java bridge throws; here every Java class is missing, as on a device without the plugin.
using System;

namespace UnityEngine
{
    public sealed partial class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}
