// Part of the Unity stand-in (no Unity type): the Android device behind AndroidJavaClass and AndroidJavaObject. A host or
// a test gives the device its Java classes and objects with the fields and methods they answer; none by default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        static readonly Dictionary<string, AndroidJavaObject> s_Classes = new Dictionary<string, AndroidJavaObject>();

        // The static side of a Java class; what is set on it, AndroidJavaClass(className) answers.
        public static AndroidJavaObject AddClass(string className)
        {
            lock (s_Classes)
            {
                AndroidJavaObject cls;
                if (!s_Classes.TryGetValue(className, out cls)) s_Classes[className] = cls = NewObject(className);
                return cls;
            }
        }

        // A Java object of the device, for fields and method results.
        public static AndroidJavaObject NewObject(string className) { return new AndroidJavaObject { m_ClassName = className }; }

        // A Java array of the device (an int[] for an int[] given), for method results read through AndroidJNIHelper.
        public static AndroidJavaObject NewArray(Array items) { return new AndroidJavaObject { m_ClassName = items.GetType().Name, m_Array = items }; }

        public static AndroidJavaObject SetField(this AndroidJavaObject obj, string fieldName, object value)
        {
            obj.m_Fields[fieldName] = value;
            return obj;
        }

        public static AndroidJavaObject SetMethod(this AndroidJavaObject obj, string methodName, Func<object[], object> answer)
        {
            obj.m_Methods[methodName] = answer;
            return obj;
        }

        internal static AndroidJavaObject Find(string className)
        {
            lock (s_Classes)
            {
                AndroidJavaObject cls;
                return s_Classes.TryGetValue(className, out cls) ? cls : null;
            }
        }

        public static void Clear() { lock (s_Classes) s_Classes.Clear(); }
    }
}
