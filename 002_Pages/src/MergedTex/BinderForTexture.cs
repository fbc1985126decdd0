/*
 * Pins textures into the atlas by name only, taking them from a given texture collection, with no
 * output object involved. Its parameter always uses OnlyPinTexture, and its ResultObj is null. The
 * members that would create, apply to or release an output object either report an error or return
 * a zero hash.
 */
using System.Linq;

using UnityEngine;

using PMath;

namespace MergedTex {
  public sealed class BinderForTexture : BinderTBase<GameObject, BinderForTexture.AllocationParam> {
    public class AllocationParam : IAllocationParam {
      /// <summary>
      /// The fixed OnlyPinTexture mode makes the core parameter pinned, and rebinding is never
      /// allowed.
      /// </summary>
      public AllocationParam (string name) { Name = name; CanRealloc = false; Mode = AllocationMode.OnlyPinTexture; TexNameHash = CRC32.compute (name); }
      public string         Name        { get; private set; }
      public bool           CanRealloc  { get; private set; }
      public uint           TexNameHash { get; private set; }
      public AllocationMode Mode        { get; private set; }
      object IAllocationParam.ResultObj { get { return null; } }
    }

    /// <summary>
    /// The loader searches the captured sequence on each load. SingleOrDefault returns null when no
    /// texture has the name and throws when several do. Unloading is off by default.
    /// </summary>
    public BinderForTexture (System.Collections.Generic.IEnumerable<Texture2D> textures, bool autoUnloadTex = false) : base (r => textures.SingleOrDefault (i => i.name == r), autoUnloadTex) {}

    public override void calcUVOffsetAndScale (_AllocationInfo allocInfo, LocatedBitBltTexture tex, out Vector2 uvOffset, out Vector2 uvScale) {
      uvOffset = new Vector2 (allocInfo.allocElement.PosX, allocInfo.allocElement.PosY) / tex.Width;
      uvScale  = new Vector2 (allocInfo.texW, allocInfo.texH) / tex.Width;
    }

    protected override void allocateObjInit (AllocationParam alcPrm, out CoreAllocationParam cap) {
      // There is no object to unbind, so the core parameter is built straight from the name and
      // hash.
      cap = new CoreAllocationParam (alcPrm.TexNameHash, alcPrm.Name, alcPrm.Mode != AllocationMode.Default, this);
    }

    protected override GameObject onlyCreateObjCore (AllocationParam alcPrm) {
      // A pin-only allocation has no result object to create, so reaching this is reported.
      Diagnostics.Error.stop ();
      return null;
    }

    protected override void applyToObjWithParamCore (_AllocationInfo allocInfo, GameObject obj, LocatedBitBltTexture tex, Vector2 uvOffset, Vector2 uvScale) {
      // すでにアンバインドの動的アロケーションを実装するつもりは無いので実装しない。
      Diagnostics.Error.stop ();
    }

    protected override void deallocateObjInit (GameObject obj, out uint texNameHash) {
      // すでにアンバインドの動的アロケーションを実装するつもりは無いので実装しない。
      texNameHash = 0;
    }

    protected override void releaseOnlyObjCore (GameObject obj) {
      // すでにアンバインドの動的アロケーションを実装するつもりは無いので実装しない。
      Diagnostics.Error.stop ();
    }
  }
}
