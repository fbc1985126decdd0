/*
 * Drives the horizontal result list of analysis items and opens a detail window for an element on
 * a short tap or on the first completed hold. setup configures the shared scroll base with the
 * element prefab and layout values and forwards the caller's tap callback. Both input overrides go
 * through openDetailWin, which halts the list's control before showElemDetailWin picks a window by
 * the item's catalog category. Input that misses an element, or is not the qualifying tap or hold,
 * falls through to the base handling.
 */
using System;
using UnityEngine;
using Common.CatalogHolder;
using Timer;

namespace Pages.Frame.HomeTop.AnalyzeWin.ResultWindow
{
  public sealed class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<Pages.Frame.HomeTop.AnalyzeWin.ResultWindow.ElemInfo>
  {
    /// <summary>
    /// Prefab handed to setupCore as the template for each list element.
    /// </summary>
    [SerializeField]
    private Elem elementPrefab_;

    public ScrollHolder()
      : base()
    {
    }

    /// <summary>
    /// Must run before the list is used. Only the tap callback is supplied; the two drag callbacks
    /// and the last two element callbacks are passed as null.
    /// </summary>
    public void setup(TexClusterForImage.ManagerRoot texMngr, Action<ElemInfo> onTapped)
    {
      this.setupCore((TexClusterForImage.ManagerBase) texMngr, (Sub.UI.FastScrollHolder.ElementBase) this.elementPrefab_, Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Horizontal, Sub.UI.FastScrollHolder.HolderBase.PivotType.Top, Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.TopXBottomY, 1f, 0.0f, 4, 4f, 4f, Sub.UI.PlaceableScrollHolder.HoldingModeType.Select, Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown, (Action<InputSystem.FingerInput.DraggedParam, Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData>) null, (Action<InputSystem.FingerInput.DraggedParam, Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData>) null, onTapped, (Action<Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData>) null, (Action<Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData>) null);
    }

    /// <summary>
    /// A short tap on an element plays the positive button sound before opening its detail. Long
    /// taps and taps on empty space keep the base handling.
    /// </summary>
    protected override void onTapped(InputSystem.FingerInput.TappedParam param, Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData elemData)
    {
      if (elemData != null && param.isShortTap)
      {
        Sound.Player.playSE("button_positive");
        this.openDetailWin(elemData);
      }
      else
        base.onTapped(param, elemData);
    }

    /// <summary>
    /// Opens the detail only when isCompHoldFirst is set, so later hold updates of the same press
    /// go to the base instead.
    /// </summary>
    protected override void onHolding(InputSystem.FingerInput.DraggedParam param, Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData elemData)
    {
      if (elemData != null && param.isCompHoldFirst)
        this.openDetailWin(elemData);
      else
        base.onHolding(param, elemData);
    }

    /// <summary>
    /// Looks up the element's catalog line by info.id and creates the matching window under
    /// FramePageController.WindowRoot. Character entries stop with an error, as does any category
    /// not listed.
    /// </summary>
    private void showElemDetailWin(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData elemData)
    {
      RectTransform windowRoot = FramePageController.WindowRoot;
      ElemInfo info = elemData.Info;
      CatalogTableAccessor.Line line = CatalogTableAccessor.Instance.get(info.id);
      switch (line.category)
      {
        case CatalogTableAccessor.Category.Character:
          Diagnostics.Error.stop("解析でキャラが出るのはおかしい", (Log.ErrorLogOption) null);
          break;
        case CatalogTableAccessor.Category.Resource:
        case CatalogTableAccessor.Category.Title:
        case CatalogTableAccessor.Category.Consume:
        case CatalogTableAccessor.Category.Event:
        case CatalogTableAccessor.Category.UpgItem:
        case CatalogTableAccessor.Category.Ticket:
        case CatalogTableAccessor.Category.ExpTicket:
        case CatalogTableAccessor.Category.ExResource:
        case CatalogTableAccessor.Category.Costume:
        case CatalogTableAccessor.Category.Accessory:
        case CatalogTableAccessor.Category.Memoca:
        case CatalogTableAccessor.Category.Present:
        case CatalogTableAccessor.Category.ExpPresent:
        case CatalogTableAccessor.Category.RecycleOpt:
        case CatalogTableAccessor.Category.Cube:
          // Generic item windows are keyed by CatId, while the material window below takes the raw
          // id.
          Common.ItemWin.ItemDetailWindow.create(windowRoot, this.texMngr_, info.CatId);
          break;
        case CatalogTableAccessor.Category.Material:
          Common.ItemWin.MaterialDetailWindow.create(windowRoot, this.texMngr_, info.id, null);
          break;
        case CatalogTableAccessor.Category.WeaponS:
        case CatalogTableAccessor.Category.WeaponL:
          // Weapons and equipment show the concrete instance when the info carries its data;
          // otherwise the Armament body is built from the catalog id alone.
          if (info.wepData == null)
          {
            Common.DetailWin.Armament.Body.create(windowRoot, info.id, (uint[]) null, (Action) null);
            break;
          }
          Common.DetailWin.Armament.Body.create(windowRoot, info.wepData, (Action) null);
          break;
        case CatalogTableAccessor.Category.EquipA:
        case CatalogTableAccessor.Category.EquipL:
          if (info.equipData == null)
          {
            Common.DetailWin.Armament.Body.create(windowRoot, info.id, (uint[]) null, (Action) null);
            break;
          }
          Common.DetailWin.Armament.Body.create(windowRoot, info.equipData, (Action) null);
          break;
        default:
          Diagnostics.Error.stop("invalid category:" + (object) line.category, (Log.ErrorLogOption) null);
          break;
      }
    }

    /// <summary>
    /// Shared by the tap and hold paths, so both halt the list's control before a window appears.
    /// </summary>
    private void openDetailWin(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData elemData)
    {
      this.haltControl();
      this.showElemDetailWin(elemData);
    }
  }
}
