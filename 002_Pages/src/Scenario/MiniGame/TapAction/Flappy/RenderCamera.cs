/*
 * Routes a camera into the UI: setup creates a 480x880 ARGB32 render texture with a 16-bit depth
 * buffer, makes it both the camera target and the raw image texture, and sizes the image to
 * 480x880 so pixels map one to one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.Flappy
{
    public class RenderCamera : MonoBehaviourEx
    {
        [SerializeField] private Camera renderCamera_ = null;
        [SerializeField] private UI.UIRawImageEx image_ = null;

        private RenderTexture rt_ = null;

        public void setup()
        {
            rt_ = new RenderTexture(480, 880, 16, RenderTextureFormat.ARGB32);
            rt_.Create();
            renderCamera_.targetTexture = rt_;
            image_.texture = rt_;
            image_.rectTransform.sizeDelta = new Vector2(480f, 880f);
        }
    }
}
