// Stand-in for Unity's UnityEngine.PropertyAttribute: base of inspector drawing attributes, plain attribute.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public partial class PropertyAttribute : Attribute
    {
    }
}
