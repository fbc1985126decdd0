/*
 * Copies a RenderTexture into a new ARGB32 Texture2D without mipmaps, carrying over the wrap and
 * filter modes. By default it then releases and destroys the source.
 */
using UnityEngine;

namespace Fx
{
    public static class Statics
    {
		public static Texture2D convertTexture2DFromRenderTexture(this RenderTexture src, bool isDestroy=true)
		{
			Texture2D ret = new Texture2D (src.width, src.height, TextureFormat.ARGB32, false);
			// ReadPixels reads from the active render target, so src is made active first.
			RenderTexture.active = src;
			ret.ReadPixels (new Rect(0, 0, src.width, src.height),0,0);

			ret.wrapMode = src.wrapMode;
			ret.filterMode = src.filterMode;
			ret.anisoLevel = 0;	//rendertexture anisoLevel=1 but convert is 0;

            ret.Apply(false, false);
			RenderTexture.active = null;

            if (isDestroy)
            {
                src.Release();
                UnityEngine.Object.Destroy(src);
            }

			return ret;
		}
    }
}
