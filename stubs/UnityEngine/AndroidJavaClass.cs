// Stand-in for Unity's UnityEngine.AndroidJavaClass: a Java class with its static fields and methods, as the device
// (AndroidDevice) has it; a class the device lacks makes the constructor throw AndroidJavaException.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            var cls = AndroidDevice.Find(className);
            if (cls == null) throw Missing(className);
            m_ClassName = className;
            m_Fields = cls.m_Fields;
            m_Methods = cls.m_Methods;
        }
    }
}
