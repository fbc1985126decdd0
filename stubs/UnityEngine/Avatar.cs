// Stand-in for Unity's UnityEngine.Avatar: a humanoid rig description, kept.
using System;

namespace UnityEngine
{
    public partial class Avatar : Object
    {
        public bool isValid { get { return true; } }
    }
}
