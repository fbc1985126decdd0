/*
 * Deduplicates materials: find hashes a material's name, shader name and main texture name into a
 * key. It returns the live material already registered under that key, or registers and returns
 * the argument. Entries are held through WeakReference, so the library does not keep materials
 * alive. Every 1024th find sweeps out entries whose targets were collected.
 */
using System;
using System.Collections.Generic;
using PMath;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Container
{
    public class MaterialLibrary
    {
        private Dictionary<uint, WeakReference> materials_;
        private uint                            counter_;
        private uint                            gcTiming_ = 1024; // 値の根拠特になし.

        public MaterialLibrary()
        {
            materials_ = new Dictionary<uint, WeakReference>();
            clear();
        }

        public Material find(Material mtl)
        {
            // 先に開放を済ませる.
            cleanup();
            
            uint key = createKey(mtl);
            WeakReference reference;
            if(!materials_.TryGetValue(key, out reference)) // 発見できないなら新規作成して登録する.
            {
                materials_.Add(key, new WeakReference(mtl));
                return mtl;
            }

            var material = reference.Target as Material;
            // A collected entry is replaced by the argument, which then becomes the shared
            // material for this key.
            if(!reference.IsAlive)
            {
                materials_[ key ] = new WeakReference(mtl);
                material          = mtl;
            }

            return material;
        }

        public void clear()
        {
            counter_ = 0;
            materials_.Clear();
        }

        private void cleanup()
        {
            if((++counter_ % gcTiming_) != 0) return;

            // Dead keys are gathered first because removing from a Dictionary while enumerating it
            // throws.
            var eraseList = new List<uint>();
            foreach(var mtl in materials_)
            {
                var reference = mtl.Value;
                if(reference.IsAlive) continue;
                eraseList.Add(mtl.Key);
            }

            foreach(var idx in eraseList)
            {
                materials_.Remove(idx);
            }
        }

        /// <summary>
        /// Strips " (Instance)" from the name, so a material and a copy carrying that suffix get
        /// the same key.
        /// </summary>
        public static uint createKey(Material mtl)
        {
            string mtlName = mtl.name.Replace(" (Instance)", string.Empty);
            // A material without a main texture contributes an empty texture part to the key.
            string texName = (mtl.mainTexture == null) ? string.Empty : mtl.mainTexture.name;
            string keyText = mtlName + ":" + mtl.shader.name + ":" + texName;
            return CRC32.compute(keyText);
        }
    }
}
