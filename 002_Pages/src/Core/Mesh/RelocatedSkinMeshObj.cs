/*
 * Captures bone names, bind poses and per-vertex bone weights from the SkinnedMeshRenderer on the
 * same GameObject and stores them in serialized fields kept with the component. The weights are
 * held as a serializable copy of Unity's BoneWeight struct, which converts to and from the engine
 * type. reCollectBones fills these fields, and most of them only while they are still null, so a
 * value captured once survives later calls. In edit mode the weights are the exception and are
 * refreshed on every call.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Core.Mesh
{
    public class RelocatedSkinMeshObj : MonoBehaviourEx
    {
        /// <summary>
        /// Field-for-field copy of UnityEngine.BoneWeight: four bone indices and four weights,
        /// where weightN belongs to boneIndexN.
        /// </summary>
        [Serializable]
        public struct BoneWeight
        {
            public int boneIndex0;
            public int boneIndex1;
            public int boneIndex2;
            public int boneIndex3;
            public float weight0;
            public float weight1;
            public float weight2;
            public float weight3;

            public BoneWeight(UnityEngine.BoneWeight bone)
            {
                boneIndex0 = bone.boneIndex0;
                boneIndex1 = bone.boneIndex1;
                boneIndex2 = bone.boneIndex2;
                boneIndex3 = bone.boneIndex3;
                weight0 = bone.weight0;
                weight1 = bone.weight1;
                weight2 = bone.weight2;
                weight3 = bone.weight3;
            }

            /// <summary>
            /// Same copy as the by-value constructor; the ref overload is the one the lambdas in
            /// reCollectBones call with their element.
            /// </summary>
            public BoneWeight(ref UnityEngine.BoneWeight bone)
            {
                boneIndex0 = bone.boneIndex0;
                boneIndex1 = bone.boneIndex1;
                boneIndex2 = bone.boneIndex2;
                boneIndex3 = bone.boneIndex3;
                weight0 = bone.weight0;
                weight1 = bone.weight1;
                weight2 = bone.weight2;
                weight3 = bone.weight3;
            }

            /// <summary>
            /// Rebuilds an engine BoneWeight from the stored fields, the reverse of the
            /// constructors; each read creates a new value.
            /// </summary>
            public UnityEngine.BoneWeight UnityBoneWeight
            {
                get
                {
                    return new UnityEngine.BoneWeight
                    {
                        boneIndex0 = this.boneIndex0,
                        boneIndex1 = this.boneIndex1,
                        boneIndex2 = this.boneIndex2,
                        boneIndex3 = this.boneIndex3,
                        weight0 = this.weight0,
                        weight1 = this.weight1,
                        weight2 = this.weight2,
                        weight3 = this.weight3,
                    };
                }
            }

            /// <summary>
            /// Exact field-by-field comparison with no tolerance, so a weight of 0.5 against
            /// 0.50000006 counts as different.
            /// </summary>
            public bool equal(ref UnityEngine.BoneWeight c2)
            {
                if (this.boneIndex0 != c2.boneIndex0) return false;
                if (this.boneIndex1 != c2.boneIndex1) return false;
                if (this.boneIndex2 != c2.boneIndex2) return false;
                if (this.boneIndex3 != c2.boneIndex3) return false;
                if (this.weight0 != c2.weight0) return false;
                if (this.weight1 != c2.weight1) return false;
                if (this.weight2 != c2.weight2) return false;
                if (this.weight3 != c2.weight3) return false;
                return true;
            }
        }
        
        [SerializeField]
        private string[] boneNames_ = null;

        [SerializeField]
        private SkinnedMeshRenderer skin_ = null;

        /// <summary>
        /// One entry per vertex, in the same order as sharedMesh.boneWeights at the time of
        /// capture.
        /// </summary>
        [SerializeField]
        private BoneWeight[] originalBoneWeights_ = default;

        [SerializeField]
        private Matrix4x4[] bindPoses_ = null;

        public string[] BoneNames { get { return boneNames_; } }

        public BoneWeight[] OriginalBoneWight { get { return originalBoneWeights_; } }
        public Matrix4x4[] BindPoses { get { return bindPoses_; } }

        public SkinnedMeshRenderer Skin { get { return skin_; } }



        /// <summary>
        /// Points skin_ at the renderer on this GameObject, and returns null if there is none or
        /// this for chaining.
        /// </summary>
        public RelocatedSkinMeshObj reCollectBones()
        {
            skin_ = GetComponent<SkinnedMeshRenderer>();
            // Unity's overloaded comparison also treats a destroyed component as null here.
            if (null == skin_)
            {
                return null;
            }

            // Filled only once, and null bones are dropped, so the names shift against skin_.bones
            // by index: bones [A, null, C] give names [A, C].
            if (boneNames_ == null)
            {
                boneNames_ = skin_.bones
                    .Where(i => i != null)
                    .Select(i => i.name)
                    .ToArray();
            }
            // While playing, bind poses and weights are both kept if already set, so a stored
            // capture is not overwritten at runtime.
            if (Application.isPlaying)
            {
                if (bindPoses_ == null)
                {
                    bindPoses_ = skin_.sharedMesh.bindposes;
                }
                if (originalBoneWeights_ == null)
                {
                    originalBoneWeights_ = skin_.sharedMesh.boneWeights
                        .Select(i => new BoneWeight(ref i))
                        .ToArray();
                }
            }
            else
            {
                if (bindPoses_ == null)
                {
                    bindPoses_ = skin_.sharedMesh.bindposes
                        .Select(i => i)
                        .ToArray();
                }
                // In edit mode the weights are captured again on every call and replace any saved
                // array, while bind poses keep their first value.
                originalBoneWeights_ = skin_.sharedMesh.boneWeights
                    .Select(i => new BoneWeight(ref i))
                    .ToArray();
            }


            return this;
        }


    }
}
