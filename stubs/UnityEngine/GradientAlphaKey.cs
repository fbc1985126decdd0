// Stand-in for Unity's UnityEngine.GradientAlphaKey: an alpha key of a Gradient.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
