// Stand-in for Unity's UnityEngine.AndroidJavaObject: a Java object. No Java runtime is here: an object answers the fields
// and methods that the device (AndroidDevice) gave it; anything else throws AndroidJavaException as for a missing class.
// Its raw pointer (GetRawObject) is a handle to it until it is disposed, which AndroidJNIHelper turns back into the array
// the device gave it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        internal string m_ClassName;
        internal Dictionary<string, object> m_Fields = new Dictionary<string, object>();
        internal Dictionary<string, Func<object[], object>> m_Methods = new Dictionary<string, Func<object[], object>>();
        internal Array m_Array;
        GCHandle m_Raw;

        public AndroidJavaObject(string className, params object[] args) { throw Missing(className); }
        internal AndroidJavaObject() { }
        internal static AndroidJavaException Missing(string className) { return new AndroidJavaException("java.lang.ClassNotFoundException: " + className); }
        public void Dispose() { if (m_Raw.IsAllocated) m_Raw.Free(); }
        public IntPtr GetRawObject()
        {
            if (!m_Raw.IsAllocated) m_Raw = GCHandle.Alloc(this);
            return GCHandle.ToIntPtr(m_Raw);
        }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public T Get<T>(string fieldName) { return (T)Field(fieldName); }
        public T GetStatic<T>(string fieldName) { return (T)Field(fieldName); }

        object Invoke(string methodName, object[] args)
        {
            Func<object[], object> method;
            if (!m_Methods.TryGetValue(methodName, out method)) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_ClassName + "." + methodName);
            return method(args);
        }

        object Field(string fieldName)
        {
            object value;
            if (!m_Fields.TryGetValue(fieldName, out value)) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_ClassName + "." + fieldName);
            return value;
        }
    }
}
