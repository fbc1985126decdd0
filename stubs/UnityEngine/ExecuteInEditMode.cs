// Stand-in for Unity's UnityEngine.ExecuteInEditMode: editor hint, plain attribute.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public partial class ExecuteInEditMode : Attribute
    {

    }
}
