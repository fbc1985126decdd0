/*
 * Defines the binder contract that maps a texture name to a region of a shared square atlas and
 * attaches that region to an output object. BinderBase holds the texture loader, the unload policy
 * and a parent Manager that is set once. Its abstract members take untyped objects. BinderTBase
 * checks each argument against its two type parameters and forwards to typed protected overloads,
 * which each concrete binder implements. loadTex hands out LoadedTexture values whose Dispose can
 * unload the asset.
 */
using System;

using UnityEngine;
using PMath;

namespace MergedTex {
  public abstract class BinderBase {
    /// <summary>
    /// Every binder here sets isPinned to Mode != Default, so WithPinned and OnlyPinTexture both
    /// give isPinned = true.
    /// </summary>
    public enum AllocationMode {
      Default,
      WithPinned,
      OnlyPinTexture,
    }

    public interface IAllocationParam {
      /// <summary>
      /// The object the allocation targets; the texture-only binder's parameter returns null here.
      /// </summary>
      object ResultObj { get; }
      AllocationMode Mode { get; }
    }

    /// <summary>
    /// Derived binders call deallocObj on this when rebinding an object, so setParent has to run
    /// before any allocation that can rebind.
    /// </summary>
    protected Manager parentManager_;

    private Func<string, Texture2D> textureLoader_;
    private bool autoUnloadTex_;

    public BinderBase (Func<string, Texture2D> textureLoader, bool autoUnloadTex) {
      textureLoader_ = textureLoader;
      if (textureLoader_ == null) {
        // With no loader, each load goes through Diagnostics.Error.stop and yields a null texture,
        // and LoadedTexture.Dispose skips null textures.
        textureLoader_ = name => {
          Diagnostics.Error.stop ();
          return null;
        };
      }

      autoUnloadTex_ = autoUnloadTex;
    }

    public void setParent (Manager manager) {
      // A binder is tied to one manager, so a second call is reported.
      if (parentManager_ != null) Diagnostics.Error.stop ();
      parentManager_ = manager;
    }

    public LoadedTexture loadTex (string name) {
      // The caller disposes the result. When autoUnloadTex_ is set, that unloads the loaded asset
      // through Resources.UnloadAsset.
      return new LoadedTexture (textureLoader_(name), name, autoUnloadTex_);
    }

    public struct CoreAllocationParam {
      public uint       texNameHash;
      public string     texName;
      /// <summary>
      /// True whenever the parameter's Mode is not Default.
      /// </summary>
      public bool       isPinned;
      public BinderBase binder;

      public CoreAllocationParam (uint texNameHash, string texName, bool isPinned, BinderBase binder) {
        this.texNameHash = texNameHash; this.texName  = texName;
        this.isPinned    = isPinned;    this.binder   = binder;
      }
    }

    /// <summary>
    /// Each untyped member below is overridden by BinderTBase, which type-checks the argument
    /// before calling the typed overload.
    /// </summary>
    public abstract bool allocateObjInit (IAllocationParam alcPrm, out CoreAllocationParam cap);

    public abstract object onlyCreateResultObjCore (IAllocationParam alcPrm);

    public abstract void applyToObjWithParamCore (_AllocationInfo allocInfo, object obj, LocatedBitBltTexture tex, Vector2 uvOffset, Vector2 uvScale);

    public abstract bool deallocateObjInit (object obj, out uint texNameHash);

    public abstract void releaseOnlyObjCore (object obj);

    public abstract void calcUVOffsetAndScale (_AllocationInfo allocInfo, LocatedBitBltTexture tex, out Vector2 uvOffset, out Vector2 uvScale);


    public struct LoadedTexture : IDisposable {
      private bool autoUnloadTex_;

      public LoadedTexture (Texture2D texture, string name, bool autoUnloadTex) {
        this.texture = texture;
        this.name    = name;
        autoUnloadTex_ = autoUnloadTex;
      }

      public void Dispose () {
        // Because LoadedTexture is a struct, Dispose clears texture only on the instance it runs
        // on, and copies keep their reference.
        if (!autoUnloadTex_ || texture == null) return;

        Resources.UnloadAsset (texture);
        texture = null;
      }

      public Texture2D texture;
      public string    name;
    }
  }

  public abstract class BinderTBase<OutputObj, AllocationParam> : BinderBase where OutputObj : class where AllocationParam : class, BinderBase.IAllocationParam {
    public BinderTBase (Func<string, Texture2D> textureLoader, bool autoUnloadTex) : base (textureLoader, autoUnloadTex) {}

    public override bool allocateObjInit (IAllocationParam alcPrm, out CoreAllocationParam cap) {
      // A parameter of the wrong type yields false and a default cap without a report, unlike
      // onlyCreateResultObjCore, applyToObjWithParamCore and releaseOnlyObjCore, which report the
      // type name.
      if (alcPrm is AllocationParam) {
        allocateObjInit ((AllocationParam)alcPrm, out cap); return true;
      } else {
        cap = default (CoreAllocationParam); return false;
      }
    }

    public override object onlyCreateResultObjCore (IAllocationParam alcPrm) {
      if (alcPrm is AllocationParam) {
        return onlyCreateObjCore ((AllocationParam)alcPrm);
      } else {
        Diagnostics.Error.stop (alcPrm.GetType ().Name);
        return null;
      }
    }

    public override void applyToObjWithParamCore (_AllocationInfo allocInfo, object obj, LocatedBitBltTexture tex, Vector2 uvOffset, Vector2 uvScale) {
      if (obj is OutputObj) {
        applyToObjWithParamCore (allocInfo, (OutputObj)obj, tex, uvOffset, uvScale);
      } else {
        Diagnostics.Error.stop (obj.GetType ().Name);
      }
    }

    public override bool deallocateObjInit (object obj, out uint texNameHash) {
      if (obj is OutputObj) {
        deallocateObjInit ((OutputObj)obj, out texNameHash);
        return true;
      } else {
        // A false result always comes with a zero hash.
        texNameHash = 0; return false;
      }
    }

    public override void releaseOnlyObjCore (object obj) {
      if (obj is OutputObj) {
        releaseOnlyObjCore ((OutputObj)obj);
      } else {
        Diagnostics.Error.stop (obj.GetType ().Name);
      }
    }

    protected abstract void allocateObjInit (AllocationParam alcPrm, out CoreAllocationParam cap);
    protected abstract OutputObj onlyCreateObjCore (AllocationParam alcPrm);
    protected abstract void applyToObjWithParamCore (_AllocationInfo allocInfo, OutputObj obj, LocatedBitBltTexture tex, Vector2 uvOffset, Vector2 uvScale);
    protected abstract void deallocateObjInit (OutputObj obj, out uint texNameHash);
    protected abstract void releaseOnlyObjCore (OutputObj obj);
  }
}
