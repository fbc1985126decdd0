/*
 * Binds atlas regions to MergedMaterialTexObj objects through their Material. The parameter falls
 * back to the object's DefaultTexName when no name is given, and it hashes the chosen name with
 * CRC32. allocateObjInit unbinds an already bound object through the parent manager before
 * building the core parameter. applyToObjWithParamCore sets mainTexture and writes the scale and
 * offset into a shader vector through a callback passed to the object with the hash.
 */
using System;

using UnityEngine;

using PMath;

namespace MergedTex {
  public sealed class BinderForMaterial : BinderTBase<MergedMaterialTexObj, BinderForMaterial.AllocationParam> {
    public class AllocationParam : IAllocationParam {
      public AllocationParam (MergedMaterialTexObj gameObj, string texName = null, bool canRealloc = false, AllocationMode mode = AllocationMode.Default) {
        // The explicit texName wins, otherwise gameObj.DefaultTexName is used, and the hash below
        // is taken from whichever name was chosen.
        TexName = texName != null ? texName : gameObj.DefaultTexName;
        GameObj = gameObj;
        CanRealloc = canRealloc; Mode = mode;
        TexNameHash = CRC32.compute(TexName);
      }

      public string             TexName     { get; private set; }
      public MergedMaterialTexObj GameObj     { get; private set; }
      public bool               CanRealloc  { get; private set; }
      public uint               TexNameHash { get; private set; }
      public AllocationMode     Mode        { get; private set; }
      object IAllocationParam.ResultObj { get { return GameObj; } }
    }

    public BinderForMaterial (Func<string, Texture2D> textureLoader = null, bool autoUnloadTex = true) : base (textureLoader, autoUnloadTex) {}
    
    public override void calcUVOffsetAndScale (_AllocationInfo allocInfo, LocatedBitBltTexture tex, out Vector2 uvOffset, out Vector2 uvScale) {
      uvOffset = new Vector2 (allocInfo.allocElement.PosX, allocInfo.allocElement.PosY) / tex.Width;
      uvScale  = new Vector2 (allocInfo.texW, allocInfo.texH) / tex.Width;
    }

    protected override void allocateObjInit (AllocationParam alcPrm, out CoreAllocationParam cap) {
      // The object counts as bound when its TexNameHash is not null. It is unbound first, and this
      // is reported unless CanRealloc is set.
      if (alcPrm.GameObj.TexNameHash != null) { // リアロケーションされますか？
        if (!alcPrm.CanRealloc) Diagnostics.Error.stop ("許可されていない二重アロケーションが発生");

        parentManager_.deallocObj (alcPrm.GameObj);
      }

      cap = new CoreAllocationParam (alcPrm.TexNameHash, alcPrm.TexName, alcPrm.Mode != AllocationMode.Default, this);
    }

    protected override MergedMaterialTexObj onlyCreateObjCore (AllocationParam alcPrm) {
      return alcPrm.GameObj;
    }

    protected override void applyToObjWithParamCore (_AllocationInfo allocInfo, MergedMaterialTexObj obj, LocatedBitBltTexture tex, Vector2 uvOffset, Vector2 uvScale) {
      Action<Material> modifyBaseAction = material => {
        material.mainTexture = tex.Texture;

        // The vector is packed as (scale x, scale y, offset x, offset y), the same layout as a
        // Unity _ST tiling/offset vector.
        var uvModify = new Vector4 (uvScale.x, uvScale.y, uvOffset.x, uvOffset.y);
        material.SetVector ("_UVModify", uvModify);
      };

      obj.__setTexCore__ (parentManager_, modifyBaseAction, allocInfo.texNameHash);
    }

    protected override void deallocateObjInit (MergedMaterialTexObj obj, out uint texNameHash) {
      // An unbound object is reported and gives hash 0.
      if (obj.TexNameHash == null) {
        Diagnostics.Error.stop ();
        texNameHash = 0;
        return;
      }

      texNameHash = (uint)obj.TexNameHash;
    }

    protected override void releaseOnlyObjCore (MergedMaterialTexObj obj) {
      obj.__releaseTexCore__ ();
    }
  }
}
