/*
 * A MonoBehaviour that exposes a serialized AssetHolderNodes and forwards key lookups for Vector3
 * positions to it.
 */
using UnityEngine;

namespace Container
{
    public sealed class NodesPosHolder : MonoBehaviour
    {
        [SerializeField] private AssetHolderNodes nodeContainer_ = null;

        public AssetHolderNodes NodesContainer
        {
            get { return nodeContainer_; }
        }

        public Vector3 this[string key]
        {
            get { return NodesContainer[ key ]; }
        }

        public bool tryGetValue(string key, out Vector3 ret)
        {
            return NodesContainer.tryGetValue(key, out ret);
        }
    }
}
