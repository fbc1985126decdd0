// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.PostEffectsBase: the base of camera image
// effects; its support checks and material making, without a device to fall short.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
        protected bool isSupported = true;

        public virtual bool CheckResources()
        {
            return isSupported;
        }

        protected bool CheckSupport(bool needDepth)
        {
            isSupported = true;
            return isSupported;
        }

        /// <summary>Null (and the effect disabled) without a shader; the given material when made from it; else a new one.</summary>
        protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
        {
            if (s == null)
            {
                enabled = false;
                return null;
            }
            if (m2Create != null && m2Create.shader == s)
            {
                return m2Create;
            }
            var m = new Material(s);
            m.hideFlags = HideFlags.DontSave;
            return m;
        }

        protected void ReportAutoDisable()
        {
            Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
        }
    }
}
