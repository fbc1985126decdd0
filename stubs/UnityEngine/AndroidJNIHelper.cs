// Stand-in for Unity's UnityEngine.AndroidJNIHelper: Java array conversion; no Java runtime is here.
using System;

namespace UnityEngine
{
    public sealed partial class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) { throw AndroidJavaObject.Missing("array"); }
    }
}
