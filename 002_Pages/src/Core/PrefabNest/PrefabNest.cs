using UnityEngine;

namespace Core.PrefabNest
{
    /// <summary>
    /// Holds a prefab and puts one copy of it under itself the first time Body is read.
    /// </summary>
    public class PrefabNest : MonoBehaviourEx
    {
        [SerializeField]
        GameObject prefab_;

        GameObject body_;

        public GameObject Body
        {
            get
            {
                if (body_ == null) body_ = Instantiate(prefab_, transform, false);
                return body_;
            }
        }
    }
}
