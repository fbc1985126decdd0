/*
 * Keeps a shadow mesh centred between the avatar's two feet. Each LateUpdate it sends the world
 * foot positions and a scale-corrected curve value to the material's shader. Foot bones are found
 * by name among the parent's children in Awake, and alpha set before Awake is stored and applied
 * there.
 */
using System.Linq;
using UnityEngine;

namespace Common.Avatar
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public sealed class FootShadow : ShadowBase
    {
        [SerializeField]
        private MeshRenderer renderer_;
        [SerializeField]
        private float footOfs_ = -0.037f;
        [SerializeField]
        private float curvePrm_ = -1.0f;

        private float alpha_ = 1.0f;

        private Transform footTrans1_;
        private Transform footTrans2_;

        private Material mat_;
        /// <summary>
        /// Shader property IDs; a value of 0 means they have not been looked up yet.
        /// </summary>
        private int sNHashFP1_g;
        private int sNHashFP2_g;
        private int sNHashCurvePrm_g;
        private int sNHashAlpha_g;
        private bool isInitialized_ = false;

        public override void setAlpha(float alpha)
        {
            alpha_ = alpha;
            // Before Awake the value is only stored, and Awake applies it.
            if (!isInitialized_)
            {
                return;
            }
            mat_.SetFloat(sNHashAlpha_g, alpha);
        }

        void Awake()
        {
            // A bone that is not found stays null, and getFootPos then returns the zero vector.
            footTrans1_ = getFootTrans("Leg_R_3_foot");
            footTrans2_ = getFootTrans("Leg_L_3_foot");

            if (0 == sNHashFP1_g)
            {
                sNHashFP1_g = Shader.PropertyToID("_FootPos1");
                sNHashFP2_g = Shader.PropertyToID("_FootPos2");
                sNHashCurvePrm_g = Shader.PropertyToID("_CurvePrm");
                sNHashAlpha_g = Shader.PropertyToID("_Alpha");
            }

            // Reading material gives this renderer its own instance, so the values set here do not
            // touch other renderers sharing the asset.
            mat_ = renderer_.material;

            setAlpha(alpha_);
            isInitialized_ = true;
        }

        void LateUpdate()
        {
            float scale = getScale();

            var footPos1 = getFootPos(footTrans1_, scale);
            var footPos2 = getFootPos(footTrans2_, scale);

            // The feet midpoint is converted into the parent's space, and only x and z follow it
            // while height stays fixed.
            var mat = transform.parent.worldToLocalMatrix;
            var localPos1 = mat.MultiplyPoint(footPos1);
            var localPos2 = mat.MultiplyPoint(footPos2);

            var localPosOfs = (localPos1 + localPos2) / 2.0f;

            var localPos = transform.localPosition;
            transform.localPosition = new UnityEngine.Vector3(localPosOfs.x, localPos.y, localPosOfs.z);

            // Divided by scale squared, so at scale 2 the default -1.0 becomes -0.25.
            mat_.SetFloat(sNHashCurvePrm_g, curvePrm_ / scale / scale);

            // Foot positions are sent in world space.
            mat_.SetVector(sNHashFP1_g, footPos1);
            mat_.SetVector(sNHashFP2_g, footPos2);
        }

        void OnDestroy()
        {
            renderer_ = null;
            footTrans1_ = null;
            footTrans2_ = null;
            mat_ = null;
            isInitialized_ = false;
        }

        private Transform getFootTrans(string name)
        {
            return transform.parent.gameObject.GetComponentsInChildren<Transform>().FirstOrDefault(i => i.name == name);
        }
        private Vector3 getFootPos(Transform trans, float scale)
        {
            if (trans == null)
            {
                return Vector3.zero;
            }
            return trans.position + trans.up * (footOfs_ * scale);
        }

        private float getScale()
        {
            var scl = transform.lossyScale;
            // Average of the three axes, so (1, 1, 1.3) gives 1.1.
            return (scl.x + scl.y + scl.z) / 3.0f;
        }

    }
}
