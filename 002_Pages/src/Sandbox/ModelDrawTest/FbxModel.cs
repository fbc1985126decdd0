/*
 * Caches its own Transform in Awake, so holders of an FbxModel can reach it through Trans.
 */
using UnityEngine;

namespace Sandbox.ModelDrawTest
{
    /// <summary>
    /// Fbxモデル.
    /// </summary>
    public class FbxModel : MonoBehaviour
    {
        /// <summary>
        /// プロパティ.
        /// </summary>
        public Transform Trans { get; private set; }

        private void Awake()
        {
            Trans = GetComponent<Transform>();
        }
    }
}
