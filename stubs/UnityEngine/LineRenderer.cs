// Stand-in for Unity's UnityEngine.LineRenderer: keeps its points and widths.
using System;

namespace UnityEngine
{
    public partial class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, value); } }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        /// <summary>
        /// Replaces the points and so changes positionCount; Unity keeps the count and copies only
        /// that many.
        /// </summary>
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
    }
}
