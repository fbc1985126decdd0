/*
 * Holds a square ARGB32 atlas texture with clamped bilinear sampling that source textures are
 * copied into at given positions. write renders a source into a temporary render texture, reads
 * the chosen rectangle back into the atlas and marks it dirty. apply uploads the pending pixels
 * once.
 */
using System;

using UnityEngine;

using UI;
using PMath;

namespace MergedTex {
  public sealed class LocatedBitBltTexture : IDisposable {
    public LocatedBitBltTexture (int width) {
      Width = width;
      mainTex_ = new Texture2D (width, width, TextureFormat.ARGB32, false);
      mainTex_.wrapMode   = TextureWrapMode.Clamp;
      mainTex_.filterMode = FilterMode.Bilinear;
      mainTex_.anisoLevel = 0; // 異方性オフ
      // The static counter gives each instance a unique name, such as LocBlitTex_0 and then
      // LocBlitTex_1.
      mainTex_.name = TexName = "LocBlitTex_" + globalCount_g++;
    }

    public Texture2D Texture { get { return mainTex_; } }
    public string TexName { get; private set; }
    public int Width { get; private set; }

    public void write (Texture2D src, int dstPosX, int dstPosY, Rect readRect) {
      var tempRT = RenderTexture.GetTemporary (src.width, src.height, 0, RenderTextureFormat.ARGB32);
      // Blit leaves tempRT as the active render target, and ReadPixels copies readRect from that
      // target to (dstPosX, dstPosY) in the atlas. The active target is then cleared before the
      // temporary is released.
      Graphics.Blit (src, tempRT);
      mainTex_.ReadPixels (readRect, dstPosX, dstPosY);
      RenderTexture.active = null;
      RenderTexture.ReleaseTemporary (tempRT);

      // The GPU upload is deferred, so several writes can share one Apply call.
      isNeedToApply_ = true;
    }

    public void apply () {
      if (!isNeedToApply_) return;

      mainTex_.Apply ();
      isNeedToApply_ = false;
    }

    public void Dispose() {
      // After this call, Texture returns null.
      UnityEngine.Object.Destroy (mainTex_);
      mainTex_ = null;
    }

    private Texture2D mainTex_;
    private static int globalCount_g;
    private bool isNeedToApply_;
  }
}
