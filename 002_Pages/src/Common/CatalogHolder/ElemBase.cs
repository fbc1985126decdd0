using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using TexClusterForImage;
using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>
/// A row of a catalog list. Its catalog icon is made under artImageRoot_ once, when the pool makes the
/// row, and shows the info's catalog entry (or its own sprite when it has no catalog id); refreshView
/// redraws the rest of the row on every reset and refreshParam.
/// </summary>
public abstract class ElemBase<ElemInfoImpl, ElemImpl> : Common.PageLayout.BaseHolders.Elem<ElemInfoImpl>
  where ElemInfoImpl : ElemInfoBase
  where ElemImpl : ElemBase<ElemInfoImpl, ElemImpl> {
  [SerializeField]  protected RectTransform artImageRoot_ = null;

  protected Common.CatalogIcon.Root catalogIcon_;

  public override void firstInitialize(SlidableDirectionType slidableDirection, ManagerRoot texClusterManager) {
    base.firstInitialize(slidableDirection, texClusterManager);
    catalogIcon_ = Common.CatalogIcon.Root.create(texClusterManager, artImageRoot_);
  }

  public override void reset(HolderBaseT<ElemInfoImpl> parent, ElemInfoImpl elemInfo) {
    base.reset(parent, elemInfo);
    refreshView();
  }

  public override void setVisibleImage(bool visible) {
    base.setVisibleImage(visible);
    if( catalogIcon_ == null )  return;

    if( !visible || elemInfo_ == null ) {
      catalogIcon_.forceRelease();
    } else if( elemInfo_.CatId != 0 ) {
      catalogIcon_.load(elemInfo_.CatId, elemInfo_.Amount4IconOV);
    } else if( !string.IsNullOrEmpty(elemInfo_.SpriteName) ) {
      catalogIcon_.load(elemInfo_.SpriteName, elemInfo_.SpriteABName);
    } else {
      catalogIcon_.forceRelease();
    }
  }

  /// <summary>Re-reads the info after its data changed (the holder calls it on the rows in view).</summary>
  public void refreshParam() {
    setVisibleImage(true);
    refreshView();
  }

  public virtual void refreshView() {
  }

  public override void update(float dt) {
    base.update(dt);
    if( catalogIcon_ != null )  catalogIcon_.update(dt);
  }

  /// <summary>An image with no sprite name, or not visible, is released.</summary>
  protected void setVisibleImageCore(ImageWithTexCluster image, string spriteName, string abName, bool visible) {
    if( visible && !string.IsNullOrEmpty(spriteName) ) {
      image.load(spriteName, abName);
    } else {
      image.forceRelease();
    }
  }

  protected override void onFreed() {
    base.onFreed();
    if( catalogIcon_ != null )  catalogIcon_.forceRelease();
  }
}
}
