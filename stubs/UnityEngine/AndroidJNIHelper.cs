// Stand-in for Unity's UnityEngine.AndroidJNIHelper: Java array conversion; no Java runtime is here: a raw pointer from
// AndroidJavaObject.GetRawObject gives back the array the device (AndroidDevice.NewArray) made the object of.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public sealed partial class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
        {
            var obj = (AndroidJavaObject)GCHandle.FromIntPtr(array).Target;
            if (!(obj.m_Array is ArrayType)) throw new AndroidJavaException("java.lang.ClassCastException: " + obj.m_ClassName);
            return (ArrayType)(object)obj.m_Array;
        }
    }
}
