/*
 * Stretches the attached UIRawImageEx to fill its parent rect and fills it with a given texture,
 * material or solid color. Each setup overload puts a material on the image, blocks raycasts
 * through it and then calls applyFitScreen. Awake calls one overload itself when isAutoSetup_ is
 * set. Start applies the fit again, so image_ must already be set by then. The panel owns mtl_ and
 * destroys it in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace Core.Fx
{
    [RequireComponent(typeof(UIRawImageEx))]
    public class ScreenSizePanel : MonoBehaviourEx
    {
        [SerializeField]
        bool isAutoSetup_ = false;

        [SerializeField]
        Color color_;
        [SerializeField]
        Texture texture_;

        Material mtl_;
        UIRawImageEx image_;
        bool isDeleteTexture_;

        public void setup(Texture tex)
        {
            // A material left by an earlier setup call is reused; the Copy shader is set to write
            // RGB only and is tagged opaque.
            mtl_ = mtl_ ?? new Material(SceneResources.findShader("Almetix/Copy"));
            mtl_?.SetInt("_ColorMask", (int)ColorMask.RGB);
            mtl_?.SetOverrideTag("RenderType", "Opaque");
            mtl_.mainTexture = tex;

            image_ = GetComponent<UIRawImageEx>();
            image_.material = mtl_;
            image_.ForceCutoffRaycast = true;

            applyFitScreen();
        }

        public void setup(Material mtl)
        {
            // The given material is adopted as mtl_, so OnDestroy destroys it along with the
            // panel.
            mtl_ = mtl;
            image_ = GetComponent<UIRawImageEx>();
            image_.material = mtl_;
            image_.ForceCutoffRaycast = true;

            applyFitScreen();
        }

        public void setup(Color color)
        {
            mtl_ = mtl_ ?? new Material(SceneResources.findShader("Almetix/Copy"));
            mtl_?.SetInt("_ColorMask", (int)ColorMask.RGB);
            mtl_?.SetOverrideTag("RenderType", "Opaque");

            // A 1x1 texture holds the color, and Apply uploads that pixel. The image color is also
            // set to the same value below.
            var tex = new Texture2D(1, 1);
            tex.SetPixel(0, 0, color);
            tex.Apply();

            texture_ = tex;

            mtl_.mainTexture = texture_;

            image_ = GetComponent<UIRawImageEx>();
            image_.material = mtl_;
            image_.color = color;
            image_.ForceCutoffRaycast = true;


            applyFitScreen();
        }

        Texture Texture { get { return texture_; } }

        void Awake()
        {
            // texture_ wins over color_ when both are set in the inspector.
            if (isAutoSetup_)
            {
                if (null != texture_)
                {
                    setup(texture_);
                }
                else
                {
                    setup(color_);
                }
            }
        }


        // Use this for initialization
        void Start()
        {
            applyFitScreen();
        }

        void applyFitScreen()
        {
            // Zero offsets with anchors at 0 and 1 make the rect cover its parent exactly,
            // whatever the parent's size.
            image_.rectTransform.offsetMax = Vector2.zero;
            image_.rectTransform.offsetMin = Vector2.zero;
            image_.rectTransform.anchoredPosition = new Vector3(0f, 0f);
            image_.rectTransform.anchorMin = new Vector2(0f, 0f);
            image_.rectTransform.anchorMax = new Vector2(1f, 1f);
        }

        void OnDestroy()
        {
            if (isDeleteTexture_)
            {
                DestroyImmediate(Texture);
                isDeleteTexture_ = false;
            }

            if (null != image_)
            {
                // The image's material is cleared before mtl_ is destroyed, so the image never
                // holds a destroyed material.
                image_.material = null;
                image_ = null;
            }

            if (null != mtl_)
            {
                Destroy(mtl_);
                mtl_ = null;
            }

            texture_ = null;
        }

        void OnEnable()
        {
            // image_ is still null here when isAutoSetup_ is off and no setup call has run yet.
            if (null != image_ && null != image_.gameObject)
            {
                image_.enabled = true;
            }
        }

        void OnDisable()
        {
            if (null != image_ && null != image_.gameObject)
            {
                image_.enabled = false;
            }
        }
    }

}
