// Stand-in for Unity's UnityEngine.Gradient: color and alpha keys, evaluated by blending (or stepping) between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial class Gradient
    {
        GradientColorKey[] m_Colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_Alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        /// <summary>
        /// The setter keeps the caller's array and sorts it in place, and the getter hands out that
        /// same array, so later edits to it change the gradient; Unity copies the keys both ways,
        /// and alphaKeys below works the same way.
        /// </summary>
        public GradientColorKey[] colorKeys { get { return m_Colors; } set { m_Colors = value; Array.Sort(m_Colors, (a, b) => a.time.CompareTo(b.time)); } }
        public GradientAlphaKey[] alphaKeys { get { return m_Alphas; } set { m_Alphas = value; Array.Sort(m_Alphas, (a, b) => a.time.CompareTo(b.time)); } }
        public GradientMode mode { get; set; }
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = m_Colors.Length;
            if (n > 0)
            {
                int i = 0;
                while (i < n && m_Colors[i].time < time) i++;
                if (i == 0) c = m_Colors[0].color;
                else if (i == n) c = m_Colors[n - 1].color;
                else if (mode == GradientMode.Fixed) c = m_Colors[i].color;
                else { var a = m_Colors[i - 1]; var b = m_Colors[i]; c = Color.Lerp(a.color, b.color, (time - a.time) / (b.time - a.time)); }
            }
            n = m_Alphas.Length;
            if (n > 0)
            {
                int i = 0;
                while (i < n && m_Alphas[i].time < time) i++;
                if (i == 0) c.a = m_Alphas[0].alpha;
                else if (i == n) c.a = m_Alphas[n - 1].alpha;
                else if (mode == GradientMode.Fixed) c.a = m_Alphas[i].alpha;
                else { var a = m_Alphas[i - 1]; var b = m_Alphas[i]; c.a = Mathf.Lerp(a.alpha, b.alpha, (time - a.time) / (b.time - a.time)); }
            }
            return c;
        }
    }
}
