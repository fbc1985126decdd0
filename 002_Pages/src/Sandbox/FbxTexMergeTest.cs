/*
 * Scrolls the texture coordinates of every material under a target object. Each frame it writes a
 * growing offset into the "_UVModify" shader vector.
 */
using UnityEngine;
using System.Linq;

namespace Sandbox
{
    public class FbxTexMergeTest : MonoBehaviour
    {
        [SerializeField]
        private GameObject target_;

        [SerializeField]
        private Material[] mtlList_;

        [SerializeField]
        private int uvModifyLabelId_ = -1;

        private Vector2 offs_ = Vector2.zero;


        // Use this for initialization
        void Start()
        {
            // Renderer.materials returns per-renderer material instances, so the inspector list is
            // replaced and only these instances are changed.
            mtlList_ = target_.GetComponentsInChildren<Renderer>().SelectMany(i=> { return i.materials; }).ToArray();
            uvModifyLabelId_ = Shader.PropertyToID("_UVModify");
        }


        /// <summary>
        /// Sets rather than adds: offs is the running total. The vector's first two parts are
        /// always 1.
        /// </summary>
        void addOffset(Vector2 offs)
        {
            foreach( var mtl in mtlList_){
                mtl.SetVector(uvModifyLabelId_, new Vector4(1,1,offs.x,offs.y));
            }

        }

        // Update is called once per frame
        void Update()
        {
            // The offset grows by 0.001 per frame, reaching 1.0 after 1000 frames.
            offs_.x += 0.001f;
            addOffset(offs_);
        }


        void OnGUI()
        {

        }
    }
}
