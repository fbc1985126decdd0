// Stand-in for Unity's UnityEngine.GL: immediate-mode drawing; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed partial class GL
    {
        public const int QUADS = 7;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void InvalidateState() { }
        /// <summary>
        /// Nothing is called here, while Unity passes eventID to the native callback on the render
        /// thread.
        /// </summary>
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
    }
}
