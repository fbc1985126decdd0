/*
 * Extension methods that gather materials and renderers from a relocated skinned-mesh prefab, swap
 * its materials' shaders using a name table and a mode suffix, and rebind its skins' root bones
 * onto another skeleton. When the prefab carries an AliceAvatar whose setting loads arm or leg
 * parts, the material and renderer lists take their skinned part from that avatar's SkinList
 * instead of the prefab's own Skins. In both cases the order is skins, then OtherSkins, then
 * Meshes. setShader walks each material of OtherSkins, Skins and Meshes and resolves a shader for
 * it through SceneResources.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Common.Avatar
{
    public static class RelocatedSkinMeshPrefabExtension
    {
        private const string nonChangeMaterialPrefixX_ = "xx_";
        private const string nonChangeMaterialPrefixY_ = "yy_";

        /// <summary>
        /// Renderers whose sharedMaterials are null or empty are skipped. In the avatar branch the
        /// SkinList renderers contribute their materials property, which Unity instantiates per
        /// renderer, while OtherSkins and Meshes contribute their shared materials.
        /// </summary>
        public static List<Material> getMaterialList(this Core.Mesh.RelocatedSkinMeshPrefab m)
        {
            var alice = m.GetComponent<AliceAvatar>();
            if (alice != null && alice.Setting.isLoad(AvatarSetting.LoadPartsFlag.Arm | AvatarSetting.LoadPartsFlag.Leg))
            {
                var arm_leg = from i in alice.SkinList where i.sharedMaterials != null && i.sharedMaterials.Length > 0 select from material in i.materials select material;
                var palam = from i in m.OtherSkins where i.sharedMaterials != null && i.sharedMaterials.Length > 0 select from material in i.sharedMaterials select material;
                var body = from i in m.Meshes where i.sharedMaterials != null && i.sharedMaterials.Length > 0 select from material in i.sharedMaterials select material;

                return arm_leg.SelectMany(i => i).Concat(palam.SelectMany(i => i)).Concat(body.SelectMany(i => i)).ToList();
            }
            else
            {
                var body = from i in m.Skins where i.Skin.sharedMaterials != null && i.Skin.sharedMaterials.Length > 0 select from material in i.Skin.sharedMaterials select material;
                var palam = from i in m.OtherSkins where i.sharedMaterials != null && i.sharedMaterials.Length > 0 select from material in i.sharedMaterials select material;
                var mesh = from i in m.Meshes where i.sharedMaterials != null && i.sharedMaterials.Length > 0 select from material in i.sharedMaterials select material;

                return body.SelectMany(i => i).Concat(palam.SelectMany(i => i)).Concat(mesh.SelectMany(i => i)).ToList();
            }
        }

        /// <summary>
        /// Reads AllMaterials and AllMaterialShader in parallel by index, mapping each material's
        /// instance ID to the shader name at the same index. A material listed twice keeps the
        /// entry from its first index: one material at indices 0 and 3 gives a single entry holding
        /// AllMaterialShader[0].
        /// </summary>
        public static Dictionary<int, string> getMaterialShaderInfo(this Core.Mesh.RelocatedSkinMeshPrefab m)
        {
            Dictionary<int, string> results = new Dictionary<int, string>();

            for (int index = 0; index < m.AllMaterials.Length; ++index)
            {
                var instanceID = m.AllMaterials[index].GetInstanceID();
                if (results.ContainsKey(instanceID) == false)
                {
                    results.Add(instanceID, m.AllMaterialShader[index]);
                }
            }
            return results;
        }

        /// <summary>
        /// Chooses sources and orders them as getMaterialList does, but no renderer is dropped for
        /// lacking materials.
        /// </summary>
        public static List<Renderer> getRendererList(this Core.Mesh.RelocatedSkinMeshPrefab m)
        {
            var alice = m.GetComponent<AliceAvatar>();
            if (alice != null && alice.Setting.isLoad(AvatarSetting.LoadPartsFlag.Arm | AvatarSetting.LoadPartsFlag.Leg))
            {
                var body = alice.SkinList.Select(skin => (Renderer)skin);
                var palam = m.OtherSkins.Select(skin => (Renderer)skin);
                var mesh = m.Meshes;

                return body.Concat(palam).Concat(mesh).ToList();
            }
            else
            {
                var body = m.Skins.Select(skin => (Renderer)skin.Skin);
                var palam = m.OtherSkins.Select(skin => (Renderer)skin);
                var mesh = m.Meshes;

                return body.Concat(palam).Concat(mesh).ToList();
            }
        }

        /// <summary>
        /// Goes through the materials property, so each renderer receives its own material
        /// instances before their shaders are replaced.
        /// </summary>
        public static void setShader(this Core.Mesh.RelocatedSkinMeshPrefab m, string mode, bool overrideShaderFlag)
        {
            Array.ForEach(m.OtherSkins, skin => Array.ForEach(skin.materials, material => setShader(mode, material, overrideShaderFlag)));
            m.Skins.ToList().ForEach(mesh => Array.ForEach(mesh.Skin.materials, material => setShader(mode, material, overrideShaderFlag)));
            Array.ForEach(m.Meshes, mesh => Array.ForEach(mesh.materials, material => setShader(mode, material, overrideShaderFlag)));
        }

        /// <summary>
        /// A material whose name starts with either reserved prefix is left alone unless
        /// overrideShaderFlag is set. If the current shader name is a key in
        /// PrefabSkinMeshs.shaderChangeNames, the method looks up the mapped name plus an
        /// underscore and mode, so a mapped name Foo with mode Bar gives Foo_Bar, and it throws if
        /// that lookup fails. Otherwise the shader is reassigned from SceneResources under its
        /// current name.
        /// </summary>
        static void setShader(string mode, UnityEngine.Material material, bool overrideShaderFlag)
        {
            if (overrideShaderFlag == false && (material.name.StartsWith(nonChangeMaterialPrefixX_) || material.name.StartsWith(nonChangeMaterialPrefixY_)))
            {
                return;
            }

            string changeShaderName = string.Empty;

            string name = material.shader.name;
            if (PrefabSkinMeshs.shaderChangeNames.TryGetValue(name, out changeShaderName))
            {
                string shaderName = changeShaderName + "_" + mode;
                var findShader = SceneResources.findShader(shaderName);
                if (findShader == null)
                {
                    throw new Exception(string.Format("not found shader [{0}]", shaderName));
                }
                material.shader = findShader;
            }
            else
            {
                material.shader = SceneResources.findShader(name);
            }
            return;
        }

        /// <summary>
        /// Indexes every Transform under parentBone, parentBone included, by name, and ToDictionary
        /// throws if two of them share a name. Each skin whose root bone name is found is rebound
        /// to that transform, and the others keep their current root bone.
        /// </summary>
        public static void setRootBone(this Core.Mesh.RelocatedSkinMeshPrefab m, GameObject parentBone)
        {
            var boneDatas = parentBone.transform.GetComponentsInChildren<Transform>().Select(i => i).ToDictionary(i => i.name, i => i);

            Transform get = null;
            Array.ForEach(m.Skins, skin =>
            {
                if (boneDatas.TryGetValue(skin.Skin.rootBone.name, out get))
                {
                    skin.Skin.rootBone = get;
                }
            });
        }
    }
}
