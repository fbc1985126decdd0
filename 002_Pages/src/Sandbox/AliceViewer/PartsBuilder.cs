/*
 * Loads avatar parts for a viewer under one "parts" root object: either a blend part with the
 * attachments the parts table lists for it, or a single attachment on its own. setup must run
 * first, because it creates the root and a body template from emptySkelton_. load picks
 * loadBlendParts when the table holds the id and loadAttachParts otherwise. Both loaders call
 * release first, build part wrappers and register visibility toggles in activeProcessMap_, which
 * setActiveParts runs and PartsKeys lists. nodeMap_ is filled only during a blend load and is read
 * by the "left" and "right" toggles.
 */
namespace Sandbox.AliceViewer
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using UnityEngine;

  using UniRx;

  using CoreDraft.UnityEngineExt;
  using Common.Avatar.AvatarAssetsCache;

  public class PartsBuilder : MonoBehaviourEx {

    /// <summary>
    /// Skeleton object handed to the body template that setup builds; every blend load copies that
    /// template.
    /// </summary>
    [SerializeField] private GameObject emptySkelton_;

    /// <summary>
    /// Keyed by part Id; Dictionary.Add throws on a repeated key, so release must clear these maps
    /// before the next load adds to them.
    /// </summary>
    private Dictionary<string, BlendingParts> blendParts_ = new Dictionary<string, BlendingParts>();
    private Dictionary<string, AttachmentParts> attachParts_ = new Dictionary<string, AttachmentParts>();
    /// <summary>
    /// Attachments are split between this list and vernierParts_, which the "option" and "vernier"
    /// toggles walk respectively.
    /// </summary>
    private List<AttachmentParts> optParts_ = new List<AttachmentParts>();
    private List<AttachmentParts> vernierParts_ = new List<AttachmentParts>();
    private List<AttachmentParts> weaponParts_ = new List<AttachmentParts>();
    /// <summary>
    /// Passed to RelocatedSkinMeshBinder.deoptimize during a blend load, pairing each humanoid bone
    /// name with a node name in the skeleton.
    /// </summary>
    private static readonly Dictionary<string, string> boneNames_ = new Dictionary<string, string>() {
      // ボーン属性/ボーン名
      {"Neck"                    , "Body_4_neck"},
      {"Head"                    , "Body_5_head"},
      {"LeftEye"                 , "Hair_side_L_1_hom"},
      {"RightEye"                , "Hair_side_R_1_hom"},
      {"Hips"                    , "Body_1_hip"},
      {"Spine"                   , "Body_2_waist"},
      {"Chest"                   , "Body_3_bust"},
      {"LeftShoulder"            , "Arm_L_1_shoulder"},
      {"LeftUpperArm"            , "Arm_L_2_arm"},
      {"LeftLowerArm"            , "Arm_L_3_forearm"},
      {"LeftHand"                , "Arm_L_4_hand"},
      {"RightShoulder"           , "Arm_R_1_shoulder"},
      {"RightUpperArm"           , "Arm_R_2_arm"},
      {"RightLowerArm"           , "Arm_R_3_forearm"},
      {"RightHand"               , "Arm_R_4_hand"},
      {"LeftUpperLeg"            , "Leg_L_1_thigh"},
      {"LeftLowerLeg"            , "Leg_L_2_shin"},
      {"LeftFoot"                , "Leg_L_3_foot"},
      {"RightUpperLeg"           , "Leg_R_1_thigh"},
      {"RightLowerLeg"           , "Leg_R_2_shin"},
      {"RightFoot"               , "Leg_R_3_foot"},
      {"Left Thumb Proximal"     , "Finger_L_A1"},
      {"Left Thumb Intermediate" , "Finger_L_A2_hom"},
      {"Left Thumb Distal"       , "Finger_L_A3_hom"},
      {"Left Index Proximal"     , "Finger_L_B1"},
      {"Left Index Intermediate" , "Finger_L_B2"},
      {"Left Index Distal"       , "Finger_L_B3_hom"},
      {"Left Middle Proximal"    , "Finger_L_C1_hom"},
      {"Left Middle Intermediate", "Finger_L_C2_hom"},
      {"Left Middle Distal"      , "Finger_L_C3_hom"},
      {"Left Ring Proximal"      , "Finger_L_D1"},
      {"Left Ring Intermediate"  , "Finger_L_D2"},
      {"Left Ring Distal"        , "Finger_L_D3_hom"},
      {"Left Little Proximal"    , "Finger_L_E1_hom"},
      {"Left Little Intermediate", "Finger_L_E2_hom"},
      {"Left Little Distal"      , "Finger_L_E3_hom"},
      {"Right Thumb Proximal"    , "Finger_R_A1"},
      {"Right Thumb Intermediate", "Finger_R_A2_hom"},
      {"Right Thumb Distal"      , "Finger_R_A3_hom"},
      {"Right Index Proximal"    , "Finger_R_B1"},
      {"Right Index Intermediate", "Finger_R_B2"},
      {"Right Index Distal"      , "Finger_R_B3_hom"},
      {"Right Middle Proximal"   , "Finger_R_C1_hom"},
      {"Right Middle Intermediate","Finger_R_C2_hom"},
      {"Right Middle Distal"     , "Finger_R_C3_hom"},
      {"Right Ring Proximal"     , "Finger_R_D1"},
      {"Right Ring Intermediate" , "Finger_R_D2"},
      {"Right Ring Distal"       , "Finger_R_D3_hom"},
      {"Right Little Proximal"   , "Finger_R_E1_hom"},
      {"Right Little Intermediate","Finger_R_E2_hom"},
      {"Right Little Distal"     , "Finger_R_E3_hom"},
    };

    /// <summary>
    /// Every transform in the body hierarchy by name, with the body root stored as "chr_root"; it
    /// is replaced on each blend load that has a part and is not touched by release.
    /// </summary>
    private Dictionary<string, Transform> nodeMap_ = new Dictionary<string, Transform>();
    /// <summary>
    /// Toggle actions by key; setActiveParts looks them up and PartsKeys exposes the keys.
    /// </summary>
    private Dictionary<string, Action<bool>> activeProcessMap_ = new Dictionary<string, Action<bool>>();
    private GameObject root_ = null;
    private BlendingParts bodyPartsPrefab_ = null;

    /// <summary>
    /// Must be called before load, since load and both loaders use root_ and bodyPartsPrefab_
    /// without null checks; passing false to SetParent keeps the root's local pose.
    /// </summary>
    public void setup()
    {
      root_ = new GameObject("parts");
      root_.transform.SetParent(transform, false);
      bodyPartsPrefab_ = new BlendingParts(
              BlendingParts.CategoryName.Body, "DummyBody", emptySkelton_, "DummyBody", 1, "DummyBody", 3, true
          );
    }

    public IEnumerable<string> PartsKeys {
      get {
        // Lazy projection, so the keys are read from the map when the caller enumerates, not when
        // the property is read.
        return activeProcessMap_.Select(i => i.Key);
      }
    }

    /// <summary>
    /// A non-null parent moves the shared root there and keeps its local transform, so parts loaded
    /// earlier move along with it.
    /// </summary>
    public IObservable<GameObject> load(string partsId, Transform parent = null)
    {
      if (parent != null) {
        root_.transform.SetParent(parent, false);
      }

      var manager = AvatarpartsTableAccessor.Instance;
      return (manager.containsKey(partsId)) ? loadBlendParts(partsId) : loadAttachParts(partsId);
    }

    /// <summary>
    /// Disposes the part wrappers before clearing their maps, then empties the lists and the toggle
    /// map so later Add calls don't collide with old keys.
    /// </summary>
    public void release()
    {
      // prefabとかの解放

      foreach(var can in this.blendParts_) {
        can.Value.Dispose();
      }
      this.blendParts_.Clear();

      foreach(var can in this.attachParts_) {
        can.Value.Dispose();
      }
      this.attachParts_.Clear();

      optParts_.Clear();
      vernierParts_.Clear();
      weaponParts_.Clear();
      activeProcessMap_.Clear();
    }

    /// <summary>
    /// 付属パーツに対するアニメ指定
    /// </summary>
    /// <param name="animState"></param>
    public void playAnimAttach(string animState)
    {
      // Only attachments get the state; blend parts are left as they are.
      foreach(var parts in this.attachParts_) {
        parts.Value.playAnim(animState, 0, 0f);
      }
    }

    /// <summary>
    /// activeProcessMap_にあるパーツごとの処理に対してactivate操作する
    /// </summary>
    /// <param name="key"></param>
    /// <param name="active"></param>
    public void setActiveParts(string key, bool active)
    {
      if (activeProcessMap_.ContainsKey(key)) {
        activeProcessMap_[key](active);
      }
    }

    /// <summary>
    /// True when any animator of any attachment has the state on the given layer; once flg is true,
    /// the || skips further HasState calls, but the loops still run to the end.
    /// </summary>
    public bool hasAnimState(int layerIndex, string state)
    {
      bool flg = false;
      var hash = Animator.StringToHash(state);
      foreach(var parts in this.attachParts_) {
        foreach(var src in parts.Value.getAnimes()) {
          flg = flg || src.HasState(layerIndex, hash);
        }
      }

      return flg;
    }

    /// <summary>
    /// release runs when this method is called, not when the returned observable is subscribed, so
    /// old parts go even if the load is never subscribed.
    /// </summary>
    IObservable<GameObject> loadBlendParts(string partsId)
    {
      release();

      string[] blendPartsIds = null;
      string[] attachPartsIds = null;

      var manager = AvatarpartsTableAccessor.Instance;
      if (manager.containsKey(partsId)) {
        blendPartsIds = new string[] { partsId };
        attachPartsIds = manager.getAttachID(partsId).ToArray();
      } else {
        blendPartsIds = new string[0];
        attachPartsIds = new string[] { partsId };
      }

      return Observable.Create<GameObject>(obs => {
        // Holds the inner attachment subscription so that disposing the outer composite also
        // cancels the attachment load.
        var loadOptParts = new SerialDisposable();

        var cache = AvatarAssetsCacheViewer.Instance;
        return new CompositeDisposable(
            loadOptParts,
            cache.loadAllParts(blendPartsIds).Subscribe(blendParts => { // allでいいんじゃねパーツ数そんな無いし
              // A fresh copy of the body template is made on each emission and parented to the
              // root before any blend part is applied.
              var body = new BlendingParts(this.bodyPartsPrefab_);
              body.Prefab.transform.SetParent(root_.transform, false);
              blendParts_.Add(body.Id, body);
              // With no blend part returned, only the bare body is kept and nodeMap_ and the
              // center offset are left unchanged.
              if (blendParts != null && 0 < blendParts.Length) {
                var setParts = blendParts[0];
                var act = new BlendingParts(setParts);
                act.Prefab.transform.SetParent(root_.transform, false);
                blendParts_.Add(act.Id, act);

                // The part's skin mesh is registered by its mesh name, rebound onto the body
                // skeleton, and then deoptimize is run with boneNames_.
                var extPart = new Dictionary<string, Core.Mesh.RelocatedSkinMeshBinder.ExtensionPart>();
                extPart.Add(act.SkinMesh.name, new Core.Mesh.RelocatedSkinMeshBinder.ExtensionPart(act.SkinMesh));
                var rsmb = body.Prefab.GetComponent<Core.Mesh.RelocatedSkinMeshBinder>();
                rsmb.reconfigure(body.Prefab, extPart);
                rsmb.deoptimize(false, boneNames_);

                this.nodeMap_ = new Dictionary<string, Transform>();
                // Walks the body breadth-first; Dictionary.Add throws if two transforms in the
                // hierarchy share a name.
                Action<Transform> routine = (t) => {
                  var key = (t != body.Prefab.transform) ? t.name : "chr_root";
                  this.nodeMap_.Add(key, t);
                };
                TransformExt.iterateHierarchyBF_almetix(body.Prefab.transform, routine);
                // Throws KeyNotFoundException if the body has no "center" node. Arm parts shift it
                // down 0.35 and leg parts up 0.5; other categories keep its position.
                var center = this.nodeMap_["center"];
                switch(act.Category) {
                  case BlendingParts.CategoryName.Arm:
                    center.localPosition = new Vector3(0.0f, -0.35f, 0.0f);
                    break;
                  case BlendingParts.CategoryName.Leg:
                    center.localPosition = new Vector3(0.0f, 0.5f, 0.0f);
                    break;
                }
              }

              // Assigning here disposes any earlier attachment subscription if the blend load
              // emits again.
              loadOptParts.Disposable = cache.loadAllAttachmentParts(attachPartsIds).Subscribe(attachParts => {
                // ToDictionary throws if the body has two transforms with the same name.
                var map = body.Prefab.GetComponentsInChildren<Transform>().ToDictionary(i => i.name, i => i);
                foreach(var attachSrc in attachParts) {
                  var attach = new AttachmentParts(attachSrc, root_.transform);
                  attachParts_.Add(attach.Id, attach);
                  // Here the split goes by Category; loadAttachParts splits by prefab name prefix
                  // instead.
                  if (attach.Category == "vernier") {
                    vernierParts_.Add(attach);
                  } else {
                    optParts_.Add(attach);
                  }

                  // Child nodes whose name matches a body transform are moved onto that transform
                  // and zeroed, so they sit at its origin; children with no match stay where they
                  // are.
                  foreach(var node in attach.ChildrenPrefab) {
                    if (map.ContainsKey(node.name)) {
                      var p = map[node.name];
                      node.SetParent(p, false);
                      node.localPosition = Vector3.zero;
                      node.localRotation = Quaternion.identity;
                    }
                  }
                }

                // Blend prefabs are turned on only after attachments have been placed on them.
                foreach(var p in blendParts_) {
                  p.Value.Prefab.SetActive(true);
                }
                createActiveProcessBlendParts();
                // Emits this builder's own object rather than a part, then completes, so
                // subscribers get one value.
                obs.OnNext(gameObject);
                obs.OnCompleted();
              });
            })
        );
      });
    }

    IObservable<GameObject> loadAttachParts(string partsId)
    {
      release();

      var attachPartsIds = new string[] { partsId };

      return Observable.Create<GameObject>(obs => {
        var cache = AvatarAssetsCacheViewer.Instance;
        // The cache subscription is returned directly, so disposing the result cancels the load.
        return cache.loadAllAttachmentParts(attachPartsIds).Subscribe(attachParts => {
          foreach(var attachSrc in attachParts) {
            var attach = new AttachmentParts(attachSrc, root_.transform);
            attachParts_.Add(attach.Id, attach);
            // Prefab names starting with "ver" count as vernier here.
            if (attach.PrefabName.StartsWith("ver")) {
              vernierParts_.Add(attach);
            } else {
              optParts_.Add(attach);
            }

            // Each attachment is shown as soon as it is created.
            attach.Prefab.SetActive(true);
          }

          createActiveProcessAttachParts();
          obs.OnNext(gameObject);
          obs.OnCompleted();
        });
      });
    }

    /// <summary>
    /// activeProcessMap_に表示切替処理を登録するのが目的
    /// 普通はメインのbindやcacheから参照取ってくるんだろうが、
    /// パーツ単位でおかないと消すのが面倒なんでaddした
    /// </summary>
    void createActiveProcessBlendParts()
    {
      // Registers four fixed keys; Add throws if a key is already present, which relies on release
      // having cleared the map.
      this.activeProcessMap_.Add("vernier"
                                 , (bool active) => {
        foreach(var attach in this.vernierParts_) {
          attach.setActive(active);
        }
      });

      this.activeProcessMap_.Add("option"
                                 , (bool active) => {
        foreach(var attach in this.optParts_) {
          attach.setActive(active);
        }
      });

      this.activeProcessMap_.Add("left"
                                 , (bool active) => {
        // Scale 0 hides the whole subtree under each listed node and 1 restores it; names missing
        // from nodeMap_ are skipped without error.
        var scale = !active ? 0 : 1;
        foreach(var key in leftBoneNames_g) {
          Transform node = null;
          if (this.nodeMap_.TryGetValue(key, out node)) {
            node.localScale = new Vector3(scale, scale, scale);
          }
        }
      });

      this.activeProcessMap_.Add("right"
                                 , (bool active) => {
        var scale = !active ? 0 : 1;
        foreach(var key in rightBoneNames_g) {
          Transform node = null;
          if (this.nodeMap_.TryGetValue(key, out node)) {
            node.localScale = new Vector3(scale, scale, scale);
          }
        }
      });
    }

    void createActiveProcessAttachParts()
    {
      // Adds one toggle per child prefab, keyed by the child's name; a repeated name throws on
      // Add. child is declared inside the loop, so each lambda captures its own node.
      foreach(var src in this.attachParts_) {
        var ary = src.Value.ChildrenPrefab;
        for(var i=0; i<ary.Length;++i) {
          var child = ary[i];
          this.activeProcessMap_.Add(child.name
                                     , (bool active) => {
            child.gameObject.SetActive(active);
          });
        }
      }
    }

    /// <summary>
    /// Shoulder and thigh nodes, so scaling them also scales the arm and leg below each.
    /// </summary>
    static readonly string[] leftBoneNames_g = new string[] {
                        "Arm_L_1_shoulder"
                        , "Leg_L_1_thigh"
                    };
    static readonly string[] rightBoneNames_g = new string[] {
                        "Arm_R_1_shoulder"
                        , "Leg_R_1_thigh"
                    };
  }
}
