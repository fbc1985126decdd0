/*
 * Binds atlas regions to MergedImageTexObj objects that draw through a RawImage. An
 * ImageAllocationParam carries the texture name, its CRC32 hash, the target object, the rebind
 * permission and the pin mode. allocateObjInit unbinds an already bound object through the parent
 * manager before building the core parameter. applyToObjWithParamCore builds a callback that sets
 * the atlas texture, an inset uvRect and optionally the rect size, then passes it to the object
 * together with the texture hash.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using UI;
using PMath;

namespace MergedTex {
  public sealed class BinderForImage : BinderTBase<MergedImageTexObj, BinderForImage.ImageAllocationParam> {
    public class ImageAllocationParam : IAllocationParam {
      public ImageAllocationParam (string name, MergedImageTexObj gameObj, bool canRealloc = false, AllocationMode mode = AllocationMode.Default) {
        Name       = name; GameObj = gameObj;
        CanRealloc = canRealloc; Mode = mode;
        // The hash is computed once from name, and both properties have private setters, so Name
        // and TexNameHash cannot drift apart.
        TexNameHash = CRC32.compute (name);
      }

      public string                Name       { get; private set; }
      public MergedImageTexObj     GameObj    { get; private set; }
      public bool                  CanRealloc { get; private set; }
      public uint                  TexNameHash{ get; private set; }
      public AllocationMode        Mode       { get; private set; }
      object IAllocationParam.ResultObj { get { return GameObj; } }
    }

    public BinderForImage (Func<string, Texture2D> textureLoader = null, bool autoUnloadTex = true) : base (textureLoader, autoUnloadTex) {}

    public override void calcUVOffsetAndScale (_AllocationInfo allocInfo, LocatedBitBltTexture tex, out Vector2 uvOffset, out Vector2 uvScale) {
      // For a 1024-wide atlas and a 128x64 element at (256, 512), the offset is (0.25, 0.5) and
      // the scale is (0.125, 0.0625).
      uvOffset = new Vector2 (allocInfo.allocElement.PosX, allocInfo.allocElement.PosY) / tex.Width;
      uvScale  = new Vector2 (allocInfo.texW, allocInfo.texH) / tex.Width;
    }

    protected override void allocateObjInit (ImageAllocationParam alcPrm, out CoreAllocationParam cap) {
      // A non-zero hash on the object means it is already bound. It is unbound through the manager
      // before the new core parameter is built, and this is reported first unless CanRealloc is
      // set.
      if (alcPrm.GameObj.TexNameHash != 0) { // リアロケーションされますか？
        if (!alcPrm.CanRealloc) Diagnostics.Error.stop ("許可されていない二重アロケーションが発生");

        parentManager_.deallocObj (alcPrm.GameObj);
      }

      cap = new CoreAllocationParam (alcPrm.TexNameHash, alcPrm.Name, alcPrm.Mode != AllocationMode.Default, this);
    }

    protected override MergedImageTexObj onlyCreateObjCore (ImageAllocationParam alcPrm) {
      return alcPrm.GameObj;
    }

    protected override void applyToObjWithParamCore (_AllocationInfo allocInfo, MergedImageTexObj image, LocatedBitBltTexture tex, Vector2 uvOffset, Vector2 uvScale) {
      Action<RawImage> modifyBaseAction = img => {
        img.texture = tex.Texture;
        // The rect moves up half a texel and shrinks by one texel in width and 1.5 texels in
        // height; for a 1024 atlas, y gains about 0.00049.
        img.uvRect  = new Rect (uvOffset.x, uvOffset.y + 0.5f / tex.Texture.height, uvScale.x - 1.0f / tex.Texture.width, uvScale.y - 1.5f / tex.Texture.height);
        // The atlas is square, so uvScale times the atlas size is texW by texH, and the trimmed UV
        // extent is exactly texW - 1 by texH - 1.5 pixels, which this size matches.
        if (image.FixSizeToNativeSize) RectTransTransformer.setRectSize (img.rectTransform, new Vector2 (allocInfo.texW - 1, allocInfo.texH - 1.5f));
      };

      image.__setSpriteCore__ (parentManager_, modifyBaseAction, allocInfo.texNameHash);
    }

    protected override void deallocateObjInit (MergedImageTexObj obj, out uint texNameHash) {
      // A zero hash means the object was never bound.
      if (obj.TexNameHash == 0) Diagnostics.Error.stop ();
      texNameHash = obj.TexNameHash;
    }

    protected override void releaseOnlyObjCore (MergedImageTexObj image) {
      image.__releaseSpriteCore__ ();
    }
  }
}
