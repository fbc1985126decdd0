/*
 * Prepares a renderer hierarchy by resetting the root's local transform and sorting child
 * SkinnedMeshRenderers by whether their mesh has blend shapes. Those without blend shapes get
 * RelocatedSkinMeshObj components that capture bone data, and all MeshRenderers are recorded.
 * Every material these renderers use is then listed, with its shader name, in two parallel
 * serialized arrays. reRelocatedSkeltonObj has to run before setAllMaterialsInfo, because the
 * latter walks the three renderer arrays that the former fills.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Mesh
{
    public class RelocatedSkinMeshPrefab : MonoBehaviourEx
    {
        [SerializeField]
        private RelocatedSkinMeshObj[] skins_ = null;
        [SerializeField]
        private SkinnedMeshRenderer[] otherSkins_ = null;
        [SerializeField]
        private MeshRenderer[] meshes_ = null;

        private const string keepNodePrefixName_g = "@";

        //使用予定のあるマテリアル一覧
        [SerializeField]
        private Material[] allMaterial_ = null;
        /// <summary>
        /// Filled together with allMaterial_ by setAllMaterialsInfo, so index i in both arrays
        /// refers to the same material.
        /// </summary>
        [SerializeField]
        private string[] allMaterialShader_ = null;

        public RelocatedSkinMeshObj[] Skins { get { return skins_; } }
        public SkinnedMeshRenderer[] OtherSkins { get { return otherSkins_; } }

        public MeshRenderer[] Meshes { get { return meshes_; } }

        public Material[] AllMaterials { get { return allMaterial_; } }
        public string[] AllMaterialShader { get { return allMaterialShader_; } }


        public RelocatedSkinMeshPrefab reRelocatedSkeltonObj()
        {
            // Only the scale is saved and restored at the end; position and rotation stay at zero
            // and identity afterwards.
            var orgScale = transform.localScale;
            var orgTrans = transform;
            orgTrans.localPosition = Vector3.zero;
            orgTrans.localRotation = Quaternion.identity;
            orgTrans.localScale = Vector3.one;

            // The true argument includes inactive children, and the root's own components are
            // included as well.
            var skins = GetComponentsInChildren<SkinnedMeshRenderer>(true);
            var meshes = GetComponentsInChildren<MeshRenderer>(true);

            // Renderers with no sharedMesh land in neither list and are ignored; a mesh with any
            // blend shape goes to otherSkins_ and gets no bone capture.
            var retSkin = skins.Where(i => i.sharedMesh != null && i.sharedMesh.blendShapeCount == 0).ToList();
            otherSkins_ = skins.Where(i => i.sharedMesh != null && i.sharedMesh.blendShapeCount > 0).ToArray();
            meshes_ = meshes;

            // Reuses an existing RelocatedSkinMeshObj or adds one, then runs reCollectBones on
            // each so its bone data is filled in.
            skins_ = retSkin.Select(i =>
            {
                if (i.GetComponent<RelocatedSkinMeshObj>() != null) return i.GetComponent<RelocatedSkinMeshObj>();
                else return i.gameObject.AddComponent<RelocatedSkinMeshObj>();
            }).Select(i => { i.reCollectBones(); return i; }).Where(i => i != null).ToArray();


            setAllMaterialsInfo();

            orgTrans.localScale = orgScale;

            return this;
        }


        /// <summary>
        /// Also runnable from the component's context menu in the inspector.
        /// </summary>
        [ContextMenu("マテリアル情報を収集")]
        public void setAllMaterialsInfo()
        {
            List<Material> materialList = new List<Material>();
            List<string> shaderList = new List<string>();

            // Array.ForEach throws ArgumentNullException on a null array, so skins_, otherSkins_
            // and meshes_ must already be set, for example by reRelocatedSkeltonObj. A material
            // shared by several renderers or slots is added once per slot and not deduplicated.
            Array.ForEach(skins_, delegate (RelocatedSkinMeshObj skin)
            {
                Array.ForEach(skin.Skin.sharedMaterials, delegate (Material material)
                {
                    // Empty material slots are skipped.
                    if (material == null) return;
                    materialList.Add(material);
                    shaderList.Add(material.shader.name);
                });
            });

            Array.ForEach(otherSkins_, delegate (SkinnedMeshRenderer skin)
            {
                Array.ForEach(skin.sharedMaterials, delegate (Material material)
                {
                    if (material == null) return;
                    materialList.Add(material);
                    shaderList.Add(material.shader.name);
                });
            });

            Array.ForEach(meshes_, delegate (MeshRenderer skin)
            {
                Array.ForEach(skin.sharedMaterials, delegate (Material material)
                {
                    if (material == null) return;
                    materialList.Add(material);
                    shaderList.Add(material.shader.name);
                });
            });

            allMaterial_ = materialList.ToArray();
            allMaterialShader_ = shaderList.ToArray();
        }


    }





}
