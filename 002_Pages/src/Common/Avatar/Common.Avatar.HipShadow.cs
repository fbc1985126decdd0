/*
 * Keeps a shadow under the hip bone's horizontal position, at the body root's height plus a small
 * offset. Its material alpha is the requested alpha times mulAlpha_, and a value set before Awake
 * is stored and applied there.
 */
using System.Linq;
using UnityEngine;

namespace Common.Avatar
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public sealed class HipShadow : ShadowBase
    {
        [SerializeField]
        private MeshRenderer renderer_;
        [SerializeField]
        private float offsetY_ = 0.001f;
        [SerializeField]
        private float mulAlpha_ = (0x46 / 255.0f);

        private float alpha_ = 1.0f;

        private Transform bodyRoot_;
        private Transform hipTrans_;
        private Material mat_;
        bool isInitialized_ = false;

        public override void setAlpha(float alpha)
        {
            alpha_ = alpha;
            if (!isInitialized_)
            {
                return;
            }

            // The final alpha is the input times mulAlpha_, so an input of 0.5 halves the base
            // strength.
            mat_.color = new Color(255, 255, 255, alpha * mulAlpha_);
        }

        void Awake()
        {
            bodyRoot_ = transform.parent;
            // Searches inactive children too; if no bone has this name, LateUpdate leaves the
            // shadow where it is.
            hipTrans_ = bodyRoot_.gameObject.GetComponentsInChildren<Transform>(true).FirstOrDefault(node => node.name == "Body_1_hip");
            mat_ = renderer_.material;

            setAlpha(alpha_);

            isInitialized_ = true;
        }

        void LateUpdate()
        {
            // Height comes from the body root, so hip motion moves the shadow only sideways.
            if (hipTrans_ != null && bodyRoot_ != null)
            {
                transform.position = new Vector3(hipTrans_.position.x, bodyRoot_.position.y + offsetY_, hipTrans_.position.z);
            }
        }
        void OnDestroy()
        {
            bodyRoot_ = null;
            hipTrans_ = null;
            isInitialized_ = false;
        }
    }
}
