// Stand-in for Unity's UnityEngine.AndroidJavaClass: a Java class; none can be found here, so the constructor throws AndroidJavaException.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw Missing(className); }
    }
}
