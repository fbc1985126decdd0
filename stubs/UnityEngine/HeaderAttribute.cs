// Stand-in for Unity's UnityEngine.HeaderAttribute: inspector header, plain attribute.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public partial class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }
}
