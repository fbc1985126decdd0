/*
 * Marks a prefab child as part of an SP combo and records which targets it belongs to, the
 * renderers it owns and, after setup, its Animator. The static helpers scan an attachment part's
 * children and concatenate the renderers or materials of each child that has this component,
 * skipping the rest, in ChildrenPrefab order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Common.Avatar
{
    public class SPComboObject : MonoBehaviourEx
    {
        /// <summary>
        /// Bit flags, so modes can be combined; TARGET_ALL sets all three bits, giving the value 7.
        /// </summary>
        [Flags]
        public enum TargetMode : int
        {
            Melee = 0x1 << 0,

            Shot = 0x1 << 1,

            Other = 0x1 << 2
        }

        public const TargetMode TARGET_ALL = TargetMode.Melee | TargetMode.Shot | TargetMode.Other;

        [SerializeField]
        TargetMode mode_ = TargetMode.Melee;

        [SerializeField, HideInInspector]
        List<Renderer> allRenderers_;

        [SerializeField, HideInInspector]
        bool isWeapon_ = true;

        List<Material> allMaterials_;
        Animator anim_;

        public TargetMode Mode
        {
            get
            {
                return mode_;
            }
        }

        public List<Renderer> AllRenderers
        {
            get
            {
                return allRenderers_;
            }
        }

        /// <summary>
        /// Built on first access from the materials property of each renderer in allRenderers_ and
        /// then cached, so renderers or materials changed later are not reflected.
        /// </summary>
        public List<Material> AllMaterials
        {
            get
            {
                if (allMaterials_ != null)
                {
                    return allMaterials_;
                }

                allMaterials_ = new List<Material>();
                foreach (var renderer in allRenderers_)
                {
                    foreach (var material in renderer.materials)
                    {
                        allMaterials_.Add(material);
                    }
                }

                return allMaterials_;
            }
        }

        /// <summary>
        /// Null until setup has been called.
        /// </summary>
        public Animator Anim
        {
            get
            {
                return anim_;
            }
        }

        /// <summary>
        /// Must run before Anim is read; it caches the Animator found on this same GameObject.
        /// </summary>
        public void setup()
        {
            anim_ = GetComponent<Animator>();
        }

        public static List<Renderer> getAllRenderer(AvatarAssetsCache.AttachmentParts spParts)
        {
            List<Renderer> results = new List<Renderer>();

            foreach (var prefab in spParts.ChildrenPrefab)
            {
                var spCombo = prefab.gameObject.GetComponent<SPComboObject>();
                if (spCombo != null)
                {
                    results.AddRange(spCombo.AllRenderers);
                }
            }
            return results;
        }

        public static List<Material> getAllMaterial(AvatarAssetsCache.AttachmentParts spParts)
        {
            List<Material> results = new List<Material>();

            foreach (var prefab in spParts.ChildrenPrefab)
            {
                var spCombo = prefab.gameObject.GetComponent<SPComboObject>();
                if (spCombo != null)
                {
                    results.AddRange(spCombo.AllMaterials);
                }
            }
            return results;
        }
    }
}
