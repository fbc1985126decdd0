/*
 * Creates the page root under this object's parent, then destroys itself.
 */
using UnityEngine;

namespace Pages
{
    public sealed class PageBootstrap:MonoBehaviour {
        void Start()
        {
            PageRoot.create(transform.parent);
            DestroyImmediate(gameObject);
        }
    }
}
