// Stand-in for Unity's UnityEngine.CombineInstance: one mesh to combine.
using System;

namespace UnityEngine
{
    public partial struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }
}
