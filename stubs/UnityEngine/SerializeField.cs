// Stand-in for Unity's UnityEngine.SerializeField: marks a field the editor serializes (plain attribute; Instantiate copies such fields).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public partial class SerializeField : Attribute
    {

    }
}
