// Stand-in for Unity's UnityEngine.SpaceAttribute: inspector spacing, plain attribute.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public partial class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }
}
