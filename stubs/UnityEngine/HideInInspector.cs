// Stand-in for Unity's UnityEngine.HideInInspector: editor hint, plain attribute.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public partial class HideInInspector : Attribute
    {

    }
}
