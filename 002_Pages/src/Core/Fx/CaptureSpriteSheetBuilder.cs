/*
 * Sends the attached camera's output into a square off-screen render texture and, while the save
 * flag is set, writes each rendered frame as a numbered PNG into the streaming assets folder.
 * Awake must assign the target before the camera renders, and OnPostRender reads that same texture
 * after every frame.
 */
using Fx;
using UnityEngine;

namespace Core.Fx {
    /// <summary>カメラに表示される画面をテクスチャにして保存する</summary>
    [RequireComponent(typeof(Camera))]
    public class CaptureSpriteSheetBuilder : MonoBehaviourEx {
        //テクスチャ名「name + index(連番) + 拡張子で保存する」
        [SerializeField] string name_ = "img";
        [SerializeField] int width_ = 256;
        [SerializeField] bool isSava_;

        /// <summary>
        /// Sequence number appended to the file name and incremented after each save, so the
        /// default name gives img0.png, img1.png and so on.
        /// </summary>
        int count_ = 0;
        RenderTexture renderTexture_;
        [SerializeField] RenderTextureFormat format_ = RenderTextureFormat.Default;

        void Awake()
        {
            var camera = gameObject.GetComponent<Camera>();
            // Width is used for both sides, so the default 256 gives a 256x256 target with a
            // 16-bit depth buffer.
            renderTexture_ = new RenderTexture(width_, width_, 16, format_);
            renderTexture_.useMipMap = false;
            renderTexture_.autoGenerateMips = false;
            renderTexture_.autoGenerateMips = false;
            renderTexture_.filterMode = FilterMode.Bilinear;
            renderTexture_.antiAliasing = 1;

            camera.targetTexture = renderTexture_;
        }

        void OnPostRender()
        {
            if (isSava_ == false)
                return;
            var texture = renderTexture_.convertTexture2DFromRenderTexture();
            var convert = texture.EncodeToPNG();
            System.IO.File.WriteAllBytes(Application.streamingAssetsPath + "/" + name_ + count_.ToString() + ".png", convert);
            // Each frame creates a temporary texture for encoding, so it is destroyed here to keep
            // one from piling up per saved frame.
            Destroy(texture);
            count_ += 1;
        }
    }
}
