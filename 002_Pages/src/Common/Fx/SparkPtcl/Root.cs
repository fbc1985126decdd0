/*
 * Spark particle effect that pools MESH_CNT child objects, each with its own mesh and MeshBuilder
 * holding PARTICLE_CNT_1MESH sparks. Root.shot walks a single counter over all 640 slots and sends
 * each spark to the pack that owns that slot. Each pack turns itself on when it gets a spark,
 * keeps the longest lifespan it has been given, and flags a rebuild. LateUpdate ticks every pack,
 * which rebuilds its mesh at most once per frame and hides itself when its lifespan runs out.
 * Awake creates the packs first and then one material in play mode, and all packs share it;
 * OnDestroy destroys that material and every mesh.
 */
using System.Linq;
using PMath;
using UnityEngine;
using UniRx;

namespace Common.Fx.SparkPtcl {
  [AddComponentMenu("Common/Fx/SparkPtcl/Root")]
  sealed public class Root : MonoBehaviourEx {
    [HideInInspector]
    [SerializeField]
    Shader shader_;

    [SerializeField]
    Texture2D alphaTex_;
    [SerializeField]
    Texture2D gradTex_;

    [SerializeField]
    int colorTypeCnt= 10;

    // とりあえず定数
    const int PARTICLE_CNT_1MESH = 128;
    const int MESH_CNT = 5;

    /// <summary>
    /// One child GameObject with a DontSave mesh, its renderer and a MeshBuilder, parented under
    /// Root without keeping world position.
    /// </summary>
    class MeshPack {
      public bool IsActive {get; private set;}= true;

      public readonly GameObject gameObject;
      public readonly Mesh mesh;
      public readonly MeshFilter meshFilter;
      public readonly MeshRenderer renderer;
      public readonly MeshBuilder meshBldr;

      public MeshPack(Transform parent) {
        gameObject= new GameObject();
        gameObject.transform.SetParent(parent, false);

        mesh= new Mesh();
        mesh.hideFlags= HideFlags.DontSave;

        meshFilter= gameObject.AddComponent<MeshFilter>();
        meshFilter.sharedMesh= mesh;
        renderer= gameObject.AddComponent<MeshRenderer>();

        meshBldr= new MeshBuilder();
      }

      /// <summary>
      /// IsActive starts true, so the setActive(false) here really disables the new object until
      /// its first shot.
      /// </summary>
      public void setup(Material mat) {
        meshBldr.setup(PARTICLE_CNT_1MESH
          , mat
          , mesh
          , renderer);

        setActive(false);
      }

      float _lifespan;
      bool _need2Build;

      public void update(float dt) {
        if (!IsActive) return;

        // Lifespan is checked before it is decreased, so a pack that reaches zero still draws one
        // more frame and is hidden on the next update.
        if (_lifespan <= 0f) {
          setActive(false);
          return;
        }

        _lifespan-= dt;

        // Several shots in one frame only set the flag, so the mesh is rebuilt once per update
        // rather than once per shot.
        if (_need2Build) {
          _need2Build= false;
          meshBldr.rebuild(mesh);
        }
      }

      public void setActive(bool active) {
        if (IsActive == active) return;

        gameObject.SetActive(active);
        IsActive= active;
      }

      public void shot(
            Vector3 pos
          , Vector3 v
          , float sparkWidth
          , float tailLenT
          , float gradPos
          , float gravity
          , float lifespan
              ) {
        setActive(true);

        // Max means a short-lived spark never cuts off the remaining time of longer sparks already
        // in this pack.
        _lifespan= Mathf.Max(lifespan, _lifespan);
        meshBldr.shot(
            pos
          , v
          , sparkWidth
          , tailLenT
          , gradPos
          , gravity
          , lifespan
              );

        _need2Build= true;
      }
    }

    MeshPack[] meshPacks_;

    int lastUseIdx_= -1;

    Material mat_;

    public void shot(
          Vector3 pos
        , Vector3 v
        , float sparkWidth
        , float tailLenT
        , int colorType
        , float gravity
        , float lifespan
            ) {
      // The counter starts at -1, so the first spark uses slot 0, and after slot 639 it wraps back
      // to 0, reusing the oldest slot.
      lastUseIdx_= ++lastUseIdx_ % (PARTICLE_CNT_1MESH * MESH_CNT);

      // Slot 130 divided by 128 goes to pack 1. The gradient position is the centre of a colour
      // band: colorType 3 with colorTypeCnt 10 gives (0.5+3)/10 = 0.35.
      meshPacks_[lastUseIdx_ / PARTICLE_CNT_1MESH]
        .shot(
            pos
          , v
          , sparkWidth
          , tailLenT
          , (0.5f+colorType) / colorTypeCnt
          , gravity
          , lifespan
              );
    }

    void Awake() {
      meshPacks_= new MeshPack[MESH_CNT];
      for (int i= 0; i < MESH_CNT; ++i) {
        meshPacks_[i]= new MeshPack(transform);
      }

      setup();
    }

    void LateUpdate() {
      // Lifespans count down by Timer.Statics.fixedDeltaT() on every LateUpdate, not by the
      // frame's real delta.
      var dt= Timer.Statics.fixedDeltaT();
      foreach (var m in meshPacks_) {
        m.update(dt);
      }
    }

    void OnDestroy() {
      DestroyImmediate(mat_);
      mat_= null;
      foreach (var m in meshPacks_) DestroyImmediate(m.mesh);
    }

    void setup() {
      // In edit mode no material is built and the packs are never set up.
      if (!Application.isPlaying) return;

      // Any earlier material is destroyed before a new one replaces it, so repeated setup does not
      // leak materials.
      DestroyImmediate(mat_);
      mat_= new Material(shader_);
      mat_.SetTexture("_AlphaTex", alphaTex_);
      mat_.SetTexture("_GradTex", gradTex_);

      foreach (var m in meshPacks_) {
        m.setup(mat_);
      }
    }
  }
}
