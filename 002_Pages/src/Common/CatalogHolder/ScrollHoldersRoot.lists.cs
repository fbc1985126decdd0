/*
 * Keeps one master list of rows and mirrors every push into each list of the pinch chain, so
 * switching lists shows the same content. setup must run first: it builds chain_, links each list
 * to the next one for the pinch and, with folders, wires the folder list and the holder that opens
 * one actress's rows. Scale, view position and the valid list are all read through the simple
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sub.UI.FastScrollHolder;

namespace Common.CatalogHolder {
/// <summary>
/// The catalog lists of one place, chained so that a pinch goes from one to the next: simple rows (0),
/// detail rows (1) and, with folders, one folder an actress (2) whose tap opens her rows. Every list holds
/// the same rows; the valid one is shown.
/// </summary>
public partial class ScrollHoldersRoot {
  [SerializeField] private ScrollHolderSmpl smpl_ = null;
  [SerializeField] private ElemSmpl smplPrefab_ = null;
  [SerializeField] private ScrollHolderDtl dtl_ = null;
  [SerializeField] private ElemDtl dtlPrefab_ = null;
  [SerializeField] private ScrollHolderFld fld_ = null;
  [SerializeField] private ElemFld fldPrefab_ = null;
  [SerializeField] private FoldersHolder folders_ = null;
  [SerializeField] private ScrollbarBase scrollbar_ = null;
  [SerializeField] private global::UI.UIGraphicPointerInsideChecker ptrInChkr_ = null;
  [SerializeField] private string saveName_ = "CatalogHolder";

  /// <summary>
  /// Every pushed row, in push order. The folder tap filters this list by actress, so a row that is
  /// missing here never shows in a folder.
  /// </summary>
  private readonly List<ElemInfo> infos_ = new List<ElemInfo>();
  /// <summary>
  /// The chain order is the index used by ValidHolderIdx and setValidHolder. A length of 3 is how
  /// the rest of the class knows that folders are on.
  /// </summary>
  private HolderBase[] chain_;

  /// <summary>
  /// -1 when the valid holder is not one of chain_.
  /// </summary>
  public int ValidHolderIdx { get { return Array.IndexOf(chain_, smpl_.getValidChainHolder()); } }
  public float Scale { get { return smpl_.getValidChainHolder().Scale; } }
  public float ViewPos { get { return smpl_.ViewPos; } }
  public IEnumerable<ElemInfo> Elements { get { return infos_; } }

  public void setup(TexClusterForImage.ManagerRoot texMngr, Action<ElemInfo> onTapped, bool withFolder) {
    chain_ = withFolder ? new HolderBase[] { smpl_, dtl_, fld_ } : new HolderBase[] { smpl_, dtl_ };
    // Each list gets the next chain member as its pinch target. Without folders the detail list
    // gets none, and the folder list never gets one.
    smpl_.setup(texMngr, new HolderBodyInfo<ElemInfo, ElemSmpl>(smplPrefab_, 1f, 1, 0, 999), onTapped, null,
      this, scrollbar_, true, ptrInChkr_, dtl_, saveName_, HolderBase.ScrollDirectionType.Horizontal, HolderBase.PivotType.Center, HolderBase.BlanckElementAlignType.BottomXBottomY);
    dtl_.setup(texMngr, new HolderBodyInfo<ElemInfo, ElemDtl>(dtlPrefab_, 1f, 1, 0, 999), onTapped, null,
      this, scrollbar_, true, ptrInChkr_, withFolder ? fld_ : null, saveName_, HolderBase.ScrollDirectionType.Horizontal, HolderBase.PivotType.Center, HolderBase.BlanckElementAlignType.BottomXBottomY);
    if (withFolder) {
      // A folder tap gathers every row whose character has the folder's actress ID and shows those
      // rows in the folder holder; rows without character data are skipped.
      fld_.setup(texMngr, new HolderBodyInfo<ElemInfoFld, ElemFld>(fldPrefab_, 1f, 1, 0, 999),
        f => folders_.show(infos_.Where(i => i.charaData != null && i.charaData.ActressId == f.id).ToList()),
        this, scrollbar_, true, ptrInChkr_, null, saveName_, HolderBase.ScrollDirectionType.Horizontal, HolderBase.PivotType.Center, HolderBase.BlanckElementAlignType.BottomXBottomY);
      folders_.setup(texMngr, smplPrefab_, 1f, onTapped, null, this);
    }
  }

  private void Update() {
    // The folder holder is stepped only when folders were set up.
    if (chain_ != null && chain_.Length > 2) folders_.update(Time.deltaTime);
  }

  public void setValidHolder(int idx) {
    // An out-of-range index is clamped; e.g. 5 with a two-list chain selects the detail list (1).
    chain_[Mathf.Clamp(idx, 0, chain_.Length - 1)].setThisValidHolder();
  }

  public void setScale(float scale) {
    smpl_.getValidChainHolder().setScale(scale);
  }

  public void removeAll() {
    infos_.Clear();
    smpl_.removeAll();
    dtl_.removeAll();
    if (chain_.Length > 2) fld_.removeAll();
  }

  /// <summary>sort からみた位置に入れる; with folders, the row's actress gets a folder if she has none.</summary>
  public void push(ElemInfo info, bool asc, Func<ElemInfo, ElemInfo, bool, int> sort, Func<ElemInfoFld, ElemInfoFld, bool, int> sortFld) {
    infos_.Add(info);
    smpl_.push(info, asc, sort);
    dtl_.push(info, asc, sort);
    // The Any check over the existing folder elements keeps a second row of the same actress from
    // adding a duplicate folder. Rows without character data never make a folder.
    if (chain_.Length > 2 && info.charaData != null && !fld_.Elements.Any(f => f.id == info.charaData.ActressId))
      fld_.push(ElemInfoFld.createForActress(info.charaData.ActressId), asc, sortFld);
  }

  public void push(ElemInfo info) {
    infos_.Add(info);
    // This overload appends without sorting and adds no folder.
    smpl_.push(info);
    dtl_.push(info);
  }

  public void resetViewPos(float posRate = 0f) {
    smpl_.resetViewPos(posRate);
  }
}
}
