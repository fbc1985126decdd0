// Stand-in for Unity's UnityEngine.MeshRenderer: a plain renderer of a mesh.
using System;

namespace UnityEngine
{
    public partial class MeshRenderer : Renderer
    {

    }
}
