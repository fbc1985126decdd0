// Stand-in for Unity's UnityEngine.FlareLayer: a camera lens flare switch.
using System;

namespace UnityEngine
{
    public partial class FlareLayer : Behaviour
    {

    }
}
