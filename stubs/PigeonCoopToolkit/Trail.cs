// Stand-in for PigeonCoopToolkit's Better Trails component (PigeonCoopToolkit.Effects.Trails.Trail): keeps its
// settings; no segments are made, as nothing is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class Trail : MonoBehaviour
    {
        public TrailData TrailData = new TrailData();

        public int NumSegments() { return 0; }

        public void restart() { }

        public void ClearSystem(bool emitState) { }
    }
}
