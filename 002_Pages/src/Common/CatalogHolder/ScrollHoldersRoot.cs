using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>
/// What the catalog lists set up under it share: whether rows show new marks, whether the list edges
/// fade, and the attachment laid over each row. Each ScrollHolderBase reads them through its root.
/// </summary>
[AddComponentMenu("Common/CatalogHolder/ScrollHoldersRoot")]
public partial class ScrollHoldersRoot : MonoBehaviourEx {
  [SerializeField]  private bool           showNewMark_ = true;
  [SerializeField]  private bool           fadeEdge_    = false;
  [SerializeField]  private ElemAttachment elemAtc_     = null;

  public bool           ShowNewMark    { get { return showNewMark_; } }
  public bool           FadeEdge       { get { return fadeEdge_; } }
  public ElemAttachment ElemAttachment { get { return elemAtc_; } }
}
}
