// Stand-in for Unity's UnityEngine.AndroidJavaObject: a Java object; no Java runtime is here, so creating or calling one throws AndroidJavaException as for a missing class.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw Missing(className); }
        internal AndroidJavaObject() { }
        internal static AndroidJavaException Missing(string className) { return new AndroidJavaException("java.lang.ClassNotFoundException: " + className); }
        public void Dispose() { }
        public IntPtr GetRawObject() { throw Missing("object"); }
        public void Call(string methodName, params object[] args) { throw Missing(methodName); }
        public T Call<T>(string methodName, params object[] args) { throw Missing(methodName); }
        public void CallStatic(string methodName, params object[] args) { throw Missing(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw Missing(methodName); }
        public T Get<T>(string fieldName) { throw Missing(fieldName); }
        public T GetStatic<T>(string fieldName) { throw Missing(fieldName); }
    }
}
