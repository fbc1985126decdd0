using UnityEngine;



namespace Common.InboxWin.Holder
{
  [AddComponentMenu( "Common/InboxWin/Holder/ScrollHolder" )]
  public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
  {
    [SerializeField]
    Elem elementPrefab_ ;

    /// <summary>
    /// Must stay false because this holder is used where no catalog icon handler is linked, as the
    /// note below explains.
    /// </summary>
    public override bool LinkSel2CatIcon { get { return false ; } }
    // CatalogIconHandler を使用している style 
    // は、Sel と Cat のアイコンリンクがある style。
    // CatalogIcon 未使用の階層の中で使う時は、
    // Cat: CatIconHandler のリンクは取れないので、 
    // false にしておく



    public void setup( TexClusterForImage.ManagerRoot texManager, System.Action<ElemInfo> onTapped )
    {
      // Vertical list pinned to the top, one column, with the blank-element alignment chosen for
      // the inbox list; 1.0f and -1.0f are the top and bottom ends.
      setupCore( texManager,
                 elementPrefab_,
                 Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
                 Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
                 Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY, // Inbox 一覧専用
                 1.0f, // 1.0f が一番トップ
                 -1.0f, // -1.0f が一番ボトム
                 1,
                  0.0f,
                 999.0f,
                 Sub.UI.PlaceableScrollHolder.HoldingModeType.Select, 
                 Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
                 null,
                 null,
                 onTapped,
                 null,
                 null
               ) ;
    }
  }
}
