// Stand-in for Unity's UnityEngine.UI.Graphic (part): the mesh-generation switch that graphics set in their constructor;
// this stand-in always builds through a VertexHelper, so the value is only kept.
namespace UnityEngine.UI
{
    public abstract partial class Graphic
    {
        protected bool useLegacyMeshGeneration { get; set; }
    }
}
