using UnityEngine;

namespace Common.Fx.VColony {
  /// <summary>
  /// The colony sphere of a medium: its mesh is built by MeshBuilder, flattened along z to the
  /// z scale set on it.
  /// </summary>
  [AddComponentMenu("Common/Fx/VColony/Root")]
  sealed public class Root : MonoBehaviourEx {
    [SerializeField]
    int div_= 3;
    [SerializeField]
    Material mat_;

    Mesh mesh_;
    MeshRenderer renderer_;

    /// <summary>1 keeps the sphere round; 0.04 flattens it to 4% of its depth.</summary>
    public void setZScale(float scale) {
      if (null == mesh_) {
        mesh_= new Mesh();
        mesh_.hideFlags= HideFlags.DontSave;
        gameObject.AddComponent<MeshFilter>().sharedMesh= mesh_;
        renderer_= gameObject.AddComponent<MeshRenderer>();
      }
      new MeshBuilder().setup(div_, 1f - scale, mat_, mesh_, renderer_);
    }

    void OnDestroy() {
      if (null != mesh_) DestroyImmediate(mesh_);
    }
  }
}
